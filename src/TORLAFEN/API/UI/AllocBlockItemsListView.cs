/*
 * Editable list view that pairs the allocation block item list with its column view.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockItemsListView : EditableListView<AllocationBlockItem, AllocBlockItemsList, AllocBlockItemsView>
	{
		public AllocBlockItemsListView()
		{
		}
	}
}
