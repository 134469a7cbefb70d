/*
 * List view that pairs the allocation block list with its column view.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockListView : ExtListView<AllocationBlock, AllocBlockList, AllocBlockView>
	{
		public AllocBlockListView()
		{
		}
	}
}
