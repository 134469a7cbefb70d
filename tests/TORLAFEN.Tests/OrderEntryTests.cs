using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls.OptionsChain;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.API.UI.MarginCalculator;
using TORLAFEN.Data;
using TORLAFEN.UI;
using Xunit;
using Contract = TORLAFEN.API.Contract;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// Order entry as the program joins it: the tickets, the DOM and the lookups send through the
    /// hub and the client to the trading server's stand-in.
    /// </summary>
    public class OrderEntryTests
    {
        /// <summary>Logs on, selects DEMO1 in the hub and turns the confirmations off, as a user would.</summary>
        static TORLAFENClient LogOn()
        {
            TORLAFENClient client = TestServer.LogOn();
            TurnConfirmationsOff();
            Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(new AccountOrBlock(client.Accounts["DEMO1"]));
            return client;
        }

        static void TurnConfirmationsOff()
        {
            // The message boxes' caption is the program's title.
            if (Global.Labeling == null)
                Global.Labeling = new TORLAFEN.API.UI.LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
            Global.GlobalConfig.Alerts.ConfirmationOrder = false;
            Global.GlobalConfig.Alerts.ConfirmationModify = false;
            Global.GlobalConfig.Alerts.CancelOrder = false;
        }

        static bool WaitWithEvents(Func<bool> condition)
        {
            return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        /// <summary>Closes the next message box the code opens (a modal alert would stop the test).</summary>
        static System.Windows.Forms.Timer CloseAlerts()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form is MessageDialog)
                        form.Close();
            };
            timer.Start();
            return timer;
        }

        static NewOrderDraft LimitDraft(TORLAFENClient client, double price)
        {
            var draft = client.CreateDraft();
            draft.Account = client.Accounts["DEMO1"];
            draft.Contract = client.Contracts["ESZ5"];
            draft.Side = OrderSide.Buy;
            draft.Quantity = 1;
            draft.Type = OrderType.Limit;
            draft.Price = price;
            return draft;
        }

        [Fact]
        public void TheTicketSendsALimitOrderThatWorksAndRefusesOneWithoutPrice()
        {
            TORLAFENClient client = LogOn();
            try
            {
                using (var form = new Form())
                {
                    var panel = new AbbreviatedOrderPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.SetUIAssetClass(AssetPolicyType.Futures);
                    double tick = client.Contracts["ESZ5"].TickSize;

                    // A buy one tick above zero stays working.
                    panel.ShowOrderDraft(LimitDraft(client, tick));
                    Order order = panel.Send();
                    Assert.NotNull(order);
                    Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Working), "not working");
                    Assert.Equal(tick, order.Price);
                    Assert.Same(client.Contracts["ESZ5"], order.Contract);

                    int orders = client.Orders.Count;
                    panel.ShowOrderDraft(LimitDraft(client, 0));
                    using (CloseAlerts())
                        Assert.Null(panel.Send());
                    Assert.Equal(orders, client.Orders.Count);
                    client.CancelOrder(order);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ADomClickAtALevelPlacesAnOrderAtThatPrice()
        {
            TORLAFENClient client = LogOn();
            try
            {
                using (var form = new Form { Width = 320, Height = 600 })
                {
                    Contract contract = client.Contracts["ESZ5"];
                    var options = new DomOptions { StartupContract = contract.Symbol, StartupAccount = "DEMO1" };
                    var panel = new DOMPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.Options = options;
                    Assert.Same(contract, panel.Contract);
                    var ladder = panel.Controls.OfType<DOMListBox>().Single();
                    Assert.True(WaitWithEvents(() => ladder.TopPrice != 0.0 && ladder.Bids.Count > 0), "no book on the ladder");

                    // A left click in the buy column, on the row of the lowest price shown (below the market).
                    DOMColumnInfo buyColumn = ladder.Columns.Single(c => c.Column == DOMColumn.BuyOrder);
                    int rowHeight = (int)typeof(DOMListBox).GetField("_itemHeight", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ladder);
                    int y = (ladder.ItemCount - 1) * rowHeight + rowHeight / 2;
                    double price = ladder.BottomPrice;
                    var before = new HashSet<Order>(client.Orders);
                    var click = new MouseEventArgs(MouseButtons.Left, 1, buyColumn.X + buyColumn.Width / 2, y, 0);
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ladder, new object[] { click });

                    Assert.True(WaitWithEvents(() => client.Orders.Any(o => !before.Contains(o))), "no order placed");
                    Order order = client.Orders.First(o => !before.Contains(o));
                    Assert.Equal(OrderSide.Buy, order.Side);
                    Assert.Equal(OrderType.Limit, order.Type);
                    Assert.Equal(price, order.Price, 6);
                    Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Working), "not working");
                    // The working order stands in the buy column at its level.
                    Assert.True(WaitWithEvents(() => ladder.LeftOrders.ContainsKey(ladder.GetPriceIndex(price))), "the order is not on the ladder");
                    client.CancelOrder(order);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void AnOcoFillCancelsItsPair()
        {
            TORLAFENClient client = LogOn();
            try
            {
                // A limit far below the market and a market order, sent as an OCO pair as the OCO ticket does.
                var far = LimitDraft(client, client.Contracts["ESZ5"].TickSize);
                var market = LimitDraft(client, 0);
                market.Type = OrderType.Market;
                Order[] orders = Hub.Instance.SendOCOOrders(true, far, market);
                Assert.NotNull(orders);
                Assert.True(TestServer.WaitFor(() => orders[1].CurrentState == OrderState.Filled), "the market order did not fill");
                Assert.True(TestServer.WaitFor(() => orders[0].CurrentState == OrderState.Cancelled), "its pair was not cancelled");
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void AnOsoChildGoesOutWhenItsParentFills()
        {
            TORLAFENClient client = LogOn();
            try
            {
                // A market order with a limit far below the market linked to it, as the OSO ticket sends them.
                var parent = LimitDraft(client, 0);
                parent.Type = OrderType.Market;
                var child = LimitDraft(client, client.Contracts["ESZ5"].TickSize);
                Order[] orders = Hub.Instance.SendLinkedOrders(parent, child);
                Assert.NotNull(orders);
                Assert.True(TestServer.WaitFor(() => orders[0].CurrentState == OrderState.Filled), "the parent did not fill");
                Assert.True(TestServer.WaitFor(() => orders[1].CurrentState == OrderState.Working), "the child did not go out");
                client.CancelOrder(orders[1]);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void SymbolLookupFindsAContractByPartOfItsName()
        {
            TORLAFENClient client = LogOn();
            try
            {
                var lookup = new SymbolLookupControl();
                List<Contract> found = null;
                lookup.Provider.SetLookupCallback(contracts => found = contracts.ToList());
                lookup.Provider.RequireLookup("Crude");
                Assert.True(WaitWithEvents(() => found != null && found.Count > 0), "nothing found");
                Assert.Contains(client.Contracts["CLZ5"], found);
                Assert.DoesNotContain(client.Contracts["ESZ5"], found);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void TheMarginCalculatorGivesAFigureForAPosition()
        {
            TORLAFENClient client = LogOn();
            try
            {
                // As the program starts the hub on its client: the panel resolves its rows' contracts through it.
                Hub.Instance.Initialize();
                using (var form = new Form())
                {
                    var panel = new MarginCalculatorPanel { Dock = DockStyle.Fill };
                    panel.Current = new PortfolioDescription();
                    panel.Current.Positions.Add(new HypoPosition(client.Contracts["ESZ5"]) { Qty = 2, Enabled = true });
                    form.Controls.Add(panel);
                    // Shown, the panel resolves the portfolio's contracts and then asks for the calculation.
                    form.Show();

                    var initial = (TextBox)panel.Controls.Find("tbInitial", true).Single();
                    // Two lots of ESZ5 at its initial margin of 12,000 each.
                    Assert.True(WaitWithEvents(() => initial.Text == "$24,000.00"), "no margin figure: " + initial.Text);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void TheOptionsChainListsStrikesAndExpiriesWithPricesAndACellPlacesAnOrder()
        {
            // As in the program, the client is made on the window thread and raises its events there:
            // the equity trader, with the equity account selected.
            TORLAFENClient client = TestServer.LogOnForPanels("other", "secret");
            TurnConfirmationsOff();
            Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(new AccountOrBlock(client.Accounts["EQ1"]));
            try
            {
                using (var form = new Form { Width = 1000, Height = 400 })
                {
                    // As a saved layout opens the chain: by the underlying's symbol, which the panel looks up.
                    var panel = new OptionsChainPanel { Dock = DockStyle.Fill, UnderlyingSymbol = "ACME" };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.CheckShowStatus();
                    var chain = (OptionsChainListView)panel.Controls.Find("lvChain", true).Single();
                    var expirations = (OptionChainExpirationCombo)panel.Controls.Find("cbExpiration", true).Single();

                    // The options come from the server on request; the nearest expiry's strikes are listed, calls beside puts.
                    Func<List<ChainItem>> rows = () => chain.List.Where(i => i != null).ToList();
                    Assert.True(WaitWithEvents(() => rows().Count == 3), "no chain: " + rows().Count);
                    Contract underlying = panel.Underlying;
                    Assert.Equal("ACME", underlying.Symbol);
                    Assert.Equal(new float[] { 95, 100, 105 }, rows().Select(i => i.Strike));
                    Assert.All(rows(), i => Assert.True(i.CallContract.ParentContract == underlying && !i.CallContract.Put && i.PutContract.Put));
                    Assert.All(rows(), i => Assert.Equal(new DateTime(2025, 11, 21), i.CallContract.ExpirationDate));
                    // Both expiries are offered, and "All".
                    Assert.Equal(3, expirations.Items.Count);

                    // The cells show the options' prices as they stream.
                    ColumnHeader bid = chain.Columns.Cast<ColumnHeader>().First(c => ((TORLAFEN.UI.View.IColumn<ChainItem>)c.Tag).Title == "Bid");
                    var bidColumn = (TORLAFEN.UI.View.IColumn<ChainItem>)bid.Tag;
                    Assert.True(WaitWithEvents(() => rows().All(i => i.CallContract.CurrentPrice != null && i.CallContract.CurrentPrice.BidPrice > 0)), "no prices");
                    ChainItem atTheMoney = rows()[1];
                    Assert.Equal(atTheMoney.CallContract.PriceToString(atTheMoney.CallContract.CurrentPrice.BidPrice), bidColumn.GetString(atTheMoney));

                    // A click on the call's cell picks it; its Buy makes the draft the order entry is filled with, and the hub sends it.
                    Rectangle cell = chain.Items[chain.List.IndexOf(atTheMoney)].SubItems[bid.Index].Bounds;
                    var click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                    typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chain, new object[] { click });
                    Assert.Same(atTheMoney.CallContract, chain.ClickedOptionContract);
                    OrderDraft draft = OrderEntry.GetDraftForPopulating(chain.ClickedOptionContract, 1, OrderSide.Buy);
                    Order order;
                    using (CloseAlerts())
                        order = Hub.Instance.SendOrder(draft);
                    Assert.NotNull(order);
                    Assert.Same(atTheMoney.CallContract, order.Contract);
                    Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Working || order.IsFilled), "the order did not reach the server: " + order.CurrentState);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ADomPanelShowsItsOptionsWithDefaultOptions()
        {
            TORLAFENClient client = LogOn();
            try
            {
                using (var form = new Form { Width = 600, Height = 600 })
                {
                    var panel = new DOMPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    // Default options but for the contract and the options shown: the editor takes their times.
                    panel.Options = new DomOptions { StartupContract = "ESZ5", OptionsVisible = true };
                    Assert.True(panel.Controls.OfType<DOMOptionsControl>().Single().Visible);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ADomRestoredBeforeLogOnTakesItsContractAtLogOn()
        {
            TORLAFENClient client = TestServer.NewClient();
            try
            {
                using (var form = new Form { Width = 320, Height = 600 })
                {
                    var panel = new DOMPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    // As a workspace restores it before log-on: the options name a contract not yet known.
                    panel.Options = new DomOptions { StartupContract = "ESZ5" };
                    Assert.Null(panel.Contract);
                    client.Connect("127.0.0.1", TestServer.Port, "demo", "demo");
                    Assert.True(WaitWithEvents(() => panel.Contract != null), "no contract after log-on");
                    Assert.Same(client.Contracts["ESZ5"], panel.Contract);
                    var ladder = panel.Controls.OfType<DOMListBox>().Single();
                    Assert.True(WaitWithEvents(() => ladder.Bids.Count > 0), "no book on the ladder");
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        /// <summary>A key message as the application's message loop takes it: the message filters first (the lookup's list catches Enter there), then the window.</summary>
        static void SendKey(Control control, int msg, int key)
        {
            Message message = Message.Create(control.Handle, msg, (IntPtr)key, IntPtr.Zero);
            if (!Application.FilterMessage(ref message))
                control.WindowTarget.OnMessage(ref message);
        }

        [Fact]
        public void TheSymbolLookupsDropDownPickRunsItsSearch()
        {
            TORLAFENClient client = TestServer.LogOnForPanels();
            try
            {
                // CLZ5 typed into the dialog's box, picked from its list with Enter; OK once the search lists it.
                DateTime end = DateTime.UtcNow + TestServer.Timeout;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, args) =>
                {
                    var open = Application.OpenForms.OfType<SymbolLookupForm>().FirstOrDefault();
                    if (open == null)
                        return;
                    var box = (SymbolLookupControl)open.Controls.Find("edSearchText", true)[0];
                    var found = (LookupSymbolListView)open.Controls.Find("lvContracts", true)[0];
                    if (box.Text == "")
                        foreach (char c in "CLZ5")
                            SendKey(box, 0x0102, c);
                    else if (box.IsDroppedDown)
                        SendKey(box, 0x0100, (int)Keys.Return);
                    else if (found.SelectedObject != null && found.SelectedObject.Symbol == "CLZ5")
                        ((Button)open.Controls.Find("btOk", true)[0]).PerformClick();
                    else if (DateTime.UtcNow > end)
                        open.Close();
                };
                Contract picked;
                using (timer)
                {
                    timer.Start();
                    picked = SymbolLookupForm.LookupSymbol();
                }
                Assert.Same(client.Contracts["CLZ5"], picked);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ASymbolTypedIntoTheDomsBoxSwitchesItToThatContractAndItsBook()
        {
            // As in the program, the client is made on the window thread and raises its events (the lookup's answers) there.
            TORLAFENClient client = TestServer.LogOnForPanels();
            try
            {
                using (var form = new Form { Width = 320, Height = 600 })
                {
                    Contract old = client.Contracts["ESH6"], typed = client.Contracts["FDAXZ5"];
                    var panel = new DOMPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.Options = new DomOptions { StartupContract = old.Symbol };
                    var ladder = panel.Controls.OfType<DOMListBox>().Single();
                    Assert.True(WaitWithEvents(() => ladder.Bids.Count > 0 && ladder.LastPrice != 0.0 && ladder.HighPrice != 0.0), "no book of the first contract");

                    // The symbol typed over the box's text, then Enter takes the first contract the lookup finds.
                    var box = (SymbolLookupControl)panel.Controls.Find("symbolLookup", true).Single();
                    box.Focus();
                    box.SelectAll();
                    foreach (char c in typed.Symbol)
                        SendKey(box, 0x0102, c);
                    Assert.True(WaitWithEvents(() => box.IsDroppedDown), "the lookup found nothing");
                    SendKey(box, 0x0100, (int)Keys.Return);
                    Assert.True(WaitWithEvents(() => panel.Contract == typed), "the DOM did not take the typed contract");
                    Assert.True(WaitWithEvents(() => ladder.Bids.Count > 0 && ladder.LastPrice != 0.0 && ladder.HighPrice != 0.0), "no book of the typed contract");

                    // No price of the old contract stays on the ladder: its rows, last, high, low, bid, ask and book levels.
                    double oldLow = old.CurrentPrice.LowPrice - 10 * old.TickSize, oldHigh = old.CurrentPrice.HighPrice + 10 * old.TickSize;
                    var shown = new List<double> { ladder.TopPrice, ladder.BottomPrice, ladder.LastPrice, ladder.HighPrice, ladder.LowPrice, ladder.BidPrice, ladder.AskPrice };
                    shown.AddRange(ladder.Bids.Keys.Concat(ladder.Asks.Keys).Select(key => key * ladder.Step));
                    Assert.All(shown, price => Assert.False(price >= oldLow && price <= oldHigh, price + " is a price of " + old.Symbol));
                    Assert.InRange((double)ladder.LastPrice, ladder.BottomPrice, ladder.TopPrice);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }
    }
}
