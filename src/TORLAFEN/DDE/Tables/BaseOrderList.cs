/*
 * Keeps an order list whose items are also indexed by ID in a dictionary, so client order events
 * can find the item for an order without scanning the list. The constructor hooks three events
 * from the global client: fill, state change and command update. It also hooks the
 * average-price-format setting. Dispose unhooks the same four, but only when a client was present.
 * Each order event goes through RefreshOrder, which raises a change only for items that are
 * indexed and still in the list. Every override that adds, inserts, removes or clears updates the
 * dictionary together with the base list, so the two stay in step.
 */
using System.Collections.Generic;

using API = TORLAFEN.API;
using UI = TORLAFEN.UI;

namespace TORLAFEN.DDE.Tables
{
    public class BaseOrderList : UI.View.BaseExtList<API.UI.AbstractOrderListItem>
    {
        /// <summary>
        /// Maps order ID to its list item. It changes only through the overrides below, which must
        /// mirror every change made to the base list.
        /// </summary>
        private readonly Dictionary<int, API.UI.AbstractOrderListItem> _index = new Dictionary<int, API.UI.AbstractOrderListItem>();
        private readonly API.TORLAFENClient _client;

        public BaseOrderList()
        {
            _client = API.TORLAFENClient.Global;
            // Without a global client no handlers are attached, and Dispose skips detaching for
            // the same reason.
            if (_client != null)
            {
                _client.OnOrderFilled += ClientOnOrderFilled;
                _client.OnOrderStateChanged += ClientOnOrderStateChanged;
                _client.OnCommandUpdated += Client_OnCommandUpdated;
                API.UI.Global.GlobalConfig.AvgCustomPriceFormat.Changed += AvgCustomPriceFormat_Changed;
            }
        }

        private void AvgCustomPriceFormat_Changed(object sender, API.UI.CustomPriceFormatEventArgs e)
        {
            // A format change affects how every row shows prices, so the whole list is signalled
            // rather than a single item.
            RaiseListChanged();
        }

        public override void Dispose()
        {
            if (_client != null)
            {
                _client.OnCommandUpdated -= Client_OnCommandUpdated;
                _client.OnOrderFilled -= ClientOnOrderFilled;
                _client.OnOrderStateChanged -= ClientOnOrderStateChanged;
                API.UI.Global.GlobalConfig.AvgCustomPriceFormat.Changed -= AvgCustomPriceFormat_Changed;
            }

            base.Dispose();
        }

        private void ClientOnOrderStateChanged(API.Order Order, TORLAFEN.Data.OrderState OldOrderState)
        {
            RefreshOrder(Order);
        }

        private void ClientOnOrderFilled(API.Order Order, API.Fill Fill)
        {
            RefreshOrder(Order);
        }

        private void Client_OnCommandUpdated(API.Order Order, API.Command Command)
        {
            RefreshOrder(Order);
        }

        private void RefreshOrder(API.Order order)
        {
            API.UI.AbstractOrderListItem listItem;
            // Orders that have no item in this list are ignored.
            if (GetListItem(order, out listItem))
            {
                Changed(listItem);
            }
        }

        public bool GetListItem(API.Order order, out API.UI.AbstractOrderListItem listItem)
        {
            return _index.TryGetValue(order.ID, out listItem);
        }

        public override void Changed(API.UI.AbstractOrderListItem item)
        {
            // Forwards only if the item is still in the list, so updates for removed items raise
            // nothing.
            if (IndexOf(item) > -1)
            {
                base.Changed(item);
            }
        }

        public override void Add(API.UI.AbstractOrderListItem item)
        {
            // Indexing first means a duplicate ID throws before the base list changes.
            _index.Add(item.ID, item);
            base.Add(item);
        }

        public override void Clear()
        {
            _index.Clear();
            base.Clear();
        }

        public override void Insert(int index, API.UI.AbstractOrderListItem item)
        {
            _index.Add(item.ID, item);
            base.Insert(index, item);
        }

        public override bool Remove(API.UI.AbstractOrderListItem item)
        {
            _index.Remove(item.ID);
            return base.Remove(item);
        }

        public override void RemoveAt(int index)
        {
            // The item is read before removal, because afterwards the same index would hold the
            // next item.
            API.UI.AbstractOrderListItem item = this[index];
            _index.Remove(item.ID);
            base.RemoveAt(index);
        }

        public override void Load(IEnumerable<API.UI.AbstractOrderListItem> list)
        {
            _index.Clear();
            // Indexes the items without adding them, since base.Load fills the list itself.
            AddRange(list, false);
            base.Load(list);
        }

        public override void AddRange(IEnumerable<API.UI.AbstractOrderListItem> col)
        {
            AddRange(col, true);
        }

        private void AddRange(IEnumerable<API.UI.AbstractOrderListItem> col, bool callBase)
        {
            // Dictionary.Add throws on a repeated ID, so a collection with duplicate IDs stops
            // partway through indexing.
            col.ForEach(o => _index.Add(o.ID, o));
            if (callBase) { base.AddRange(col); }
        }
    }
}
