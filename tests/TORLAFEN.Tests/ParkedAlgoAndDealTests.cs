using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.UI;
using Xunit;
using Action = TORLAFEN.UI.Actions.Action;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// The order entry's other jobs as the program opens them: parked (turbo) orders, the algo (OSM)
    /// ticket, the FX deal widget, order defaults and confirmation, allocation blocks and continuous
    /// contract rules, against the trading server's stand-in.
    /// </summary>
    public class ParkedAlgoAndDealTests
    {
        /// <summary>Logs on as demo, selects DEMO1 in the hub and turns the order confirmations off.</summary>
        static TORLAFENClient LogOn()
        {
            TORLAFENClient client = TestServer.LogOn();
            if (Global.Labeling == null)
                Global.Labeling = new TORLAFEN.API.UI.LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
            Global.GlobalConfig.Alerts.ConfirmationOrder = false;
            Global.GlobalConfig.Alerts.CancelOrder = false;
            Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(new AccountOrBlock(client.Accounts["DEMO1"]));
            return client;
        }

        static bool WaitWithEvents(Func<bool> condition)
        {
            return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        /// <summary>A private member of a panel (its actions and controls, as the designer code names them).</summary>
        static T Member<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        static List<Order> NewOrders(TORLAFENClient client, HashSet<Order> before)
        {
            return client.Orders.Where(o => !before.Contains(o)).ToList();
        }

        /// <summary>A new Turbo row on ESZ5 picked in the hub, filled in as its cells' editors do: a checked buy of one, ticks above zero.</summary>
        static TurboOrder ReadyRow(TORLAFENClient client, TurboOrderPanel panel, int ticks)
        {
            var rows = panel.ListView.List;
            Member<Action>(panel, "actNewOrder").Execute();
            TurboOrder row = rows.Last();
            Hub.Instance.SelectedContract.Value = client.Contracts["ESZ5"];
            Hub.Instance.SelectedContract.Value = null;
            Assert.Same(client.Contracts["ESZ5"], row.OrderDraft.Contract);
            row.OrderDraft.Side = OrderSide.Buy;
            row.OrderDraft.Quantity = 1;
            row.OrderDraft.Type = OrderType.Limit;
            row.OrderDraft.Price = ticks * client.Contracts["ESZ5"].TickSize;
            rows.Changed(row);
            panel.ListView.Items[rows.IndexOf(row)].Checked = true;
            Assert.Equal("Ready to send", row.Status);
            return row;
        }

        [Fact]
        public void ParkedOrdersWaitUntilSubmittedAndThenWork()
        {
            TORLAFENClient client = LogOn();
            try
            {
                using (var form = new Form { Width = 900, Height = 400 })
                {
                    var panel = new TurboOrderPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.CheckShowStatus();
                    var rows = panel.ListView.List;
                    var before = new HashSet<Order>(client.Orders);

                    // Two new rows on ESZ5 picked in the hub, each filled in as its cells' editors do: buys one and two ticks above zero.
                    for (int i = 1; i <= 2; i++)
                        ReadyRow(client, panel, i);
                    // Parked, nothing reaches the server.
                    Application.DoEvents();
                    Assert.Empty(NewOrders(client, before));

                    Member<Action>(panel, "actSubmitAll").Execute();
                    Assert.True(WaitWithEvents(() => NewOrders(client, before).Count(o => o.CurrentState == OrderState.Working) == 2), "the parked orders do not work");
                    Assert.Empty(rows);
                    foreach (Order order in NewOrders(client, before))
                        client.CancelOrder(order);
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void AParkedOrderThatCannotBeSentStaysInTheList()
        {
            TORLAFENClient client = LogOn();
            OrderSendingEvent refuse = null;
            try
            {
                using (var form = new Form { Width = 900, Height = 400 })
                {
                    var panel = new TurboOrderPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.CheckShowStatus();
                    var rows = panel.ListView.List;
                    TurboOrder row = ReadyRow(client, panel, 1);

                    // A client-side rule refuses the order (its alert is closed): nothing is sent, so the row is kept.
                    var closer = new System.Windows.Forms.Timer { Interval = 100 };
                    closer.Tick += (s, e) => { foreach (var note in Application.OpenForms.OfType<MessageDialog>().ToList()) note.Close(); };
                    closer.Start();
                    refuse = (draft, e) => { if (draft == row.OrderDraft) { e.Reject = true; e.Reason = "test"; } };
                    Hub.Instance.OrderSending += refuse;
                    Member<Action>(panel, "actSubmitAll").Execute();
                    closer.Dispose();
                    Assert.Contains(row, rows);
                    Global.GlobalConfig.TurboOrders.Remove(row);
                }
            }
            finally
            {
                Hub.Instance.OrderSending -= refuse;
                client.Disconnect();
            }
        }

        [Fact]
        public void TheAlgoTicketListsTheServersAlgosAndSendsOneWithItsParameters()
        {
            // As in the program, the client's events (the algo lists among them) come on the window thread.
            System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            TORLAFENClient client = LogOnOnWindowThread("demo", "demo", "DEMO1");
            Global.GlobalConfig.Alerts.CancelOrder = false;
            try
            {
                using (var form = new Form { Width = 900, Height = 600 })
                {
                    var panel = new TORLAFEN.API.UI.Panels.OSMOrderPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.CheckShowStatus();

                    // The server's two algos (data.xml) are listed, the first picked: TimeSlicer, whose Slices is set in the grid.
                    var editor = Member<TORLAFEN.API.UI.Controls.OSMParamsEditor>(panel, "osmParamsEditor");
                    var algos = Member<ComboBox>(editor, "osmAlgoList");
                    // The panel asks for the list as it shows (for the log-on, then to start clean), and each answer
                    // reloads it and resets the ticket: the ticket is filled in once no answer is still to come.
                    FieldInfo pending = typeof(TORLAFENClient).GetField("m_osmAlgoListRequests", BindingFlags.Instance | BindingFlags.NonPublic);
                    Assert.True(WaitWithEvents(() => (int)pending.GetValue(client) == 0 && algos.Items.Count == 2 && algos.Items.Contains(client.OsmAlgoList.Items.First())), "the algos are not listed");
                    Assert.Equal(new[] { "PriceTracker", "TimeSlicer" }, algos.Items.Cast<TORLAFEN.API.OSM.Info.IAlgo>().Select(a => a.AlgoName).OrderBy(n => n));
                    Assert.Equal("TimeSlicer", editor.SelectedAlgo.AlgoName);
                    object parameters = Member<System.Windows.Forms.PropertyGrid>(editor, "osmParams").SelectedObject;
                    System.ComponentModel.TypeDescriptor.GetProperties(parameters)["Slices"].SetValue(parameters, 4);

                    // The contract picked in the hub, a side, a quantity and a limit far below the market.
                    Hub.Instance.SelectedContract.Value = client.Contracts["ESZ5"];
                    var ticket = Member<System.Collections.IList>(panel, "tickets")[0];
                    Member<RadioButton>(ticket, "rbBuy").Checked = true;
                    Member<TORLAFEN.API.UI.Controls.QuantityEditor>(ticket, "qtyCombo").Value = 2;
                    Member<TORLAFEN.API.UI.Controls.OrderTypeCombo>(ticket, "orderTypeCombo").SelectedValue = OrderType.Limit;
                    Member<TORLAFEN.API.UI.Controls.PriceEditBox>(ticket, "priceEditBox").Price = client.Contracts["ESZ5"].TickSize;
                    var before = new HashSet<Order>(client.Orders);
                    // The ticket takes the hub's contract by its events: sent once its draft is whole (a draft
                    // that is not would stop the test in the panel's error box).
                    Assert.True(WaitWithEvents(() => ((TORLAFEN.API.UI.Controls.OrderTicket.OsmTicketBase)ticket).CreateNewOrderDraft(Hub.Instance).GetInvalidParts() == OrderParts.None), "the algo order is not whole");
                    Member<Action>(panel, "actTransmit").Execute();

                    Assert.True(WaitWithEvents(() => NewOrders(client, before).Any(o => o.CurrentState == OrderState.Working)), "no algo order works");
                    Order order = NewOrders(client, before).Single();
                    var algoOrder = (TORLAFEN.API.OSM.RootOrder)order.ExtData;
                    Assert.Equal("TimeSlicer", algoOrder.AlgoName);
                    Assert.Equal(4, algoOrder.AlgoParams["Slices"].IntValue);
                    Assert.Equal(OrderType.Limit, order.Type);
                    Assert.Equal(2, order.Quantity);

                    // Loaded to be modified, as the panel does with a picked working order: its Slices, which the
                    // server lets no modify change, cannot be edited.
                    editor.SetModifyingOrder(order);
                    parameters = Member<System.Windows.Forms.PropertyGrid>(editor, "osmParams").SelectedObject;
                    Assert.True(System.ComponentModel.TypeDescriptor.GetProperties(parameters)["Slices"].IsReadOnly, "Slices can be edited in a modify");
                    client.CancelOrder(order);
                }
            }
            finally
            {
                client.Disconnect();
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void TheDealWidgetShowsAPairsBidAndAskAndDealsAtThem()
        {
            // As in the program, the client is made on the window thread and raises its events there; the FX trader's account.
            System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var client = new TORLAFENClient();
            bool loggedOn = false;
            client.OnLoginComplete += () => loggedOn = true;
            client.Connect("127.0.0.1", TestServer.Port, "fx", "fx");
            Assert.True(WaitWithEvents(() => loggedOn), "no log-on");
            Global.GlobalConfig.Alerts.ConfirmationOrder = false;
            Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(new AccountOrBlock(client.Accounts["FX1"]));
            try
            {
                // The pair as the Deal Pair menu finds it (a symbol lookup), in a widget as DealWidgetPanel.Execute makes it.
                client.SymbolLookup("EUR/USD");
                Assert.True(WaitWithEvents(() => client.Contracts["EUR/USD"] != null), "the pair is not found");
                TORLAFEN.API.Contract pair = client.Contracts["EUR/USD"];
                using (var form = new Form { Width = 400, Height = 300 })
                {
                    var panel = new DealWidgetPanel { Dock = DockStyle.Fill, Widget = new TORLAFEN.API.UI.Controls.DealWidget.DealWidget { Contract = pair } };
                    form.Controls.Add(panel);
                    form.Show();
                    panel.CheckShowStatus();
                    var buy = Member<TORLAFEN.API.UI.Controls.DealWidget.PriceButton>(panel.Widget, "btBuy");
                    var sell = Member<TORLAFEN.API.UI.Controls.DealWidget.PriceButton>(panel.Widget, "btSell");
                    Assert.True(WaitWithEvents(() => pair.CurrentPrice != null && buy.PriceText == pair.PriceToString(pair.CurrentPrice.AskPrice)
                        && sell.PriceText == pair.PriceToString(pair.CurrentPrice.BidPrice)), "the buttons do not show the ask and bid");

                    // A click on Buy sends a limit at the ask, one on Sell a limit at the bid (they fill unless the market has just moved).
                    MethodInfo click = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
                    foreach (var button in new[] { buy, sell })
                    {
                        var before = new HashSet<Order>(client.Orders);
                        click.Invoke(button, new object[] { EventArgs.Empty });
                        Assert.True(WaitWithEvents(() => NewOrders(client, before).Any(o => o.IsFilled || o.CurrentState == OrderState.Working)), "no deal");
                        Order order = NewOrders(client, before).Single();
                        Assert.Equal(button == buy ? OrderSide.Buy : OrderSide.Sell, order.Side);
                        Assert.Equal(OrderType.Limit, order.Type);
                        Assert.Same(pair, order.Contract);
                        if (!order.IsFilled)
                            client.CancelOrder(order);
                    }

                    // In the pair's DOM, as with the buttons, a click on a bid level sells at it, one on an offer level buys at it.
                    panel.Widget.ShowDOM = true;
                    var dom = Member<ListView>(panel.Widget, "lvDOM");
                    Assert.True(WaitWithEvents(() => dom.Items.Count > 0 && dom.Items[0].SubItems.Count == 5 && dom.Items[0].SubItems[1].Text != "" && dom.Items[0].SubItems[4].Text != ""), "the DOM shows no levels");
                    MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
                    foreach (int column in new[] { 1, 4 })
                    {
                        var before = new HashSet<Order>(client.Orders);
                        System.Drawing.Rectangle cell = dom.Items[0].SubItems[column].Bounds;
                        mouseUp.Invoke(dom, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0) });
                        Assert.True(WaitWithEvents(() => NewOrders(client, before).Any(o => o.IsFilled || o.CurrentState == OrderState.Working)), "no order from the DOM");
                        Order order = NewOrders(client, before).Single();
                        Assert.Equal(column == 1 ? OrderSide.Sell : OrderSide.Buy, order.Side);
                        if (!order.IsFilled)
                            client.CancelOrder(order);
                    }
                }
            }
            finally
            {
                client.Disconnect();
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>Answers the next order confirmation dialog with the given button, and tells what it showed.</summary>
        static System.Windows.Forms.Timer AnswerConfirmation(DialogResult answer, List<string> shown)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (var dialog in Application.OpenForms.OfType<TORLAFEN.API.UI.Dialogs.OrderConfirmationDialog>().ToList())
                {
                    shown.Add(dialog.Text);
                    dialog.DialogResult = answer;
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void OrderDefaultsFillANewTicketAndTheConfirmationComesBeforeSending()
        {
            TORLAFENClient client = LogOn();
            // As the settings hold it: the futures default, a sell limit of 3 CLZ5.
            var defaults = new OrderDefault { UIAssetClass = AssetPolicyType.Futures, Symbol = "CLZ5", Side = OrderSide.Sell, Type = OrderType.Limit, Qty = 3 };
            Global.GlobalConfig.OrderDefaults.Insert(0, defaults);
            try
            {
                using (var form = new Form())
                {
                    var panel = new AbbreviatedOrderPanel { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    panel.SetUIAssetClass(AssetPolicyType.Futures);
                    // Shown, the new ticket starts from the defaults.
                    form.Show();
                    panel.CheckShowStatus();
                    OrderDraft draft = panel.Ticket.GetDraft();
                    Assert.Same(client.Contracts["CLZ5"], draft.Contract);
                    Assert.Equal(OrderSide.Sell, draft.Side);
                    Assert.Equal(OrderType.Limit, draft.Type);
                    Assert.Equal(3, draft.Quantity);

                    // A sell far above the market, with the confirmation on: cancelled, nothing is sent; confirmed, it works.
                    draft.Price = 1000;
                    panel.ShowOrderDraft(draft);
                    Global.GlobalConfig.Alerts.ConfirmationOrder = true;
                    var shown = new List<string>();
                    var before = new HashSet<Order>(client.Orders);
                    using (AnswerConfirmation(DialogResult.Cancel, shown))
                        Assert.Null(panel.Send());
                    Assert.Single(shown);
                    Assert.Empty(NewOrders(client, before));
                    Order order;
                    using (AnswerConfirmation(DialogResult.OK, shown))
                        order = panel.Send();
                    Assert.Equal(2, shown.Count);
                    Assert.NotNull(order);
                    Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Working), "the confirmed order does not work");
                    Assert.Equal(3, order.Quantity);
                    client.CancelOrder(order);
                }
            }
            finally
            {
                Global.GlobalConfig.OrderDefaults.Remove(defaults);
                Global.GlobalConfig.Alerts.ConfirmationOrder = false;
                client.Disconnect();
            }
        }

        /// <summary>A client made on the window thread (its events come there, as in the program), logged on, with its account selected.</summary>
        static TORLAFENClient LogOnOnWindowThread(string user, string password, string account)
        {
            var client = new TORLAFENClient();
            bool loggedOn = false;
            client.OnLoginComplete += () => loggedOn = true;
            client.Connect("127.0.0.1", TestServer.Port, user, password);
            Assert.True(WaitWithEvents(() => loggedOn), "no log-on");
            if (Global.Labeling == null)
                Global.Labeling = new TORLAFEN.API.UI.LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
            Global.GlobalConfig.Alerts.ConfirmationOrder = false;
            Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(new AccountOrBlock(client.Accounts[account]));
            return client;
        }

        /// <summary>Runs one of a dialog's or panel's own event handlers, as its button would.</summary>
        static void Click(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        /// <summary>Opens the allocation blocks dialog as the main menu does (shown here, not modal), lets the action work on it and presses OK.</summary>
        static void WithAllocationBlocksDialog(TORLAFENClient client, Action<AllocationBlocksDialog> action)
        {
            AllocationBlockList before = client.AllocationBlocks;
            // OK tells once how block orders from outside tools are allocated: that note is closed.
            var closeNotes = new System.Windows.Forms.Timer { Interval = 100 };
            closeNotes.Tick += (s, e) =>
            {
                foreach (var note in Application.OpenForms.OfType<MessageDialog>().ToList())
                    note.Close();
            };
            closeNotes.Start();
            using (closeNotes)
            using (var dialog = new AllocationBlocksDialog())
            {
                dialog.Show();
                action(dialog);
                Click(dialog, "btnOK_Click");
            }
            // The server answers with the user's blocks.
            Assert.True(WaitWithEvents(() => !ReferenceEquals(client.AllocationBlocks, before)), "the blocks are not saved");
        }

        /// <summary>Sets an item's lots through the lots column's editor.</summary>
        static void SetLots(AllocationBlocksDialog dialog, int row, int lots)
        {
            var items = Member<TORLAFEN.UI.View.EditableListView<AllocationBlockItem, AllocBlockItemsList, AllocBlockItemsView>>(dialog, "lvItems");
            if (Member<NumericUpDown>(dialog, "nudLots").Visible == false)
                items.ShowEditor(items.Items[row], items.Items[row].SubItems[2]);
            Member<NumericUpDown>(dialog, "nudLots").Value = lots;
            items.HideEditor(false);
        }

        [Fact]
        public void TheAllocationBlocksDialogCreatesEditsAndSavesABlock()
        {
            System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            TORLAFENClient client = LogOnOnWindowThread("demo", "demo", "DEMO1");
            const string name = "Ticket Block";
            try
            {
                // New, named, DEMO1 and DEMO2 added from the available accounts (the last added opens its lots editor), lots set, OK.
                WithAllocationBlocksDialog(client, dialog =>
                {
                    Click(dialog, "btnNew_Click");
                    var blocks = Member<ComboBox>(dialog, "cbBlocks");
                    blocks.Text = name;
                    Click(dialog, "cbBlocks_Leave");
                    var accounts = Member<ListView>(dialog, "lvAccounts");
                    for (int i = 0; i < accounts.Items.Count; i++)
                        accounts.SelectedIndices.Add(i);
                    Click(dialog, "btnAdd_Click");
                    Assert.True(Member<NumericUpDown>(dialog, "nudLots").Visible, "no lots editor on the added account");
                    SetLots(dialog, 1, 2);
                    SetLots(dialog, 0, 1);
                });
                API.AllocationBlock saved = client.AllocationBlocks[name];
                Assert.NotNull(saved);
                Assert.Equal(new[] { "DEMO1=1", "DEMO2=2" }, saved.Items.Select(i => i.ToString()).OrderBy(i => i));

                // Opened again, the block is listed; DEMO1's lots edited and the rule changed.
                WithAllocationBlocksDialog(client, dialog =>
                {
                    var blocks = Member<ComboBox>(dialog, "cbBlocks");
                    blocks.SelectedItem = blocks.Items.Cast<API.AllocationBlock>().Single(b => b.Name == name);
                    var items = Member<ListView>(dialog, "lvItems");
                    SetLots(dialog, Enumerable.Range(0, items.Items.Count).Single(i => items.Items[i].SubItems[1].Text == "DEMO1"), 3);
                    Member<ComboBox>(dialog, "cbRule").SelectedItem = API.AllocationRule.Account;
                });
                saved = client.AllocationBlocks[name];
                Assert.Equal(new[] { "DEMO1=3", "DEMO2=2" }, saved.Items.Select(i => i.ToString()).OrderBy(i => i));
                Assert.Equal(API.AllocationRule.Account, saved.Rule);

                // Deleted and saved, it is gone.
                WithAllocationBlocksDialog(client, dialog =>
                {
                    var blocks = Member<ComboBox>(dialog, "cbBlocks");
                    blocks.SelectedItem = blocks.Items.Cast<API.AllocationBlock>().Single(b => b.Name == name);
                    Click(dialog, "btnDelete_Click");
                });
                Assert.Null(client.AllocationBlocks[name]);
            }
            finally
            {
                client.Disconnect();
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void TheContinuousContractRulesFormShowsAndEditsABaseContractsRule()
        {
            System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            TORLAFENClient client = LogOnOnWindowThread("demo", "demo", "DEMO1");
            try
            {
                // As the main menu opens it; the futures' base contracts are listed.
                ContinuousContractRulesForm.ShowContinuousContractRules();
                using (var form = Application.OpenForms.OfType<ContinuousContractRulesForm>().Single())
                {
                    object search = Member<object>(form, "searchListView");
                    var list = (FutureBaseSymbolListView)search.GetType().GetProperty("ListView").GetValue(search);
                    Assert.Equal(new[] { "CL", "ES", "FDAX" }, list.List.Select(b => b.Symbol).OrderBy(b => b));

                    // A click on ES shows its (server's default) rule.
                    API.BaseContract es = list.List.Single(b => b.Symbol == "ES");
                    list.SelectedObject = es;
                    form.GetType().GetMethod("ListView_OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { es });
                    var adjustment = Member<SplicingRulePriceAdjustmentComboBox>(form, "cbAdjustment");
                    Assert.Equal(es.ContinuousContractRule.Splicing, Member<SplicingRuleTypeComboBox>(form, "cbType").SelectedValue);
                    Assert.Equal(es.ContinuousContractRule.Adjustment, adjustment.SelectedValue);
                    Assert.False(es.ContinuousContractRule.IsUserDefined);

                    // Another price adjustment, saved: the user's rule; restoring the default drops it.
                    var other = es.ContinuousContractRule.Adjustment == SplicingRulePriceAdjustment.Backward ? SplicingRulePriceAdjustment.Forward : SplicingRulePriceAdjustment.Backward;
                    adjustment.SelectedItem = other;
                    Click(form, "bSave_Click");
                    // The client keeps the answer on its reading thread and tells the form on this one: the form shows it.
                    Assert.True(WaitWithEvents(() => es.ContinuousContractRule.IsUserDefined && Member<API.ContinuousContractRule>(form, "selectedRule") == es.ContinuousContractRule), "the rule is not saved");
                    Assert.Equal(other, es.ContinuousContractRule.Adjustment);
                    Assert.True(Member<Button>(form, "bRestoreDefault").Enabled);
                    Click(form, "bRestoreDefault_Click");
                    Assert.True(WaitWithEvents(() => !es.ContinuousContractRule.IsUserDefined && Member<API.ContinuousContractRule>(form, "selectedRule") == es.ContinuousContractRule), "the default is not back");
                    Assert.NotEqual(other, adjustment.SelectedValue);
                    form.Close();
                }
            }
            finally
            {
                client.Disconnect();
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
