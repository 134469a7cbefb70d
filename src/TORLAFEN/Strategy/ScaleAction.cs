/*
 * Adjusts a set of existing scale orders after the root order's fill quantity changes. The
 * constructor sorts the orders with ScaleOrderComparer and records their total unfilled quantity
 * and the quantity of the order sorted last. Execute reads the "root" order from the context. It
 * then either trims the sorted orders so their working total shrinks by the root's fills,
 * cancelling or reducing the tail, or grows the last-sorted order by the root's fills. Each
 * touched order is registered in the context under its ID string before a CancelOrder or
 * ModifyOrder action is run by that name.
 */
using System;
using System.Collections.Generic;
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;
using TORLAFEN.API;
using TORLAFEN.Data;
using P = TORLAFEN.Data;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Strategy
{
    public class ScaleAction: StrategyAction
    {
        private readonly int _initialFirstOrderQty;
        private readonly int _initialWorkingQty;
        private readonly List<Order> _orders;
        private readonly bool _scaleOut;

        public override IEnumerable<StrategyAction> Actions
        {
            get { return new List<StrategyAction>(); }
        }

        public ScaleAction(ScaleStrategy.ScaleMode scaleMode, bool scaleOut, List<Order> orders)
        {
            _scaleOut = scaleOut;
            // With an Incorrect mode or no orders, _orders stays null and Execute does nothing.
            if (scaleMode == ScaleStrategy.ScaleMode.Incorrect || orders.Count == 0)
                return;

            if (scaleMode != ScaleStrategy.ScaleMode.Incorrect)
            {
                _orders = orders;
                _orders.Sort(new ScaleOrderComparer(scaleMode));
                // Sums unfilled quantity: an order of 5 with 2 filled and an order of 3 with none
                // give 6.
                foreach (var order in _orders)
                    _initialWorkingQty += order.Quantity - order.Fills.TotalQuantity;

                _initialFirstOrderQty = FirstOrder.Quantity;
            }
        }

        private Order FirstOrder
        {
            get { return _orders[_orders.Count - 1]; }
        }

        public override void Execute(IStrategyContext context)
        {
            if (_orders == null || _orders.Count == 0)
                return;

            var root = context["root"];

            if (root == null)
                return;

            if (_scaleOut)
            {
                // Target working total. Orders with 3, 3 and 3 unfilled (9) and a root filled 4
                // give 5: the first keeps 3, the second is modified to 2 and the third is
                // cancelled.
                var toModify = _initialWorkingQty - root.FilledQuantity;
                var iterQty = 0;

                foreach (var order in _orders)
                {
                    var oName = order.ID.ToString();
                    // Once the running total has reached the target, every later order is surplus
                    // and is cancelled unless it is already final.
                    if (iterQty >= toModify) // when we should cancel some orders
                    {
                        if (!order.IsFinalState)
                        {
                            context.AddOrder(new StrategyOrder(order, oName));
                            new CancelOrder(oName).Execute(context);
                        }
                    }
                    else
                    {
                        var qty = order.Quantity - order.Fills.TotalQuantity;
                        iterQty += qty;
                        if (iterQty > toModify) // when we should modify some orders
                        {
                            // Removes only the overshoot from the order's full quantity: Quantity
                            // 3 with a running total of 6 against a target of 5 gives 2.
                            var iQty = order.Quantity - (iterQty - toModify);
                            context.AddOrder(new StrategyOrder(order, oName));
                            new ModifyOrder(oName, iQty, false).Execute(context);
                        }
                    }
                }
            }
            else  // when we should increment first order
            {
                var name2 = FirstOrder.ID.ToString();
                // Built from the initial quantity rather than the current one, so a repeated call
                // for the same root fills sets the same value. An initial 2 and a root filled 3
                // give 5.
                var iQty = _initialFirstOrderQty + root.FilledQuantity;
                context.AddOrder(new StrategyOrder(FirstOrder, name2));
                new ModifyOrder(name2, iQty, false).Execute(context);
            }       
        }

        public override void SendInitialOrders(IStrategyContext context) // root order should be created in the strategy
        {
        }


        private class ScaleOrderComparer: Comparer<Order>
        {
            private readonly ScaleStrategy.ScaleMode _scaleMode;

            public ScaleOrderComparer(ScaleStrategy.ScaleMode scaleMode)
            {
                _scaleMode = scaleMode;
            }

            public override int Compare(Order x, Order y)
            {
                // For a buy limit order in a mode other than Furthest, the final negation leaves
                // prices ascending. A limit type, a sell side and Furthest each flip that order,
                // and only x's type and side are looked at. Equal prices end up in descending ID
                // order.
                int result = x.Price.CompareTo(y.Price);
                if (x.Type != P.OrderType.Market)
                    result = -result;
                if (x.Side != OrderSide.Buy)
                    result = -result;
                if (_scaleMode == ScaleStrategy.ScaleMode.Furthest)
                    result = -result;

                if (result == 0) // for better sorting
                    result = x.ID.CompareTo(y.ID);
                return -result;
            }
        }
    }
    
}
