/*
 * Holds allocation block items, starting from an empty list rather than any preloaded data.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockItemsList : BaseExtList<AllocationBlockItem>
	{
		public AllocBlockItemsList()
		{
			Load(new List<AllocationBlockItem>());
		}
	}
}
