using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A set of distinct items: Add keeps one of each, Contains tells whether an item is in.
	/// </summary>
	public class Set<T> : HashSet<T>
	{
		public Set()
		{
		}

		public Set(IEnumerable<T> items) : base(items)
		{
		}

		/// <summary>True while the set holds nothing.</summary>
		public bool Empty
		{
			get { return Count == 0; }
		}
	}
}
