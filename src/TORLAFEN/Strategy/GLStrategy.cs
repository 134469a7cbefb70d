/*
 * Builds a client-side bracket around an entry order, with every price offset counted in ticks
 * from the root order's price. When the root fills, a limit target and a first stop, each sized at
 * two thirds of the filled quantity, are linked by KeepQtyOCO. A second stop covers the rest of
 * the quantity. If either the target or the first stop completes, the root is cancelled. A
 * completed target also tightens the second stop and later moves it past the entry once price runs
 * further.
 */
using System.Collections.Generic;
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;
using TORLAFEN.API;
using TORLAFEN.API.Strategies;
using TORLAFEN.Data;

namespace TORLAFEN.Strategy
{
    public class GLStrategy : OrderStrategy
    {
        /// <summary>
        /// Offsets in ticks: positive means the profit direction of the original order, negative
        /// the loss direction.
        /// </summary>
        private const int LimitOffset = 4;
        private const int StopOffset1 = -6;
        private const int StopOffset2 = -2;
        private const int StopOffset3 = 1;
        private const int PriceOffset = 6;

        /// <summary>
        /// This strategy has no selectable items, so writes are ignored.
        /// </summary>
        public override object SelectedItem
        {
            get { return null; }
            set { }
        }

        public override string Name => "GL";

        public override int Quantity => 3;

        protected override ServerStrategyParamList FillParameters(OrderDraft initialOrder, ServerStrategyParamList paramList)
        {
            return paramList;
        }

        protected override IStrategyContext ExecuteOnClient(OrderDraft initialOrder)
        {
            // Exits trade on the opposite side. Example: a buy at 100 with tick 0.25 gives
            // tickSize +0.25, a limit at 101, a first stop at 98.5, and a second stop moved to
            // 99.5, then to 100.25 once price reaches 101.5.
            var side = Tools.IsBuySide(initialOrder.Side) ? TORLAFEN.Data.OrderSide.Sell : TORLAFEN.Data.OrderSide.Buy;
            var dir = Tools.IsBuySide(initialOrder.Side) ? 1 : -1;
            var tickSize = initialOrder.Contract.TickSize * dir;
            var strategy = new OrderFill("root", new SendOrder("Limit", "root", side, new FilledQty("root", 2.0/3.0), OrderType.Limit, new OffsetPrice("root", LimitOffset*tickSize),
                                          new OrderFill("Limit", new KeepQtyOCO("Limit", "Stop1")),
                                          new OrderCompleted("Limit", new CancelOrder("root"), new ModifyOrderPrice("Stop2", new OffsetPrice("root", StopOffset2*tickSize)),
                                                new PriceReached("Stop2", dir > 0, new OffsetPrice("root", 6*tickSize), new ModifyOrderPrice("Stop2", new OffsetPrice("root", StopOffset3 * tickSize))))),
                                        new SendOrder("Stop1", "root", side, new FilledQty("root", 2 / 3.0), OrderType.StopMarket, new OffsetPrice("root", StopOffset1 * tickSize),
                                            new OrderCompleted("Stop1", new CancelOrder("root")),
                                            new OrderFill("Stop1", new KeepQtyOCO("Stop1", "Limit"))),
                                        new SendOrder("Stop2", "root", side, new FilledQty("root", 2 / 3.0, true), OrderType.StopMarket, new OffsetPrice("root", StopOffset1*tickSize))
                                            );
            return StrategyManager.Instance.Run(initialOrder, strategy);
        }

        public override IEnumerable<object> GetItems()
        {
            yield break;
        }

        public override IEnumerable<OrderItem> GetOrders(int qty, double price)
        {
            var tickSize = Contract.TickSize * (qty > 0 ? 1 : -1);
            // Preview only: qty*2/3 is integer division truncating toward zero, so 3 gives 2 and
            // -3 gives -2, while the stop row shows the full quantity.
            yield return new OrderItem(qty * 2 / 3, price + tickSize * LimitOffset);
            yield return new OrderItem(qty, price + tickSize * StopOffset1);
        }
    }
}
