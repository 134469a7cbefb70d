/*
 * Adapts the global TORLAFEN client to the IStrategyContext interface that strategy actions run
 * against. It keeps strategy orders by name in a sorted list, with "root" as the main order from
 * which the strategy ID, market price and dump text are read, and lets actions add, find and
 * remove entries. Order, price and tick events from the client are re-raised as strategy types,
 * and each global handler is attached only while its public event has subscribers. After a login
 * completes, tracked orders are re-resolved by ID against the client's order table. Sending,
 * modifying and cancelling orders and subscriptions are forwarded to the client, converting
 * between strategy wrappers and client types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.OrderStrategies;
using TORLAFEN.API;
using TORLAFEN.Data;
using Contract = TORLAFEN.API.Contract;
using Fill = TORLAFEN.API.Fill;
using Order = TORLAFEN.API.Order;
using Ticks = TORLAFEN.API.Ticks;

namespace TORLAFEN.Strategy
{
    public class StrategyContext: IStrategyContext
    {
        private const string RootOrderName = "root";
        
        /// <summary>
        /// Keyed by order name. Values may be null when AddOrder receives an order that is not a
        /// StrategyOrder, so lookups guard with ?.
        /// </summary>
        private SortedList<string, StrategyOrder> _orders = new SortedList<string, StrategyOrder>();
        private IPositionWrapper _exitedPosition;

        /// <summary>
        /// 0 when there is no root entry or the root entry is null.
        /// </summary>
        public int StrategyID => _orders.ContainsKey(RootOrderName) ? _orders[RootOrderName]?.ID ?? 0 : 0;

        /// <summary>
        /// Requires a root entry; the SortedList indexer throws KeyNotFoundException otherwise.
        /// </summary>
        public double MarketPrice => _orders[RootOrderName].Order.Contract.CurrentPrice.LastPrice;
        /// <summary>
        /// Each call wraps every stored order in a new StrategyOrder with a null name.
        /// </summary>
        public IEnumerable<IStrategyOrder> Orders => _orders.Values.Select(o => (IStrategyOrder) new StrategyOrder(o, null));

        /// <summary>
        /// Some order of the strategy is still working (not in a final state).
        /// </summary>
        public bool HasPendingOrders => _orders.Values.Any(o => o != null && !o.IsFinalState);

        public void StopStrategy(ServerStrategyStopReason reason = ServerStrategyStopReason.External, string comments = null)
        {
            // Any call throws; stopping is not available through this context.
            throw new NotSupportedException();
        }

        public StrategyContext()
        {
            
        }

        /// <summary>
        /// Like the other Global_ handlers, this runs only while attached by the matching event's
        /// add accessor. It converts client types to strategy types before re-raising.
        /// </summary>
        private void Global_OnPriceChanged(Contract contract, Price price)
        {
            _onPriceReceived?.Invoke(
                new SubscriptionKey(new ContractKey(contract.ID, contract.Pit), SubscriptionType.Price),
                new StrategyQuote(price));
        }

        private void Global_OnTicksReceived(Subscription subscription, Ticks ticks)
        {
            _onTicksReceived?.Invoke(
                new SubscriptionKey(new ContractKey(subscription.Contract.ID, subscription.Contract.Pit), SubscriptionType.Ticks),
                ticks.Prices.Select(p => (ITick) new StrategyTick() { Price = p }));
        }

        private void Global_OnOrderFilled(Order order, Fill fill)
        {
            _onOrderFilled?.Invoke(
                GetStrategyOrderFor(order),
                new StrategyFill(fill));
        }

        private void Global_OnCommandUpdated(Order order, Command command)
        {
            _onOrderCommandUpdated?.Invoke(
                GetStrategyOrderFor(order),
                new StrategyCommand(command),
                new StrategyVersion(command.Version));
        }

        private void Global_OnOrderStateChanged(Order order, OrderState oldOrderState)
        {
            _onOrderStateChanged?.Invoke(GetStrategyOrderFor(order));
        }

        /// <summary>
        /// Returns the tracked entry with the same ID when there is one, so handlers see the name
        /// given by AddOrder. Otherwise it returns a new unnamed wrapper that is not added to the
        /// context.
        /// </summary>
        private StrategyOrder GetStrategyOrderFor(Order order)
        {
            var so = _orders.FirstOrNull(o => o.Value?.ID == order.ID).Value;
            return so ?? new StrategyOrder(order, null);
        }

        /// <summary>
        /// Attached only while OnOrderReloaded has subscribers. Entries that are null, or whose ID
        /// is no longer in the client's order table, are dropped. The rest keep their key but are
        /// rewrapped with a null name around the client's current order. OnOrderReloaded is raised
        /// once for each remaining entry after the list is swapped.
        /// </summary>
        private void Global_OnLoginComplete()
        {
            // we need to associate new strategy orders
            var newOrders = new SortedList<string, StrategyOrder>(_orders.Count);

            foreach (var name in _orders.Keys)
            {
                var so = _orders[name];
                if (so == null)
                    continue;

                var o = TORLAFENClient.Global.Orders[so.ID];
                if (o != null)
                    newOrders[name] = new StrategyOrder(o, null);
            }

            _orders.Clear();
            _orders = newOrders;

            foreach (var so in newOrders.Values)
                _onOrderReloaded?.Invoke(so);
        }

        /// <summary>
        /// Registers the order as the root entry, so StrategyID and MarketPrice are available at
        /// once.
        /// </summary>
        public StrategyContext(Order o): this(new StrategyOrder(o, "root"))
        {
        }

        public StrategyContext(StrategyOrder o): this()
        {
            AddOrder(o);
        }

        #region IStrategyContext implementation

        /// <summary>
        /// The client's subscription is kept in MetaData, which Unsubscribe uses to cancel exactly
        /// this tick subscription.
        /// </summary>
        public SubscriptionKey SubscribeTicks(IContractKey contractKey)
        {
            return new SubscriptionKey(contractKey, SubscriptionType.Ticks)
            {
                MetaData = TORLAFENClient.Global.SubscribeTicks(TORLAFENClient.Global.Contracts[(ContractKey) contractKey], DateTime.UtcNow)
            };
        }

        /// <summary>
        /// The key must be a ContractKey, as in the other contract calls; any other IContractKey
        /// fails the cast.
        /// </summary>
        public SubscriptionKey SubscribePrice(IContractKey contractKey)
        {
            TORLAFENClient.Global.Subscribe(TORLAFENClient.Global.Contracts[(ContractKey)contractKey], false);
            return new SubscriptionKey(contractKey, SubscriptionType.Price);
        }

        public IQuote RequestPrice(IContractKey contractKey)
        {
            return new StrategyQuote(TORLAFENClient.Global.Contracts[(ContractKey)contractKey].CurrentPrice);
        }

        /// <summary>
        /// Tick keys carry a Subscription in MetaData and cancel only that subscription. Price keys
        /// have none and unsubscribe the contract as a whole.
        /// </summary>
        public void Unsubscribe(SubscriptionKey key)
        {
            var subscription = key.MetaData as Subscription;
            if (subscription != null)
            {
                TORLAFENClient.Global.CancelSubscription(subscription);
                return;
            }
            TORLAFENClient.Global.Unsubscribe(TORLAFENClient.Global.Contracts[(ContractKey)key.ContractKey]);
        }

        /// <summary>
        /// Drafts must be StrategyDraft instances: a different main draft fails the cast, and
        /// different linked drafts are skipped by OfType. The returned orders are unnamed wrappers
        /// and are not added to this context.
        /// </summary>
        public IStrategyOrder[] SendLinkedOrders(IOrderDraft main, params IOrderDraft[] linked)
        {
            return
                TORLAFENClient.Global.SendLinkedOrders((OrderDraft)(StrategyDraft)main, linked.OfType<StrategyDraft>().Select(d => d.Draft).ToArray())
                .Select(o => (IStrategyOrder)new StrategyOrder(o, null))
                .ToArray();
        }

        /// <summary>
        /// Drafts that are not StrategyDraft are skipped, as in SendLinkedOrders.
        /// </summary>
        public IStrategyOrder[] SendOCOOrders(params IOrderDraft[] drafts)
        {
            return
                TORLAFENClient.Global.SendOCOOrders(drafts.OfType<StrategyDraft>().Select(d => d.Draft).ToArray())
                .Select(o => (IStrategyOrder)new StrategyOrder(o, null))
                .ToArray();
        }

        public IStrategyOrder SendOrder(IOrderDraft draft)
        {
            return new StrategyOrder(TORLAFENClient.Global.SendOrder((OrderDraft)(StrategyDraft)draft), null);
        }

        /// <summary>
        /// The order must be a StrategyOrder, or the cast throws.
        /// </summary>
        public void CancelOrder(IStrategyOrder order)
        {
            TORLAFENClient.Global.CancelOrder((StrategyOrder)order);
        }

        public void ModifyOrder(IOrderDraft draft)
        {
            TORLAFENClient.Global.ModifyOrder((OrderDraft) (StrategyDraft) draft);
        }

        public void Execute(params StrategyAction[] actions)
        {
            Execute(actions as IEnumerable<StrategyAction>);
        }

        /// <summary>
        /// Runs the actions in sequence on this context, so orders added by one action are visible
        /// to later ones.
        /// </summary>
        public void Execute(IEnumerable<StrategyAction> actions)
        {
            foreach (var a in actions.NotNull())
                a.Execute(this);
        }

        /// <summary>
        /// Replaces any entry with the same name. An order that is not a StrategyOrder is stored as
        /// null under its name.
        /// </summary>
        public virtual void AddOrder(IStrategyOrder order)
        {
            _orders[order.Name] = order as StrategyOrder;
        }

        /// <summary>
        /// Removes only the first entry with this ID; an unknown ID leaves the list unchanged.
        /// </summary>
        public void RemoveOrder(int orderID)
        {
            var name = _orders.FirstOrNull(o => o.Value?.ID == orderID).Key;
            if (name != null)
                _orders.Remove(name);
        }

        public void ClearOrders()
        {
            _orders.Clear();
        }

        /// <summary>
        /// Returns null rather than throwing when the name is unknown.
        /// </summary>
        public IStrategyOrder this[string orderName]
        {
            get
            {
                StrategyOrder  res;
                return _orders.TryGetValue(orderName, out res) ? res : null;
            }
        }

        public IStrategyOrder this[int orderID] => _orders.Values.FirstOrNull(order => order?.ID == orderID);

        public event OnOrderReloadedEventHandler _onOrderReloaded;
        /// <summary>
        /// Each public event below attaches its Global_ handler to the client when its first
        /// subscriber is added and detaches it when the last one is removed. The context therefore
        /// holds no client subscription while nobody listens.
        /// </summary>
        public event OnOrderReloadedEventHandler OnOrderReloaded
        {
            add
            {
                var nullHandler = _onOrderReloaded == null;
                _onOrderReloaded += value;
                if (nullHandler && _onOrderReloaded != null)
                    TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
            }
            remove
            {
                var notNullHandler = _onOrderReloaded != null;
                _onOrderReloaded -= value;
                if (notNullHandler && _onOrderReloaded == null)
                    TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
            }
        }

        private event OnOrderStateChangedEventHandler _onOrderStateChanged;
        public event OnOrderStateChangedEventHandler OnOrderStateChanged
        {
            add
            {
                var nullHandler = _onOrderStateChanged == null;
                _onOrderStateChanged += value;
                if (nullHandler && _onOrderStateChanged != null)
                    TORLAFENClient.Global.OnOrderStateChanged += Global_OnOrderStateChanged;
            }
            remove
            {
                var notNullHandler = _onOrderStateChanged != null;
                _onOrderStateChanged -= value;
                if (notNullHandler && _onOrderStateChanged == null)
                    TORLAFENClient.Global.OnOrderStateChanged -= Global_OnOrderStateChanged;
            }
        }

        private event OnOrderCommandUpdatedEventHandler _onOrderCommandUpdated;
        public event OnOrderCommandUpdatedEventHandler OnOrderCommandUpdated
        {
            add
            {
                var nullHandler = _onOrderCommandUpdated == null;
                _onOrderCommandUpdated += value;
                if (nullHandler && _onOrderCommandUpdated != null)
                    TORLAFENClient.Global.OnCommandUpdated += Global_OnCommandUpdated;
            }
            remove
            {
                var notNullHandler = _onOrderCommandUpdated != null;
                _onOrderCommandUpdated -= value;
                if (notNullHandler && _onOrderCommandUpdated == null)
                    TORLAFENClient.Global.OnCommandUpdated -= Global_OnCommandUpdated;
            }
        }

        private event OnOrderFilledEventHandler _onOrderFilled;
        public event OnOrderFilledEventHandler OnOrderFilled
        {
            add
            {
                var nullHandler = _onOrderFilled == null;
                _onOrderFilled += value;
                if (nullHandler && _onOrderFilled != null)
                    TORLAFENClient.Global.OnOrderFilled += Global_OnOrderFilled;
            }
            remove
            {
                var notNullHandler = _onOrderFilled != null;
                _onOrderFilled -= value;
                if (notNullHandler && _onOrderFilled == null)
                    TORLAFENClient.Global.OnOrderFilled -= Global_OnOrderFilled;
            }
        }

        private event OnTicksReceivedEventHandler _onTicksReceived;
        public event OnTicksReceivedEventHandler OnTicksReceived
        {
            add
            {
                var nullHandler = _onTicksReceived == null;
                _onTicksReceived += value;
                if (nullHandler && _onTicksReceived != null)
                    TORLAFENClient.Global.OnTicksReceived += Global_OnTicksReceived;
            }
            remove
            {
                var notNullHandler = _onTicksReceived != null;
                _onTicksReceived -= value;
                if (notNullHandler && _onTicksReceived == null)
                    TORLAFENClient.Global.OnTicksReceived -= Global_OnTicksReceived;
            }
        }

        private event OnPriceReceivedEventHandler _onPriceReceived;
        public event OnPriceReceivedEventHandler OnPriceReceived
        {
            add
            {
                var nullHandler = _onPriceReceived == null;
                _onPriceReceived += value;
                if (nullHandler && _onPriceReceived != null)
                    TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
            }
            remove
            {
                var notNullHandler = _onPriceReceived != null;
                _onPriceReceived -= value;
                if (notNullHandler && _onPriceReceived == null)
                    TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
            }
        }

        /// <summary>
        /// Detaches every client handler, whatever the subscriber lists hold. The backing delegates
        /// keep their subscribers, so a later add to a non-empty event does not attach the client
        /// handler again.
        /// </summary>
        public void Unsubscribe()
        {
            TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
            TORLAFENClient.Global.OnOrderStateChanged -= Global_OnOrderStateChanged;
            TORLAFENClient.Global.OnCommandUpdated -= Global_OnCommandUpdated;
            TORLAFENClient.Global.OnOrderFilled -= Global_OnOrderFilled;
            TORLAFENClient.Global.OnTicksReceived -= Global_OnTicksReceived;
            TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
        }

        /// <summary>
        /// One-line summary for diagnostics. Without a root entry it prints 0 and "null" instead of
        /// reading the root.
        /// </summary>
        public string Dump()
        {
            var hasRoot = _orders.ContainsKey(RootOrderName);
            return
                $"Strategy#{(hasRoot ? StrategyID : 0)}, " +
                $"Root#{(hasRoot ? _orders[RootOrderName].ID.ToString() : "null")}, " +
                $"Acc#{(hasRoot ? _orders[RootOrderName].Order.Account.ID.ToString() : "null")}";
        }

        /// <summary>
        /// Only stores the position for a later GetExitedPosition call; nothing else in the context
        /// reads it.
        /// </summary>
        public void SetExitedPosition(IPositionWrapper pos)
        {
            _exitedPosition = pos;
        }

        public IPositionWrapper GetExitedPosition()
        {
            return _exitedPosition;
        }

        #endregion
    }
}
