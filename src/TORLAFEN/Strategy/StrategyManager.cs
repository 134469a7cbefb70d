/*
 * Keeps a process-wide map from each strategy's main order to the order items the strategy
 * produced, and starts strategies. Run sends the main order, builds a StrategyContext with it as
 * root, executes the strategy and records its items under the main order. Entries are keyed by
 * Order objects, so ReloadOrders and Reload re-key them by ID to the client's current order
 * objects. ConfirmStrategiesExecution asks the user where strategies run and stores the answer in
 * the global strategy settings.
 */
using System.Collections.Generic;
using BRIRETO.OrderStrategies;
using TORLAFEN.API;
using TORLAFEN.UI;

namespace TORLAFEN.Strategy
{
    public class StrategyManager
    {
        /// <summary>
        /// Static, so the map is shared process-wide through Instance.
        /// </summary>
        private static Dictionary<Order, IEnumerable<OrderItem>> _items = new Dictionary<Order, IEnumerable<OrderItem>>();

        static StrategyManager()
        {
            Instance = new StrategyManager();
        }

        private StrategyManager()
        {
        }

        public static StrategyManager Instance { get; private set; }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the order is already registered.
        /// </summary>
        public void Add(Order order, IEnumerable<OrderItem> items)
        {
            _items.Add(order, items);
        }

        public IEnumerable<OrderItem> GetOrders(Order order)
        {
            if (!_items.ContainsKey(order))
                return NoOrders();
            return _items[order];
        }

        private IEnumerable<OrderItem> NoOrders()
        {
            yield break;
        }

        /// <summary>
        /// Orders no longer found in the client's order table are dropped together with their
        /// items.
        /// </summary>
        public void ReloadOrders()
        {
            var newItems = new Dictionary<Order, IEnumerable<OrderItem>>();
            foreach (var entry in _items)
            {
                var currentOrder = TORLAFENClient.Global.Orders[entry.Key.ID];
                if (currentOrder != null)
                    newItems.Add(currentOrder, entry.Value);
            }
            _items = newItems;
        }

        public void Reload(Order order)
        {
            if (!_items.ContainsKey(order))
                return;

            var newOrder = TORLAFENClient.Global.Orders[order.ID];
            // Nothing is moved when the order is gone or the client returns the same order.
            if (newOrder == null || order == newOrder)
                return;

            _items[newOrder] = _items[order];
            _items.Remove(order);
        }

        internal IStrategyContext Run(OrderDraft initialOrder, StrategyAction strategy)
        {
            var mainOrder = TORLAFENClient.Global.SendOrder(initialOrder);
            var context = new StrategyContext(mainOrder);

            strategy.Execute(context);

            Add(mainOrder, strategy.GetOrders(context));
            return context;
        }

        public event System.EventHandler OnExecutionSideConfirmed;

        public bool ConfirmStrategiesExecution(bool orderExecution)
        {
            // Choosing the side always shows the dialog, because ConfirmExecution is forced on
            // first.
            if (!orderExecution)
                TORLAFEN.API.UI.Global.GlobalConfig.StrategySettings.ConfirmExecution = true;

            if (TORLAFEN.API.UI.Global.GlobalConfig.StrategySettings.ConfirmExecution)
            {
                // The dialog receives ConfirmExecution by ref and may change it, and its answer
                // becomes ExecuteOnServer. When no dialog is shown, the stored ExecuteOnServer is
                // returned.
                TORLAFEN.API.UI.Global.GlobalConfig.StrategySettings.ExecuteOnServer = MessageDialog.Confirm(null, 
                    ref TORLAFEN.API.UI.Global.GlobalConfig.StrategySettings.ConfirmExecution, 
                    Resources.Localize(string.Format("{0}.\n{1}",
                        orderExecution ? "You are about to execute strategy order" : "Please choose side of strategies execution",
                        TORLAFEN.API.UI.Global.GlobalConfig.StrategySettings.ConfirmationText)));

                if (OnExecutionSideConfirmed != null)
                    OnExecutionSideConfirmed(this, new System.EventArgs());
            }
            return TORLAFEN.API.UI.Global.GlobalConfig.StrategySettings.ExecuteOnServer;
        }
    }
}
