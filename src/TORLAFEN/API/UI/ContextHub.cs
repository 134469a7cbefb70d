using TORLAFEN.API.UI.Plugins;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The selections panels follow (order, contract, account, allocation blocks), shared by the
    /// main form and its panels when no other context hub is set on the Hub.
    /// </summary>
    public class ContextHub : IContextHub
    {
        public static readonly ContextHub Instance = new ContextHub();

        public TrackedProperty<Order> SelectedOrder { get; } = new TrackedProperty<Order>();
        public TrackedProperty<Contract> SelectedContract { get; } = new TrackedProperty<Contract>();
        public TrackedProperty<IMultiAssetAccountOrBlock> SelectedAccount { get; } = new TrackedProperty<IMultiAssetAccountOrBlock>();
        public TrackedProperty<AllocationBlockList> AllocationBlocks { get; } = new TrackedProperty<AllocationBlockList>();
    }
}
