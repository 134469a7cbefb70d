using System;
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
	/// <summary>
	/// Accepts the flag values that hold any of the given flags.
	/// </summary>
	public class AnyFlagFilter<TEnum> : ExactFlagFilter<TEnum>
	{
		public AnyFlagFilter(IEnumerable<TEnum> values) : base(values) {}

		public override bool Test(TEnum item)
		{
			return (Convert.ToInt64(item) & Flags) != 0;
		}
	}
}
