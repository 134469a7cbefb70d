/*
 * Shows orders as a tree whose items live in one static dictionary keyed by order ID, shared by
 * every OrderList. The constructor subscribes to client events and loads the current items. Each
 * order event goes through RefreshOrder: it creates the item if it is missing, adds it to this
 * list or marks it changed, then marks its visible parent and all descendants. UpdateOrders brings
 * the dictionary in line with the client's orders on load and reload. Dispose removes the same
 * event handlers the constructor added.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using TORLAFEN.API.Bases;
using TORLAFEN.UI.View;
using TORLAFEN.UI.ExtListView;
using TORLAFEN.Data;

// ReSharper disable once CheckNamespace
namespace TORLAFEN.API.UI.Views
{
    public class OrderList : ExtTreeList<AbstractOrderListItem>
    {
        public class OrderComparer : IComparer<AbstractOrderListItem>
        {
            public int Compare(AbstractOrderListItem x, AbstractOrderListItem y)
            {
                return CompareOrders(x, y);
            }
        }

        private readonly TORLAFENClient _client;
        /// <summary>
        /// Static, so a login on any list clears it for all of them.
        /// </summary>
        private static readonly Dictionary<int, AbstractOrderListItem> _orders = new Dictionary<int, AbstractOrderListItem>();

        public OrderList():this(NoFilter)
        {
            

        }

        public OrderList(Filter<AbstractOrderListItem> filter)
            : base(filter, new OrderComparer(), o => o?.GetVisibleParent(), true)
        {
            _client = TORLAFENClient.Global;
            // With no global client there are no subscriptions and no initial load.
            if (_client != null)
            {
                _client.OnOrderConfirmed += ClientOnOrderConfirmed;
                _client.OnOrderFilled += ClientOnOrderFilled;
                _client.OnOrderStateChanged += ClientOnOrderStateChanged;                
                _client.OnLoginComplete += ClientOnLoginComplete;
                _client.OnCommandUpdated += Client_OnCommandUpdated;
                _client.OnPostAllocation += ClientOnPostAllocation;
                Global.GlobalConfig.AvgCustomPriceFormat.Changed += AvgCustomPriceFormat_Changed;                
                Load(GetOrders());
            }
        }

        private static IEnumerable<AbstractOrderListItem> GetOrders()
        {
            UpdateOrders(_orders);
            return _orders.Values;
        }
        // ReSharper disable once SuggestBaseTypeForParameter
        private static void UpdateOrders(Dictionary<int, AbstractOrderListItem> orderListItemDictionary)
        {
            if (TORLAFENClient.Global == null) { return; }
            var orders = TORLAFENClient.Global.Orders;
            // First pass: creates an item for each client order not yet in the dictionary.
            foreach (var order in TORLAFEN.Tools.Where(orders, order => !orderListItemDictionary.ContainsKey(order.ID)))
                orderListItemDictionary.Add(order.ID, new OrderListItem(order));

            // Takes a list snapshot so the dictionary can be changed inside the loop. Only
            // OrderListItem values are checked; other item kinds are left alone.
            foreach (var orderItem in TORLAFEN.Tools.AsList(TORLAFEN.Tools.Select(orderListItemDictionary, o => o.Value is OrderListItem, o => o.Value)))
            {
                if (!orders.ContainsKey(orderItem.ID))
                {
                    // When the order is no longer known to the client, its item and its direct
                    // children's entries are removed.
                    orderListItemDictionary.Remove(orderItem.ID);
                    TORLAFEN.Tools.ForEach(orderItem.ChildItems, o => orderListItemDictionary.Remove(o.Key));
                    continue;
                }
                // ABParent takes precedence over ParentOrder. Items that already have a ParentItem
                // are skipped.
                var parentOrder = orderItem.ABParent ?? orderItem.ParentOrder;
                if (parentOrder != null && orderItem.ParentItem == null)
                {
                    var parentOrderListItem = orderListItemDictionary[parentOrder.ID];
                    if (parentOrderListItem == null) { continue; }
                    parentOrderListItem.AddChild(orderItem);
                    // If attaching leaves the item under a parent item whose ID is not yet
                    // registered, that parent item is registered too.
                    if (orderItem.ParentItem!=null && !orderListItemDictionary.ContainsKey(orderItem.ParentItem.ID))
                        orderListItemDictionary.Add(orderItem.ParentItem.ID,orderItem.ParentItem);
                }
            }
        }

        public override void Reload()
        {
            Load(GetOrders());
        }

        private void ClientOnPostAllocation(Order order, Contract contract, PostAllocationBlock allocationBlock, PostAllocationCheckResult result)
        {
            if (result == PostAllocationCheckResult.OK)
                RefreshOrder(order);
        }

        /// <summary>
        /// Maps non-positive IDs to int.MaxValue + id, so they sort after all positive IDs without
        /// overflow. Example: 7 stays 7, -5 becomes MaxValue-5, and 0 becomes MaxValue, giving the
        /// order 7, -5, 0.
        /// </summary>
        public static int CompareOrders(AbstractOrderListItem x, AbstractOrderListItem y)
        {
            var xId = x.ID;
            var yId = y.ID;
            if (xId <= 0) xId = int.MaxValue + xId; 
            if (yId <= 0) yId = int.MaxValue + yId;
            return xId.CompareTo(yId);
        }

        private void AvgCustomPriceFormat_Changed(object sender,CustomPriceFormatEventArgs e)
        {
            // A format change can alter every displayed price, so the whole list is signalled
            // rather than single rows.
            RaiseListChanged();
        }

        public override void Dispose()
        {
            if (_client != null)
            {
                _client.OnCommandUpdated -= Client_OnCommandUpdated;
                _client.OnOrderConfirmed -= ClientOnOrderConfirmed;
                _client.OnOrderFilled -= ClientOnOrderFilled;
                _client.OnOrderStateChanged -= ClientOnOrderStateChanged;
                _client.OnLoginComplete -= ClientOnLoginComplete;
                _client.OnPostAllocation -= ClientOnPostAllocation;
                Global.GlobalConfig.AvgCustomPriceFormat.Changed -= AvgCustomPriceFormat_Changed;                
            }
            base.Dispose();
        }

        private void ClientOnLoginComplete()
        {
            // Clears the shared items so Reload rebuilds them from the new session's orders.
            _orders.Clear();
            Reload();
        }

        private void ClientOnOrderStateChanged(Order order, OrderState oldOrderState)
        {
            RefreshOrder(order);
        }

        private void ClientOnOrderFilled(Order order, Fill fill)
        {
            RefreshOrder(order);
        }

        private void ClientOnOrderConfirmed(Order order, int oldOrder)
        {
            AbstractOrderListItem item;
            // The order now has a new ID. The item under the old ID leaves both the dictionary and
            // this list, and RefreshOrder then creates an item under the new ID.
            if (_orders.TryGetValue(oldOrder, out item)){_orders.Remove(oldOrder); Remove(item);}
            RefreshOrder(order);
        }

        private void Client_OnCommandUpdated(Order order, Command command)
        {
            RefreshOrder(order);
        }

        #region (+) Add(AbstractOrderListItem item) ...
        public override void Add(AbstractOrderListItem item)
        {            
            // Except for group items, the item's descendants are removed from the list, deepest
            // first, before the item is added.
            if (!(item is OrderGroupListItem))
                RemoveChildren(item);
            base.Add(item);
        }

        #endregion

        #region (+) CreateListItem(Order order) ...
        /// <summary>
        /// Attaches the new item under its parent's item when that parent is registered. It is only
        /// called for IDs not yet in the dictionary, so the final Add does not collide.
        /// </summary>
        private OrderListItem CreateListItem(Order order)
        {
            var listItem = new OrderListItem(order);
            var parentOrder = order.ABParent ?? order.ParentOrder;
            AbstractOrderListItem parent;
            if (parentOrder != null && _orders.TryGetValue(parentOrder.ID, out parent))
            {
                parent.AddChild(listItem);
                if (listItem.ParentItem != null && !_orders.ContainsKey(listItem.ParentItem.ID))
                    _orders.Add(listItem.ParentItem.ID,listItem.ParentItem);
            }
            _orders.Add(order.ID, listItem);
            return listItem;
        }
        #endregion

        #region (+) void RefreshOrder(Order order) ...
        private void RefreshOrder(Order order)
        {
            AbstractOrderListItem orderItem;
            if (!_orders.TryGetValue(order.ID, out orderItem))
                orderItem = CreateListItem(order);
            // The items are shared by every order list; one that this list does not hold yet (a
            // new order) is added to it.
            if (Holds(orderItem))
                Changed(orderItem);
            else
                Add(orderItem);
            // After the item itself, its visible parent and then every descendant are marked
            // changed, so related rows redraw too.
            var parentOrderItem = orderItem.GetVisibleParent();
            if (parentOrderItem != null)
                Changed(parentOrderItem);
            RefreshChildren(orderItem.ChildItems.Values);
        }
        #endregion

        #region (+) void RefreshChildren(ICollection<AbstractOrderListItem> orders) ...
        private void RefreshChildren(ICollection<AbstractOrderListItem> orders)
        {
            if (orders == null) {return;}
            foreach (var order in orders)
            {
                Changed(order);
                RefreshChildren(order.ChildItems.Values);
            }
        }

        #endregion

        #region (+) void RemoveChildren(AbstractOrderListItem order) ...
        private void RemoveChildren(AbstractOrderListItem order)
        {
            foreach(var pair in order.ChildItems)
            {
                RemoveChildren(pair.Value);
                Remove(pair.Value);
            }
        }
        #endregion

        #region (+) AbstractOrderListItem GetOrderListItem(Order order) ...
        /// <summary>
        /// Returns null for a null order or an unregistered ID. The item may belong to the shared
        /// dictionary without being held by this list.
        /// </summary>
        public AbstractOrderListItem GetOrderListItem(Order order)
        {
            if (order == null)
                return null;
            AbstractOrderListItem orderItem;
            _orders.TryGetValue(order.ID, out orderItem);
            return orderItem;
        }
        #endregion
    }
}
