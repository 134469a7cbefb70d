/*
 * Enforces per-account daily loss rules. It keeps a working list of configs keyed by account name
 * and re-evaluates them whenever an account summary changes or a login completes. When a rule's
 * condition starts to hold, it fires that rule's action and alert once. While a liquidation-only
 * rule holds, outgoing orders are intercepted and only those that reduce an existing position
 * pass. Initialize must run first, since it wires the handlers and sets the client that
 * ConfigsLoaded checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.OrderStrategies;
using TORLAFEN.API;
using TORLAFEN.API.UI.MarginCalculator;
using TORLAFEN.Data;
using TORLAFEN.Strategy;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    public class DailyLossManager
    {
        public TORLAFEN.UI.MailSettings MailSettings { get; private set;}
        private TORLAFENClient _torlafenClient;
        private readonly DailyLossConfigList _dailyLossConfigs = new DailyLossConfigList();
        /// <summary>
        /// The caller's list, held by reference. The save action writes edited configs into it,
        /// while _dailyLossConfigs is a separate working copy that also gains configs created on
        /// the fly.
        /// </summary>
        private DailyLossConfigList _originalConfigs;
        private DailyLossLimitSetupDialog _dialog;

        #region Singleton

        public static DailyLossManager Instance { get; } = new DailyLossManager();

        #endregion
        /// <summary>
        /// A second call appends the configs again and subscribes each handler a second time.
        /// </summary>
        public void Initialize(TORLAFENClient torlafenClient, DailyLossConfigList dailyLossConfigs, TORLAFEN.UI.MailSettings mailSettings)
        {
            if (torlafenClient == null)
                throw new ArgumentNullException("torlafenClient");

            FilterConfig.Instance.RegisterColumnProvider(new TotalBalanceView());
            _torlafenClient = torlafenClient;
            _originalConfigs = dailyLossConfigs;
            _dailyLossConfigs.AddRange(dailyLossConfigs);

            torlafenClient.OnAccountSummaryChanged += torlafenClient_OnAccountSummaryChanged;
            torlafenClient.OnLoginComplete += torlafenClient_OnLoginComplete;
            Hub.Instance.OrderSending += Instance_OrderSending;
            MailSettings = mailSettings;
        }

        public void ShowDailyLossForm(Account account)
        {
            DisclamerForm disclamerForm = new DisclamerForm();
            // Nothing opens unless the disclaimer is accepted.
            if (disclamerForm.ShowDialog() != DialogResult.OK)
                return;

            DailyLossConfig dailyLossConf;
            // With no account, the group level edits the first config. With no account and no
            // configs, nothing opens.
            if (account == null && _dailyLossConfigs.Count > 0) //Account group level
            {
                dailyLossConf = _dailyLossConfigs[0];
            }
            else if (account != null)
            {
                dailyLossConf = GetOrCreateDailyLossConfig(account);
            }
            else return;

            Action<DailyLossConfig> saveSettingsAction = cfg =>
            {
                // Replacing by AccountKey leaves one saved entry per account from this path, even
                // for a config that was only in the working list until now.
                _originalConfigs.RemoveAll(c => c.AccountKey == cfg.AccountKey);
                _originalConfigs.Add(cfg);
            };

            using (DailyLossLimitSetupDialog dailyLossLimitSetupDialog = new DailyLossLimitSetupDialog(dailyLossConf, saveSettingsAction))
            {
                // Held while the modal dialog is open so CheckBalance can refresh it and route
                // alerts through it.
                _dialog = dailyLossLimitSetupDialog;
                if (dailyLossLimitSetupDialog.ShowDialog() == DialogResult.OK)
                {
                    // Re-checks every config so new thresholds apply at once. A config whose
                    // Account is null returns early in CheckBalance.
                    foreach (var cfg in _dailyLossConfigs)
                        CheckBalance(cfg, cfg.Account);
                }
                _dialog = null;
            }
        }

        public DailyLossConfig GetOrCreateDailyLossConfig(Account account)
        {
            // The account must be non-null, since its Name is the lookup key. A new config joins
            // only the working list, not _originalConfigs.
            DailyLossConfig dailyLossConfig = GetDailyLossConfig(account);
            if (dailyLossConfig == null)
            {
                dailyLossConfig = new DailyLossConfig(account.Name);
                _dailyLossConfigs.Add(dailyLossConfig);
            }
            return dailyLossConfig;
        }

        #region Ievents handling

        private void torlafenClient_OnLoginComplete()
        {
            foreach (var account in _torlafenClient.Accounts)
            {
                var cfg = GetOrCreateDailyLossConfig(account);
                cfg.RefreshAccount();

                // The currency argument is unused by the handler, so null is passed.
                torlafenClient_OnAccountSummaryChanged(account, null);
            }
        }

        void torlafenClient_OnAccountSummaryChanged(Account account, Currency currency)
        {
            DailyLossConfig conf = GetOrCreateDailyLossConfig(account);
            // Current-day data is refreshed before the rules read TotalBalance.
            conf.SetCurrentDayData();
            CheckBalance(conf, account);
        }

        private void CheckBalance(DailyLossConfig conf, Account account)
        {
            if (!IsMonitoringNow(conf) || account == null)
                return;

            if (!conf.IsBalanceValid())
                return;

            foreach (DailyLossRule rule in conf.Rules)
            {
                // Already triggered rules stay skipped until reset.
                if (rule.IsTriggered())
                    continue;

                bool wasTriggered = rule.GetLastCheckResult();
                bool checkResult = rule.Check(conf.TotalBalance);
                // An action runs only when this check is true and the previous result was false.
                // For example, false then true fires once, and a later true does not fire again.
                if (checkResult && !wasTriggered)
                {
                    rule.StepOccurrence();

                    string msg = Resources.Localize("Account {0} exceeds the Rule: {1}. Action performed: {2}.", conf.AccountKey, rule.Condition, Singleton<CamelFormatter<DailyLossAction>>.Instance.Format(rule.Action));

                    // StepOccurrence may move the rule into the triggered state, in which case the
                    // reset hint is appended.
                    if (rule.IsTriggered())
                        msg += "\n" + Resources.Localize("Press the 'Reset' button in Risk Monitor to reset the alert for this condition");

                    //Scenario 2 - condition is met - perform the '1.8.2 Exit whole position (only once)' command
                    if (rule.Action == DailyLossAction.Exit)
                        AutoLiquidate(conf, account);

                    // Any Exit liquidation has already been sent by this point.
                    _dialog?.UpdateTriggeredRules();
                    rule.DoAlert(_dialog, msg);
                    conf.Log(string.Format("Account: {0}. Rule: {1}. Action performed: {2}.", conf.AccountKey, rule.Condition, Singleton<CamelFormatter<DailyLossAction>>.Instance.Format(rule.Action)));
                }
            }
        }

        private bool IsMonitoringNow(DailyLossConfig conf)
        {
            if (!conf.IsMonitoring)
                return false;

            // The date and time windows are each optional. When enabled, both must contain the
            // current local time.
            if (!conf.IsAllwaysActive)
            {
                if (conf.UseDateInterval)
                {
                    if (!conf.DateInterval.CheckDateTimeRange(DateTime.Now))
                        return false;
                }

                if (conf.UseTimeInterval)
                {
                    if (!conf.TimeInterval.CheckTimeRange(DateTime.Now.TimeOfDay))
                        return false;
                }
            }

            return true;
        }

        private void Instance_OrderSending(OrderDraft orderDraft, OrderProcessingEventArg e)
        {
            if (orderDraft == null || orderDraft.Account == null || orderDraft.Contract == null)
                return;

            // No config is created here, so accounts without one are never blocked.
            DailyLossConfig conf = GetDailyLossConfig(orderDraft.Account);
            if (conf == null)
                return;
            if (!IsMonitoringNow(conf))
                return;

            // True only for an order against an existing position. A net volume of 5 with a Sell
            // gives true, while a Buy, or no position at all, gives false.
            Position currentPosition = orderDraft.Account.AvgPositions[orderDraft.Contract];
            //Position side long/short
            bool positionSide = currentPosition != null &&
                                ((currentPosition.Net.Volume > 0 && orderDraft.Side == OrderSide.Sell) ||
                                (currentPosition.Net.Volume < 0 && orderDraft.Side == OrderSide.Buy));

            // In liquidation-only mode, any order that is not against the position is rejected,
            // including orders on a flat contract.
            if (IsLiqOnlyLevel(conf) && !positionSide)
            {
                e.Reject = true;
                e.Reason = Resources.Localize("Risk monitor condition for liquidation only mode reached.");
            }
        }

        #endregion
        private bool IsLiqOnlyLevel(DailyLossConfig conf)
        {
            if (conf.Account != null)
            {
                foreach (DailyLossRule rule in conf.Rules)
                {
                    // Unlike CheckBalance, this ignores the triggered state and evaluates Check
                    // directly, so the mode lasts exactly as long as the condition holds.
                    if (rule.Action == DailyLossAction.LiquidationOnly && rule.Check(conf.TotalBalance))
                        return true;
                }
            }
            return false;
        }

        private void AutoLiquidate(DailyLossConfig conf, Account account)
        {
            // The positions are copied into a list first, so the loop walks a fixed set.
            List<IPositionWrapper> positions = GetPositions(account);

            foreach (IPositionWrapper pos in positions)
            {
                // A new exit strategy and context are created for each position.
                var exitStratEx = new BasicExitStrategyEx(true, true);
                exitStratEx.Execute(new StrategyContext(), pos);
            }
        }

        private List<IPositionWrapper> GetPositions(Account account)
        {
            List<IPositionWrapper> list = new List<IPositionWrapper>();
            foreach (Position position in account.AvgPositions)
            {
                list.Add(new OrdinaryPositionWrapper(position));
            }
            return list;
        }

        private DailyLossConfig GetDailyLossConfig(Account account)
        {
            // Returns null when no config has this account name.
            return _dailyLossConfigs.Find(c => c.AccountKey == account.Name);
        }

        /// <summary>
        /// Settings loaded again (an import) replace the configs of an initialized manager; those
        /// of the accounts are filled in again as after a login.
        /// </summary>
        public void ConfigsLoaded(DailyLossConfigList dailyLossConfigs)
        {
            // Does nothing before Initialize. The configs are not stored for later.
            if (_torlafenClient == null)
                return;
            _originalConfigs = dailyLossConfigs;
            _dailyLossConfigs.Clear();
            _dailyLossConfigs.AddRange(dailyLossConfigs);
            // When not yet connected, the login handler fills the configs in once login completes.
            if (_torlafenClient.CompleteConnected)
                torlafenClient_OnLoginComplete();
        }
    }

    public class TotalBalanceView : ExtView<TotalBalance>
    {
        /// <summary>
        /// The Cash column is built with a title and no field.
        /// </summary>
        public TotalBalanceView() : base(ThisColumn,
            new TotalBalanceColumn("Daily Losses", nameof(TotalBalance.DailyLosses)),
            new Column<double>("Daily Losses, %", new StringFormatter<double>("0.##'%'"), nameof(TotalBalance.DailyLossesPersent)),
            new TotalBalanceColumn("Realized P/L", nameof(TotalBalance.RealizedPnL)),
            new TotalBalanceColumn("Open P/L", nameof(TotalBalance.OpenPnL)),
            new TotalBalanceColumn("Fut P/L", nameof(TotalBalance.FutPnL)),
            new TotalBalanceColumn("Opt P/L", nameof(TotalBalance.OptPnL)),
            new TotalBalanceColumn("Settle P/L", nameof(TotalBalance.SettlePnL)),
            new TotalBalanceColumn("OTE", nameof(TotalBalance.NetLiquidatingValue)),
            new TotalBalanceColumn("Cash"),
            new TotalBalanceColumn("Net Liq", nameof(TotalBalance.NetLiq)),
            new TotalBalanceColumn("Begin Day Net Liq", nameof(TotalBalance.BeginDayNetLiq)),
            new TotalBalanceColumn("Maintenance Margin", nameof(TotalBalance.MaintenanceMargin)),
            new TotalBalanceColumn("Initial Margin", nameof(TotalBalance.InitialMargin)),
            new TotalBalanceColumn("Total P/L", nameof(TotalBalance.TotalPL)),
            new Column<double>("Total Overnight Margin, %", nameof(TotalBalance.TotalOvernightMargin))
            ) { }

        private class TotalBalanceColumn : Column<double>
        {
            /// <summary>
            /// One style instance is shared by all money columns.
            /// </summary>
            private static MoneyStyle MoneyStyle = Singleton<MoneyStyle>.Instance;

            public TotalBalanceColumn(string title)
                : base(title, MoneyStyle) { }
            public TotalBalanceColumn(string title, string field)
                : base(title, MoneyStyle, (Field<TotalBalance, double>)field) { }

            public override string GetString(TotalBalance item)
            {
                // The column's double value is formatted through the item's own money formatting.
                return item.MoneyToString(base[item]);
            }
        }
    }
}
