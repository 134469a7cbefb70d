/*
 * A grouping node under an order item that shares its order but takes its own ID from a static
 * counter starting at int.MinValue.
 */
using System.Linq;

using TORLAFEN.API;

namespace TORLAFEN.API.UI {
    public class OrderGroupListItem : AbstractOrderListItem {
        private static int _lastId = int.MinValue;

        public override int ID { get; }

        public string GroupName { get; }

        public OrderGroupListItem(Order order, string groupName) : base(order) {
            GroupName = groupName;
            ID = _lastId++;
        }

        protected internal override void AddChild(AbstractOrderListItem child) {
            ChildItems[child.ID] = child;
            child.ParentItem = this;
        }

        /// <summary>
        /// Shown only when the parent has several children and each of them has children of its
        /// own.
        /// </summary>
        public override bool IsVisible =>
            ParentItem.ChildItems.Count > 1 && ParentItem.ChildItems.Values.All(o => 0 < o.ChildItems.Count);

    }
}
