/*
 * Builds a three-order bracket around an initial order, using per-symbol settings read from UI
 * storage and edited in a property dialog when an item is selected. FillParameters copies those
 * settings into a server parameter list. ExecuteOnClient places an opposite-side limit order and
 * stop order at offsets from the initial price, sends them linked to the initial order, and runs a
 * condition tree that moves the stop through three price levels. GetOrders previews the two exit
 * prices for a given size.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.API.Strategies;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.Strategy
{
    /// <summary>
    /// Defines a BFG strategy.
    /// </summary>
    public class BFGStrategy : OrderStrategy
    {
        public override object SelectedItem
        {
            get { return null; }
            // The value itself is ignored: any non-null selection opens the configuration dialog,
            // and the getter always returns null, so no selection is kept.
            set
            {
                if (value != null)
                    Configure();
            }
        }

        /// <summary>
        /// Gets the name of the strategy.
        /// </summary>
        public override string Name
        {
            get { return "BFG"; }
        }

        /// <summary>
        /// Gets the number of orders used by the strategy.
        /// </summary>
        public override int Quantity
        {
            get { return 3; }
        }

        /// <summary>
        /// Configure and GetOrders look up settings by the strategy's own Contract, while
        /// FillParameters and ExecuteOnClient use the initial order's contract.
        /// </summary>
        public string BaseSymbol
        {
            get { return Contract.BaseSymbol; }
        }

        public void Configure()
        {
            PropertyDialog.EditLocalized(
                Get(BaseSymbol),
                "BFG Strategy: {0}", BaseSymbol);
        }

        /// <summary>
        /// Settings are keyed by base symbol alone, so every contract that shares a base symbol
        /// reads the same settings entry.
        /// </summary>
        private BFGStrategySettings Get(string symbol)
        {
            return UIGlobal.Storage.Get<BFGStrategySettings>(symbol);
        }

        /// <summary>
        /// Set the parameters for the strategy.
        /// </summary>
        /// <param name="initialOrder">The order (or other strategy) that started the strategy processing.</param>
        /// <param name="paramList">The parameter list to fill in.</param>
        /// <returns>The parameter list passed to the method.</returns>
        protected override ServerStrategyParamList FillParameters(
            OrderDraft initialOrder, ServerStrategyParamList paramList)
        {
            BFGStrategySettings bfg = Get(initialOrder.Contract.BaseSymbol);
            // The parameter names must match those the server-side strategy reads. The offsets are
            // passed unsigned here, unlike ExecuteOnClient, which applies the side sign itself.
            paramList.ValueParam("Limit").Value = bfg.Limit;
            paramList.ValueParam("InitialStop").Value = bfg.InitialStop;
            paramList.ValueParam("Level1").Value = bfg.Level1;
            paramList.ValueParam("Level2").Value = bfg.Level2;
            paramList.ValueParam("Stop1").Value = bfg.Stop1;
            paramList.ValueParam("Stop2").Value = bfg.Stop2;
            paramList.ValueParam("FinalStop").Value = bfg.FinalStop;
            return paramList;
        }

        protected override BRIRETO.OrderStrategies.IStrategyContext ExecuteOnClient(OrderDraft initialOrder)
        {
            BFGStrategySettings bfg = Get(initialOrder.Contract.BaseSymbol);
            // Exits go on the opposite side, and mult flips the sign of every offset. For example,
            // a buy at 100 with Limit 5 and InitialStop -3 gives a sell limit at 105 and a stop at
            // 97; the same sell order gives 95 and 103.
            OrderSide bfgSide = Tools.IsBuySide(initialOrder.Side) ? OrderSide.Sell : OrderSide.Buy;
            double mult = Tools.IsBuySide(initialOrder.Side) ? 1 : -1;

            OrderDraft draft = TORLAFENClient.Global.CreateDraft();
            OrderDraft stop = TORLAFENClient.Global.CreateDraft();

            draft.Account = stop.Account = initialOrder.Account;
            draft.Contract = stop.Contract = initialOrder.Contract;
            draft.Side = stop.Side = bfgSide;
            draft.Quantity = stop.Quantity = initialOrder.Quantity;

            draft.Type = OrderType.Limit;
            draft.Price = initialOrder.Price + mult * bfg.Limit;
            draft.Comments = Resources.Localize("Strategy limit");

            stop.Type = OrderType.Stop;
            stop.Price = initialOrder.Price + mult * bfg.InitialStop;
            stop.Comments = Resources.Localize("Strategy stop");

            // If either draft fails validation, nothing is sent and the caller gets null instead
            // of a context.
            if (draft.GetInvalidParts() != OrderParts.None)
                return null;
            if (stop.GetInvalidParts() != OrderParts.None)
                return null;

            // Each PriceReached node watches the level given by its offset, in the direction taken
            // from the buy flag, and moves the order named "stop" to a new price: Level1 to Stop1,
            // Level2 to Stop2, and the limit price to FinalStop. All three sit under the "root"
            // OrderFill node.
            var strategy = new BRIRETO.OrderStrategies.OrderFill(
                "root",
                new BRIRETO.OrderStrategies.PriceReached(
                   "stop",
                   Tools.IsBuySide(initialOrder.Side),
                   initialOrder.Price + mult * bfg.Level1,
                   new BRIRETO.OrderStrategies.OrderActions.ModifyOrderPrice(
                       "stop",
                       initialOrder.Price + mult * bfg.Stop1)),
                new BRIRETO.OrderStrategies.PriceReached(
                   "stop",
                   Tools.IsBuySide(initialOrder.Side),
                   initialOrder.Price + mult * bfg.Level2,
                   new BRIRETO.OrderStrategies.OrderActions.ModifyOrderPrice(
                       "stop",
                       initialOrder.Price + mult * bfg.Stop2)),
                new BRIRETO.OrderStrategies.PriceReached(
                    "stop",
                    Tools.IsBuySide(initialOrder.Side),
                    initialOrder.Price + mult * bfg.Limit,
                    new BRIRETO.OrderStrategies.OrderActions.ModifyOrderPrice(
                        "stop",
                        initialOrder.Price + mult * bfg.FinalStop)));
            // The limit and stop are sent linked to the initial order before the tree runs, so the
            // context already holds them when Execute starts.
            var context = new BFGStrategyContext(
                TORLAFENClient.Global.SendLinkedOrders(initialOrder, new[] { draft, stop }));

            strategy.Execute(context);
            return context;
        }

        /// <summary>
        /// Gets the items offered for the strategy.
        /// </summary>
        /// <returns>The configuration item.</returns>
        public override IEnumerable<object> GetItems()
        {
            yield return StrategyUIHost.ConfigureItemName;
        }

        /// <summary>
        /// Returns a set of Orders used for the strategy.
        /// </summary>
        /// <param name="qty">The size of the trade.</param>
        /// <param name="price">The price of the trade.</param>
        public override IEnumerable<BRIRETO.OrderStrategies.OrderItem> GetOrders(int qty, double price)
        {
            double step;
            var bfg = Get(BaseSymbol);
            // The sign comes from qty, so a qty of zero takes step -1 and subtracts the offsets.
            // For example, qty 2 at 50 with Limit 4 yields 54, while qty -2 yields 46.
            step = (qty > 0) ? 1 : -1;
            yield return new BRIRETO.OrderStrategies.OrderItem(qty, price + step * bfg.Limit);
            yield return new BRIRETO.OrderStrategies.OrderItem(qty, price + step * bfg.InitialStop);
        }
    }
}
