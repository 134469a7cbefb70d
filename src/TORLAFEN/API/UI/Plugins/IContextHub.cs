/*
 * Exposes the selected order, contract and account, and the allocation blocks, as tracked
 * properties.
 */
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI.Plugins
{
	public interface IContextHub
	{
		TrackedProperty<Order> SelectedOrder { get; }
		TrackedProperty<Contract> SelectedContract { get; }
		TrackedProperty<IMultiAssetAccountOrBlock> SelectedAccount { get; }
		TrackedProperty<AllocationBlockList> AllocationBlocks { get; }
	}
}
