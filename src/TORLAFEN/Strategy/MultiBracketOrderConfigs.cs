/*
 * Turns a saved multi-bracket setup into exit orders that follow an entry order. Each enabled
 * bracket becomes a target leg and a stop leg, each sized as a share of the filled "root" order.
 * The active config is picked by name from the "MultiBrackets" list in UI storage through
 * SelectItem or Configure. ExecuteOnClient first checks with ConfirmExecution, then builds client
 * actions and hands them to StrategyManager. FillParameters writes the same settings as
 * "BracketN.*" server parameters, and GetOrders previews the leg sizes and prices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;
using Contract = TORLAFEN.API.Contract;

namespace TORLAFEN.Strategy
{
    internal class MultiBracketStrategy : OrderStrategy
    {
        /// <summary>
        /// Shared state for every method below; it starts as a fresh config and is replaced only by
        /// SelectItem or a confirmed Configure dialog.
        /// </summary>
        private MultiBracketConfig _config = new MultiBracketConfig();
        private MultiBracketConfigList ConfigList
        {
            get
            {
                // Looked up on every access rather than cached, so edits saved to storage show up
                // straight away.
                return UI.UIGlobal.Storage.Get<MultiBracketConfigList>("MultiBrackets");
            }
        }

        public override object SelectedItem
        {
            get
            {
                // Yields the list key whose value matches the current config, or null when the
                // list holds no match, such as for the initial fresh config.
                if (!ConfigList.ContainsValue(_config))
                {
                    return null;
                }
                return ConfigList.Keys[ConfigList.IndexOfValue(_config)];
            }
            // Setting goes through SelectItem, so assigning the configure entry name opens the
            // editor instead of selecting a config.
            set { SelectItem(value); }
        }

        public override string Name
        {
            get { return "Multi Bracket"; }
        }

        public override int Quantity
        {
            // TotalBase is also the divisor for every leg share in ExecuteOnClient and GetOrders.
            get { return _config.TotalBase; }
        }

        private bool TickSubscriptionExistsFor(Contract c)
        {
            return TORLAFENClient.Global.Subscriptions.Any(s => s.Contract.Equals(c) && s.Type == SubscriptionType.TIC);
        }

        private int GetGlobalTickSubscriptionCount()
        {
            // Counts updatable TIC subscriptions across all contracts, not just this order's
            // contract.
            return TORLAFENClient.Global.Subscriptions.Where(s => s.Type == SubscriptionType.TIC && s.Updatable).Count();
        }

        private int? GetGlobalTickSubscriptionLimit()
        {
            int limit;
            // A value that does not parse as an integer yields null, which ConfirmExecution treats
            // as having no limit.
            if (Int32.TryParse(TORLAFENClient.Global.Properties["MaxTicks"], out limit))
                return limit;
            return null;
        }

        /// <summary>
        /// Returns true without prompting when no enabled bracket uses a TRSTP stop (TRSTPLMT does
        /// not trigger the check), when the contract already has a tick subscription, or when no
        /// limit is known. Otherwise one more subscription must fit: count 9 with limit 10 passes
        /// because 10 &lt;= 10, while count 10 falls through to the prompt.
        /// </summary>
        private bool ConfirmExecution(OrderDraft initialOrder)
        {
            bool TrailingStopEncountered = false;
            for (int j = 0; j < MultiBracketConfig.BracketCount; j++)
            {
                var cfg = _config[j];
                if (cfg.Enabled && cfg.Stop.Type == StopType.TRSTP)
                {
                    TrailingStopEncountered = true;
                    break;
                }
            }

            if (!TrailingStopEncountered)
                return true;


            if (TickSubscriptionExistsFor(initialOrder.Contract))
                return true;

            var tickSubCount = GetGlobalTickSubscriptionCount();
            var tickSubLimit = GetGlobalTickSubscriptionLimit();
            if (!tickSubLimit.HasValue)
                return true;

            if (tickSubCount + 1 <= tickSubLimit)
                return true;

            var message =
                "Multi-Bracket Strategy is configured to send TrailingStop order(s), which consume tick subscriptions. " + Environment.NewLine +
                "There is no tick subscribtions available, TrailingStop may not work properly (trailing is not performed). " + Environment.NewLine +
                Environment.NewLine + "Do you really want to continue?";

            // The setting is passed by ref, so the dialog can write a changed confirmation
            // preference back into the global alerts config.
            return MessageDialog.Confirm(
                null,
                ref API.UI.Global.GlobalConfig.Alerts.ConfirmationOrder,
                Resources.Localize(message, new object[] { }),
                Resources.Localize("Order Confirmation", new object[] { }), true
                );
        }

        /// <summary>
        /// StopOnClientDisconnection is written inside the loop, so it is set only when at least
        /// one bracket is enabled. Keys are 1-based: index 0 fills "Bracket1.Quantity" and the rest
        /// of its keys. Keys for disabled brackets keep whatever the incoming list held.
        /// </summary>
        protected override API.Strategies.ServerStrategyParamList FillParameters(OrderDraft initialOrder, API.Strategies.ServerStrategyParamList paramList)
        {
            for (int j = 0; j < MultiBracketConfig.BracketCount; j++)
            {
                var cfg = _config[j];
                if (cfg.Enabled)
                {
                    paramList.ValueParam("StopOnClientDisconnection").Value = _config.StopOnClientDisconnection;

                    var prefix = string.Format("Bracket{0}", j + 1);
                    paramList.ValueParam(prefix + ".Quantity").Value = cfg.Quantity;
                    paramList.ValueParam(prefix + ".Target.Factor").Value = cfg.Limit.Factor;
                    paramList.ValueParam(prefix + ".Target.Type").Value = cfg.Limit.Type.ToString();
                    paramList.ValueParam(prefix + ".OCO").Value = cfg.OCO;

                    paramList.ValueParam(prefix + ".Stop.Factor").Value = cfg.Stop.Factor;
                    paramList.ValueParam(prefix + ".Stop.Type").Value = cfg.Stop.Type.ToString();
                    paramList.ValueParam(prefix + ".Stop.TrailingMode").Value = cfg.Stop.TrailingMode.ToString();
                    paramList.ValueParam(prefix + ".Stop.TrailingTrigger").Value = cfg.Stop.TrailingTrigger;
                    paramList.ValueParam(prefix + ".Stop.TrailingStop").Value = cfg.Stop.TrailingStop;
                }
            }

            return paramList;
        }

        protected override BRIRETO.OrderStrategies.IStrategyContext ExecuteOnClient(OrderDraft initialOrder)
        {
            if (!ConfirmExecution(initialOrder))
            {
                // On decline, an unsubscribed empty context is returned, so no exit orders are
                // sent.
                var subscribingContext = new StrategyContext();

                subscribingContext.Unsubscribe();
                return subscribingContext;
            }

            // Exits go opposite to the entry. tickFactor signs the tick size: with a 0.25 tick, a
            // buy gives +0.25 and a sell gives -0.25, so targets land above a buy entry and below
            // a sell entry.
            var orderSide = Tools.IsBuySide(initialOrder.Side) ? OrderSide.Sell : OrderSide.Buy;
            var tickFactor = initialOrder.Contract.TickSize * (Tools.IsBuySide(initialOrder.Side) ? 1 : -1);

            var actions = new List<BRIRETO.OrderStrategies.StrategyAction>();
            var tokenGiven = false;
            for (int i = 0; i < MultiBracketConfig.BracketCount; i++)
            {
                var cfg = _config[i];
                if (cfg.Enabled)
                {
                    var ocoStr = cfg.IsOCO ? "OCO " : "";
                    // For index 1 with OCO, the labels become "OCO Limit 2" and "OCO Stop 2".
                    var target = string.Format("{1}Limit {0}", i + 1, ocoStr);
                    var stop = string.Format("{1}Stop {0}", i + 1, ocoStr);

                    // These casts rely on the numeric values of the limit and stop types matching
                    // OrderType values.
                    var limitType = (OrderType)cfg.Limit.Type;
                    var stopType = (OrderType)cfg.Stop.Type;
                    if (cfg.Stop.Type == StopType.TRSTP || cfg.Stop.Type == StopType.TRSTPLMT)
                        stop += " (TR)";

                    // Each leg share is its quantity over TotalBase. With TotalBase 10 and
                    // Limit.Qty 4, the share is 0.4.
                    var limitQty = (double)cfg.Limit.Qty / _config.TotalBase;
                    var stopQty = (double)cfg.Stop.Qty / _config.TotalBase;

                    var freeToken = false;
                    // The first enabled bracket takes the complement (1 - share) and a free token,
                    // so it absorbs whatever rounding leaves over from the other legs.
                    if (!tokenGiven) // Free adjouster token for first enabled bracket item
                    {
                        // For that first bracket, 0.4 turns into 0.6 here.
                        limitQty = 1 - limitQty;
                        stopQty = 1 - stopQty;
                        freeToken = true;
                        tokenGiven = true;
                    }

                    if (cfg.IsOCO)
                    {
                        // Both OCO legs are sized by limitQty. The target is offset by +Factor
                        // ticks and the stop by -Factor ticks from the root price. The stop
                        // distance, trigger and trailing values are converted from ticks to price
                        // with TickSize.
                        actions.Add(new SendOCOOrders(initialOrder.Contract, target, stop, "root", new BRIRETO.OrderStrategies.FilledQty("root", limitQty, freeToken), orderSide, limitType, new BRIRETO.OrderStrategies.OffsetPrice("root", cfg.Limit.Factor * tickFactor), orderSide, stopType, new BRIRETO.OrderStrategies.OffsetPrice("root", -cfg.Stop.Factor * tickFactor), 0,
                            cfg.Stop.Factor * initialOrder.Contract.TickSize, // Distance/Offset for STP/TRSTP
                            0.0, // STPLimitPrice
                            cfg.Stop.TrailingTrigger * initialOrder.Contract.TickSize, // Trigger for TRSTP
                            cfg.Stop.TrailingStop * initialOrder.Contract.TickSize, // Stop or distance, depends on the trailing mode
                            cfg.Stop.TrailingMode)); // What progress ON TRAILING STOP BREAK
                    }
                    else
                    {

                        // Without OCO, each leg is added only if its own Enabled holds, so a
                        // bracket can send just a target or just a stop.
                        if (cfg.Limit.Enabled)
                            actions.Add(new SendOrder(target, "root", orderSide, new BRIRETO.OrderStrategies.FilledQty("root", limitQty, freeToken), limitType, new BRIRETO.OrderStrategies.OffsetPrice("root", cfg.Limit.Factor * tickFactor), 0, 0.0, 0));
                        if (cfg.Stop.Enabled)
                            if (cfg.Stop.Type == StopType.TRSTP || cfg.Stop.Type == StopType.TRSTPLMT)
                            {
                                // Trailing stops (TRSTP or TRSTPLMT) use the TrailingStop action
                                // with absolute tick-converted distances instead of an OffsetPrice
                                // from the root.
                                actions.Add(new TrailingStop(initialOrder.Contract,
                                    stop,
                                    "root",
                                    orderSide,
                                    new BRIRETO.OrderStrategies.FilledQty("root", stopQty, freeToken),
                                    stopType,
                                    cfg.Stop.Factor * initialOrder.Contract.TickSize, // Distance/Offset for STP/TRSTP
                                    0.0, // STPLimitPrice
                                    cfg.Stop.TrailingTrigger * initialOrder.Contract.TickSize, // Trigger for TRSTP
                                    cfg.Stop.TrailingStop * initialOrder.Contract.TickSize, // Stop or distance, depends on the trailing 
                                    cfg.Stop.TrailingMode)); // What progress ON TRAILING STOP BREAK
                            }
                            else
                                actions.Add(new SendOrder(stop, "root", orderSide, new BRIRETO.OrderStrategies.FilledQty("root", stopQty, freeToken), stopType, new BRIRETO.OrderStrategies.OffsetPrice("root", -cfg.Stop.Factor * tickFactor), 0, 0.0, 0));
                    }
                }
            }

            // Every leg's FilledQty and OffsetPrice refer to "root", which is the name given to
            // this OrderFill.
            var order = new BRIRETO.OrderStrategies.OrderFill("root", actions.ToArray());

            return StrategyManager.Instance.Run(initialOrder, order);
        }

        public void Configure()
        {
            // A contract is required because the editors below convert tick factors using its tick
            // size.
            if (Contract == null)
            {
                MessageDialog.AlertLocalized(OwnerStyle.ActiveWindow, "Please select contract");
                return;
            }

            // These are static, so they must be set before the dialog opens to make its factor
            // fields use this contract.
            API.UI.FactorEditor.Contract = Contract;
            API.UI.FactorConverter.Contract = Contract;
            MultiBracketConfig cfg = (MultiBracketConfig)PropertyMapDialog.Edit(Resources.Localize("Multi Bracket: ") + Contract.BaseSymbol, (string)SelectedItem, ConfigList, typeof(MultiBracketConfig), true);

            // A null result means the dialog was cancelled, so the previous config stays active.
            if (cfg != null)
                _config = cfg;
        }

        /// <summary>
        /// Yields the configure entry first. When saved configs exist, it yields a null between
        /// that entry and their names.
        /// </summary>
        public override IEnumerable<object> GetItems()
        {
            yield return StrategyUIHost.ConfigureItemName;
            if (ConfigList.Count == 0)
                yield break;

            yield return null;
            foreach (var pair in ConfigList)
            {
                yield return pair.Key;
            }
        }

        public void SelectItem(object item)
        {
            if ((string)item == StrategyUIHost.ConfigureItemName)
            {
                Configure();
                return;
            }
            // Names not found in the list leave _config unchanged.
            if (ConfigList.ContainsKey((string)item))
                _config = ConfigList[(string)item];
        }

        public override IEnumerable<BRIRETO.OrderStrategies.OrderItem> GetOrders(int qty, double price)
        {
            // With no contract the tick factor is 1, so factors act as raw price offsets. A
            // negative qty flips the sign, as a sell does.
            var tickFactor = Contract != null ? Contract.TickSize * (qty > 0 ? 1 : -1) : 1;
            var tokenGiven = false;
            for (int j = 0; j < MultiBracketConfig.BracketCount; j++)
            {
                var cfg = _config[j];
                if (!cfg.Enabled)
                    continue;

                var factor = (double)cfg.Limit.Qty / _config.TotalBase;
                var factor2 = (double)cfg.Stop.Qty / _config.TotalBase;

                var freeToken = false;
                if (!tokenGiven) // Free adjouster token for first enabled bracket item
                {
                    factor = 1 - factor;
                    factor2 = 1 - factor2;
                    freeToken = true;
                    tokenGiven = true;
                }

                // The first enabled bracket takes the remainder after truncation. With qty 7 and
                // share 0.4, factor 0.6 gives 7 - (int)4.2 = 3 rather than (int)2.8 = 2. A later
                // bracket with share 0.3 gets (int)2.1 = 2.
                var cqty = freeToken ? qty - (int)(qty * factor) : (int)(qty * factor);
                var sqty = freeToken ? qty - (int)(qty * factor2) : (int)(qty * factor2);
                if (cfg.Limit.Enabled)
                    yield return new BRIRETO.OrderStrategies.OrderItem(cqty, price + tickFactor * cfg.Limit.Factor);

                if (cfg.Stop.Enabled)
                    yield return new BRIRETO.OrderStrategies.OrderItem(sqty, price - tickFactor * cfg.Stop.Factor);
            }
        }
    }

    /// <summary>
    /// Holds one leg's tick factor. Its quantity comes from the owning BracketConfig set through
    /// SetOwner.
    /// </summary>
    public abstract class BracketOrderConfig
    {
        public const int FactorDefault = 4;
        protected int _Factor = FactorDefault;

        protected BracketConfig Owner;

        /// <summary>
        /// XmlIgnore keeps these computed or virtual members out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        internal virtual int Qty
        {
            get {
                // Without an owner the leg reports zero quantity, which also makes Enabled false.
                if (Owner == null)
                    return 0;
                return Owner.Quantity;
            }
        }

        [XmlIgnore]
        public virtual int Factor
        {
            get { return _Factor; }
            set { _Factor = value; }
           
        }

        /// <summary>
        /// A leg is active only with a nonzero Factor and a positive owner quantity, so a zero
        /// factor switches off a leg without changing its quantity.
        /// </summary>
        [XmlIgnore]
        internal virtual bool Enabled { get { return Factor != 0 && Qty > 0; } }

        /// <summary>
        /// Must be called after construction or deserialization, because Qty and Enabled depend on
        /// Owner and the owner is not part of the serialized state here.
        /// </summary>
        public void SetOwner(BracketConfig owner)
        {
            Owner = owner;
        }
    }
}
