/*
 * Lets the user build a hypothetical set of futures and option positions and orders, send them as
 * a margin calculation request for the selected futures account, and show the returned
 * requirements. The working set lives in Current; Apply copies it into the two list views when the
 * panel is shown, and Store copies it back when the panel is hidden or saved. Contracts are
 * re-resolved by symbol whenever a connection is available, and a calculation fires once every
 * lookup has answered. Each request is remembered in _lastRequest so that only its matching
 * response fills the result boxes. Named portfolios are kept in
 * MarginCalculatorConfig.Instance.Portfolios, keyed by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.API.UI.Views;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using Action = TORLAFEN.UI.Actions.Action;
using SplitContainer = System.Windows.Forms.SplitContainer;
using MoneyFormatter = TORLAFEN.API.UI.Views.MoneyFormatter;

namespace TORLAFEN.API.UI.MarginCalculator
{
    [BusinessPanel("Hypothetical Margin Calculator", MultipleMode = default(MultipleMode), DefaultShowTools = true)]
    [MarginCalculatorEntitledPanel]
    public class MarginCalculatorPanel : BasePanel
    {
        /// <summary>
        /// The request still awaiting an answer. A response is shown only if its RequestID matches
        /// this one. FillCalculationResults sets it back to null, so any later response is dropped
        /// until a new request is sent.
        /// </summary>
        private API.MarginCalculator.MarginCalculatorRequest _lastRequest;

        private IContainer components;
        private GroupBox groupBox1;
        private TextBox tbInitial;
        private Label lblInitial;
        private TextBox tbMaint;
        private Label label1;
        private ActionGroup groupListActions;
        private Action actAddPos;
        private Action actRemovePos;
        private ContextMenuStrip contextMenuStrip;
        private SplitContainer splitContainer1;
        private GroupBox groupBox2;
        private HypoPositionExtListView lvPositions;
        private GroupBox groupBox3;
        private HypoOrderExtListView lvOrders;
        private Action actAddOrder;
        private Action actRemoveOrder;
        private Action actImport;
        private Action actWhatIfExecuted;
        private ActionGroup groupPortfolios;
        private Action actPortfolioList;
        private Action actSavePortfolio;
        private Action actDeletePortfolio;
        private ActionGroup groupCalculations;
        private Action actRequestCalculations;
        private Action actSavePortfolioAs;
        private Action actNewPortfolio;
        private Label label2;
        private TextBox tbTotalInit;
        private TextBox tbTotalMaint;
        private Label label3;
        private TextBox tbRiskValue;
        private Label label5;
        private Panel panel1;
        private TextBox tbPreTradeCashReq;
        private Label label4;

        /// <summary>
        /// Working portfolio state, serialized with the panel. An empty Name means it has never
        /// been saved. Its Positions and Orders are refreshed only by Store, so the list views can
        /// run ahead of it between calls.
        /// </summary>
        [XmlSerializable]
        public PortfolioDescription Current = new PortfolioDescription();

        public MarginCalculatorPanel()
        {
            InitializeComponent();
        }

        public override ContextMenuStrip ContextMenu
        {
            get
            {
                return contextMenuStrip;
            }
        }

        /// <summary>
        /// The live collections behind the two list views; adding to or removing from them changes
        /// what the views display.
        /// </summary>
        private HypoPositionExtList List { get { return lvPositions.List; } }
        private HypoOrderExtList OrderList { get { return lvOrders.List; } }

        /// <summary>
        /// Events are subscribed before Apply runs, so a login that completes during or after Apply
        /// still triggers contract resolution.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            TORLAFENClient.Global.OnMarginCalculationCompleted += Global_OnMarginCalculationCompleted;
            TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
            Apply(Current);
        }


        /// <summary>
        /// Loads a portfolio into the views using clones of its items, so later edits in the views
        /// leave pd's own items untouched. When the client is not fully connected, resolution waits
        /// for Global_OnLoginComplete.
        /// </summary>
        private void Apply(PortfolioDescription pd)
        {
            List.Clear();
            OrderList.Clear();
            List.AddRange(pd.Positions.Convert<HypoPosition, HypoPosition>(x => x.Clone()));
            OrderList.AddRange(pd.Orders.Convert<HypoOrder, HypoOrder>(x => x.Clone()));

            if (Hub.Instance.Client.CompleteConnected)
            {
                ResolveContracts();
            }
        }

        /// <summary>
        /// Replaces pd's lists with new lists of clones, so pd does not share item objects with the
        /// views.
        /// </summary>
        private void Store(PortfolioDescription pd)
        {
            pd.Positions = new List<HypoPosition>(List.Convert<HypoPosition, HypoPosition>(x => x.Clone()));
            pd.Orders = new List<HypoOrder>(OrderList.Convert<HypoOrder, HypoOrder>(x => x.Clone()));
        }

        /// <summary>
        /// Rebuilds both lists from fresh symbol lookups. Each list is cleared first, and each
        /// callback re-adds one row that keeps the old Enabled, Qty and Side, while symbols that
        /// resolve to null are dropped. requestCounter counts outstanding lookups across both
        /// loops, and the calculation runs when the count drops back to zero. For example, two
        /// positions and one order give three lookups, and the third callback triggers
        /// actRequestCalculations. When both lists are empty, no lookup and no calculation happen.
        /// </summary>
        private void ResolveContracts()
        {
            List<HypoPosition> prevPositions = new List<HypoPosition>(List);
            List.Clear();
            int requestCounter = 0;
            foreach (HypoPosition x in prevPositions)
            {
                HypoPosition pos = x;
                ++requestCounter;
                Hub.Instance.ResolveExactContract(pos.Symbol,
                    c =>
                    {
                        ResolvedPositionContract(pos.Enabled, pos.Qty, c);
                        --requestCounter;
                        if (requestCounter == 0)
                            actRequestCalculations.Execute();
                    });

            }
            List<HypoOrder> prevOrder = new List<HypoOrder>(OrderList);
            OrderList.Clear();

            foreach (HypoOrder x in prevOrder)
            {
                HypoOrder order = x;
                ++requestCounter;
                Hub.Instance.ResolveExactContract(order.Symbol,
                    c =>
                    {
                        ResolvedOrderContract(order.Enabled, order.Side, order.Qty, c);
                        --requestCounter;

                        if (requestCounter == 0)
                            actRequestCalculations.Execute();
                    });
            }
        }

        /// <summary>
        /// Resolves again after every login, so rows loaded while disconnected get live contracts
        /// and a fresh calculation.
        /// </summary>
        private void Global_OnLoginComplete()
        {
            ResolveContracts();
        }

        /// <summary>
        /// A null contract means the symbol did not resolve, and the position is silently left out
        /// of the rebuilt list.
        /// </summary>
        private void ResolvedPositionContract(bool enabled, int qty, Contract c)
        {
            if (c != null)
                List.Add(new HypoPosition(c)
                {
                    Qty = qty,
                    Enabled = enabled
                });
        }

        private void ResolvedOrderContract(bool enabled, OrderSide side, int qty, Contract c)
        {
            if (c != null)
                OrderList.Add(new HypoOrder(c) { Enabled = enabled, Qty = qty, Side = side });
        }

        /// <summary>
        /// Store runs first so the current rows survive in Current, which is serialized with the
        /// panel, before the handlers are detached.
        /// </summary>
        protected internal override void OnHide()
        {
            Store(Current);
            TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
            TORLAFENClient.Global.OnMarginCalculationCompleted -= Global_OnMarginCalculationCompleted;
            base.OnHide();
        }

        private void Global_OnMarginCalculationCompleted(API.MarginCalculator.MarginCalculatorResponse response)
        {
            if (_lastRequest != null && _lastRequest.RequestID == response.RequestID)
                FillCalculationResults(response);
        }


        /// <summary>
        /// Shows the "..." placeholder in every result box while a request is pending or no futures
        /// account is available.
        /// </summary>
        private void EmptyCalculationResults()
        {
            ResetCalculationResults(@"...");
        }

        private void ResetCalculationResults(string text)
        {
            tbInitial.Text = text;
            tbMaint.Text = text;
            tbTotalInit.Text = text;
            tbTotalMaint.Text = text;
            tbPreTradeCashReq.Text = text;
            tbRiskValue.Text = text;
        }

        /// <summary>
        /// The totals subtract NetOptionValue from each requirement. For example, initial 5000 and
        /// net option value 1200 give a total initial requirement of 3800. A null response writes a
        /// formatted zero to every box, which is what the panel shows when there is nothing to
        /// send.
        /// </summary>
        private void FillCalculationResults(API.MarginCalculator.MarginCalculatorResponse response)
        {
            if (response != null)
            {
                tbInitial.Text = FormatPrice(response.InitialMarginRequirements);
                tbMaint.Text = FormatPrice(response.MaintenanceMarginRequirements);
                tbTotalInit.Text = FormatPrice(response.InitialMarginRequirements - response.NetOptionValue);
                tbTotalMaint.Text = FormatPrice(response.MaintenanceMarginRequirements - response.NetOptionValue);
                tbPreTradeCashReq.Text = FormatPrice(response.PreTradeCashRequirements); 
                tbRiskValue.Text = FormatPrice(response.RiskValue); 
            }
            else
                ResetCalculationResults(FormatPrice(0));
            _lastRequest = null;
        }

        private static string FormatPrice(double price)
        {
            return Singleton<MoneyFormatter>.Instance.Format(price);
        }

        /// <summary>
        /// Builds a request from rows that are enabled, have a symbol and have a nonzero quantity.
        /// If no row qualifies, the results show zeros instead of sending anything. If Check
        /// throws, an alert appears and the previous results stay visible. Otherwise the boxes show
        /// "..." until the matching response arrives.
        /// </summary>
        private void actCalculate_Click(object sender, EventArgs e)
        {
            Account account = Hub.Instance.SelectedAccount.Value[AssetClass.Future].Account;
            if (account != null)
            {
                _lastRequest = new API.MarginCalculator.MarginCalculatorRequest(account);
                foreach (var pos in List)
                {
                    if (pos.Enabled && pos.Symbol != null && pos.Qty != 0)
                        _lastRequest.Positions.Add(pos.ToAPI());
                }
                foreach (var order in OrderList)
                {
                    if (order.Enabled && order.Symbol != null && order.Qty != 0)
                        _lastRequest.Orders.Add(order.ToAPI());
                }
                if (_lastRequest.Positions.Count > 0 || _lastRequest.Orders.Count > 0)
                {
                    try
                    {
                        _lastRequest.Check();
                    }
                    catch (Exception ex)
                    {
                        MessageDialog.AlertLocalized(FindForm(), @"Cannot send Margin Calculator request: {0}",
                            ex.Message);
                        return;
                    }
                    EmptyCalculationResults();
                    TORLAFENClient.Global.RequestMarginCalculation(_lastRequest);
                }
                else
                {
                    FillCalculationResults(null);
                }
            }
            else
                EmptyCalculationResults();

        }

        /// <summary>
        /// A lazy iterator, so the lookup dialog opens only when the caller starts enumerating. It
        /// yields at most one contract. Options and futures are always offered; strategies, spreads
        /// and calendar spreads are offered only when includingCompounds is true, which happens for
        /// orders.
        /// </summary>
        private IEnumerable<Contract> SelectContracts(bool includingCompounds)
        {
            SymbolLookupCriteria lookup = new SymbolLookupCriteria {ContractKinds = new List<ContractKind>()};
            lookup.ContractKinds.Add(ContractKind.Option);
            lookup.ContractKinds.Add(ContractKind.Future);
            if (includingCompounds)
            {
                lookup.ContractKinds.Add(ContractKind.Strategy);
                lookup.ContractKinds.Add(ContractKind.Spread);
                lookup.ContractKinds.Add(ContractKind.CalendarSpread);
            }
            Contract c = SymbolLookupForm.LookupSymbol(string.Empty, new List<Contract>(),
                lookup);
            if (c != null)
                yield return c;
        }

        /// <summary>
        /// A symbol already in the list is ignored, so each contract has at most one position row.
        /// New rows are enabled and take the favorites default quantity.
        /// </summary>
        private void AddPosition(Contract contract)
        {
            if (List.Find(x => x.Symbol == contract.Symbol) == null)
            {
                List.Add(new HypoPosition(contract)
                {
                    Qty = Global.GlobalConfig.Favorites.GetDefaultQty(contract, 1),
                    Enabled = true
                });
            }
        }

        /// <summary>
        /// Unlike positions, orders may repeat a symbol. Each new order is an enabled Buy with the
        /// favorites default quantity.
        /// </summary>
        private void actAddOrder_Click(object sender, EventArgs e)
        {
            foreach (var c in SelectContracts(true))
            {
                OrderList.Add(new HypoOrder(c)
                {
                    Side = OrderSide.Buy,
                    Qty = Global.GlobalConfig.Favorites.GetDefaultQty(c, 1),
                    Enabled = true
                });
            }
        }

        /// <summary>
        /// The selection is copied and cleared before any removal, so the loop does not walk a
        /// collection that changes under it. The finally block makes sure EndUpdate runs even if a
        /// removal throws.
        /// </summary>
        private void actRemoveOrder_Click(object sender, EventArgs e)
        {
            List<HypoOrder> removal = new List<HypoOrder>(lvOrders.SelectedObjects);
            lvOrders.SelectedObjects.Clear();
            lvOrders.BeginUpdate();
            try
            {
                foreach (HypoOrder order in removal)
                {
                    OrderList.Remove(order);
                }
            }
            finally
            {
                lvOrders.EndUpdate();
            }
        }

        private void actAddPos_Click(object sender, EventArgs e)
        {
            foreach (var c in SelectContracts(false))
            {
                AddPosition(c);
            }
        }

        private void actRemovePos_Click(object sender, EventArgs e)
        {
            List<HypoPosition> removal = new List<HypoPosition>(lvPositions.SelectedObjects);
            lvPositions.SelectedObjects.Clear();
            lvPositions.BeginUpdate();
            try
            {
                foreach (HypoPosition pos in removal)
                {
                    List.Remove(pos);
                }
            }
            finally
            {
                lvPositions.EndUpdate();
            }
        }

        /// <summary>
        /// Recomputed on every action-list update. Calculation needs a full connection, at least
        /// one row, and a selected account that has a futures entry. The portfolio drop-down is
        /// rebuilt from the saved names, and Current.Name is selected in it.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            actAddPos.Enabled = actAddOrder.Enabled = TORLAFENClient.Global.CompleteConnected;
            actRemoveOrder.Enabled = lvOrders.SelectedObject != null;
            actRemovePos.Enabled = lvPositions.SelectedObject != null;
            bool accountSelected = Hub.Instance.SelectedAccount.Value != null && Hub.Instance.SelectedAccount.Value[AssetClass.Future] != null;
            actRequestCalculations.Enabled =
                TORLAFENClient.Global.CompleteConnected && (List.Count > 0 || OrderList.Count > 0) && accountSelected;
            actImport.Enabled = accountSelected;
            actWhatIfExecuted.Enabled = lvOrders.SelectedObject != null;
            actPortfolioList.Cases = MarginCalculatorConfig.Instance.Portfolios.ConvertAll<string>(x => x.Name);
            actPortfolioList.SelectedCase = Current.Name;
        }

        /// <summary>
        /// Replaces both lists with the selected account's futures holdings. Positions take the net
        /// volume. Working or pending-modify orders for the futures account take their unfilled
        /// remainder; for example, an order for 10 with 4 filled becomes a hypothetical order for
        /// 6. A calculation is then requested.
        /// </summary>
        private void actImport_Click(object sender, EventArgs e)
        {
            List.Clear();
            OrderList.Clear();

            foreach (IPositionWrapper pos in Hub.Instance.SelectedAccount.Value.AvgPositions)
            {
                if (AssetClassConditions.GetAssetClass(pos.Contract.BaseContract) == AssetClass.Future)
                    List.Add(new HypoPosition(pos.Contract) { Qty = pos.Net.Volume });
            }

            Account account = Hub.Instance.SelectedAccount.Value[AssetClass.Future].Account;
            if (account != null)
            {
                foreach (Order order in Hub.Instance.Client.Orders)
                {
                    if ((order.CurrentState == OrderState.Working || order.CurrentState == OrderState.PendingModify) &&
                        order.Quantity - order.Fills.TotalQuantity > 0)
                    {
                        if (order.Account == account)
                        {
                            if (AssetClassConditions.GetAssetClass(order.Contract.BaseContract) == AssetClass.Future)
                            {
                                OrderList.Add(new HypoOrder(order.Contract)
                                {
                                    Qty = order.Quantity - order.Fills.TotalQuantity,
                                    Side = order.Side
                                });
                            }
                        }

                    }
                }
            }
            actRequestCalculations.Execute();
        }


        /// <summary>
        /// Treats each selected order as filled. Its quantity is signed (+qty for buy-side orders,
        /// -qty for others) and applied to the positions, the order is removed, and one
        /// recalculation follows. The contract is looked up by symbol in the client's contract
        /// collection.
        /// </summary>
        private void actWhatIfExecuted_Click(object sender, EventArgs e)
        {
            List<HypoOrder> remove = new List<HypoOrder>(lvOrders.SelectedObjects);
            foreach (HypoOrder hypoOrder in remove)
            {
                WhatIfExecuted(GetFills(Hub.Instance.Client.Contracts[hypoOrder.Symbol],
                    hypoOrder.Qty*(hypoOrder.Side.IsBuySide() ? 1 : -1)));
                OrderList.Remove(hypoOrder);
            }
            actRequestCalculations.Execute();
        }

        /// <summary>
        /// A compound contract expands into one fill per leg, with leg quantity times the signed
        /// order quantity. For example, selling 3 of a spread with legs +1 and -1 yields fills of
        /// -3 and +3.
        /// </summary>
        private IEnumerable<HypoFill> GetFills(Contract contract, int qty)
        {
            if (contract.IsCompound)
            {
                foreach (Leg leg in contract.Legs)
                {
                    yield return new HypoFill() {Contract = leg.Contract, Qty = leg.Quantity*qty};
                }
            }
            else
            {
                yield return new HypoFill() {Contract = contract, Qty = qty};
            }
        }

        /// <summary>
        /// Adds each fill to the position with the same symbol, creating a zero-quantity position
        /// first when none exists. A position that nets to 0 stays in the list, but
        /// actCalculate_Click leaves it out of the request. List.Changed tells the view to redraw
        /// the modified row.
        /// </summary>
        private void WhatIfExecuted(IEnumerable<HypoFill> fills)
        {
            foreach (HypoFill fill in fills)
            {
                var qty = fill.Qty;
                var cont = fill.Contract;


                HypoPosition pos = List.Find(x => x.Symbol == cont.Symbol);
                if (pos == null)
                {
                    pos = new HypoPosition(cont);
                    List.Add(pos);
                }
                pos.Qty = pos.Qty +qty;
                List.Changed(pos);
            }
        }

        /// <summary>
        /// An unnamed portfolio is routed to Save As, which sets the name and calls back into this
        /// handler. The saved entry is a separate copy, so later edits to Current do not alter it.
        /// Any entry with the same name is replaced.
        /// </summary>
        private void actSavePortfolio_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(Current.Name))
            {
                actSavePortfolioAs.Execute();
            }
            else
            {
                Store(Current);
                PortfolioDescription pd = new PortfolioDescription {Name = Current.Name};
                Store(pd);
                MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => x.Name == pd.Name);
                MarginCalculatorConfig.Instance.Portfolios.Add(pd);
            }
        }

        /// <summary>
        /// After removing the saved entry, the panel starts a new empty portfolio, even when
        /// nothing was deleted.
        /// </summary>
        private void actDeletePortfolio_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(Current.Name))
            {
                MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => x.Name == Current.Name);
            }
            actNewPortfolio.Execute();
        }

        /// <summary>
        /// Names are matched case-insensitively. Current becomes a new description that holds its
        /// own copies, so edits stay out of the saved entry until the next save. An unknown name
        /// starts a new portfolio.
        /// </summary>
        private void actPortfolioList_CaseClick(Action sender, object Case)
        {
            string selName = (string)Case;
            PortfolioDescription pd =
                MarginCalculatorConfig.Instance.Portfolios.Find(x => String.Compare(x.Name, selName, true) == 0);
            if (pd != null)
            {
                Apply(pd);
                Current = new PortfolioDescription { Name = pd.Name };
                Store(Current);
            }
            else
                actNewPortfolio.Execute();
        }

        /// <summary>
        /// A cancelled or empty input leaves both the name and the saved portfolios unchanged.
        /// </summary>
        private void actSavePortfolioAs_Click(object sender, EventArgs e)
        {
            List<string> names = MarginCalculatorConfig.Instance.Portfolios.ConvertAll(x => x.Name);
            string name = InputBox.ExecuteLocalized(@"Save Portfolio", @"Enter or select name:", Current.Name, names, false);
            if (String.IsNullOrEmpty(name))
                return;
            Current.Name = name;
            actSavePortfolio.Execute();
        }

        /// <summary>
        /// Clears both views through Apply of an empty description and drops the drop-down
        /// selection, so Save will prompt for a name.
        /// </summary>
        private void actNewPortfolio_Click(object sender, EventArgs e)
        {
            Current = new PortfolioDescription();
            Apply(Current);
            actPortfolioList.SelectedCase = null;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the three action groups to the base action list. Handlers
        /// are attached here, and text and layout come from the resources. The result boxes are
        /// read-only, and both list views share the panel's context menu.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            HypoPositionExtView positionView = new HypoPositionExtView();
            HypoOrderExtView orderView = new HypoOrderExtView();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MarginCalculatorPanel));
            groupBox1 = new GroupBox();
            tbRiskValue = new TextBox();
            label5 = new Label();
            label3 = new Label();
            label2 = new Label();
            tbTotalInit = new TextBox();
            tbTotalMaint = new TextBox();
            tbInitial = new TextBox();
            lblInitial = new Label();
            tbMaint = new TextBox();
            label1 = new Label();
            contextMenuStrip = new ContextMenuStrip(components);
            groupListActions = new ActionGroup();
            actAddPos = new Action();
            actRemovePos = new Action();
            actAddOrder = new Action();
            actRemoveOrder = new Action();
            actImport = new Action();
            actWhatIfExecuted = new Action();
            splitContainer1 = new SplitContainer();
            groupBox2 = new GroupBox();
            lvPositions = new HypoPositionExtListView();
            groupBox3 = new GroupBox();
            lvOrders = new HypoOrderExtListView();
            panel1 = new Panel();
            tbPreTradeCashReq = new TextBox();
            label4 = new Label();
            groupPortfolios = new ActionGroup();
            actNewPortfolio = new Action();
            actSavePortfolio = new Action();
            actSavePortfolioAs = new Action();
            actDeletePortfolio = new Action();
            actPortfolioList = new Action();
            groupCalculations = new ActionGroup();
            actRequestCalculations = new Action();
            ((ISupportInitialize)actionList).BeginInit();
            groupBox1.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();

            // actionList
            actionList.ActionGroups.Add(groupCalculations);
            actionList.ActionGroups.Add(groupListActions);
            actionList.ActionGroups.Add(groupPortfolios);
            actionList.Update += actionList_Update;

            // groupBox1
            groupBox1.Controls.Add(tbRiskValue);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(tbTotalInit);
            groupBox1.Controls.Add(tbTotalMaint);
            groupBox1.Controls.Add(tbInitial);
            groupBox1.Controls.Add(lblInitial);
            groupBox1.Controls.Add(tbMaint);
            groupBox1.Controls.Add(label1);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;

            // tbRiskValue
            resources.ApplyResources(tbRiskValue, "tbRiskValue");
            tbRiskValue.Name = "tbRiskValue";
            tbRiskValue.ReadOnly = true;
            tbRiskValue.TabStop = false;

            // label5
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";

            // label3
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            // label2
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            // tbTotalInit
            resources.ApplyResources(tbTotalInit, "tbTotalInit");
            tbTotalInit.Name = "tbTotalInit";
            tbTotalInit.ReadOnly = true;
            tbTotalInit.TabStop = false;

            // tbTotalMaint
            resources.ApplyResources(tbTotalMaint, "tbTotalMaint");
            tbTotalMaint.Name = "tbTotalMaint";
            tbTotalMaint.ReadOnly = true;
            tbTotalMaint.TabStop = false;

            // tbInitial
            resources.ApplyResources(tbInitial, "tbInitial");
            tbInitial.Name = "tbInitial";
            tbInitial.ReadOnly = true;
            tbInitial.TabStop = false;

            // lblInitial
            resources.ApplyResources(lblInitial, "lblInitial");
            lblInitial.Name = "lblInitial";

            // tbMaint
            resources.ApplyResources(tbMaint, "tbMaint");
            tbMaint.Name = "tbMaint";
            tbMaint.ReadOnly = true;
            tbMaint.TabStop = false;

            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            // contextMenuStrip
            contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");

            // groupListActions
            groupListActions.Actions.AddRange(new Action[] { actAddPos, actRemovePos, actAddOrder, actRemoveOrder, actImport, actWhatIfExecuted });
            groupListActions.Name = "groupListActions";
            resources.ApplyResources(groupListActions, "groupListActions");

            // actAddPos
            actAddPos.Image = TORLAFEN.API.UI.Properties.Resources.Add;
            actAddPos.IsLocal = true;
            actAddPos.Name = "actAddPos";
            resources.ApplyResources(actAddPos, "actAddPos");
            actAddPos.Click += actAddPos_Click;

            // actRemovePos
            actRemovePos.Image = TORLAFEN.API.UI.Properties.Resources.Remove;
            actRemovePos.IntroductionDate = new DateTime(2011, 10, 11, 22, 32, 21, 846);
            actRemovePos.IsLocal = true;
            actRemovePos.Name = "actRemovePos";
            resources.ApplyResources(actRemovePos, "actRemovePos");
            actRemovePos.Click += actRemovePos_Click;

            // actAddOrder
            actAddOrder.IntroductionDate = new DateTime(2011, 10, 20, 17, 16, 38, 322);
            actAddOrder.Name = "actAddOrder";
            resources.ApplyResources(actAddOrder, "actAddOrder");
            actAddOrder.Click += actAddOrder_Click;

            // actRemoveOrder
            actRemoveOrder.IntroductionDate = new DateTime(2011, 10, 20, 17, 16, 59, 232);
            actRemoveOrder.IsLocal = true;
            actRemoveOrder.Name = "actRemoveOrder";
            resources.ApplyResources(actRemoveOrder, "actRemoveOrder");
            actRemoveOrder.Click += actRemoveOrder_Click;

            // actImport
            actImport.Image = TORLAFEN.API.UI.Properties.Resources.Paste;
            actImport.IntroductionDate = new DateTime(2011, 11, 1, 15, 53, 2, 193);
            actImport.IsLocal = true;
            actImport.Name = "actImport";
            resources.ApplyResources(actImport, "actImport");
            actImport.Click += actImport_Click;

            // actWhatIfExecuted
            actWhatIfExecuted.Image = TORLAFEN.API.UI.Properties.Resources.Breakout;
            actWhatIfExecuted.IntroductionDate = new DateTime(2011, 11, 1, 15, 59, 58, 793);
            actWhatIfExecuted.IsLocal = true;
            actWhatIfExecuted.Name = "actWhatIfExecuted";
            resources.ApplyResources(actWhatIfExecuted, "actWhatIfExecuted");
            actWhatIfExecuted.Click += actWhatIfExecuted_Click;

            // splitContainer1
            resources.ApplyResources(splitContainer1, "splitContainer1");
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(groupBox2);
            splitContainer1.Panel2.Controls.Add(groupBox3);

            // groupBox2
            groupBox2.Controls.Add(lvPositions);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;

            // lvPositions
            lvPositions.AllowColumnReorder = true;
            lvPositions.ColumnView = positionView;
            lvPositions.ContextMenuStrip = contextMenuStrip;
            lvPositions.CustomColor = CustomColor.Fore;
            resources.ApplyResources(lvPositions, "lvPositions");
            lvPositions.FullRowSelect = true;
            lvPositions.Name = "lvPositions";
            lvPositions.OwnerDraw = true;
            lvPositions.SelectedObject = null;
            lvPositions.SortColumn = "HypoPosition";
            lvPositions.SortReverse = false;
            lvPositions.UseCompatibleStateImageBehavior = false;
            lvPositions.View = View.Details;
            lvPositions.VirtualMode = true;

            // groupBox3
            groupBox3.Controls.Add(lvOrders);
            groupBox3.Controls.Add(panel1);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;

            // lvOrders
            lvOrders.AllowColumnReorder = true;
            lvOrders.ColumnView = orderView;
            lvOrders.ContextMenuStrip = contextMenuStrip;
            lvOrders.CustomColor = CustomColor.Fore;
            resources.ApplyResources(lvOrders, "lvOrders");
            lvOrders.FullRowSelect = true;
            lvOrders.Name = "lvOrders";
            lvOrders.OwnerDraw = true;
            lvOrders.SelectedObject = null;
            lvOrders.SortColumn = "HypoOrder";
            lvOrders.SortReverse = false;
            lvOrders.UseCompatibleStateImageBehavior = false;
            lvOrders.View = View.Details;
            lvOrders.VirtualMode = true;

            // panel1
            panel1.Controls.Add(tbPreTradeCashReq);
            panel1.Controls.Add(label4);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";

            // tbPreTradeCashReq
            resources.ApplyResources(tbPreTradeCashReq, "tbPreTradeCashReq");
            tbPreTradeCashReq.Name = "tbPreTradeCashReq";
            tbPreTradeCashReq.ReadOnly = true;
            tbPreTradeCashReq.TabStop = false;

            // label4
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";

            // groupPortfolios
            groupPortfolios.Actions.AddRange(new Action[] { actNewPortfolio, actSavePortfolio, actSavePortfolioAs, actDeletePortfolio, actPortfolioList });
            groupPortfolios.Name = "groupPortfolios";
            resources.ApplyResources(groupPortfolios, "groupPortfolios");

            // actNewPortfolio
            actNewPortfolio.Image = TORLAFEN.API.UI.Properties.Resources.Portfolio;
            actNewPortfolio.IntroductionDate = new DateTime(2011, 11, 1, 20, 33, 54, 145);
            actNewPortfolio.IsLocal = true;
            actNewPortfolio.Name = "actNewPortfolio";
            resources.ApplyResources(actNewPortfolio, "actNewPortfolio");
            actNewPortfolio.Click += actNewPortfolio_Click;

            // actSavePortfolio
            actSavePortfolio.Image = TORLAFEN.API.UI.Properties.Resources.Save2;
            actSavePortfolio.IntroductionDate = new DateTime(2011, 11, 1, 20, 10, 58, 860);
            actSavePortfolio.IsLocal = true;
            actSavePortfolio.Name = "actSavePortfolio";
            resources.ApplyResources(actSavePortfolio, "actSavePortfolio");
            actSavePortfolio.Click += actSavePortfolio_Click;

            // actSavePortfolioAs
            actSavePortfolioAs.Image = TORLAFEN.API.UI.Properties.Resources.SaveAs;
            actSavePortfolioAs.IntroductionDate = new DateTime(2011, 11, 1, 20, 33, 1, 421);
            actSavePortfolioAs.IsLocal = true;
            actSavePortfolioAs.Name = "actSavePortfolioAs";
            resources.ApplyResources(actSavePortfolioAs, "actSavePortfolioAs");
            actSavePortfolioAs.Click += actSavePortfolioAs_Click;

            // actDeletePortfolio
            actDeletePortfolio.Image = TORLAFEN.API.UI.Properties.Resources.Delete;
            actDeletePortfolio.IntroductionDate = new DateTime(2011, 11, 1, 20, 11, 14, 722);
            actDeletePortfolio.IsLocal = true;
            actDeletePortfolio.Name = "actDeletePortfolio";
            resources.ApplyResources(actDeletePortfolio, "actDeletePortfolio");
            actDeletePortfolio.Click += actDeletePortfolio_Click;

            // actPortfolioList
            actPortfolioList.HasCases = true;
            actPortfolioList.IntroductionDate = new DateTime(2011, 11, 1, 20, 10, 34, 444);
            actPortfolioList.IsLocal = true;
            actPortfolioList.Name = "actPortfolioList";
            resources.ApplyResources(actPortfolioList, "actPortfolioList");
            actPortfolioList.CaseClick += new CaseEventHandler(actPortfolioList_CaseClick);

            // groupCalculations
            groupCalculations.Actions.AddRange(new Action[] { actRequestCalculations });
            groupCalculations.Name = "groupCalculations";
            resources.ApplyResources(groupCalculations, "groupCalculations");

            // actRequestCalculations
            actRequestCalculations.Image = TORLAFEN.API.UI.Properties.Resources.CalculatorHS;
            actRequestCalculations.IntroductionDate = new DateTime(2011, 11, 1, 20, 12, 1, 85);
            actRequestCalculations.Name = "actRequestCalculations";
            resources.ApplyResources(actRequestCalculations, "actRequestCalculations");
            actRequestCalculations.Click += actCalculate_Click;

            // MarginCalculatorPanel
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ContextMenuStrip = contextMenuStrip;
            Controls.Add(splitContainer1);
            Controls.Add(groupBox1);
            Name = "MarginCalculatorPanel";
            ((ISupportInitialize)actionList).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
