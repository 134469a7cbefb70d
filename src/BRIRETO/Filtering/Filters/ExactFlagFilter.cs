using System;
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
	/// <summary>
	/// Accepts the flag values that hold exactly the given flags together.
	/// </summary>
	public class ExactFlagFilter<TEnum> : Filter<TEnum>
	{
		protected readonly long Flags;

		public ExactFlagFilter(IEnumerable<TEnum> values)
		{
			foreach (var value in values)
				Flags |= Convert.ToInt64(value);
		}

		public override bool Test(TEnum item)
		{
			return Convert.ToInt64(item) == Flags;
		}
	}
}
