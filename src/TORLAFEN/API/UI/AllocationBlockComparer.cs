/*
 * Orders allocation block items by name using ordinal string comparison.
 */
using System.Collections.Generic;
using TORLAFEN.API;

namespace TORLAFEN.API.UI
{
	public class AllocationBlockComparer : IComparer<AllocationBlockItem>
	{
		#region IComparer<AllocationBlockItem> Members

		public int Compare(AllocationBlockItem x, AllocationBlockItem y)
		{
			// Ordinal comparison uses character codes and is case-sensitive, so "Zed" sorts before
			// "abc".
			return string.CompareOrdinal(x.Name, y.Name);
		}

		#endregion
	}
}
