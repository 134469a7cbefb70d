using System;
using System.Globalization;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.API.UI.DailyLossLimit;
using TORLAFEN.API.UI.Views;
using TORLAFEN.Data;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;
using Xunit;
using Account = TORLAFEN.API.Account;
using Contract = TORLAFEN.API.Contract;
using Position = TORLAFEN.API.Position;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// The jobs of the hub, account and alert panels, through their own lists, views and
    /// managers against the trading server's stand-in.
    /// </summary>
    public class HubPanelsTests
    {
        /// <summary>
        /// Set only when nothing has set it yet, so a labeling put in place by the program or by
        /// another test class is left as it is.
        /// </summary>
        static HubPanelsTests()
        {
            // The program sets its labeling at the start; the dialogs' captions read it.
            if (Global.Labeling == null)
                Global.Labeling = new TORLAFEN.API.UI.LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
        }

        /// <summary>
        /// A market order draft with the account and contract looked up by name; callers change
        /// Type and Price on it for limit orders.
        /// </summary>
        static NewOrderDraft MarketDraft(TORLAFENClient client, string account, string symbol, OrderSide side, int quantity)
        {
            var draft = client.CreateDraft();
            draft.Account = client.Accounts[account];
            draft.Contract = client.Contracts[symbol];
            draft.Side = side;
            draft.Quantity = quantity;
            draft.Type = OrderType.Market;
            return draft;
        }

        /// <summary>Trades the account's position in the contract back to what it was.</summary>
        static void Restore(TORLAFENClient client, string account, string symbol, int net)
        {
            // A contract the account never held has no position, counted as flat.
            Position position = client.Accounts[account].AvgPositions[client.Contracts[symbol]];
            int now = position != null ? position.Net.Volume : 0;
            if (now == net)
                return;
            // The side and size come from the difference: holding 3 and wanting 1 sells 2, holding
            // -2 and wanting 0 buys 2.
            client.SendOrder(MarketDraft(client, account, symbol, now > net ? OrderSide.Sell : OrderSide.Buy, Math.Abs(now - net)));
            // After the order the position exists, so its volume is read without a null check
            // while waiting.
            Assert.True(TestServer.WaitFor(() => client.Accounts[account].AvgPositions[client.Contracts[symbol]].Net.Volume == net), "the position was not restored");
        }

        static int NetOf(TORLAFENClient client, string account, string symbol)
        {
            Position position = client.Accounts[account].AvgPositions[client.Contracts[symbol]];
            // No position counts as a net of zero, so a test can read the net before its first
            // trade in the contract.
            return position != null ? position.Net.Volume : 0;
        }

        static IPositionWrapper Row(System.Collections.Generic.IEnumerable<IPositionWrapper> list, Contract contract)
        {
            // The client's thread may change the list while the test reads it: read it again.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    foreach (IPositionWrapper position in list)
                        if (position.Contract == contract)
                            return position;
                    return null;
                }
                catch (InvalidOperationException) when (attempt < 100)
                {
                    // A pause of 10 milliseconds per retry gives the client's thread time to
                    // finish its change; 100 retries wait about a second.
                    Thread.Sleep(10);
                }
            }
        }

        static int Net(System.Collections.Generic.IEnumerable<IPositionWrapper> list, Contract contract)
        {
            IPositionWrapper row = Row(list, contract);
            // A contract with no row counts as flat, as in NetOf.
            return row != null ? row.Net.Volume : 0;
        }

        /// <summary>Waits for the condition while the UI thread's messages (timers) run.</summary>
        static bool PumpUntil(Func<bool> condition)
        {
            // The deadline is fixed once, so slow conditions share one timeout rather than each
            // getting its own.
            DateTime end = DateTime.UtcNow + TestServer.Timeout;
            // The condition is checked before the deadline, so one already true returns at once
            // without pumping.
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                // DoEvents runs this thread's timers and queued messages; the panels' updates and
                // the dialog-answering timers run only here.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>The positions panel open in the form, then the account chosen from the Accounts menu.</summary>
        static TORLAFEN.API.UI.Panels.Positions.PositionsPanel ShowPositions(Form form, Account account)
        {
            var panel = new TORLAFEN.API.UI.Panels.Positions.PositionsPanel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            // The form must be shown before CheckShowStatus, and the account is chosen only
            // afterwards, the order the main window follows.
            form.Show();
            panel.CheckShowStatus();
            Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(account));
            return panel;
        }

        /// <summary>
        /// Closes the program's message dialogs as they open and keeps the texts they showed.
        /// </summary>
        static System.Windows.Forms.Timer CloseMessages(System.Text.StringBuilder shown)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Closing a form removes it from OpenForms, so the loop leaves right after one
                // close; a second dialog is taken on the next tick, 100 milliseconds later.
                foreach (Form form in Application.OpenForms)
                    if (form is TORLAFEN.UI.MessageDialog)
                    {
                        AppendTexts(form, shown);
                        form.Close();
                        break;
                    }
            };
            timer.Start();
            // The timer is returned so the caller can dispose it, which stops it, once the dialogs
            // it should close have been shown.
            return timer;
        }

        static void AppendTexts(Control control, System.Text.StringBuilder texts)
        {
            // Depth first: each child's text goes on its own line, then its children's, so a
            // message in a nested label is kept too.
            foreach (Control child in control.Controls)
            {
                texts.AppendLine(child.Text);
                AppendTexts(child, texts);
            }
        }

        [Fact]
        public void AvailableAccountsListTheUsersAccountsAndTheChosenOneIsFollowed()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                var specs = new System.Collections.Generic.List<string>();
                IAccountOrBlock demo2 = null;
                // Null entries in the list are skipped; the rest are sorted so the comparison does
                // not depend on the hub's order.
                foreach (IAccountOrBlock accountOrBlock in Hub.Instance.AvailableAccounts)
                    if (accountOrBlock != null)
                    {
                        specs.Add(accountOrBlock.Spec);
                        if (accountOrBlock.Spec == "DEMO2")
                            demo2 = accountOrBlock;
                    }
                specs.Sort();
                // The user's trading accounts (futures and the equity account); the wash account is not one to trade in.
                Assert.Equal(new[] { "DEMO1", "DEMO2", "EQ1" }, specs.ToArray());

                Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(demo2);
                var draft = client.CreateDraft();
                draft.Contract = client.Contracts["ESZ5"];
                // SetAccount fills the draft's account from the selection, which must be the
                // client's own DEMO2 account object.
                Hub.Instance.SetAccount(draft);
                Assert.Same(client.Accounts["DEMO2"], draft.Account);
            }
            finally
            {
                // Cleared before disconnecting so later tests start with no account chosen.
                Hub.Instance.SelectedAccount.Value = null;
                client.Disconnect();
            }
        }

        [Fact]
        public void BalanceViewShowsTheCashAfterAFill()
        {
            TORLAFENClient client = TestServer.LogOn();
            // Read inside the try and kept outside it, so the finally block restores to the net
            // found before the fill.
            int held = 0;
            try
            {
                Account account = client.Accounts["DEMO1"];
                held = NetOf(client, "DEMO1", "ESZ5");
                // The balance list view's list and rows, as the account summary list panel shows them.
                var list = new TORLAFEN.API.UI.Views.BalanceList();
                list.Load(MultiAssetAccountOrBlock.Get(account));
                // The list holds the account's total balance object itself, before and after the
                // fill.
                Assert.Contains(account.TotalBalance, list);
                bool changed = false;
                // A flag set by ListChanged; the fill must raise it within the server's timeout.
                list.ListChanged += (sender, action) => changed = true;

                Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "DEMO1", "ESZ5", OrderSide.Buy, 1), false));
                Assert.True(TestServer.WaitFor(() => changed), "the balances did not change with the fill");
                Assert.Contains(account.TotalBalance, list);
                var cash = new AccountSummaryView()["Cash"];
                // The Cash column must show the same text the money style's formatter makes of the
                // cash value.
                Assert.Equal(Singleton<MoneyStyle>.Instance.Formatter.Format(account.TotalBalance.Cash), cash.GetString(account.TotalBalance));
            }
            finally
            {
                // Restore runs even when an assertion failed, so the position the buy made is
                // undone.
                Restore(client, "DEMO1", "ESZ5", held);
                client.Disconnect();
            }
        }

        [Fact]
        public void PriceAlertFiresOnACrossAndNotBefore()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                Contract contract = client.Contracts["ESZ5"];
                // The price alerts are global configuration: cleared before the test and again in
                // the finally block, then bound to this test's client.
                var alerts = Global.GlobalConfig.PriceAlerts;
                alerts.Clear();
                alerts.Initialize(client);
                client.Subscribe(contract);
                Assert.True(TestServer.WaitFor(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice > 0), "no price");

                string fired = null;
                AlertProvider onFired = (text, type) => fired = text;
                alerts.AlertFired += onFired;
                try
                {
                    double far = contract.CurrentPrice.LastPrice + 1000 * contract.TickSize;
                    // Rising to a level far above the market: not crossed.
                    alerts.Add(new PriceAlert { Contract = contract, Price = far, Sign = 1, Text = "above" });
                    // Ticks are counted by the client's event with Interlocked and read with
                    // Interlocked.Read, as the event and the waiting test may run on different
                    // threads.
                    long ticks = 0;
                    client.OnPriceTick += (c, p) => { if (c == contract) Interlocked.Increment(ref ticks); };
                    // Two ticks of the contract have to pass with the rising alert unfired before
                    // the falling one is added.
                    Assert.True(TestServer.WaitFor(() => Interlocked.Read(ref ticks) >= 2), "no ticks");
                    Assert.Null(fired);
                    Assert.Single(alerts.Alerts);

                    // Falling to the same level: the price is already below it, so it is crossed.
                    alerts.Add(new PriceAlert { Contract = contract, Price = far, Sign = -1, Text = "below" });
                    // The falling alert's level is above the market when it is added, so the next
                    // tick fires it with its text.
                    Assert.True(TestServer.WaitFor(() => fired != null), "the crossed alert did not fire");
                    Assert.Equal("below", fired);
                    Assert.Single(alerts.Alerts);
                    // The fired alert is gone from the list: the one left is the rising one, Sign
                    // 1.
                    Assert.Equal(1, alerts.Alerts[0].Sign);
                }
                finally
                {
                    alerts.AlertFired -= onFired;
                    alerts.Clear();
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void DailyLossLimitActsPastItsLimitAndNotUnder()
        {
            TORLAFENClient client = TestServer.LogOnForPanels();
            // Monitoring on and always active, so the rules apply whenever the test trades.
            var config = new DailyLossConfig("DEMO1") { IsMonitoring = true, IsAllwaysActive = true };
            int held = NetOf(client, "DEMO1", "ESZ5");
            try
            {
                // Mail is off so a tripped rule does not try to send one.
                DailyLossManager.Instance.Initialize(client, new DailyLossConfigList { config }, new TORLAFEN.UI.MailSettings { SendMail = false });
                Account account = client.Accounts["DEMO1"];
                double netLiq = account.TotalBalance.NetLiq;
                var rule = new DailyLossRule { Action = DailyLossAction.LiquidationOnly };
                // The rule's own alert is off; only the rejection message is expected.
                rule.Alert.Enabled = false;
                config.Rules.Add(rule);

                // Net liq under a floor far below it: the limit is not reached, orders go.
                rule.Condition = new TORLAFEN.UI.View.FilterDescription<TotalBalance>(null, "Net Liq", "Less", (netLiq - 1000000).ToString(CultureInfo.CurrentCulture));
                Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "DEMO1", "ESZ5", OrderSide.Buy, 1), false));

                // A floor above the net liq: past the limit, liquidation only rejects an order that
                // opens a position on a contract the account holds none of, and says why.
                rule.Condition = new TORLAFEN.UI.View.FilterDescription<TotalBalance>(null, "Net Liq", "Less", (netLiq + 1000000).ToString(CultureInfo.CurrentCulture));
                var shown = new System.Text.StringBuilder();
                using (CloseMessages(shown))
                    Assert.Null(Hub.Instance.SendOrder(MarketDraft(client, "DEMO1", "FDAXZ5", OrderSide.Buy, 1), false));
                Assert.Contains("liquidation only", shown.ToString());

                // An Exit rule past its limit trips on the next change of the balance (here a fill),
                // exits the account's positions and alerts with the rule's condition.
                var exit = new DailyLossRule { Action = DailyLossAction.Exit };
                // A floor of realized P/L one million above the current value, so the condition
                // already holds and the rule trips on the next balance change.
                exit.Condition = new TORLAFEN.UI.View.FilterDescription<TotalBalance>(null, "Realized P/L", "Less", (account.TotalBalance.RealizedPnL + 1000000).ToString(CultureInfo.CurrentCulture));
                config.Rules.Clear();
                config.Rules.Add(exit);
                shown.Clear();
                using (CloseMessages(shown))
                {
                    Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "DEMO1", "ESZ5", OrderSide.Buy, 1), false));
                    // Both the exit order and the alert dialog come through messages pumped here,
                    // so the test waits for the net to be zero and the alert text together.
                    Assert.True(PumpUntil(() => NetOf(client, "DEMO1", "ESZ5") == 0 && shown.ToString().Contains("exceeds the Rule")), "net " + NetOf(client, "DEMO1", "ESZ5") + ", shown: " + shown);
                }
                Assert.Contains("exceeds the Rule: Realized P/L < ", shown.ToString());
            }
            finally
            {
                // Monitoring goes off before Restore trades, so the rules no longer watch the
                // account during the restoring order.
                config.IsMonitoring = false;
                Restore(client, "DEMO1", "ESZ5", held);
                client.Disconnect();
            }
        }

        [Fact]
        public void DailyLossSetupKeepsTheLastDayOfItsDateIntervalFromOneApplyToTheNext()
        {
            TORLAFENClient client = TestServer.LogOnForPanels();
            try
            {
                // The interval runs from today to ten days on; the dialog must keep that last day
                // as its end.
                DateTime lastDay = DateTime.Today.AddDays(10);
                var config = new DailyLossConfig("DEMO1") { UseDateInterval = true, DateInterval = new SimpleTimeRange(DateTime.Today, lastDay) };
                // Applied once, then opened again and applied unchanged: the interval ends with its last day both times.
                for (int i = 0; i < 2; i++)
                    using (var dialog = new DailyLossLimitSetupDialog(config, c => { }))
                    {
                        dialog.Show();
                        ((Button)dialog.Controls.Find("btApply", true).Single()).PerformClick();
                        // The end is the last tick of the last day: a last day at midnight gives
                        // one day later minus one tick. A second apply must give the same value,
                        // not one day more.
                        Assert.Equal(lastDay.AddDays(1).AddTicks(-1), config.DateInterval.End);
                    }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void TaskSendsItsOrderWhenDue()
        {
            TORLAFENClient client = TestServer.LogOn();
            // Read before the try, so the finally block brings DEMO2 back to this net.
            int held = NetOf(client, "DEMO2", "CLZ5");
            try
            {
                // Three seconds ahead gives the test time to start the timer before the task is
                // due.
                DateTime due = DateTime.Now.AddSeconds(3);
                Task task = SellingTask(due, 1);
                bool fired = false;
                task.TaskFired += t => fired = true;
                int ordersBefore = client.Orders.Count;
                task.StartTimer();

                Assert.True(PumpUntil(() => fired), "the task did not run");
                // A second's leeway before the due time is allowed; any earlier counts as running
                // early.
                Assert.True(DateTime.Now >= due.AddSeconds(-1), "the task ran early");
                Assert.True(TestServer.WaitFor(() => client.Orders.Count > ordersBefore), "the task sent no order");
                // The task sells one, so the net falls by one from what was held.
                Assert.True(TestServer.WaitFor(() => NetOf(client, "DEMO2", "CLZ5") == held - 1), "the task's order did not fill");
            }
            finally
            {
                Restore(client, "DEMO2", "CLZ5", held);
                client.Disconnect();
            }
        }

        /// <summary>A task that sells qty CLZ5 on DEMO2 once, at due, with no confirmation.</summary>
        static Task SellingTask(DateTime due, int qty)
        {
            // A one-time schedule: OnceDate carries the day, StartTime the moment to run.
            return new Task
            {
                AccountName = "DEMO2",
                Symbol = "CLZ5",
                IsAbsolutePos = true,
                OrderSide = OrderSide.Sell,
                Qty = qty,
                OrderType = OrderType.Market,
                IsConfirm = false,
                Schedule = new Schedule { IsOnceRunSchedule = true, OnceDate = due.Date, StartTime = due }
            };
        }

        [Fact]
        public void ATaskWhoseOrderCannotBeSentSaysSo()
        {
            TORLAFENClient client = TestServer.LogOn();
            // Only the task's own order (of a quantity no other test sends) fails: other tests send at the same time.
            OrderSendingEvent failing = (draft, e) => { if (draft.Quantity == 7) throw new InvalidOperationException("the broker is down"); };
            var shown = new System.Text.StringBuilder();
            System.Windows.Forms.Timer closer = null;
            // The global confirmation setting is saved, turned on for the test and restored in the
            // finally block.
            bool confirm = Global.GlobalConfig.Alerts.ConfirmationOrder;
            try
            {
                Global.GlobalConfig.Alerts.ConfirmationOrder = true;
                Task task = SellingTask(DateTime.Now.AddSeconds(2), 7);
                bool fired = false;
                task.TaskFired += t => fired = true;
                Hub.Instance.OrderSending += failing;
                closer = CloseMessages(shown);
                task.StartTimer();

                Assert.True(PumpUntil(() => fired), "the task did not run");
                // The failed send shows a message dialog, which the closer timer reads and closes.
                Assert.True(PumpUntil(() => shown.ToString().Contains("the broker is down")), "the failed send is not shown");
                // The task's own choice (no confirmation) held for its send alone.
                Assert.True(Global.GlobalConfig.Alerts.ConfirmationOrder, "the order confirmation setting is left off");
            }
            finally
            {
                Global.GlobalConfig.Alerts.ConfirmationOrder = confirm;
                // Null when an exception came before the closer was made.
                if (closer != null)
                    closer.Dispose();
                Hub.Instance.OrderSending -= failing;
                client.Disconnect();
            }
        }

        [Fact]
        public void ResolvingAContractWithNoSymbolToSearchAnswersNull()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                // Neither a symbol nor a base symbol to search: the handler still gets its answer, no contract.
                bool answered = false;
                // Set to a real contract first, so the null after the answer shows the handler
                // itself wrote null.
                Contract resolved = client.Contracts["ESZ5"];
                // An empty symbol and a null base symbol give nothing to search.
                Hub.Instance.ResolveContract("", null, c => { answered = true; resolved = c; });
                Assert.True(PumpUntil(() => answered), "the handler got no answer");
                Assert.Null(resolved);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ReportDefinitionsFillTheReportsMenu()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                var reports = new Reports();
                reports.LoadResource();
                var menu = new ToolStripMenuItem("Reports");
                menu.DropDownItems.Add("Fixed");
                // A fixed item is added before Assign; the test checks it stays first, ahead of
                // the report groups.
                reports.Assign(menu, 1);
                using (var form = new Form())
                {
                    var strip = new MenuStrip();
                    strip.Items.Add(menu);
                    form.Controls.Add(strip);
                    form.MainMenuStrip = strip;
                    form.Show();
                    // The menu is shown in a live form and its drop-down opened and closed before
                    // the items are checked, as a user would first see them.
                    Application.DoEvents();
                    menu.ShowDropDown();
                    menu.HideDropDown();
                }

                var group = (ToolStripMenuItem)menu.DropDownItems.Find("miGroupReport_Account", false)[0];
                Assert.Equal("Account Reports", group.Text);
                Assert.Equal(new[] { "Daily Statement", "Monthly Statement" }, new[] { group.DropDownItems[0].Text, group.DropDownItems[1].Text });
                Assert.Equal("Fixed", menu.DropDownItems[0].Text);
                // The first report of the group is enabled while a client is logged on.
                Assert.True(group.DropDownItems[0].Enabled);
            }
            finally
            {
                client.Disconnect();
            }
        }

        static double CellPrice(QuotesView view, string title, ContractOrHeader row)
        {
            IColumn<ContractOrHeader> column = view[title];
            // A missing column fails with the titles the board has, rather than a null reference.
            Assert.True(column != null, "the board has no " + title + " column: " + string.Join("|", view.Columns.ConvertAll(c => c.Title)));
            double value;
            // The cell's text is parsed with the current culture, the one the board formats with;
            // unparsable text fails and shows what the cell held.
            Assert.True(double.TryParse(column.GetString(row), NumberStyles.Float, CultureInfo.CurrentCulture, out value), title + " shows '" + column.GetString(row) + "'");
            return value;
        }

        [Fact]
        public void QuotesBoardShowsLastBidAndAskAsPricesChange()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                Contract contract = client.Contracts["ESZ5"];
                using (var form = new Form())
                {
                    var panel = new QuoteListPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    // ShowStatus turns true once the shown panel has checked that it is visible.
                    Assert.True(PumpUntil(() => panel.ShowStatus), "the board was not shown");

                    int updates = 0;
                    // The count is raised with Interlocked and read with Volatile, since list
                    // changes and the test's reads may come from different threads.
                    panel.ListView.List.ListChanged += (sender, args) => Interlocked.Increment(ref updates);
                    panel.InsertContract(contract, false);
                    // InsertContract puts the contract's row at the end of the list.
                    ContractOrHeader row = panel.ListView.List[panel.ListView.List.Count - 1];
                    Assert.Same(contract, row.contract);

                    // The board subscribed the contract: prices come and its row is refreshed.
                    Assert.True(PumpUntil(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice > 0 && contract.CurrentPrice.BidPrice > 0 && contract.CurrentPrice.AskPrice > 0), "no prices for the board's contract");
                    int seen = Volatile.Read(ref updates);
                    // A later change than the one already counted has to come, showing a price
                    // refreshed the row.
                    Assert.True(PumpUntil(() => Volatile.Read(ref updates) > seen), "the board's row was not refreshed by a price");

                    QuotesView view = panel.ListView.ColumnView;
                    // Half a tick of leeway: with a tick of 0.25 a cell within 0.125 of the price
                    // passes, so rounding to the tick passes but a cell one tick off fails.
                    double half = contract.TickSize / 2;
                    double last = contract.CurrentPrice.LastPrice, bid = contract.CurrentPrice.BidPrice, ask = contract.CurrentPrice.AskPrice;
                    Assert.InRange(CellPrice(view, "Last", row), last - half, last + half);
                    Assert.InRange(CellPrice(view, "Bid", row), bid - half, bid + half);
                    Assert.InRange(CellPrice(view, "Ask", row), ask - half, ask + half);

                    // A later price: the cells follow it.
                    Assert.True(PumpUntil(() => contract.CurrentPrice.LastPrice != last || contract.CurrentPrice.BidPrice != bid || contract.CurrentPrice.AskPrice != ask), "the price did not change");
                    last = contract.CurrentPrice.LastPrice; bid = contract.CurrentPrice.BidPrice; ask = contract.CurrentPrice.AskPrice;
                    Assert.InRange(CellPrice(view, "Last", row), last - half, last + half);
                    Assert.InRange(CellPrice(view, "Bid", row), bid - half, bid + half);
                    Assert.InRange(CellPrice(view, "Ask", row), ask - half, ask + half);

                    // Hidden and shown again (another workspace tab, say): the board takes prices again.
                    form.Controls.Remove(panel);
                    // Removed from the form, the panel reports itself hidden once it checks; added
                    // back, it reports itself shown.
                    panel.CheckShowStatus();
                    Assert.False(panel.ShowStatus, "the board was not hidden");
                    form.Controls.Add(panel);
                    panel.CheckShowStatus();
                    Assert.True(panel.ShowStatus, "the board was not shown again");
                    // The prices are taken anew after the board is shown again, so only a change
                    // arriving afterwards passes.
                    last = contract.CurrentPrice.LastPrice; bid = contract.CurrentPrice.BidPrice; ask = contract.CurrentPrice.AskPrice;
                    Assert.True(PumpUntil(() => contract.CurrentPrice.LastPrice != last || contract.CurrentPrice.BidPrice != bid || contract.CurrentPrice.AskPrice != ask), "no prices after the board was shown again");
                }
            }
            finally
            {
                client.Disconnect();
            }
        }
        [Fact]
        public void TheColumnSetupsMoveButtonsLeaveAnEmptyShownListAsItIs()
        {
            using (var dialog = new ColumnSelectorExt())
            {
                dialog.Show();
                var shown = (ListView)dialog.Controls.Find("lvSelected", true)[0];
                // One column in the shown list, selected, so Remove moves every shown column.
                shown.Items.Add("Last").Selected = true;
                // Every column moved to the available list, then Move Up and Move Down.
                ((Button)dialog.Controls.Find("btRemove", true)[0]).PerformClick();
                Assert.Empty(shown.Items);
                ((Button)dialog.Controls.Find("btMoveUp", true)[0]).PerformClick();
                ((Button)dialog.Controls.Find("btMoveDown", true)[0]).PerformClick();
                // The move buttons on an empty list must leave it empty, and the one column stays
                // in the available list.
                Assert.Empty(shown.Items);
                Assert.Single(((ListView)dialog.Controls.Find("lvAvailable", true)[0]).Items);
            }
        }

        static bool Lists(OrderListPanel panel, Order order)
        {
            foreach (AbstractOrderListItem item in panel.ListView.List)
                if (item.ID == order.ID)
                    return true;
            return false;
        }

        [Fact]
        public void OrderListShowsTheSelectedAccountsOrdersWorkingOrCompletedByFilter()
        {
            TORLAFENClient client = TestServer.LogOn();
            bool confirmCancel = Global.GlobalConfig.Alerts.CancelOrder;
            int held = NetOf(client, "DEMO1", "ESZ5");
            try
            {
                Contract contract = client.Contracts["ESZ5"];
                client.Subscribe(contract);
                Assert.True(TestServer.WaitFor(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice > 0), "no price");
                Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(client.Accounts["DEMO1"]);
                // Cancel confirmation off so Hub.CancelOrder below asks nothing; the saved value
                // is put back in the finally block.
                Global.GlobalConfig.Alerts.CancelOrder = false;

                using (var panel = new OrderListPanel())
                {
                    // A buy limit far under the market works; an order of the other account is
                    // not the selected account's.
                    var limit = MarketDraft(client, "DEMO1", "ESZ5", OrderSide.Buy, 1);
                    limit.Type = OrderType.Limit;
                    // A buy limit 200 ticks under the last price stays working for the test.
                    limit.Price = contract.CurrentPrice.LastPrice - 200 * contract.TickSize;
                    Order working = Hub.Instance.SendOrder(limit, false);
                    Assert.NotNull(working);
                    var other = MarketDraft(client, "DEMO2", "ESZ5", OrderSide.Buy, 1);
                    other.Type = OrderType.Limit;
                    other.Price = limit.Price;
                    // An order of DEMO2 at the same price, which the DEMO1 list must leave out.
                    Order otherOrder = Hub.Instance.SendOrder(other, false);
                    Assert.NotNull(otherOrder);
                    // The order must be both listed and working before the filters are tried.
                    Assert.True(PumpUntil(() => Lists(panel, working) && working.CurrentState == OrderState.Working), "the working order is not listed (" + working.CurrentState + ")");
                    Assert.False(Lists(panel, otherOrder));

                    // The user's filter: working orders only, then cancelled ones only.
                    panel.Filter = new PredicateFilter<AbstractOrderListItem>(o => !o.IsFinalState);
                    Assert.True(Lists(panel, working));
                    Hub.Instance.CancelOrder(working);
                    // Once cancelled, the order drops out of the working-only filter.
                    Assert.True(PumpUntil(() => working.CurrentState == OrderState.Cancelled && !Lists(panel, working)), "the cancelled order still shows among the working ones");
                    panel.Filter = new PredicateFilter<AbstractOrderListItem>(o => o.CurrentState == OrderState.Cancelled);
                    Assert.True(Lists(panel, working), "the cancelled order does not show among the cancelled ones");

                    // A filled market order: among the filled ones, not among the cancelled ones.
                    Order filled = Hub.Instance.SendOrder(MarketDraft(client, "DEMO1", "ESZ5", OrderSide.Buy, 1), false);
                    Assert.NotNull(filled);
                    // A market buy of one: it must fill, then show under the filled filter only.
                    Assert.True(PumpUntil(() => filled.CurrentState == OrderState.Filled), "the market order did not fill");
                    Assert.False(Lists(panel, filled));
                    panel.Filter = new PredicateFilter<AbstractOrderListItem>(o => o.CurrentState == OrderState.Filled);
                    Assert.True(Lists(panel, filled), "the filled order does not show among the filled ones");
                    Assert.False(Lists(panel, working));
                    // The other account's order is cancelled with the client directly, as it is
                    // not in the selected account's list.
                    client.CancelOrder(otherOrder);
                }
            }
            finally
            {
                Global.GlobalConfig.Alerts.CancelOrder = confirmCancel;
                Hub.Instance.SelectedAccount.Value = null;
                Restore(client, "DEMO1", "ESZ5", held);
                client.Disconnect();
            }
        }
        /// <summary>
        /// A one-message SMTP server on the loopback: answers the client's commands and keeps
        /// what it was sent, commands and message, once the client quits.
        /// </summary>
        static Thread SmtpServer(System.Net.Sockets.TcpListener listener, Action<string> received)
        {
            // A background thread, so a client that never connects does not keep the test process
            // alive.
            var thread = new Thread(() =>
            {
                using (var connection = listener.AcceptTcpClient())
                {
                    var stream = connection.GetStream();
                    var reader = new System.IO.StreamReader(stream, System.Text.Encoding.ASCII);
                    var writer = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                    var all = new System.Text.StringBuilder();
                    // The greeting comes first; the client sends its commands only after it.
                    writer.WriteLine("220 localhost SMTP");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        all.AppendLine(line);
                        // Upper-cased for matching only; the line is kept in its own case.
                        string command = line.ToUpperInvariant();
                        if (command.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            // The message is read up to the lone "." line and kept, the dot itself
                            // left out.
                            while ((line = reader.ReadLine()) != null && line != ".")
                                all.AppendLine(line);
                            writer.WriteLine("250 Queued");
                        }
                        else if (command.StartsWith("QUIT"))
                        {
                            writer.WriteLine("221 Bye");
                            // QUIT ends the session; the text is handed over once, after the loop,
                            // also when the client closes without QUIT.
                            break;
                        }
                        else
                            writer.WriteLine("250 OK");
                    }
                    received(all.ToString());
                }
            }) { IsBackground = true };
            thread.Start();
            return thread;
        }

        [Fact]
        public void MailNotificationGoesToTheSmtpHostItsSettingsName()
        {
            TORLAFENClient client = TestServer.LogOn();
            // Port 0 lets the system pick a free port, read back below from the listener's
            // endpoint.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            MailNotification notification = null;
            try
            {
                string received = null;
                // Written with Volatile by the server thread and read with Volatile by the test.
                SmtpServer(listener, text => Volatile.Write(ref received, text));
                Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(client.Accounts["DEMO1"]);
                var settings = new TORLAFEN.UI.MailSettings
                {
                    SendMail = true,
                    Sender = "trader@example.com",
                    SmtpHost = "127.0.0.1",
                    SmtpPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port,
                };
                // The group's name is what the notification names below; its address is the
                // recipient expected at the server.
                settings.Groups.Add(new TORLAFEN.UI.MailGroup { Name = "Desk", Addresses = "desk@example.com" });

                DateTime due = DateTime.Now.AddSeconds(3);
                notification = new MailNotification
                {
                    MailSchedule = new Schedule { IsOnceRunSchedule = true, OnceDate = due.Date, StartTime = due },
                    MailNotificationTypes = new System.Collections.Generic.List<NotificationType> { NotificationType.PnL, NotificationType.OpenPositions },
                    MailNotificationGroup = "Desk",
                };
                notification.Activate(settings);
                // Nothing must arrive before the scheduled time.
                Assert.Null(Volatile.Read(ref received));

                // The notification's status starts with "Sent successful" once the send is done.
                Assert.True(PumpUntil(() => notification.LastMailStatus.StartsWith("Sent successful")), "the mail was not sent: " + notification.LastMailStatus);
                Assert.True(DateTime.Now >= due.AddSeconds(-1), "the mail went early");
                Assert.True(PumpUntil(() => Volatile.Read(ref received) != null), "the SMTP host got nothing");
                // The server's record must hold the group's recipient, the settings' sender, the
                // app title from the labeling and the account's block of the message.
                Assert.Contains("RCPT TO:<desk@example.com>", received);
                Assert.Contains("MAIL FROM:<trader@example.com>", received);
                Assert.Contains("Trader mail notification", received);
                // The message: the accounts' P/L and open positions.
                Assert.Contains("Account: DEMO1", received);
            }
            finally
            {
                // Deactivated so its schedule does not send again after the test.
                notification?.Deactivate();
                listener.Stop();
                Hub.Instance.SelectedAccount.Value = null;
                client.Disconnect();
            }
        }
        [Fact]
        public void RollMovesAnExpiringPositionToTheNextMonth()
        {
            TORLAFENClient client = TestServer.LogOn();
            // Both nets are read first and both contracts flattened, so the sell of 2 leaves
            // exactly -2 and the roll exactly -2 in the next month.
            int heldNear = NetOf(client, "DEMO2", "ESZ5"), heldNext = NetOf(client, "DEMO2", "ESH6");
            try
            {
                Contract near = client.Contracts["ESZ5"], next = client.Contracts["ESH6"];
                Restore(client, "DEMO2", "ESZ5", 0);
                Restore(client, "DEMO2", "ESH6", 0);
                var view = new AvgPositionListView();
                view.List.Load(MultiAssetAccountOrBlock.Get(client.Accounts["DEMO2"]));
                Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "DEMO2", "ESZ5", OrderSide.Sell, 2), false));
                Assert.True(PumpUntil(() => Net(view.List, near) == -2), "the fill shows no position");

                // The roll dialog offers the next month; OK rolls into it.
                string offered = null;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // The dialog's type is found by name and its private lvPositions field by
                // reflection; the timer stops first so it answers only once.
                timer.Tick += (sender, args) =>
                {
                    foreach (Form form in Application.OpenForms)
                        if (form.GetType().Name == "RollContractsDialog")
                        {
                            timer.Stop();
                            // The dialog's rows: the position and the contract it rolls into.
                            var rows = (PositionRollListView)form.GetType().GetField("lvPositions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                            offered = rows.List[0].NewContract.Symbol;
                            // Setting DialogResult closes the modal dialog, and Roll goes on with
                            // OK.
                            form.DialogResult = DialogResult.OK;
                            break;
                        }
                };
                timer.Start();
                using (timer)
                    Hub.Instance.Roll(new System.Collections.Generic.List<IPositionWrapper> { Row(view.List, near) });
                Assert.Equal("ESH6", offered);

                // The roll closes -2 in ESZ5 and opens -2 in ESH6.
                Assert.True(PumpUntil(() => Net(view.List, near) == 0 && Net(view.List, next) == -2),
                    "the roll left " + Net(view.List, near) + " in ESZ5 and " + Net(view.List, next) + " in ESH6");
            }
            finally
            {
                Restore(client, "DEMO2", "ESZ5", heldNear);
                Restore(client, "DEMO2", "ESH6", heldNext);
                client.Disconnect();
            }
        }

        [Fact]
        public void PositionsRollOfAnOptionMovesItToTheNextExpiry()
        {
            TORLAFENClient client = TestServer.LogOn();
            // The equity options come on request.
            client.SymbolLookup("ACMEX5C100");
            client.SymbolLookup("ACMEZ5C100");
            Assert.True(TestServer.WaitFor(() => client.Contracts["ACMEX5C100"] != null && client.Contracts["ACMEZ5C100"] != null), "no options");
            Contract near = client.Contracts["ACMEX5C100"], next = client.Contracts["ACMEZ5C100"];
            // Both nets read before flattening, for the restore at the end.
            int heldNear = NetOf(client, "EQ1", near.Symbol), heldNext = NetOf(client, "EQ1", next.Symbol);
            try
            {
                Restore(client, "EQ1", near.Symbol, 0);
                Restore(client, "EQ1", next.Symbol, 0);
                using (var form = new Form())
                {
                    var panel = ShowPositions(form, client.Accounts["EQ1"]);
                    Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "EQ1", near.Symbol, OrderSide.Buy, 1), false));
                    Assert.True(PumpUntil(() => Net(panel.ListView.List, near) == 1), "no row for the option");

                    // The option's row selected: Roll takes it (a single option) and the dialog offers the next expiry.
                    int index = panel.ListView.List.Cast<IPositionWrapper>().ToList().FindIndex(p => p.Contract == near);
                    // The list view's items lag behind its list, so the test waits until the item
                    // at that index exists.
                    Assert.True(PumpUntil(() => panel.ListView.Items.Count > index), "the list shows no rows");
                    panel.ListView.Items[index].Selected = true;
                    var rolled = panel.GetRollPositions();
                    // With just the option's row selected, the positions to roll are exactly the
                    // near option.
                    Assert.Equal(new[] { near }, rolled.Select(p => p.Contract).ToArray());
                    string offered = null;
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (sender, args) =>
                    {
                        foreach (Form open in Application.OpenForms)
                            if (open.GetType().Name == "RollContractsDialog")
                            {
                                timer.Stop();
                                var rows = (PositionRollListView)open.GetType().GetField("lvPositions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(open);
                                offered = rows.List[0].NewContract.Symbol;
                                open.DialogResult = DialogResult.OK;
                                break;
                            }
                    };
                    using (timer)
                    {
                        timer.Start();
                        Hub.Instance.Roll(rolled);
                    }
                    // The dialog offers the next expiry of the same option, and OK rolls into it.
                    Assert.Equal(next.Symbol, offered);
                    Assert.True(PumpUntil(() => NetOf(client, "EQ1", near.Symbol) == 0 && NetOf(client, "EQ1", next.Symbol) == 1),
                        "the roll left " + NetOf(client, "EQ1", near.Symbol) + " in the near option and " + NetOf(client, "EQ1", next.Symbol) + " in the next");
                }
            }
            finally
            {
                Hub.Instance.SelectedAccount.Value = null;
                Restore(client, "EQ1", near.Symbol, heldNear);
                Restore(client, "EQ1", next.Symbol, heldNext);
                client.Disconnect();
            }
        }

        [Fact]
        public void TheRollDialogsContractChoiceOffersTheExpiriesThatArriveAfterItOpens()
        {
            TORLAFENClient client = TestServer.LogOn();
            // Only the held option is known; its other expiries come when the New contract choice asks for them.
            client.SymbolLookup("ACMEX5P95");
            Assert.True(TestServer.WaitFor(() => client.Contracts["ACMEX5P95"] != null), "no option");
            Contract held = client.Contracts["ACMEX5P95"];
            int heldBefore = NetOf(client, "EQ1", held.Symbol);
            try
            {
                Restore(client, "EQ1", held.Symbol, 0);
                var view = new AvgPositionListView();
                view.List.Load(MultiAssetAccountOrBlock.Get(client.Accounts["EQ1"]));
                Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "EQ1", held.Symbol, OrderSide.Buy, 1), false));
                Assert.True(PumpUntil(() => Net(view.List, held) == 1), "no row for the option");
                var offered = new System.Collections.Generic.List<string>();
                int ticks = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, args) =>
                {
                    foreach (Form open in Application.OpenForms)
                        if (open.GetType().Name == "RollContractsDialog")
                        {
                            var rows = (PositionRollListView)open.GetType().GetField("lvPositions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(open);
                            var choice = (ComboBox)open.GetType().GetField("cmbContract", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(open);
                            // The user clicks the row's New contract cell; the choice is looked at until the expiries have had time to come.
                            if (ticks++ == 0)
                                rows.ShowEditor(rows.Items[0], rows.Items[0].SubItems[4]);
                            // Read on each tick, so the check below sees the list as it last
                            // stood.
                            offered = choice.Items.Cast<Contract>().Select(c => c.Symbol).ToList();
                            // Stops when the later expiry shows or after 50 ticks, about five
                            // seconds; Cancel leaves the position unrolled.
                            if (offered.Contains("ACMEZ5P95") || ticks > 50)
                            {
                                timer.Stop();
                                open.DialogResult = DialogResult.Cancel;
                            }
                            break;
                        }
                };
                using (timer)
                {
                    timer.Start();
                    Hub.Instance.Roll(new System.Collections.Generic.List<IPositionWrapper> { Row(view.List, held) });
                }
                Assert.Contains("ACMEZ5P95", offered);
            }
            finally
            {
                Restore(client, "EQ1", held.Symbol, heldBefore);
                client.Disconnect();
            }
        }

        [Fact]
        public void CommodityPreferencesOpensOnTheSavedRowsAndSetMonthsDropsAMonthClearedForThemAll()
        {
            TORLAFENClient client = TestServer.LogOnForPanels();
            // The global preferences are saved and put back in the finally block.
            PrefContracts saved = Global.GlobalConfig.PrefContracts;
            try
            {
                // Two products on custom months, as Add makes them: CL kept in December, ES in December and March.
                var prefs = new PrefContracts();
                foreach (var months in new[] { new[] { "CL", "12" }, new[] { "ES", "12", "3" } })
                {
                    var pc = new PrefContract { BaseSymbol = months[0], Type = PrefContract.PrefType.Custom };
                    // Cleared first, so only the months added here are held.
                    pc.ClearMonthYears();
                    foreach (string month in months.Skip(1))
                        pc.AddMonth(int.Parse(month));
                    pc.AvailableContracts = PrefContract.GetAvailableContracts(client.BaseContracts[months[0]]);
                    prefs.Add(pc);
                }
                Global.GlobalConfig.PrefContracts = prefs;
                using (var dialog = new CommodityPreferencesDialog())
                {
                    const System.Reflection.BindingFlags member = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    dialog.Show();
                    // The saved preferences are the dialog's rows.
                    var rows = (ListView)dialog.GetType().GetField("lvSelected", member).GetValue(dialog);
                    // The virtual list has one row per saved preference, two here.
                    Assert.Equal(2, rows.VirtualListSize);
                    // Select All, March cleared, Set Months.
                    dialog.GetType().GetMethod("miSelectAll_Click", member).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                    Application.DoEvents();
                    var monthBoxes = (Panel)dialog.GetType().GetField("pnlMonths", member).GetValue(dialog);
                    // The month boxes are told apart by their Tag; "3" is cleared and December
                    // left checked.
                    monthBoxes.Controls.OfType<CheckBox>().Single(box => (string)box.Tag == "3").Checked = false;
                    dialog.GetType().GetMethod("btnSet_Click", member).Invoke(dialog, new object[] { dialog, EventArgs.Empty });

                    var edited = (PrefContracts)dialog.GetType().GetField("PrefContracts", member).GetValue(dialog);
                    // CL keeps its December alone and ES loses March, so a month cleared with
                    // every row selected is dropped from each.
                    Assert.Equal(new[] { 12 }, edited["CL"].Months);
                    Assert.Equal(new[] { 12 }, edited["ES"].Months);
                }
            }
            finally
            {
                Global.GlobalConfig.PrefContracts = saved;
                client.Disconnect();
            }
        }

        [Fact]
        public void AReportChosenFromTheMenuOpensWithThePageServedForItsAccount()
        {
            Assert.NotNull(TestWebServer.Url);
            TORLAFENClient client = TestServer.LogOn();
            ReportDialog dialog = null;
            string file = null;
            try
            {
                // As the main window joins them: the menu follows the hub's account and order, and the
                // dialog's owner is a live main window (StarterTests leaves its closed one).
                TORLAFEN.UI.UIGlobal.MainForm = new Form();
                Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(client.Accounts["DEMO1"]);
                var reports = new Reports { SelectedAccount = Hub.Instance.SelectedAccount, SelectedOrder = Hub.Instance.SelectedOrder };
                reports.LoadResource();
                var menu = new ToolStripMenuItem("Reports");
                reports.Assign(menu, 0);
                using (var form = new Form())
                {
                    var strip = new MenuStrip();
                    strip.Items.Add(menu);
                    form.Controls.Add(strip);
                    form.Show();
                    menu.ShowDropDown();
                    menu.HideDropDown();
                }
                ((ToolStripMenuItem)menu.DropDownItems.Find("miGroupReport_Account", false)[0]).DropDownItems[0].PerformClick();
                foreach (Form form in Application.OpenForms)
                    dialog = form as ReportDialog ?? dialog;
                Assert.True(dialog != null, "choosing Daily Statement opened no report dialog");

                // The dialog's second-last control holds its buttons, and the last is the status
                // strip; each CSV click adds a download button to it, read below as Items[0], [1]
                // and [2].
                foreach (Control button in dialog.Controls[dialog.Controls.Count - 2].Controls)
                    if (button.Text == "CSV")
                        ((Button)button).PerformClick();
                var download = (TORLAFEN.API.UI.Controls.DownloadTSButton)((StatusStrip)dialog.Controls[dialog.Controls.Count - 1]).Items[0];
                // The test takes more than one drop-down item on the first download button as the
                // sign that the download finished.
                Assert.True(PumpUntil(() => download.DropDownItems.Count > 1), "the report was not downloaded: " + download.Text);
                file = download.FileName;
                string report = System.IO.File.ReadAllText(file);
                // The account's last trade date: its ES round turn made 650, its CL trades lost 300.
                Assert.Contains("Daily Statement", report);
                Assert.Contains("Account: " + client.Accounts["DEMO1"].ID, report);
                Assert.Contains(",ESZ5,-2,5006.50,4.00,650.00", report);
                Assert.Contains(",CLZ5,2,75.55,4.00,-300.00", report);

                // A web server that answers with an error status (the stand-in's listener, to a host name it
                // doesn't serve): the button shows the error.
                string url = Global.LoginSettings.WebServerUrl;
                // The host is changed only for the next click and put back right after it, so
                // later downloads and tests use the working address.
                Global.LoginSettings.WebServerUrl = url.Replace("127.0.0.1", "localhost");
                foreach (Control button in dialog.Controls[dialog.Controls.Count - 2].Controls)
                    if (button.Text == "CSV")
                        ((Button)button).PerformClick();
                Global.LoginSettings.WebServerUrl = url;
                var failed = (TORLAFEN.API.UI.Controls.DownloadTSButton)((StatusStrip)dialog.Controls[dialog.Controls.Count - 1]).Items[1];
                // The test treats a text starting with "(" as a download still running.
                Assert.True(PumpUntil(() => !failed.Text.StartsWith("(")), "the failed download did not end: " + failed.Text);
                Assert.Equal("Error", failed.Text);

                // Cancel while the next download runs: no file is written.
                System.IO.File.Delete(file);
                foreach (Control button in dialog.Controls[dialog.Controls.Count - 2].Controls)
                    if (button.Text == "CSV")
                        ((Button)button).PerformClick();
                var cancelled = (TORLAFEN.API.UI.Controls.DownloadTSButton)((StatusStrip)dialog.Controls[dialog.Controls.Count - 1]).Items[2];
                // The download button's first drop-down item cancels it.
                cancelled.DropDownItems[0].PerformClick();
                Assert.True(PumpUntil(() => !cancelled.Text.StartsWith("(")), "the cancelled download did not end: " + cancelled.Text);
                Assert.False(System.IO.File.Exists(cancelled.FileName), "the cancelled download wrote " + cancelled.FileName);
            }
            finally
            {
                dialog?.Close();
                if (file != null && System.IO.File.Exists(file))
                    System.IO.File.Delete(file);
                Hub.Instance.SelectedAccount.Value = null;
                client.Disconnect();
            }
        }
    

        [Fact]
        public void ASoundSetInTheSoundAlertsManagerIsTheOneItsEventKeeps()
        {
            TORLAFENClient client = TestServer.LogOn();
            string wav = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fill-alert.wav");
            try
            {
                // The file only has to exist under this name; it is deleted in the finally block.
                System.IO.File.WriteAllBytes(wav, new byte[44]);
                var presentations = new AlertPresentations();
                // Default fills one presentation per event type, used for the unchanged one
                // checked below.
                presentations.Default();
                var levels = (PresentationLevel[])Enum.GetValues(typeof(PresentationLevel));
                // As the main window's Sound Alerts action opens it.
                using (var dialog = new SoundAlertsManager(presentations, new NoFilter<AlertPresentation>(), System.Linq.Enumerable.Distinct(levels), null))
                {
                    dialog.Show();
                    Application.DoEvents();
                    var list = (AlertPresentationListView)dialog.Controls.Find("lvAlerts", true)[0];
                    foreach (AlertPresentationDetail row in list.List)
                        if (row.EventType == EventType.FillReceived)
                            list.SelectedObject = row;
                    dialog.Controls.Find("cbSound", true)[0].Text = wav;
                    ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
                }
                Assert.Equal(wav, presentations[EventType.FillReceived].Sound);
                // An event not selected keeps "<default>".
                Assert.Equal("<default>", presentations[EventType.OrderRejected].Sound);
            }
            finally
            {
                System.IO.File.Delete(wav);
                client.Disconnect();
            }
        }

        [Fact]
        public void PositionsPanelOpenBeforeAFillShowsTheNewPosition()
        {
            TORLAFENClient client = TestServer.LogOn();
            int held = NetOf(client, "DEMO1", "CLZ5");
            try
            {
                using (var form = new Form())
                {
                    // As the main window has it: the panel open, then the account chosen from the Accounts menu.
                    var panel = ShowPositions(form, client.Accounts["DEMO1"]);

                    Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "DEMO1", "CLZ5", OrderSide.Buy, 1), false));
                    // The panel was open before the fill, so its new row must come from the fill
                    // itself.
                    Assert.True(PumpUntil(() => Net(panel.ListView.List, client.Contracts["CLZ5"]) == held + 1), "the open panel shows no row for the fill");
                    // Exit flattens it.
                    Assert.NotNull(Hub.Instance.ExitPosition(Row(panel.ListView.List, client.Contracts["CLZ5"]), false));
                    Assert.True(PumpUntil(() => Net(panel.ListView.List, client.Contracts["CLZ5"]) == 0), "exit left a position");
                    form.Hide();
                    // Hidden and checked before the form is disposed, so the panel notes it is no
                    // longer shown.
                    panel.CheckShowStatus();
                }
            }
            finally
            {
                Hub.Instance.SelectedAccount.Value = null;
                Restore(client, "DEMO1", "CLZ5", held);
                client.Disconnect();
            }
        }

        /// <summary>The text the positions panel shows in the row's cell under the column's title.</summary>
        static string Shown(TORLAFEN.API.UI.Panels.Positions.PositionsPanel panel, IPositionWrapper row, string title)
        {
            // The header is found by Name, which the panel sets to the column's title.
            ColumnHeader header = panel.ListView.Columns.Cast<ColumnHeader>().First(h => h.Name == title);
            // RenderList gives the row's place as drawn, which is also its index in Items.
            return panel.ListView.Items[panel.ListView.RenderList.IndexOf(row)].SubItems[header.Index].Text;
        }

        [Fact]
        public void APositionsRowsMarketPriceAndOpenPnLFollowThePrice()
        {
            TORLAFENClient client = TestServer.LogOn();
            Contract contract = client.Contracts["ESZ5"];
            int held = NetOf(client, "DEMO1", "ESZ5");
            try
            {
                using (var form = new Form())
                {
                    var panel = ShowPositions(form, client.Accounts["DEMO1"]);
                    Assert.NotNull(Hub.Instance.SendOrder(MarketDraft(client, "DEMO1", "ESZ5", OrderSide.Buy, 1), false));
                    Assert.True(PumpUntil(() => Net(panel.ListView.List, contract) == held + 1), "the fill shows no row");
                    IPositionWrapper row = Row(panel.ListView.List, contract);
                    string price = Shown(panel, row, "Market Price");

                    // Later prices: the row shows the market price and the open P/L they make.
                    ExtView<IPositionWrapper> view = panel.ListView.ColumnView;
                    // The cell has to change and match the view's text for the row, so a stale
                    // cell fails as well as a wrong one.
                    Assert.True(PumpUntil(() => Shown(panel, row, "Market Price") != price && Shown(panel, row, "Market Price") == view["Market Price"].GetString(row)), "the row's market price stood still at " + price);
                    // The open P/L must become non-zero and the cell show the view's text for it.
                    Assert.True(PumpUntil(() => row.CurrencyOTE != 0 && Shown(panel, row, "Open P/L") == view["Open P/L"].GetString(row)), "the row's open P/L stood at " + Shown(panel, row, "Open P/L"));
                    form.Hide();
                    panel.CheckShowStatus();
                }
            }
            finally
            {
                Hub.Instance.SelectedAccount.Value = null;
                Restore(client, "DEMO1", "ESZ5", held);
                client.Disconnect();
            }
        }

        [Fact]
        public void ACustomSpreadsFillShowsInThePositionsPanel()
        {
            // A bull call spread of ES options, as the strategy ticket sends it, in the futures account LISTED1 (SPREAD1's test wants no orders).
            TORLAFENClient client = TestServer.LogOn("listed", "listed");
            try
            {
                client.SymbolLookup("ESOZ5C4950");
                client.SymbolLookup("ESOZ5C5000");
                Assert.True(TestServer.WaitFor(() => client.Contracts["ESOZ5C4950"] != null && client.Contracts["ESOZ5C5000"] != null), "no options");
                var draft = client.CreateDraft();
                draft.Account = client.Accounts["LISTED1"];
                draft.CustomCompound = client.CreateCustomCompound(CompoundType.BullCallSpread);
                draft.CustomCompound.AddLeg(client.Contracts["ESOZ5C4950"], OrderSide.Buy, 1);
                draft.CustomCompound.AddLeg(client.Contracts["ESOZ5C5000"], OrderSide.Sell, 1);
                draft.Side = OrderSide.Buy;
                draft.Quantity = 1;
                draft.Type = OrderType.Market;
                using (var form = new Form())
                {
                    var panel = ShowPositions(form, client.Accounts["LISTED1"]);

                    Assert.NotNull(Hub.Instance.SendOrder(draft, false));
                    // The spread shows as one compound row with a net of one.
                    Assert.True(PumpUntil(() => panel.ListView.List.Any(p => p.Contract.IsCompound && p.Net.Volume == 1)), "the spread's fill shows no row");
                    form.Hide();
                    panel.CheckShowStatus();
                }
            }
            finally
            {
                Hub.Instance.SelectedAccount.Value = null;
                client.Disconnect();
            }
        }

        [Fact]
        public void TheBoardsMenuAddsTheContractPickedInTheSymbolLookup()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                using (var form = new Form())
                {
                    // As the view manager sets up a new board's container when no layout names one.
                    var panel = new QuoteListPanel { Dock = DockStyle.Fill };
                    var container = new TORLAFEN.UI.Layout.DockContainer(panel) { Dock = DockStyle.Fill };
                    container.AutoConfigure(false, true, true, ToolStripItemDisplayStyle.Image);
                    form.Controls.Add(container);
                    form.Show();
                    Assert.True(PumpUntil(() => panel.ShowStatus), "the board was not shown");

                    // The lookup that Add Market opens: the user searches ESH6 and presses OK.
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    // A deadline of its own, so the lookup is closed and the click below returns
                    // even if ESH6 is never selected.
                    DateTime end = DateTime.UtcNow + TestServer.Timeout;
                    timer.Tick += (sender, args) =>
                    {
                        foreach (Form open in Application.OpenForms)
                            if (open is SymbolLookupForm)
                            {
                                if (DateTime.UtcNow > end)
                                {
                                    timer.Stop();
                                    open.Close();
                                    break;
                                }
                                var search = open.Controls.Find("edSearchText", true)[0];
                                var found = (LookupSymbolListView)open.Controls.Find("lvContracts", true)[0];
                                if (search.Text != "ESH6")
                                {
                                    // The text is set and Go pressed once only; later ticks wait
                                    // for the selection.
                                    search.Text = "ESH6";
                                    ((Button)open.Controls.Find("btGo", true)[0]).PerformClick();
                                }
                                // The lookup selects the first contract it found.
                                if (found.SelectedObject != null && found.SelectedObject.Symbol == "ESH6")
                                {
                                    timer.Stop();
                                    ((Button)open.Controls.Find("btOk", true)[0]).PerformClick();
                                }
                                // Only the first lookup form is handled on each tick.
                                break;
                            }
                    };
                    timer.Start();

                    // The board's right-click menu (the list's), opened as a right click opens it.
                    ContextMenuStrip menu = panel.ListView.ContextMenuStrip;
                    menu.Show(panel.ListView, new System.Drawing.Point(10, 30));
                    ToolStripItem add = null;
                    foreach (ToolStripItem item in menu.Items)
                        if (item.Text == "Add Market")
                            add = item;
                    Assert.True(add != null, "the board's menu has no Add Market: " + menu.Items.Count + " items");
                    using (timer)
                        add.PerformClick();
                    menu.Close();

                    // The board must hold exactly one row, the contract picked.
                    Assert.True(PumpUntil(() => panel.ListView.List.Count == 1), "the board has " + panel.ListView.List.Count + " rows");
                    Assert.Equal("ESH6", panel.ListView.List[0].contract.Symbol);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void HypoMarginCalculatorRemovesThePositionsSelectedAndKeepsTheOthers()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                using (var form = new Form())
                {
                    var panel = new TORLAFEN.API.UI.MarginCalculator.MarginCalculatorPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    var positions = (TORLAFEN.API.UI.MarginCalculator.HypoPositionExtListView)panel.Controls.Find("lvPositions", true)[0];
                    var es = new TORLAFEN.API.UI.MarginCalculator.HypoPosition(client.Contracts["ESZ5"]) { Qty = 1 };
                    var cl = new TORLAFEN.API.UI.MarginCalculator.HypoPosition(client.Contracts["CLZ5"]) { Qty = 1 };
                    positions.List.Add(es);
                    positions.List.Add(cl);

                    // Both selected, then one deselected: Remove Position removes the other only.
                    positions.SelectedObjects.Add(es);
                    positions.SelectedObjects.Add(cl);
                    Assert.Equal(2, positions.SelectedIndices.Count);
                    // Removing from SelectedObjects deselects es, leaving cl selected alone.
                    Assert.True(positions.SelectedObjects.Remove(es));
                    Assert.Equal(new[] { cl }, positions.SelectedObjects);
                    ((TORLAFEN.UI.Actions.Action)typeof(TORLAFEN.API.UI.MarginCalculator.MarginCalculatorPanel)
                        .GetField("actRemovePos", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .GetValue(panel)).Execute();
                    Assert.Equal(new[] { es }, positions.List);
                    // The removed position leaves the selection empty.
                    Assert.Empty(positions.SelectedObjects);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void HypoMarginCalculatorsAddOrderLooksUpTheKindsItAsksFor()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                using (var form = new Form())
                {
                    var panel = new TORLAFEN.API.UI.MarginCalculator.MarginCalculatorPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    // The lookup that Add Order opens: its kind boxes, then the Class of an ES call found by its symbol.
                    bool futures = false, options = false, forex = true;
                    string kind = null;
                    DateTime end = DateTime.UtcNow + TestServer.Timeout;
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (sender, args) =>
                    {
                        foreach (Form open in Application.OpenForms)
                            if (open is SymbolLookupForm)
                            {
                                var search = open.Controls.Find("edSearchText", true)[0];
                                var found = (LookupSymbolListView)open.Controls.Find("lvContracts", true)[0];
                                // The kind buttons are read on the first tick, before the search
                                // text is set.
                                if (search.Text != "ESOZ5C5000")
                                {
                                    futures = open.Controls.Find("btFuturesFilter", true)[0].Enabled;
                                    options = open.Controls.Find("btOptionsFilter", true)[0].Enabled;
                                    forex = open.Controls.Find("btForexFilter", true)[0].Enabled;
                                    search.Text = "ESOZ5C5000";
                                    ((Button)open.Controls.Find("btGo", true)[0]).PerformClick();
                                }
                                else if (found.SelectedObject != null && found.SelectedObject.Symbol == "ESOZ5C5000")
                                    kind = found.ColumnView["Class"].GetString(found.SelectedObject);
                                // Found or timed out, the lookup is closed so Execute returns.
                                if (kind != null || DateTime.UtcNow > end)
                                {
                                    timer.Stop();
                                    open.Close();
                                }
                                break;
                            }
                    };
                    using (timer)
                    {
                        timer.Start();
                        ((TORLAFEN.UI.Actions.Action)typeof(TORLAFEN.API.UI.MarginCalculator.MarginCalculatorPanel)
                            .GetField("actAddOrder", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .GetValue(panel)).Execute();
                    }
                    Assert.True(futures && options && !forex, "futures " + futures + ", options " + options + ", forex " + forex);
                    Assert.Contains("Option", kind);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void TheMarginCalculatorOpensWithoutHalvingItsWindow()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                using (var form = new Form { Width = 1400, Height = 700 })
                {
                    var panel = new TORLAFEN.API.UI.MarginCalculator.OvernightMarginCalculatorPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    Assert.True(PumpUntil(() => panel.ShowStatus), "the calculator was not shown");
                    // The compare view starts hidden: the window keeps its width.
                    Assert.Equal(1400, form.Width);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void AStrategyStartedWhileTheStrategyManagerIsOpenShowsInIt()
        {
            TORLAFENClient client = TestServer.LogOnForPanels();
            try
            {
                using (var form = new Form())
                {
                    var panel = new StrategyManagerPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();

                    var draft = MarketDraft(client, "DEMO1", "ESZ5", OrderSide.Buy, 1);
                    draft.Type = OrderType.Limit;
                    // A buy limit at a price of a single tick, for the strategy to be started
                    // with.
                    draft.Price = draft.Contract.TickSize;
                    var manager = client.ServerStrategyManager;
                    var strategy = manager.StartStrategy("GL", manager.InfoStrategies["GL"].CreateParamList(), draft);
                    // The panel was open before the strategy started, so the row must come from
                    // the start itself.
                    Assert.True(PumpUntil(() => panel.ListView.List.Contains(strategy)), "the open manager does not show the strategy");
                    // Stopped so the strategy does not stay running on the server after the test.
                    manager.StopStrategy(strategy);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }
    }
}
