/*
 * Connects a chart panel to the trading client: it wires the menus and actions, follows the
 * selected contract and account, and places orders from the chart. The constructor hides or shows
 * menus and actions by feature flag. OnLoad ties the master series to a contract and timeframe,
 * and OnShow subscribes to the global client, hub and view-manager events that OnHide unsubscribes
 * again, so the two lists must stay in step. The static helpers find, create or pop up a chart
 * panel for a contract. SendChain takes traced orders from preview to confirmation, registers them
 * with TracingService, sends them as a single order, OCO, OSO or bracket, and always clears the
 * previews afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Indicators;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Data;
using TORLAFEN.Strategy;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.UI.FilterEditor;
using Action = TORLAFEN.UI.Actions.Action;
using OrderAnnotations = TORLAFEN.Chart.OrderAnnotations;
using PriceLine = TORLAFEN.Chart.PriceLine;

namespace TORLAFEN.API.UI.Chart
{
    public partial class ChartPanel : TORLAFEN.Chart.SimpleChartPanel
    {
        #region static
        /// <summary>
        /// Runs once, before the first ChartPanel is used, so every price that DataHub formats goes
        /// through PriceToString.
        /// </summary>
        static ChartPanel()
        {
            DataHub.Instance.Format = PriceToString;
        }

        /// <summary>
        /// Hands formatting to the global custom quote price format for this contract; its
        /// signature matches the delegate that DataHub.Format takes.
        /// </summary>
        static string PriceToString(Contract Contract, double Price)
        {
            return Global.GlobalConfig.QuoteCustomPriceFormat.PriceToString(Contract, Price);
        }
        #endregion
        #region data members..
        /// <summary>
        /// Holds the per-panel order and display options that this code reads: PnL mode, currency
        /// PnL, drip quantity, stop-limit offset, trailing delta, order flags, release and cancel
        /// times. CreatePanel and CreatePopup replace the instance.
        /// </summary>
        DomOptions _DomOptions = new DomOptions();
        private CrosshairOnMouse _ReservedCrosshair = CrosshairOnMouse.Drawing;
        /// <summary>
        /// Marked XmlSerializable so it is saved with the panel; actionList_Update mirrors it into
        /// actAttachOrders.Checked.
        /// </summary>
        [XmlSerializable]
        public bool TracedMode = true;
        double StartDragingOrderPriceLine = double.NaN;
        /// <summary>
        /// SendChain scans these previews for any Tracing order to pick the confirmation dialog,
        /// and ClearPreviewOrders empties them in its finally block.
        /// </summary>
        public List<TracedOrder> TradingPreviewOrders = new List<TracedOrder>();
        /// <summary>
        /// Bound to actStrategy here; ContractLoaded gives it the chart contract before reloading
        /// strategies, and its StrategyEnabled drives actStrategy.Enabled.
        /// </summary>
        StrategyUIHost StrategyHost = new StrategyUIHost();
        #endregion

        public ChartPanel()
        {
            InitializeComponent();
            MinimumSize = new System.Drawing.Size(300, 150);

            AllowTabHeaderRename = true;

            _ChartPluginContext = new ChartPluginContext(chart);

            // With traced orders off, the whole trading menu is hidden; with them on, only the
            // traced-orders action is made visible.
            if (TracedOrdersEnabled)
                actTracedOrders.Visible = true;
            else
                tradingToolStripMenuItem.Visible = false;

            if (TradingEnabled)
            {
                actionList.SetAction(tracingListToolStripMenuItem, "actTracedOrders");
            }
            else
            {
                // Without trading, every action in the trading group is both hidden and disabled,
                // so neither menus nor shortcuts can fire it.
                foreach (Action A in groupTrading.Actions)
                    A.Visible = A.Enabled = false;
            }

            tsbBuyMKT.BackColor = Global.clLong;
            tsbSellMKT.BackColor = Global.clShort;

            if (Global.Labeling != null)
            {
                // The toolbox and the two help actions are available only when BrandID is 0.
                toolboxToolStripMenuItem.Enabled = Global.Labeling.BrandID == 0;
                actHelpTORLAFENChartVideo.Visible = toolboxToolStripMenuItem.Enabled;
                actHelpTORLAFENTraderUserGuide.Visible = toolboxToolStripMenuItem.Enabled;
            }
            HistogramSplitterRatio = 0.9;
            // Offers every PnLShowMode except Hide as a toolbar case, so the selector can never
            // switch the PnL display off.
            actPnlMode.Cases = Array.FindAll(((PnLShowMode[])Enum.GetValues(typeof(PnLShowMode))), delegate(PnLShowMode match)
            {
                return match != PnLShowMode.Hide;
            });
            tstbPnL.TextBox.ContextMenuStrip = contextMenuPnL;

            StrategyHost.AssignAction(actStrategy);
            StrategyHost.Update += new EventHandler(StrategyHost_Update);
            // Hooked in the constructor, not in OnShow, so crosshair sharing is not removed by
            // OnHide.
            chart.CursorX.PositionChanged += CursorX_ShareCrosshair;
        }

        /// <summary>
        /// Static and shared by all chart panels: it is set while one panel pushes its crosshair to
        /// the others, so the PositionChanged events this raises on them return at once instead of
        /// broadcasting again.
        /// </summary>
        static bool _SharingCrosshair;

        /// <summary>
        /// With Global Crosshair on (Charts &amp; Quotes menu), the other charts put their crosshair
        /// at the time of this chart's (their bar nearest to it); each chart keeps its own otherwise.
        /// </summary>
        void CursorX_ShareCrosshair(object sender, EventArgs e)
        {
            var series = chart.AxisX.MasterSeries;
            // Stops when global crosshair is off, while a broadcast is running, with no master
            // series, or when the cursor lies past the last bar (Count 100, Position 100 has no
            // timestamp to share).
            if (!Global.GlobalConfig.ForceGlobalCrosshair || _SharingCrosshair || series == null || chart.CursorX.Position >= series.Count)
                return;
            DateTime time = chart.AxisX.GetTimestamp(chart.CursorX.Position);
            _SharingCrosshair = true;
            try
            {
                foreach (ChartPanel panel in ViewManager.Manager.GetPanels<ChartPanel>())
                {
                    // Skips this panel and panels without a master series; GetIndex(time, false,
                    // false) returns null when the other chart has no bar to match, and that panel
                    // then keeps its crosshair.
                    IndexPoint point = panel == this || panel.chart.AxisX.MasterSeries == null ? null : panel.chart.AxisX.MasterSeries.GetIndex(time, false, false);
                    if (point != null)
                        panel.chart.CursorX.Position = point.X;
                }
            }
            finally
            {
                // Reset in finally so that an exception from one panel cannot leave the flag set
                // and block every later broadcast.
                _SharingCrosshair = false;
            }
        }

        void StrategyHost_Update(object sender, EventArgs e)
        {
            // Any update from the strategy host refreshes the order quantity.
            UpdateQty();
        }

        IEnumerable<TORLAFEN.UI.Layout.ToolStrip> Toolbars
        {
            get
            {
                // The case list starts with a null entry, then, only when docked, each tool strip
                // in sorted order; OnLoad sets SelectedCase to null.
                yield return null;
                if (DockContainer == null)
                    yield break;
                foreach (TORLAFEN.UI.Layout.ToolStrip strip in GetSortedToolStrips())
                    yield return strip;
            }
        }

        public override System.Windows.Forms.MenuStrip MenuStrip { get { return menuStrip; } }

        IEnumerable<EditableObject> baseObjects { get { return base.Objects; } }
        protected internal override IEnumerable<EditableObject> Objects
        {
            get
            {
                // Yields a null first, then the base objects, and, while an average position
                // exists, a new PriceLine at its price that is also stored in _PositionLine; that
                // field is assigned only when enumeration reaches this point.
                yield return null;
                foreach (EditableObject EO in baseObjects)
                    yield return EO;

                if (AvgPos != null)
                    yield return _PositionLine = new PriceLine(AvgPos.Price, TradingChartConfig.TradeLineColor, "Position");
            }
        }

        public override System.Windows.Forms.ToolStrip HardCodedToolStrip
        { get { return toolStripTrading; } }

        public override string HeaderText
        {
            get
            {
                return Text;
            }
            set
            {
                // Besides the tab header, retitles the hosting DockForm when its active
                // DockContainer holds this panel, so a floating window's caption follows a rename.
                base.HeaderText = value;
                var DF = FindForm() as DockForm;
                if(DF != null)
                {
                    var DC = DF.ActiveControl as DockContainer;
                    if (DC != null && DC.BasePanel == this)
                        DF.Text = value;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!DesignMode)
            {
                if (Profile.MasterSeries != null)
                {
                    // A master series without contract info takes the hub's selected contract, and
                    // its timeframe always comes from the saved load state.
                    if (Profile.MasterSeries.ContractInfo == null && Hub.Instance.SelectedContract.Value != null)
                        Profile.MasterSeries.ContractInfo = DataHub.Instance[Hub.Instance.SelectedContract];
                    Profile.MasterSeries.CurrentTimeframe = State.Timeframe;
                }

                TradingChartConfig.Changed += new EventHandler(TradingChartConfig_Changed);
                ToolsVisible = false;

                // Login handlers are subscribed only in OnShow, so a login that finished before
                // load is handled here directly.
                if (TORLAFENClient.Global.CompleteConnected)
                    Global_OnLoginComplete();

                actToolbars.Cases = Toolbars;
                actToolbars.SelectedCase = null;

                // Only actions in the group named "groupPlugins" that have AutoUsing set get a
                // menu item; the Plugins menu is shown only when at least one was added.
                foreach (ActionGroup AG in actionList.ActionGroups)
                    if (AG.Name == "groupPlugins")
                        foreach (Action A in AG.Actions)
                        {
                            if (A.AutoUsing)
                            {
                                System.Windows.Forms.ToolStripItem TI = StripConfigureForm.CreateMenuItemFor(A);
                                actionList.SetAction(TI, A.Name);
                                pluginsToolStripMenuItem.DropDownItems.Add(TI);
                            }
                        }
                pluginsToolStripMenuItem.Available = pluginsToolStripMenuItem.DropDownItems.Count > 0;
            }
        }

        protected internal override void OnShow()
        {
            base.OnShow();

            // Each subscription here has a matching -= in OnHide; -= with a new delegate instance
            // works because delegates compare equal by target and method.
            TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
            TORLAFENClient.Global.OnDisconnected += new OnDisconnectedEvent(Global_OnDisconnected);
            TORLAFENClient.Global.OnAvgPositionChanged += new OnPositionChangedEvent(Global_OnAvgPositionChanged);
            TORLAFENClient.Global.OnBarsReceived += new OnBarsReceivedEvent(Global_OnBarsReceived);
            TORLAFENClient.Global.OnPriceChanged += new OnPriceChangedEvent(Global_OnPriceChanged);
            TORLAFENClient.Global.OnContractsChanged += new OnContractsChangedEvent(Global_OnContractsChanged);

            Hub.Instance.AllocationBlocks.OnPropertyChanged += new TrackedProperty<AllocationBlockList>.OnPropertyChangedEvent(AllocationBlocks_OnPropertyChanged);

            ViewManager.Manager.ViewAdded += new ViewManager.ViewEvent(Manager_ViewAdded);
            ViewManager.Manager.ViewRemoved += new ViewManager.ViewEvent(Manager_ViewRemoved);

            Hub.Instance.SelectedContract.OnPropertyChanged += SelectedContract_Changed;

            chart.KeyDown += OnKeyDown;

            RefreshRecentCharts();

            // Restores the toolbar PnL mode from the panel's DOM options each time the panel is
            // shown.
            actPnlMode.SelectedCase = DomOptions.PnLShowMode;
        }

        protected override void ActivatePlugins()
        {
            // The plugin context is handed over through a callback that yields null while
            // ShowStatus is false.
            TORLAFEN.API.UI.Plugins.ToolStripPluginManager.ActivatePlugin(TORLAFEN.API.UI.Plugins.PluginCategory.Charts, actionList, () => ShowStatus ? _ChartPluginContext : null);
        }

        protected override void DeactivatePlugins()
        {
            actionList.ForceUpdate();
        }

        void Global_OnPriceChanged(Contract Contract, Price Price)
        {
            // Reacts to a price change for any contract, and repaints only while bid/ask is drawn.
            if (Profile.BidAskVisible)
                chart.InvalidateAll();
        }

        void OnConfigured(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Expects a master series, since its Symbol is read before any check.
        /// </summary>
        void Global_OnBarsReceived(Subscription Subscription, Bar[] Bars)
        {
            if (Subscription.Contract.Symbol == Profile.MasterSeries.Symbol)
                if (timerProgress.Enabled)
                    if (new Timeframe(Subscription.Type, Subscription.IntInterval) == State.Timeframe)
                    {
                        // For bars of the chart's symbol and timeframe that arrive while the
                        // progress timer runs, the timer restarts at 1000 ms, so each matching
                        // batch pushes the next tick one second later.
                        timerProgress.Stop();
                        timerProgress.Interval = 1000;
                        timerProgress.Start();
                    }
        }

        void RefreshRecentCharts()
        {
            // Lists every open ChartPanel and marks this one; the view add and remove handlers
            // below rerun it.
            actRecentCharts.Cases = ViewManager.Manager.GetPanels<ChartPanel>();
            actRecentCharts.SelectedCase = this;
        }

        void Manager_ViewAdded(BasePanel panel)
        {
            RefreshRecentCharts();
        }

        void Manager_ViewRemoved(BasePanel panel)
        {
            RefreshRecentCharts();
        }

        void Global_OnAvgPositionChanged(Account Account, Position ContractPosition)
        {
            // Refreshes the position only for this panel's account and when the changed position
            // belongs to the chart contract's position contract.
            if (Account == this.Account)
                if (Contract != null)
                    if (ContractPosition.PositionContract == Contract)
                        UpdatePosition();
        }

        /// <summary>
        /// Builds the PnL axis label for a price. Quantity is the open volume capped by the editor
        /// value (at least 1): volume -3 with editor 5 gives 3. At entry 102, price 100 and
        /// contract size 50 that gives 3 × (100 − 102) × 50 × −1 = 300. Without CurrencyPnL this is
        /// converted by the currency's current price and the open commissions are taken off. Losses
        /// are shown in parentheses, for example "($1,234.50)". The result is empty when there is
        /// no contract, account or position, or when the position is flat.
        /// </summary>
        private string chart_AxisPnLFormatter(double price)
        {
            if (Contract != null && Account != null)
            {
                IPositionWrapper AP = Account.AvgPositions[Contract.PositionContract];
                if (AP != null)
                {
                    VolPrice P = AP.Net;
                    if (P.Volume != 0)
                    {
                        int qty = Math.Min(Math.Abs(P.Volume), Math.Max(1, Math.Abs(tsQtyEditor.Value)));
                        double PnL = qty * (price - P.Price) * Contract.ContractSize * Math.Sign(P.Volume);
                        if (!DomOptions.CurrencyPnL)
                            PnL = PnL * Contract.Currency.CurrentPrice - AP.OpenCommissions;
                        string res, format;
                        // Uses the dollar format unless PnL is kept in the contract's own
                        // non-default currency; in that case the currency name is added after the
                        // number.
                        if (!DomOptions.CurrencyPnL || Contract.Currency.IsDefault)
                        {
                            double T = Math.Abs(PnL);
                            format = T.ToString("$#,0.00");
                        }
                        else
                        {
                            format = Math.Abs(PnL).ToString("#,0.00") + " " + Contract.Currency.Name;
                        }
                        res = format;
                        if (PnL < 0)
                            res = "(" + res + ")";
                        return res;
                    }
                }
            }
            return string.Empty;
        }

        void AllocationBlocks_OnPropertyChanged(AllocationBlockList value)
        {
            if (Account != null && Account.AllocationBlock != null)
            {
                // When the account's allocation block is no longer in the new list, the panel
                // falls back to the first account; otherwise clearing and restoring the account
                // runs the block back through the Account setter after the list changed.
                if (value[Account.AllocationBlock.Name] == null)
                    Account = (AccountOrBlock)TORLAFENClient.Global.Accounts.First;
                else
                {
                    AccountOrBlock CurrentBlock = Account;
                    this.Account = null;
                    this.Account = CurrentBlock;
                }
            }
        }

        void Global_OnDisconnected(bool Unexpected)
        {
            // Losing the connection always leaves trading mode.
            TradingMode = false;
        }

        void Global_OnLoginComplete()
        {
            // Custom indicators are enabled when either login property is "1", and disabled
            // otherwise.
            if (TORLAFENClient.Global.Properties["Custom Indicators"] == "1" || TORLAFENClient.Global.Properties["3rd Party Indicators"] == "1")
                IndicatorCategories.CustomIndicatorEnabled = true;
            else
                IndicatorCategories.CustomIndicatorEnabled = false;

            UpdateEnabled();

            tsQtyEditor.Maximum = Hub.Instance.MaxOrderQty;
            // Clears the cached account and then handles a change of all contracts (null), so
            // every source with contract info is cleared and reloaded.
            _Account = null;
            Global_OnContractsChanged(null);
        }

        private void ContractLoaded()
        {
            // The strategy host must have the new contract before ReloadStrategies runs; sources
            // and indicators are then reloaded in this order.
            StrategyHost.Contract = Contract;
            StrategyHost.ReloadStrategies();
            ReloadSources();
            RefreshIndicators();
        }

        void Global_OnContractsChanged(BaseContract bc)
        {
            bool total = false;
            // A null bc stands for all contracts and clears every source with contract info;
            // otherwise only sources whose contract info is not available are cleared.
            foreach (HistoryTimeSeries HTS in Profile.Sources)
                if (bc == null || !HTS.IsContractInfoAvailable)
                    if (HTS.ContractInfo != null)
                    {
                        total = true;
                        HTS.MainSeries.Clear();
                    }

            // Because && binds tighter than ||, this reloads when any source was cleared, or when
            // the chart has a contract and the change is global or about its base contract.
            if (total || Contract != null && (bc == null || Contract.BaseContract == bc))
                ContractLoaded();
        }

        private void UpdateEnabled()
        {
            // Refreshes the account selector from the hub and keeps the current account selected.
            actAccount.Cases = Hub.Instance.AvailableAccounts.ToList();
            actAccount.SelectedCase = Account;
        }

        protected internal override void OnHide()
        {
            ViewManager.Manager.ViewAdded -= new ViewManager.ViewEvent(Manager_ViewAdded);
            ViewManager.Manager.ViewRemoved -= new ViewManager.ViewEvent(Manager_ViewRemoved);

            TORLAFENClient.Global.OnPriceChanged -= new OnPriceChangedEvent(Global_OnPriceChanged);
            TORLAFENClient.Global.OnBarsReceived -= new OnBarsReceivedEvent(Global_OnBarsReceived);
            TORLAFENClient.Global.OnAvgPositionChanged -= new OnPositionChangedEvent(Global_OnAvgPositionChanged);
            TORLAFENClient.Global.OnDisconnected -= new OnDisconnectedEvent(Global_OnDisconnected);
            TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Global_OnLoginComplete);
            TORLAFENClient.Global.OnContractsChanged -= new OnContractsChangedEvent(Global_OnContractsChanged);

            Hub.Instance.AllocationBlocks.OnPropertyChanged -= new TrackedProperty<AllocationBlockList>.OnPropertyChangedEvent(AllocationBlocks_OnPropertyChanged);

            Hub.Instance.SelectedContract.OnPropertyChanged -= SelectedContract_Changed;

            // Besides removing the OnShow subscriptions, hiding stops tracing and leaves trading
            // mode, so a hidden panel has no live traced orders.
            TracingService.Stop();

            TradingMode = false;
            if (DockContainer != null)
                DockContainer.Configured -= OnConfigured;

            chart.KeyDown -= OnKeyDown;

            base.OnHide();
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only unmodified keys open the contract chooser.
            if (e.Modifiers != 0)
                return;

            bool Ltr = e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z;
            bool Num = e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9;
            bool Num2 = e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9;
            if ((Ltr || Num2 || Num) && TORLAFENClient.Global.CompleteConnected)
            {
                string S;
                // For letters and top-row digits, KeyValue is the character code (Keys.A is 65,
                // which becomes "A"); numpad keys are shifted by NumPad0, so NumPad7 becomes "7".
                if (Ltr || Num)
                    S = ((char)e.KeyValue).ToString();
                else S = (e.KeyValue - (int)Keys.NumPad0).ToString();

                Contract Result = null;
                API.UI.Controls.ContractExtList CL = new API.UI.Controls.ContractExtList(Singleton<ContractUpdatableFilter>.Instance);

                // The typed character seeds the filtered contract list; the contract changes only
                // when the chooser returns true with a result.
                bool Modal = FloatingForm.ShowCases(ref Result, CL, S);
                if (Modal)
                    if (Result != null)
                    {
                        Contract = Result;
                    }
            }
        }

        void SelectedContract_Changed(Contract value)
        {
            // Follows the quotes selection only when linked, visible, given a non-null contract,
            // and when the contract passes the shared contract filter.
            if (LinkToQuotes)
                if (value != null)
                    if (Visible)
                        if (Singleton<ContractUpdatableFilter>.Instance.Test(value))
                            Contract = value;
        }

        protected override void InitializeAnnotationProviders()
        {
            // Order and time-line annotations are added before the base providers.
            chart.Add(new OrderAnnotations());
            chart.Add(new TimeLineAnnotations());
            base.InitializeAnnotationProviders();
        }

        public static void CreatePopup(Contract Contract)
        {
            CreatePopup(Contract, DomOptions.Get(Contract.Symbol, true));            
        }

        public static void CreatePopup(Contract Contract, DomOptions DomOptions)
        {
            // Looks for a panel of this symbol that is on screen first. When none is on screen, a
            // panel that is off screen is reused. When one is on screen, H stays null and a new
            // panel is created with that panel's timeframe.
            var V = FindPanel(Contract, true);
            var H = default(ChartPanel);
            if ((V == null) || (!ViewManager.IsOnScreen(V)))
                H = FindPanel(Contract, false);
            
            if (H == null)
            {
                H = CreatePanel(Contract, DomOptions);
                if (V != null)
                    H.State.Timeframe = V.State.Timeframe;
            }
            // The given options replace the panel's options even when an existing panel is reused.
            H.DomOptions = DomOptions;
            ViewManager.Manager.CreateContainer(H).Popup();
        }

        public static ChartPanel FindPanel(Contract Contract, bool Visible)
        {
            // Returns the first panel whose master series symbol equals the contract's and whose
            // on-screen state equals Visible, or null.
            foreach (ChartPanel C in ViewManager.Manager.GetPanels<ChartPanel>())
                if (C.Profile != null)
                    if (C.Profile.MasterSeries != null)
                        if (C.Profile.MasterSeries.Symbol != null)
                            if (C.Profile.MasterSeries.Symbol == Contract.Symbol)
                                if (ViewManager.IsOnScreen(C) == Visible)
                                        return C;
            return null;
        }

        public static ChartPanel CreatePanel(Contract Contract, DomOptions DomOptions)
        {
            var DI = DataHub.Instance[Contract];

            ChartPanel CD = new ChartPanel();
            CD.Profile = ChartProfile.Default();
            CD.State = new ChartLoadState(ChartConfig.Instance.DefaultTimeframe);

            // A default profile without a master series gets a new history series in the Price
            // area; the lines below rely on that series serving as the master.
            if (CD.Profile.MasterSeries == null)
            {
                HistoryTimeSeries HTS = TimeSeriesFactory.Factory.Create(typeof(HistoryTimeSeries)) as HistoryTimeSeries;
                CD.Profile.Areas.Find(AreaScale.Price).Add(HTS);
            }

            CD.Profile.MasterSeries.ContractInfo = DI;
            // The session times are found by base symbol, not by the full symbol.
            CD.Profile.MasterSeries.Session = ChartConfig.Instance.SessionTimes.Find(Contract.BaseSymbol);

            CD.DomOptions = DomOptions;

            return CD;
        }

        /// <summary>
        /// Returns a new, not yet shown panel, or null after an alert when not logged in or charts
        /// are disabled, or when no contract is chosen.
        /// </summary>
        static public BasePanel CreateNewView(BasePanel Original)
        {
            if (!TORLAFENClient.Global.CompleteConnected)
            {
                MessageDialog.Alert("Please login to TORLAFEN");
                return null;
            }

            if (!DataHub.Instance.ChartsEnabled)
            {
                MessageDialog.Alert(Global.Labeling.ChartsActivate);
                return null;
            }

            Contract smb = SelectChartContract();
            if (smb != null)
                return CreatePanel(smb, DomOptions.Get(smb.Symbol, true));
            return null;
        }

        private void actChangeContract_Click(object sender, EventArgs e)
        {
            Contract smb = SelectChartContract();
            if (smb != null)
                Contract = smb;
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Contract and view actions require both login and charts enabled.
            bool onlined = TORLAFENClient.Global.CompleteConnected && DataHub.Instance.ChartsEnabled;
            actAddContract.Enabled = actChangeContract.Enabled = onlined;
            actDOM.Enabled = onlined && Profile.MasterSeries != null && Profile.MasterSeries.ContractInfo != null;

            // Trading actions also require a ready trading setup and trading mode.
            bool TPready = IsTradingReady && TradingMode && onlined;

            // In WinForms menu text "&&" shows as a single "&", so the label reads "& Cxl" when
            // cancelling working orders is set.
            actExitPos.Text = "Exit at MKT" + (DomOptions.CancelWOonExitAll ? " && Cxl" : "");
            actReversePos.Text = "Reverse" + (DomOptions.CancelWOonReverse ? " && Cxl" : "");

            // Exit and Reverse need a non-zero average position; buy and sell at market need a
            // non-zero quantity.
            actReversePos.Enabled = actExitPos.Enabled = TPready && AvgPos != null && AvgPos.Volume != 0;
            actCancelBids.Enabled = TPready && needCancel(true, false);
            actCancelOffers.Enabled = TPready && needCancel(false, true);
            actCancelAll.Enabled = TPready && (actCancelBids.Enabled || actCancelOffers.Enabled);

            actBuyMKT.Enabled = actSellMKT.Enabled = TPready && tsQtyEditor.Value != 0;

            // Reads MasterSeries.MainSeries only after actDOM.Enabled has confirmed that
            // MasterSeries is not null, through short-circuit &&.
            actSwitchMode.Enabled = actDOM.Enabled && Profile.MasterSeries.MainSeries.Count > 0;

            actLoadAdditionally.Enabled = actPeriods.Enabled = onlined;

            actNewChart.Enabled = actNewTab.Enabled = actNewQuotes.Enabled = onlined;
            
            actLinkToQuotes.Checked = LinkToQuotes;

            CheckHistogramVisibility();
            actHistogram.Checked = HistogramVisible;
            
            actAttachOrders.Checked = TracedMode;

            actStrategy.Enabled = StrategyHost.StrategyEnabled;

            actNewCustomIndicator.Visible =
                DesignMode
                || _ChartPluginContext != null && _ChartPluginContext.NewCustomIndicatorAction != null &&
                   _ChartPluginContext.NewCustomIndicatorAction.Enabled;
        }

        private void actDOM_Click(object sender, EventArgs e)
        {
            ActivateDOM();
        }

        private void ActivateDOM()
        {
            // Stores this panel's options before reading the saved options for the symbol and
            // starting the DOM with this chart's account and contract.
            SetOptions(DomOptions);
            DomOptions DO = DomOptions.Get(Contract.Symbol, false);
            if (Account != null)
                DO.StartupAccount = Account.Spec;
            if (Contract != null)
                DO.StartupContract = Contract.Symbol;

            DOMPanel.CreatePopup(DO, false, true);
        }

        protected virtual void SendChain(List<TracedOrder> Orders, bool oso)
        {
            HighlightOrders(Orders);

            // A return from the confirmation checks inside try still runs the finally block, so
            // the previews are cleared even when the user declines.
            try
            {
                OrderDraft[] Drafts = new OrderDraft[Orders.Count];
                for (int i = 0; i < Orders.Count; i++)
                {
                    OrderDraft Draft = Orders[i].OrderDraft;
                    Drafts[i] = Draft;

                    // Every draft takes the tracing contract and this panel's account, and a
                    // quantity below 1 is replaced with the default quantity.
                    Draft.Contract = TracingService.Contract;
                    Hub.Instance.SetAccount(Draft, (IAccountOrBlock)Account);
                    if (Draft.Quantity < 1)
                        Draft.Quantity = TradingChartConfig.DefaultQuantity;
                }

                // With no tracing contract, both confirmation and type naming are skipped.
                if (TracingService.Contract != null)
                {
                    bool IsAttached = false;
                    foreach (TracedOrder T in TradingPreviewOrders)
                        if (T.Tracing)
                        {
                            IsAttached = true;
                            break;
                        }

                    string OrderType = "Order";

                    // Naming: two drafts whose second is Main, without oso, form an OCO; three
                    // form a Bracket; other pairs form an OSO; a single draft is an Order.
                    if (Drafts.Length == 2 && Orders[1].LinkedType == OrderLinkedType.Main && !oso)
                        OrderType = "OCO";
                    else
                        if (Drafts.Length == 3)
                            OrderType = "Bracket";
                        else
                            if (Drafts.Length == 2)
                                OrderType = "OSO";

                    if (IsAttached && TracedOrdersEnabled)
                    {
                        if (!ConfirmTracedOrderForm.Execute(this, OrderType))
                            return;
                        // After a traced-order confirmation, the first draft's quantity becomes
                        // the new default.
                        TradingChartConfig.DefaultQuantity = Drafts[0].Quantity;
                    }
                    else if (!Hub.Instance.ConfirmOrders(OrderType, Drafts))
                        return;
                }

                // Orders are registered with tracing before any sending, and also when the client
                // is not connected, in which case nothing is sent.
                TracingService.Add(Orders);

                if (TORLAFENClient.Global.CompleteConnected)
                {
                    foreach (TracedOrder Order in Orders)
                        if (Order.LinkedType == OrderLinkedType.Main)
                        {
                            if (Order.OrderDraft.Type == OrderType.Ice)
                            {
                                // An iceberg larger than the drip quantity keeps its Ice type with
                                // that drip (drip 5, quantity 20); otherwise it becomes a plain
                                // limit (quantity 4).
                                if (Order.OrderDraft.Quantity > DomOptions.DripQty)
                                {
                                    Order.OrderDraft.Type = OrderType.Ice;
                                    Order.OrderDraft.SetIcebergData(DomOptions.DripQty);
                                }
                                else
                                    Order.OrderDraft.Type = OrderType.Limit;
                            }
                            if (Order.OrderDraft.Type == OrderType.StopLoss || Order.OrderDraft.Type == OrderType.ProfitTrailing)
                                Order.OrderDraft.Price2 = Order.OrderDraft.Price + DomOptions.STPLMTFactor * (Order.OrderDraft.Side == OrderSide.Buy ? 1 : -1);
                            if (Order.OrderDraft.Type == OrderType.StopTrailing || Order.OrderDraft.Type == OrderType.ProfitTrailing)
                                Order.OrderDraft.SetTSData(Profile.MasterSeries.LastClose, DomOptions.TrailingStopDelta);
                        }

                    Order[] Orig = new Order[Orders.Count];

                    // The same OCO test as the naming above picks SendOCOOrders; the single-order
                    // path fills only Orig[0] of the pre-sized array.
                    if (Orders.Count == 2 && Orders[1].LinkedType == OrderLinkedType.Main && !oso)
                        Orig = TORLAFENClient.Global.SendOCOOrders(Drafts);
                    else
                        if (Drafts.Length == 3)
                        {
                            if (Drafts[1].Type != OrderType.Limit)
                            {
                                // When the middle bracket draft is not a limit, the second and
                                // third drafts are swapped for sending, and the results are
                                // swapped back so that Orig[i] again matches Orders[i].
                                Orig = TORLAFENClient.Global.SendLinkedOrders(Drafts[0], Drafts[2], Drafts[1]);
                                Order o = Orig[1];
                                Orig[1] = Orig[2];
                                Orig[2] = o;
                            }
                            else
                                Orig = TORLAFENClient.Global.SendLinkedOrders(Drafts[0], Drafts[1], Drafts[2]);
                        }
                        else
                            if (Drafts.Length == 2)
                                Orig = TORLAFENClient.Global.SendLinkedOrders(Drafts[0], Drafts[1]);
                            else
                                Orig[0] = TORLAFENClient.Global.SendOrder(Drafts[0]);

                    // Links each traced order to its sent order by position, which relies on the
                    // index order kept above.
                    for (int i = 0; i < Orders.Count; i++)
                        Orders[i].Order = Orig[i];
                }
            }
            finally
            {
                ClearPreviewOrders();
            }
        }

        protected virtual void ModifyQty(TracedOrder SelectedOrder)
        {
            // Chart focus capture stays off while the popup editor is open; qtyEditor_OnFinished
            // turns it back on.
            chart.CaptureFocus = false;

            int roundLot = 1;
            // Quantities round to the allocation block's total lots, with at least 1.
            if (SelectedOrder.Order.AllocationBlock != null)
                roundLot = Math.Max(1, SelectedOrder.Order.AllocationBlock.TotalLots);

            DOMQty qtyEditor = new DOMQty(SelectedOrder.Qty, SelectedOrder, roundLot, Hub.Instance.MaxOrderQty);
            qtyEditor.TopMost = FindForm().TopMost;
            qtyEditor.OnFinished += new DOMQty.OnFinishedDelegate(qtyEditor_OnFinished);
            // Places the editor 2 pixels right of the quantity box, centred on it vertically, then
            // converts that point to screen coordinates.
            System.Drawing.Point p = new System.Drawing.Point(SelectedOrder.QtyRect.Right + 2, SelectedOrder.QtyRect.Top + SelectedOrder.QtyRect.Height / 2 - qtyEditor.Height / 2);
            p = chart.PointToScreen(p);
            qtyEditor.SetDesktopLocation(p.X, p.Y);
            qtyEditor.Run();
        }

        private void qtyEditor_OnFinished(int Qty, int OriginalQty, object Tag)
        {
            chart.CaptureFocus = true;
            // A Qty of -1 or below leaves the order unchanged; the selection is cleared in every
            // case.
            if (Qty > -1)
            {
                TracedOrder Order = Tag as TracedOrder;
                Order.Qty = Qty;
                chart.Invalidate();
            }
            SelectedOrder = null;
        }

        private void chart_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            // The first traced order whose bounds hold the point wins, and its zones are tested in
            // order: edit, modify, quantity, cancel.
            foreach (TracedOrder Order in TracingService.OrderList)
            {
                if (Order.Bounds.Contains(e.X, e.Y))
                {
                    if (Order.EditRect.Contains(e.X, e.Y))
                    {
                        e.Text = string.Format("Modify {0}", Order);
                    }
                    else if (Order.ModifyRect.Contains(e.X, e.Y))
                    {
                        if (Order.Tracing)
                            e.Text = Order.Expression.Text + "\nClick to detach order from tracing";
                        else
                            e.Text = "Drag to change price";
                    }
                    else if (Order.QtyRect.Contains(e.X, e.Y))
                    {
                        e.Text = "Click to modify quantity";
                    }
                    else if (Order.CancelRect.Contains(e.X, e.Y))
                    {
                        e.Text = "Click to cancel order";
                    }
                    if (!TradingMode)
                        e.Text += " (in Trading Mode)";
                    FindHighlightedBox(Order, e.X, e.Y);
                    return;
                }
            }
            // A point outside every order clears the highlighted box.
            FindHighlightedBox(null, 0, 0);
        }

        private void txtQty_TextChanged(object sender, EventArgs e)
        {
            // Every quantity edit becomes the default quantity and repaints all chart areas.
            TradingChartConfig.DefaultQuantity = tsQtyEditor.Value;
            chart.InvalidateAll(true);
        }

        private void awcNumpad_ControlDestroyed(AutoWindowController sender, System.Windows.Forms.Control PoppedControl)
        {
            actShowNumpad.Checked = false;
            // Closing the numpad window unchecks its action and drops the panel's reference to it.
            _NumberPad = null;
        }

        private void actTracedOrders_Click(object sender, EventArgs e)
        {
            TracingOrdersForm.Execute(TracingService);
        }

        private void actSwitchMode_Click(object sender, EventArgs e)
        {
            TradingMode = !TradingMode;
        }

        NewOrderDraft CreateDraft(bool Buy, int Qty, OrderType type)
        {
            // Builds, but does not send, a draft for the tracing contract with this panel's
            // account, the DOM flags, absolute start and end times made from the relative release
            // and cancel times, and the comment "Chart".
            NewOrderDraft Draft = TORLAFENClient.Global.CreateDraft();
            Hub.Instance.SetAccount(Draft, (IAccountOrBlock)Account);
            Draft.Side = Buy ? OrderSide.Buy : OrderSide.Sell;
            Draft.Contract = Draft.Contract = TracingService.Contract;
            Draft.Flags = DomOptions.Flags;
            Draft.Start = API.UI.Controls.TimePicker.ConvertRelatedToRealTime(DomOptions.OrderReleaseRelatedTime);
            Draft.End = API.UI.Controls.TimePicker.ConvertRelatedToRealTime(DomOptions.OrderCancelRelatedTime);
            Draft.Quantity = Qty;
            Draft.Type = type;
            Draft.Comments = "Chart";
            return Draft;
        }
    }
}
