/*
 * Places a stop or stop-limit order priced from the price of a named reference, then moves it in
 * steps as the price passes a trigger. Execute either resizes the live order under OrderName or
 * builds one from the reference order with CreateDraft, sends it and attaches it, which starts the
 * ReachingTrigger phase. PriceChanged then moves through ReachingTrigger and TrailingMode, calling
 * TrailOrder or ModifyOrder as the price moves. The handlers for the static ModifySent event and
 * the client command event are subscribed in the constructor and removed in Stopped. They record
 * this instance's own change commands, so any other sent change sets a flag that OrderChanged
 * reports.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.Strategy;
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;
using OrderState = TORLAFEN.Data.OrderState;
using Contract = TORLAFEN.API.Contract;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Strategy
{
    public class TrailingStop : OrderCondition
    {
        /// <summary>
        /// Limit offset, applied opposite to the stop offset (see CalculateTargetPrices).
        /// </summary>
        private readonly double _limit;
        private readonly StrategyValue<int> _qty;
        private readonly string _reference;
        private readonly OrderSide _side;
        private readonly Contract _contract;
        private readonly double _stop;
        /// <summary>
        /// Step by which TrailOrder moves the stop, limit and trigger prices each time.
        /// </summary>
        private readonly double _trailingFactor;
        private readonly TrailingStopMode _trailingMode;
        /// <summary>
        /// Distance of the first trigger from the reference price, on the side opposite the stop.
        /// </summary>
        private readonly double _trailingTrigger;
        private readonly OrderType _type;
        /// <summary>
        /// ChangeOrder commands this instance sent itself; a sent change missing from this list
        /// counts as external.
        /// </summary>
        private readonly List<Command> _modifyCommands = new List<Command>();
        /// <summary>
        /// Only ever set to true here; once set, OrderChanged returns true while the reference
        /// exists.
        /// </summary>
        private bool _externallyModified;
        /// <summary>
        /// Price at the last EveryTick move; the next trail amount is measured from it.
        /// </summary>
        private double _lastPrice;
        private double _limitPrice;
        /// <summary>
        /// Null until AttachOrder; a null phase matches no case in PriceChanged, so nothing trails.
        /// </summary>
        private TrailingStopPhase? _phase;
        private double _stopPrice;
        private double _triggerPrice;

        public TrailingStop(Contract contract, string name, string reference, OrderSide side,
            StrategyValue<int> qty, OrderType type, double stop, double limit,
            double trailingTrigger, double trailingFactor, TrailingStopMode trailingMode, params
            StrategyAction[] actions)
            : base(name, actions)
        {
            _reference = reference;
            _side = side;
            _qty = qty;
            _type = type;
            _contract = contract;
            _stop = stop;
            _limit = limit;
            _trailingTrigger = trailingTrigger;
            _trailingFactor = trailingFactor;
            _trailingMode = trailingMode;

            // Both events are static or global, so they keep this instance reachable until Stopped
            // removes the handlers.
            AssignEventHandlers();
        }

        /// <summary>
        /// Yields one item: the quantity, positive for buy and negative for sell, at the freshly
        /// computed stop price; the quantity comes from GetSpecial, not Get.
        /// </summary>
        public virtual IEnumerable<OrderItem> GetOrders(IStrategyContext context)
        {
            CalculateTargetPrices(context);
            yield return new OrderItem(
                (Tools.IsBuySide(_side) ? 1 : -1)*
                _qty.GetSpecial(context), _stopPrice);
        }

        /// <summary>
        /// TrailingStopLimit maps to StopLimit; every other type, TrailingStopLoss included, maps
        /// to Stop.
        /// </summary>
        private static OrderType GetTargetOrderType(OrderType orderType)
        {
            return orderType == OrderType.TrailingStopLimit ? OrderType.StopLimit : OrderType.Stop;
        }

        private void CalculateTargetPrices(IStrategyContext context)
        {
            var current = new OffsetPrice(_reference, 0).Get(context);

            CalculateTargetPrices(current);
        }

        /// <summary>
        /// Buy side puts the stop above the current price and the limit and trigger below it; e.g.
        /// current 100, stop 2, limit 1, trigger 3 gives stop 102, limit 99, trigger 97. Sell side
        /// mirrors this.
        /// </summary>
        private void CalculateTargetPrices(double current)
        {
            if (Tools.IsBuySide(_side))
            {
                _stopPrice = current + _stop;
                _limitPrice = current - _limit;
                _triggerPrice = current - _trailingTrigger;
            }
            else
            {
                _stopPrice = current - _stop;
                _limitPrice = current + _limit;
                _triggerPrice = current + _trailingTrigger;
            }
        }

        /// <summary>
        /// Copies account, allocation block, contract and flags from refOrder and prices the draft
        /// from the current reference price; Price2 is set only for stop-limit.
        /// </summary>
        public NewOrderDraft CreateDraft(Order refOrder, IStrategyContext context)
        {
            var draft = TORLAFENClient.Global.CreateDraft();
            draft.Account = refOrder.Account;
            draft.AllocationBlock = refOrder.AllocationBlock;
            draft.Contract = refOrder.Contract;
            draft.Side = _side;
            draft.Quantity = _qty.Get(context);
            draft.Type = GetTargetOrderType(_type);

            CalculateTargetPrices(context);

            draft.Price = _stopPrice;
            if (draft.Type == OrderType.StopLimit)
                draft.Price2 = _limitPrice;
            draft.Comments = OrderName;
            draft.Flags = refOrder.Flags;

            return draft;
        }

        public override void Execute(IStrategyContext context)
        {
            base.Execute(context);

            // modify existing order if present
            var existing = context[OrderName] as StrategyOrder;
            // A live order under this name is only modified with _qty, and nothing new is sent or
            // fired.
            if (existing != null && !existing.IsFinalState)
            {
                new ModifyOrder(OrderName, _qty, false).Execute(context);
                return;
            }

            var reference = context[_reference] as StrategyOrder;
            if (reference == null)
                return;

            // create new trailing stop order
            var draft = CreateDraft(reference == null ? null : reference.Order, context as StrategyContext);
            // Any nonzero invalid-parts value stops here, with nothing sent and nothing fired.
            var invalidParts = draft.GetInvalidParts();
            if (invalidParts != 0)
            {
                return;
            }
            existing = new StrategyOrder(TORLAFENClient.Global.SendOrder(draft), null);
            // Attaching binds the tracker and starts the ReachingTrigger phase before Fire runs.
            AttachOrder(existing, context as StrategyContext);

            Fire(context);
        }

        private void AssignEventHandlers()
        {
            ModifyOrderAction.ModifySent += ModifyOrderAction_ModifySent;
            TORLAFENClient.Global.OnCommandUpdated += Global_OnCommandUpdated;
        }

        private void RemoveEventHandlers()
        {
            ModifyOrderAction.ModifySent -= ModifyOrderAction_ModifySent;
            TORLAFENClient.Global.OnCommandUpdated -= Global_OnCommandUpdated;
        }

        private void Global_OnCommandUpdated(Order order, Command command)
        {
            // Reacts only to commands on the order stored under OrderName in the tracker's
            // context; a null Tracker returns at once.
            var strategyOrder = Tracker?.Context[OrderName] as StrategyOrder;
            if (strategyOrder == null || strategyOrder.Order != order)
                return;
            // A ChangeOrder reaching Sent that ModifySent did not record here is treated as coming
            // from elsewhere.
            if (command.Type == CommandType.ChangeOrder && command.State == CommandState.Sent &&
                !_modifyCommands.Contains(command))
            {
                // this order was modified by someone else
                _externallyModified = true;
            }
        }

        private void ModifyOrderAction_ModifySent(object sender, ModifyOrderAction.ModifyEventArgs e)
        {
            var strategyOrder = Tracker?.Context[OrderName] as StrategyOrder;
            if (strategyOrder == null || strategyOrder != e.Order)
            {
                return;
            }

            if (e.Command.Type == CommandType.ChangeOrder)
            {
                // Stores the underlying command so Global_OnCommandUpdated can recognise it; null
                // is stored if the command is not a StrategyCommand.
                _modifyCommands.Add((e.Command as StrategyCommand)?.Command);
            }
        }

        /// <summary>
        /// Binds the tracker to this context, registers the order under OrderName and resets the
        /// phase, so trailing waits for the trigger again.
        /// </summary>
        public void AttachOrder(Order order, IStrategyContext context)
        {
            Tracker.Context = context;
            context.AddOrder(new StrategyOrder(order, OrderName));

            _phase = TrailingStopPhase.ReachingTrigger;
        }

        /// <summary>
        /// Reached at the trigger price (within EqualDouble tolerance) or beyond it: below for buy
        /// orders, above for sell orders; e.g. a buy with trigger 97 is reached at 96.5.
        /// </summary>
        private bool TriggerReached(Order order, double currentPrice)
        {
            if (Tools.EqualDouble(currentPrice, _triggerPrice))
            {
                return true;
            }

            return order.IsBuySide
                ? currentPrice < _triggerPrice
                : currentPrice > _triggerPrice;
        }

        /// <summary>
        /// Shifts stop, limit and trigger by one factor: down for buys, up for sells; e.g. a buy
        /// with stop 102, limit 99, trigger 97 and factor 1 becomes 101, 98, 96.
        /// </summary>
        private void TrailOrder(Order order, StrategyContext context)
        {
            var newStop = order.IsBuySide
                ? _stopPrice - _trailingFactor
                : _stopPrice + _trailingFactor;
            var newLimit = order.IsBuySide
                ? _limitPrice - _trailingFactor
                : _limitPrice + _trailingFactor;

            if (_type == OrderType.TrailingStopLimit)
            {
                new ModifyOrder(OrderName, newStop, newLimit, false).Execute(context);
            }
            else
            {
                // Plain stops are modified with their current quantity and the new stop price
                // only.
                new ModifyOrder(OrderName, new ConstValue<int>(order.Quantity), new ConstValue<double>(newStop), false).Execute(context);
            }
            // Cached prices are updated as soon as the modify is issued, without waiting for its
            // outcome, so the next step builds on them.
            _stopPrice = newStop;
            _limitPrice = newLimit;
            _triggerPrice = order.IsBuySide
                ? _triggerPrice - _trailingFactor
                : _triggerPrice + _trailingFactor;
        }

        /// <summary>
        /// Returns false while the reference or the named order is missing, and true when the named
        /// order is final or has become Market or Limit; otherwise PriceChanged does the trailing.
        /// </summary>
        private bool TickChanged(IStrategyContext context, double price)
        {
            if (context[_reference] == null)
                return false;
            var order = context[OrderName];
            if (order == null)
                return false;
            var invalid = order.Type == OrderType.Market || order.Type == OrderType.Limit;
            if (order.IsFinalState || invalid)
                return true;

            return PriceChanged(context as StrategyContext, price);
        }

        /// <summary>
        /// Every path returns false; the result lies in the modify commands sent and the updated
        /// prices and phase.
        /// </summary>
        private bool PriceChanged(StrategyContext context, double currentPrice)
        {
            var order = (context[OrderName] as StrategyOrder)?.Order;

            switch (_phase)
            {
                case TrailingStopPhase.ReachingTrigger:
                    if (TriggerReached(order, currentPrice))
                    {
                        // move stop, initialize values
                        TrailOrder(order, context);
                        _phase = TrailingStopPhase.TrailingMode;
                        _lastPrice = currentPrice;
                    }
                    break;
                case TrailingStopPhase.TrailingMode:
                    switch (_trailingMode)
                    {
                        // Once mode leaves the order where the first trail put it.
                        case TrailingStopMode.Once:
                            return false;
                        case TrailingStopMode.EveryTick:
                            // calculate trailing amount
                            var trailAmount = currentPrice - _lastPrice;

                            // create new stop price and limit price and compare
                            var newStopPrice = _stopPrice + trailAmount;
                            var newLimitPrice = _limitPrice + trailAmount;
                            if (Tools.EqualDouble(_stopPrice, newStopPrice))
                            {
                                return false;
                            }

                            if (order.IsBuySide ? newStopPrice < _stopPrice : newStopPrice > _stopPrice)
                            {
                                if (_type == OrderType.TrailingStopLimit)
                                {
                                    new ModifyOrder(OrderName, newStopPrice, newLimitPrice, false).Execute(context);
                                }
                                else
                                {
                                    new ModifyOrder(OrderName, new ConstValue<int>(order.Quantity), new ConstValue<double>(newStopPrice), false).Execute(context);
                                }

                                _stopPrice = newStopPrice;
                                _limitPrice = newLimitPrice;

                                // The base moves only when the order moves, so price moves the
                                // other way do not shift it.
                                _lastPrice = currentPrice;
                            }
                            break;
                        // Each time the price passes the moved trigger, TrailOrder moves
                        // everything by one more factor.
                        case TrailingStopMode.EveryFactor:
                            if (TriggerReached(order, currentPrice))
                            {
                                TrailOrder(order, context);
                            }
                            break;
                    }
                    break;
            }

            return false;
        }

        protected override bool Stopped(IStrategyContext context, IStrategyOrder order)
        {
            // Drops the recorded commands and unsubscribes both handlers before the base handling.
            _modifyCommands.Clear();

            RemoveEventHandlers();

            return base.Stopped(context, order);
        }

        public override void Aborted(IStrategyContext context)
        {
            // With the tracker cleared, both event handlers see a null Tracker and return early.
            if (Tracker != null)
            {
                Tracker.Stop();
                Tracker = null;
            }
        }

        /// <summary>
        /// Returns false while the reference is missing. After an external change it returns true
        /// whatever order changed; otherwise it is true only for the named order once it is final
        /// or Market/Limit.
        /// </summary>
        protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
        {
            if (context[_reference] == null)
                return false;

            if (_externallyModified)
                return true;

            var tso = context[OrderName];
            if (tso == null || tso != order)
                return false;

            var invalid = tso.Type == OrderType.Market || tso.Type == OrderType.Limit;
            return tso.IsFinalState || invalid;
        }
    }
}
