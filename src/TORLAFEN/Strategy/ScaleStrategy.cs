/*
 * Sends a market order that adds to or reduces the net position in one contract for an account or
 * allocation block, and attaches scale actions for working stop and limit orders on that contract.
 * Execute builds the draft and gathers the working orders on the closing side of the position. It
 * wraps the stop group and the limit group each in a ScaleAction, or a NullAction when the group
 * is empty, under an OrderFill rooted at "root". After sending the order it runs that fill on a
 * new ScaleStrategyContext; a null result means SendOrder returned null.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;
using OrderState = TORLAFEN.Data.OrderState;
using Contract = TORLAFEN.API.Contract;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Strategy
{
    public class ScaleStrategy
    {
        public enum ScaleMode
        {
            None,
            Nearest,
            Furthest,
            // No scaling: the name the scale action reads.
            Incorrect = None
        }

        public ScaleStrategyContext Execute(IAccountOrBlock account,
            Contract contract, int scaleQty, bool scaleOut, ScaleMode stopMode, ScaleMode limitMode)
        {
            var netPosition = account.AvgPositions[contract].Net;

            var draft = TORLAFENClient.Global.CreateDraft();
            draft.Contract = contract;
            Hub.Instance.SetAccount(draft, account);

            // Scaling out is capped at the absolute net volume, e.g. scaleQty 5 with net -3 sends
            // 3; scaling in sends scaleQty as given.
            draft.Quantity = scaleOut ? Math.Min(scaleQty, Math.Abs(netPosition.Volume)) : scaleQty;
            // Scaling out trades against the position and scaling in trades with it; a net volume
            // of 0 counts as short, so scaling in sells and scaling out buys.
            draft.Side = scaleOut ? (netPosition.Volume > 0 ? OrderSide.Sell : OrderSide.Buy) : (netPosition.Volume > 0 ? OrderSide.Buy : OrderSide.Sell);
            draft.Type = OrderType.Market;
            draft.Comments = "Scale";

            var stopOrders = new List<Order>();
            var limitOrders = new List<Order>();

            // The scan of all client orders runs only when at least one of the two modes asks for
            // scaling.
            if (stopMode != ScaleMode.None || limitMode != ScaleMode.None)
            {
                foreach (var order in TORLAFENClient.Global.Orders)
                {
                    if (!Hub.AccountOrBlockFilter(account, order.Account, order.AllocationBlock) || order.Contract != contract || !Tools.IsWorking(order.CurrentState))
                        continue;

                    // Keeps only orders on the side that closes the net position: sells when long,
                    // buys when short or flat.
                    if (order.Side != (netPosition.Volume > 0 ? OrderSide.Sell : OrderSide.Buy))
                        continue;

                    // All four stop-like types go into the stop group; only plain Limit orders go
                    // into the limit group.
                    if (stopMode != ScaleMode.None && (order.Type == OrderType.Stop || order.Type == OrderType.TrailingStopLimit || order.Type == OrderType.TrailingStopLoss || order.Type == OrderType.StopLimit))
                    {
                        stopOrders.Add(order);
                    }

                    if (limitMode != ScaleMode.None && order.Type == OrderType.Limit)
                    {
                        limitOrders.Add(order);
                    }
                }
            }

            var stopScale = stopOrders.Count <= 0 ? (StrategyAction) new NullAction() : new ScaleAction(stopMode, scaleOut, stopOrders);
            var limitScale = limitOrders.Count <= 0 ? (StrategyAction) new NullAction() : new ScaleAction(limitMode, scaleOut, limitOrders);
            var fill = new OrderFill("root", stopScale, limitScale);
            var order2 = Hub.Instance.SendOrder(draft);
            if (order2 != null)
            {
                var context = new ScaleStrategyContext(order2);

                fill.Execute(context);

                return context;
            }

            return null;
        }
    }
}
