/*
 * Nodes of an order tree shown in a list: each node wraps one Order, forwards its properties to
 * it, and keeps a lazily created map of children keyed by ID plus a parent link. Subclasses decide
 * where a child goes through AddChild. Reassigning ParentItem detaches the node from its old
 * parent's map, while adding it to the new parent's map is left to the caller. Visibility lets
 * group nodes hide, and GetVisibleParent skips hidden ancestors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;

using TORLAFEN.API;

namespace TORLAFEN.API.UI {
    public abstract class AbstractOrderListItem : IEquatable<AbstractOrderListItem> {
        /// <summary>
        /// Created on the first read of ChildItems and keyed by child ID.
        /// </summary>
        private Dictionary<int, AbstractOrderListItem> _childItems;
        private AbstractOrderListItem _parentItem;

        protected AbstractOrderListItem(Order order) {
            Order = order;
        }

        public IDictionary<int, AbstractOrderListItem> ChildItems => _childItems ?? (_childItems = new Dictionary<int, AbstractOrderListItem>());

        /// <summary>
        /// Items are equal when their IDs match and their parents are both absent or have the same
        /// ID; the parent objects themselves are not compared.
        /// </summary>
        public bool Equals(AbstractOrderListItem other) {
            return other != null && ID == other.ID && CompareParentItem(other);
        }

        /// <summary>
        /// Hashes only the ID, while Equals also compares the parent, so items that are equal
        /// always share a hash code.
        /// </summary>
        public override int GetHashCode() {
            return ID.GetHashCode();
        }

        public virtual bool IsVisible => true;

        public Order Order { get; }

        public AbstractOrderListItem ParentItem {
            get {
                return _parentItem;
            }
            // Removes this item from the old parent's children by ID before switching, but does
            // not add it to the new parent; AddChild implementations do that.
            set {
                _parentItem?.ChildItems.Remove(ID);
                _parentItem = value;
            }
        }

        protected internal abstract void AddChild(AbstractOrderListItem child);

        /// <summary>
        /// A hidden item has no visible parent and returns null; otherwise it climbs ParentItem
        /// until a visible ancestor or the root, so item, hidden group, visible order returns the
        /// order.
        /// </summary>
        public AbstractOrderListItem GetVisibleParent() {
            if (!IsVisible)
                return null;
            var parent = ParentItem;
            while (parent != null && !parent.IsVisible)
                parent = parent.ParentItem;
            return parent;
        }

        /// <summary>
        /// Remoting lifetime and ObjRef calls are forwarded to the wrapped Order.
        /// </summary>
        public object GetLifetimeService() => Order.GetLifetimeService();
        public object InitializeLifetimeService() => Order.InitializeLifetimeService();
        public ObjRef CreateObjRef(Type requestedType) => Order.CreateObjRef(requestedType);

        /// <summary>
        /// Virtual so group nodes can carry IDs of their own, apart from the order they share.
        /// </summary>
        public virtual int ID => Order.ID;
        public Account Account => Order.Account;
        public Data.OrderSide Side => Order.Side;
        public bool IsBuySide => Order.IsBuySide;
        public Contract Contract => Order.Contract;
        public DateTime Timestamp => Order.Timestamp;
        public string Comments => Order.Comments;
        public Trader Trader => Order.Trader;
        public PitGroup Group => Order.Group;
        public OrderList ABChildren => Order.ABChildren;
        public Order ABParent => Order.ABParent;
        public Route Route => Order.Route;
        public CustomCompound CustomCompound => Order.CustomCompound;
        public Data.DealQuote DealQuote => Order.DealQuote;
        public Data.TradingSession TradingSession => Order.TradingSession;
        public AllocationBlock AllocationBlock => Order.AllocationBlock;
        public bool ReadOnly => Order.ReadOnly;
        public Data.OrderState CurrentState => Order.CurrentState;
        public Strategies.ServerStrategy ServerStrategy => Order.ServerStrategy;
        public Order OsmRoot => Order.OsmRoot;
        public Data.ExtendedData ExtData => Order.ExtData;
        public bool IsOsmRoot => Order.IsOsmRoot;
        public bool IsOsmChild => Order.IsOsmChild;
        public bool IsIceberg => Order.IsIceberg;
        public bool IsTrailingStop => Order.IsTrailingStop;
        public bool IsVolumeBasedStop => Order.IsVolumeBasedStop;
        public int TicketNumber => Order.TicketNumber;
        public int Quantity => Order.Quantity;
        public Data.OrderType Type => Order.Type;
        public double Price => Order.Price;
        public double Price2 => Order.Price2;
        public Data.OrderFlags Flags => Order.Flags;
        public string TypePriceString => Order.TypePriceString;
        public PostAllocationInstructions PostAllocationInstructions => Order.PostAllocationInstructions;
        public FillList Fills => Order.Fills;
        public StateList States => Order.States;
        public VersionList Versions => Order.Versions;
        public CommandList Commands => Order.Commands;
        public bool IsMarketOrder => Order.IsMarketOrder;
        public bool IsFinalState => Order.IsFinalState;
        public bool IsFilled => Order.IsFilled;
        public Order Parent => Order.Parent;
        public Order Linked => Order.Linked;
        public Order OCO => Order.OCO;
        public Order ParentOrder => Order.ParentOrder;

        private bool CompareParentItem(AbstractOrderListItem other) {
            if (ParentItem == null && other.ParentItem == null)
                return true;
            if (ParentItem == null || other.ParentItem == null)
                return false;
            return ParentItem.ID == other.ParentItem.ID;
        }

    }
}
