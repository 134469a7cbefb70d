/*
 * Watches each account's balance against daily loss thresholds and applies escalating
 * restrictions. Initialize subscribes to account-summary, login-complete and order-sending events,
 * and login replays the summary handler for every account. Each summary update records the day's
 * starting net liquidating value and then re-evaluates the loss levels. Orders about to be sent
 * are checked against the same per-account config. Configs are matched by account name in the list
 * passed to Initialize and are created on demand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.Data;
using TORLAFEN.API.Bases;

namespace TORLAFEN.API.UI
{
    public class DailyLossManager
    {
        /// <summary>
        /// Keeps the client and config list for the later lookups and subscribes the handlers.
        /// Because the subscriptions use +=, calling this again attaches every handler a second
        /// time.
        /// </summary>
        public void Initialize(TORLAFENClient torlafenClient, DailyLossConfigList dailyLossConfigs)
        {
            if (torlafenClient == null)
                throw new ArgumentNullException("torlafenClient");

            TORLAFEN.UI.View.FilterConfig.Instance.RegisterColumnProvider<Balance>(new TotalBalanceView());

            _torlafenClient = torlafenClient;
            _dailyLossConfigs = dailyLossConfigs;

            torlafenClient.OnAccountSummaryChanged += new OnAccountSummaryChangedEvent(torlafenClient_OnAccountSummaryChanged);
            torlafenClient.OnLoginComplete += new OnLoginCompleteEvent(torlafenClient_OnLoginComplete);
            Hub.Instance.OrderSending += new OrderSendingEvent(Instance_OrderSending);
        }

        /// <summary>
        /// Runs the summary handler with a null currency for each account, so levels are evaluated
        /// right after login instead of waiting for the first balance change.
        /// </summary>
        void torlafenClient_OnLoginComplete()
        {
            foreach (Account acc in _torlafenClient.Accounts)
                torlafenClient_OnAccountSummaryChanged(acc, null);
        }

        void torlafenClient_OnAccountSummaryChanged(Account Account, Currency Currency)
        {
            DailyLossConfig conf = GetOrCreateDailyLossConfig(Account);
                        // The baseline is captured only when the stored day differs from today, so
                        // the first summary of each calendar day fixes the starting net
                        // liquidating value and later updates that day leave it unchanged.
                        if (conf.AccountInfo.Account != null && conf.CurrentNetLiqDay != DateTime.Today)
            {
                conf.CurrentNetLiqDay = DateTime.Today;
                conf.CurrentDayNetLiq = conf.AccountInfo.Account.TotalBalance.NetLiquidatingValue;
            }
            if (conf != null)
                CheckBalance(conf, Account);
        }

        private void CheckBalance(DailyLossConfig conf, Account account)
        {
            if (!IsMonitoringNow(conf))
                return;

            // The old flags are read before UpdateLevelFlags so each action fires only when a
            // level is newly entered. If the warning flag was already true, no second alert is
            // shown.
            bool isWarningLevel = conf.AccountInfo.IsWarningLevel;
            bool isLiqOnlyLevel = conf.AccountInfo.IsLiqOnlyLevel;
            bool isAutoLiqLevel = conf.AccountInfo.IsAutoLiqLevel;
            conf.AccountInfo.UpdateLevelFlags();

            if (conf.AccountInfo.IsWarningLevel && !isWarningLevel)
            {
                string message = string.Format("Account: {0} achieves loss limit condition", conf.AccountKey);
                MessageDialog.Alert(message, "Daily Loss Limit", false);
                conf.AccountInfo.Log(message);
            }

            if (conf.AccountInfo.IsLiqOnlyLevel && !isLiqOnlyLevel)
            {
                string message = "Liquidation only level reached";
                if (conf.IsLockWhenLiqOnly)
                {
                    conf.AccountInfo.Lock();
                    message += ". Account is locked";
                }
                conf.AccountInfo.Log(message);
            }

            if (conf.AccountInfo.IsAutoLiqLevel && !isAutoLiqLevel)
            {
                AutoLiquidate(conf, account);
                string message = "Auto Liquidation level reached. Auto Liquidation action performed";
                if (conf.IsLockWhenAutoLiq)
                {
                    conf.AccountInfo.Lock();
                    message += ". Account is locked";
                }
                conf.AccountInfo.Log(message);
            }
        }

        /// <summary>
        /// A disabled config never monitors. When it is not always active, the date range and the
        /// time-of-day range are each optional, and both are read from DateInterval.
        /// </summary>
        private bool IsMonitoringNow(DailyLossConfig conf)
        {
            if (!conf.IsMonitoring)
                return false;

            if (!conf.IsAllwaysActive)
            {
                if (conf.UseDateInterval && !conf.DateInterval.CheckDateTimeRange(DateTime.Now))
                    return false;

                if (conf.UseTimeInterval)
                    if (!conf.DateInterval.CheckTimeRange(DateTime.Now.TimeOfDay))
                        return false;
            }

            return true;
        }

        /// <summary>
        /// Accounts without a config are never restricted. The locked-account rejection is set
        /// before the monitoring window is checked, so it applies at any time.
        /// </summary>
        void Instance_OrderSending(OrderDraft orderDraft, OrderProcessingEventArg e)
        {
            DailyLossConfig conf = GetDailyLossConfig(orderDraft.Account);
            if (conf == null)
                return;
            if (conf.AccountInfo.IsLocked)
            {
                e.Reject = true;
                e.Reason = "Account was locked due to daily loss limit conditions";
            }
            if (!IsMonitoringNow(conf))
                return;

            // With no position for this contract, every order opens a position, so liquidation-only
            // mode blocks it.
            Position position = orderDraft.Account.AvgPositions[orderDraft.Contract];
            if (position == null)
            {
                if (conf.AccountInfo.IsLiqOnlyLevel)
                {
                    e.Reject = true;
                    e.Reason = "Daily loss limit condition for liquidation only mode reached";
                }
                return;
            }

            // An order is reductive when it sells against a long position or buys against a short
            // one; && binds tighter than ||. A net volume of 0 is never reductive, so at
            // liquidation-only level a buy on a flat position is rejected.
            bool isReductivePosition = position.Net.Volume > 0 && orderDraft.Side == OrderSide.Sell
                || position.Net.Volume < 0 && orderDraft.Side == OrderSide.Buy;

            if (conf.AccountInfo.IsLiqOnlyLevel && !isReductivePosition)
            {
                e.Reject = true;
                e.Reason = "Daily loss limit condition for liquidation only mode reached";
            }
        }

        private void AutoLiquidate(DailyLossConfig conf, Account account)
        {
            // Every unfilled order of the given account is cancelled.
            foreach (Order order in _torlafenClient.Orders)
                if (!order.IsFilled && order.Account == account)
                    _torlafenClient.CancelOrder(order);
            // Every average position of the account is exited through the hub, after its unfilled
            // orders have been cancelled above.
            foreach (IPositionWrapper position in GetPositions(account))
                Hub.Instance.ExitPosition(position, false);
        }

        /// <summary>
        /// Wraps each average position so it can be passed to Hub.ExitPosition.
        /// </summary>
        private List<IPositionWrapper> GetPositions(Account account)
        {
            List<IPositionWrapper> positions = new List<IPositionWrapper>();
            foreach (Position pos in account.AvgPositions)
                positions.Add(new OrdinaryPositionWrapper(pos));
            return positions;
        }

        /// <summary>
        /// A null account is ignored. Filters are refreshed only when the dialog closes with OK.
        /// </summary>
        public void ShowDailyLossForm(Account account)
        {
            if (account == null)
                return;

            DailyLossConfig conf = GetOrCreateDailyLossConfig(account);
            using (DailyLossLimitSetupDialog dialog = new DailyLossLimitSetupDialog(conf))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    conf.AccountInfo.UpdateFilters();
                }
            }
        }

        /// <summary>
        /// A missing config is created with the account name as its key and appended to the shared
        /// list, so the next lookup finds it.
        /// </summary>
        private DailyLossConfig GetOrCreateDailyLossConfig(Account account)
        {
            DailyLossConfig conf = GetDailyLossConfig(account);
            if (conf == null)
            {
                conf = new DailyLossConfig(account.Name);
                _dailyLossConfigs.Add(conf);
            }
            return conf;
        }

        private DailyLossConfig GetDailyLossConfig(Account account)
        {
            return _dailyLossConfigs.Find(delegate(DailyLossConfig c) { return c.AccountKey == account.Name; });
        }

        /// <summary>
        /// Single shared instance used by callers.
        /// </summary>
        public static DailyLossManager Instance = new DailyLossManager();

        private DailyLossConfigList _dailyLossConfigs;
        private TORLAFENClient _torlafenClient;
    }
}
