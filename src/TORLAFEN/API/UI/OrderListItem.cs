/*
 * Tree node for one order that routes children into lazily created group nodes: orders with an AB
 * parent go under "AB Children", other orders with a parent order under "Sub Orders", and the rest
 * sit directly under this item.
 */
using TORLAFEN.API;

namespace TORLAFEN.API.UI {
    public class OrderListItem : AbstractOrderListItem {
        private AbstractOrderListItem _subOrdersGroup;
        private AbstractOrderListItem _abOrdersGroup;

        public AbstractOrderListItem SubOrdersGroup => _subOrdersGroup ?? (_subOrdersGroup = CreateGroup("Sub Orders"));

        public AbstractOrderListItem ABOrdersGroup => _abOrdersGroup ?? (_abOrdersGroup = CreateGroup("AB Children"));

        public OrderListItem(Order order) : base(order) { }

        private AbstractOrderListItem CreateGroup(string name) {
            // Setting ParentItem only links the group back to this item; Add is what registers it
            // among this item's children.
            var group = new OrderGroupListItem(Order, name) { ParentItem = this };
            ChildItems.Add(group.ID, group);
            return group;
        }

        protected internal override void AddChild(AbstractOrderListItem child) {
            if (child.ABParent != null) {
                ABOrdersGroup.AddChild(child);
                return;
            }
            if (child.ParentOrder != null) {
                SubOrdersGroup.AddChild(child);
                return;
            }
            ChildItems[child.ID] = child;
            child.ParentItem = this;
        }
    }
}
