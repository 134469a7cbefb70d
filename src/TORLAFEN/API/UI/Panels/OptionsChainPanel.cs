/*
 * Shows an options chain for one underlying contract and keeps it in step with live prices.
 * Picking an underlying in contractLookup runs SelectedContractChanged, which calls RequestOptions
 * and FillChain. RequestOptions looks up the base options, then requests their contracts.
 * FillChain feeds every option into the selected show-by builder and collects expiration dates and
 * sorted strikes per date. FillList then filters the builder's items by expiration, range and
 * moneyness into lvChain, and AdjustPriceSubscription matches price subscriptions to the visible
 * rows. OnShow subscribes to client events and starts the timer, and OnHide undoes both; while the
 * timer is stopped, FillChain and FillList return without work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Controls.OptionsChain;
using TORLAFEN.API.UI.Views;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.API;
using FontStyle = System.Drawing.FontStyle;
using OptionsChainListView = TORLAFEN.API.UI.Controls.OptionsChain.OptionsChainListView;

namespace TORLAFEN.API.UI.Panels
{
    /// <summary>
    /// Holds one underlying at a time. StoredTag and CreatePopup both identify a panel by that
    /// underlying's symbol, or by EmptyTag when there is none.
    /// </summary>
    [BusinessPanel("Options Chain", MultipleMode = MultipleMode.Custom, ActivateInForm = true, DefaultWidth = 800, DefaultHeight = 200)]
    [NonForexPanel]
    public class OptionsChainPanel : BasePanel
    {
        /// <summary>
        /// Leg menu items and their separator, inserted each time the context menu opens and
        /// removed again on the next opening.
        /// </summary>
        private readonly List<ToolStripItem> _legMenuItems = new List<ToolStripItem>();
        /// <summary>
        /// For each expiration, the distinct strikes in ascending order. Only the keys are read;
        /// every value is 0. FillChain rebuilds it, and UpdateRangeIndices reads a copy of it.
        /// </summary>
        private SafeSortedList<ExpDateTime, SortedList<double, int>> _strikes;

        /// <summary>
        /// Contracts this panel has subscribed prices for. AdjustPriceSubscription compares it with
        /// what is needed now, and UnSubscribePrices empties it.
        /// </summary>
        private readonly List<TORLAFEN.API.Contract> _subscribed = new List<TORLAFEN.API.Contract>();
        /// <summary>
        /// Request ID of the pending lookup that resolves UnderlyingSymbol to a contract; -1 when
        /// none is pending.
        /// </summary>
        private int _symbolResolvingRequestId = -1;
        /// <summary>
        /// Request ID of the pending lookup of the underlying's base options; -1 when none is
        /// pending.
        /// </summary>
        private int _baseOptionResolvingRequestId = -1;
        /// <summary>
        /// Per-expiration Low/Hight strike band used by the Near range; rebuilt on every FillList
        /// through UpdateRangeIndices.
        /// </summary>
        private SortedList<ExpDateTime, PriceRange> _nearPriceRanges;
        /// <summary>
        /// Lowest strike above the last price across the selected expirations. A last price at or
        /// above it makes GlobalOnPriceChanged rebuild the list.
        /// </summary>
        private double _nearestPriceUp;
        /// <summary>
        /// Highest strike at or below the last price across the selected expirations. A last price
        /// below it makes GlobalOnPriceChanged rebuild the list.
        /// </summary>
        private double _nearestPriceDown;
        /// <summary>
        /// True when the underlying's options carry more than one BaseSymbol. It is passed into
        /// every ExpDateTime built here, so FillChain must set it before any dates are made.
        /// </summary>
        private bool _multiBaseOption;
        /// <summary>
        /// Current horizontal scroll of lvChain, used to slide the calls/puts header panel along
        /// with the columns.
        /// </summary>
        private int _scrollOffset;

        /// <summary>
        /// Font saved as an invariant-culture string. OnLoad applies it and actFont_Click writes
        /// it.
        /// </summary>
        [XmlSerializable]
        public string ListFont;

        #region Column state properties

        /// <summary>
        /// Column order persistence is held by lvChain; this property only passes it through so it
        /// is saved with the panel.
        /// </summary>
        [XmlSerializable]
        [DefaultValue(true)]
        public bool SynchronizeColumnsOrder
        {
            get { return lvChain.SynchronizeColumnsOrder; }
            set { lvChain.SynchronizeColumnsOrder = value; }
        }

        [XmlSerializable]
        public ColumnStatesT<TORLAFEN.API.Contract, ColumnState> ColumnStatesNormal
        {
            get { return lvChain.ColumnStatesNormal; }
        }

        [XmlSerializable]
        public ColumnStatesT<TORLAFEN.API.Contract, ColumnState> ColumnStatesGreeks
        {
            get { return lvChain.ColumnStatesGreeks; }
        }

        [XmlSerializable]
        public ColumnStatesT<TORLAFEN.API.Contract, ColumnState> ColumnStatesPuts
        {
            get { return lvChain.ColumnStatesPuts; }
        }

        /// <summary>
        /// By the ShouldSerialize naming pattern, put-column states need storing only when the
        /// column order is not synchronized.
        /// </summary>
        public bool ShouldSerializeColumnStatesPuts()
        {
            return !SynchronizeColumnsOrder;
        }

        /// <summary>
        /// Persisted symbol of the underlying. After a restore, UpdateContract resolves it back
        /// into a contract. Setting it also retitles the tab and header, which fall back to
        /// Category alone when the symbol is empty.
        /// </summary>
        [XmlSerializable]
        public string UnderlyingSymbol
        {
            get { return lbSymbol.Text; }
            set
            {
                lbSymbol.Text = value;

                if (!string.IsNullOrEmpty(value))
                {
                    TabHeader = value;
                    HeaderText = value + " " + Category;
                }
                else
                    TabHeader = HeaderText = Category;

                UpdatePriceLabel();
            }
        }

        #endregion

        /// <summary>
        /// Kept so that cbShowBy_SelectedIndexChanged can tell when the "Strike" view is selected.
        /// </summary>
        private readonly OptionChainBuilder<ExpDateTime, float> _showByComboStrikeItem;

        /// <summary>
        /// Both show-by builders share the same strike and expiration columns with their roles
        /// swapped. Only cbShowBy's selection decides which one FillChain fills.
        /// </summary>
        public OptionsChainPanel()
        {
            InitializeComponent();

            lvChain.ColumnView.Populate += PopulateOrder;
            contractLookup.OptionsRequired = true;
            contractLookup.ContractKindFilter = new List<ContractKind> { ContractKind.Equity };

            // Lets symbolContext actions work on the option clicked in the list and the quantity
            // in edQty, both read at the time of the action.
            symbolContext.RegisterContext(new ContractContextCallback(() => lvChain.ClickedOptionContract));
            symbolContext.RegisterContext(new QuantityContextCallback(() => (int)edQty.Value));

            grpSides.Actions.Clear();
            grpSides.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { symbolContext.actSide1, symbolContext.actSide2 });

            grpGeneral.Actions.Clear();
            grpGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { symbolContext.actDOM, actAddToQuotes });

            var expDateColumn = new ExpDateTimeColumn(ExpirationDateTimeCreator);
            // The strike shown is the raw strike scaled by the base contract's
            // StrikeDisplayFactor; for example, strike 5000 with factor 0.01 shows as 50.
            var strikeColumn = new Column<TORLAFEN.API.Contract, float>("Strike", 
                new ColumnStyle<float>(HorizontalAlignment.Center), 
                new DelegateField<TORLAFEN.API.Contract, float>(x => (float)(x.BaseContract.StrikeDisplayFactor * x.Strike)));
            _showByComboStrikeItem = new OptionChainBuilder<ExpDateTime, float>(strikeColumn, expDateColumn, "Strike");
            var expDateItem = new OptionChainBuilder<float, ExpDateTime>(expDateColumn, strikeColumn, "Calendar");
            cbShowBy.Load(new IOptionChainBuilder[] { expDateItem, _showByComboStrikeItem });
        }

        /// <summary>
        /// Reads _multiBaseOption at call time, so expiration column values follow whatever
        /// FillChain last set.
        /// </summary>
        private ExpDateTime ExpirationDateTimeCreator(TORLAFEN.API.Contract c)
        {
            return new ExpDateTime(c, _multiBaseOption);
        }

        public override ContextMenuStrip ContextMenu
        {
            get { return ContextMenuStrip; }
        }

        /// <summary>
        /// Runs only outside the designer. It applies the stored font, rebuilds the columns and
        /// follows horizontal scrolling, so the header labels stay lined up with the list columns.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                if (!string.IsNullOrEmpty(ListFont))
                {
                    Font font = new InvariantFontConverter().ConvertFromString(ListFont) as Font;
                    SetFont(font);
                }

                lvChain.UpdateColumns();
                lvChain.HorizontalScroll += offset =>
                                         {
                                             _scrollOffset = offset;
                                             UpdateColumnWidth();
                                         };
                UpdateColumnWidth();
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Opens or reuses a panel through the other overload, which sets CallsPuts. A put or call
        /// criterion then narrows the type; any other criterion sets CallsPuts again.
        /// </summary>
        internal static OptionsChainPanel CreatePopup(TORLAFEN.API.Contract underlying, SymbolLookupCriteria criteria)
        {
            OptionsChainPanel p = CreatePopup(underlying);
            if (criteria != null)
            {
                if (criteria.OptionType == SymbolLookupCriteriaOptionType.Put)
                    p.cbType.SelectedValue = OptionChainType.Puts;
                else if (criteria.OptionType == SymbolLookupCriteriaOptionType.Call)
                    p.cbType.SelectedValue = OptionChainType.Calls;
                else
                    p.cbType.SelectedValue = OptionChainType.CallsPuts;
            }
            return p;
        }

        /// <summary>
        /// Looks for a panel to use in this order: an open panel showing the same symbol (or an
        /// empty panel when contract is null), then one recovered by the same tag StoredTag
        /// produces, then a new panel. In the first test, &amp;&amp; binds before ||. The type is
        /// reset to CallsPuts, and the lookup box gets focus.
        /// </summary>
        public static OptionsChainPanel CreatePopup(TORLAFEN.API.Contract contract)
        {
            OptionsChainPanel p = null;

            List<OptionsChainPanel> panels = ViewManager.Manager.GetPanels<OptionsChainPanel>();
            foreach (OptionsChainPanel view in panels)
            {
                if (contract != null && view.UnderlyingSymbol == contract.Symbol ||
                    contract == null && string.IsNullOrEmpty(view.UnderlyingSymbol))
                {
                    p = view;
                    break;
                }
            }
            if (p == null)
            {
               p = ViewManager.Manager.RecoverPanel<OptionsChainPanel>(contract == null ? EmptyTag : contract.Symbol);
            }

            if (p == null)
            {
                p = new OptionsChainPanel();
                p.Underlying = contract;
            }

            if (p.cbType.SelectedValue != OptionChainType.CallsPuts)
                p.cbType.SelectedValue = OptionChainType.CallsPuts;

            ViewManager.Manager.Activate(p, true);
            p.contractLookup.Focus();
            return p;
        }

        /// <summary>
        /// Tag under which the layout stores the panel; CreatePopup's RecoverPanel call builds the
        /// same key.
        /// </summary>
        public override string StoredTag
        {
            get
            {
                if (!string.IsNullOrEmpty(UnderlyingSymbol))
                    return UnderlyingSymbol;
                else
                    return EmptyTag;
            }
        }

        const string EmptyTag = "Empty";

        /// <summary>
        /// The timer is started before FillChain because FillChain returns at once while the timer
        /// is stopped. If the client is not fully connected yet, OnLoginComplete resolves the
        /// underlying later.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            if (!DesignMode)
            {
                TORLAFENClient.Global.OnLoginComplete += OnLoginComplete;
                TORLAFENClient.Global.OnPriceChanged += GlobalOnPriceChanged;
                TORLAFENClient.Global.OnContractsChanged += ContractsChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormatChanged;
                TORLAFENClient.Global.OnSymbolLookupReceived += GlobalOnSymbolLookupReceived;

                if (TORLAFENClient.Global.CompleteConnected)
                    UpdateContract();
                timer.Start();
                FillChain();
            }
        }

        /// <summary>
        /// Stopping the timer turns FillChain and FillList into no-ops while hidden, and all price
        /// subscriptions this panel holds are released.
        /// </summary>
        protected internal override void OnHide()
        {
            timer.Stop();
            UnSubscribePrices();
            TORLAFENClient.Global.OnLoginComplete -= OnLoginComplete;
            TORLAFENClient.Global.OnPriceChanged -= GlobalOnPriceChanged;
            Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormatChanged;
            TORLAFENClient.Global.OnContractsChanged -= ContractsChanged;
            TORLAFENClient.Global.OnSymbolLookupReceived -= GlobalOnSymbolLookupReceived;
        }

        /// <summary>
        /// Replies are matched by request ID. A symbol reply sets Underlying to the first contract
        /// found. A base-option reply calls RequestOptions again once base options are known;
        /// because _lastRequestedOptions now equals Underlying, that call requests each base
        /// option's contracts.
        /// </summary>
        void GlobalOnSymbolLookupReceived(TORLAFEN.API.SymbolLookupCriteria symbollookup, ContractList contracts)
        {
            if (symbollookup.ID == _symbolResolvingRequestId)
            {
                Underlying = contracts.First;
                _symbolResolvingRequestId = -1;
            }
            if (symbollookup.ID == _baseOptionResolvingRequestId)
            {
                if (BaseOptions.Count > 0)
                    RequestOptions();
                _baseOptionResolvingRequestId = -1;
            }
        }

        private void UpdateContract()
        {
            if (!string.IsNullOrEmpty(UnderlyingSymbol))
                RequestSymbolLookup(true, ref _symbolResolvingRequestId);
        }

        /// <summary>
        /// An underlying lookup searches UnderlyingSymbol for contracts with options, asking for 2
        /// results. Otherwise it searches "*" under the current Underlying for 1 result. The ID is
        /// stored before sending so that an immediate reply still matches. If sending throws, an
        /// empty reply is handled locally so the pending ID is cleared.
        /// </summary>
        private void RequestSymbolLookup(bool underlying, ref int id)
        {
            var command = new TORLAFEN.API.SymbolLookupCriteria();
            if (underlying)
            {
                command.DesiredResultCount = 2;
                command.Mode = SymbolLookupMode.Symbol;
                command.OptionsRequired = true;
                command.SearchText = UnderlyingSymbol;
            }
            else
            {
                command.DesiredResultCount = 1;
                command.SearchText = "*";
                command.ParentContract = Underlying;
            }
            id = command.ID;
            try
            {
                TORLAFENClient.Global.SymbolLookup(command);
            }
            catch
            {
                GlobalOnSymbolLookupReceived(command, new ContractList());
            }
        }

        /// <summary>
        /// Rebuilds the chain only when the changed contract is one of the underlying's base
        /// options.
        /// </summary>
        private void ContractsChanged(BaseContract bc)
        {
            if (BaseOptions.Contains(bc))
                FillChain();
        }

        /// <summary>
        /// Null rows in VisibleItems are group separators and are skipped. The needed set is every
        /// visible call and put plus the underlying. Stale subscriptions are removed walking
        /// backwards so RemoveAt does not skip entries, and then only contracts not yet subscribed
        /// are added.
        /// </summary>
        private void AdjustPriceSubscription()
        {
            List<TORLAFEN.API.Contract> list = new List<TORLAFEN.API.Contract>();
            foreach (var item in lvChain.VisibleItems)
            {
                if (item != null)
                {
                    if (item.CallContract != null)
                        list.Add(item.CallContract);
                    if (item.PutContract != null)
                        list.Add(item.PutContract);
                }
            }
            if (Underlying != null)
                list.Add(Underlying);

            for (int i = _subscribed.Count - 1; i >= 0; i--)
            {
                if (!list.Contains(_subscribed[i]))
                {
                    Console.WriteLine("OptionsChain: Unsubsribed " + _subscribed[i]);
                    TORLAFENClient.Global.Unsubscribe(_subscribed[i]);
                    _subscribed.RemoveAt(i);
                }
            }
            foreach (var contract in list)
            {
                if (!_subscribed.Contains(contract))
                {
                    Console.WriteLine("OptionsChain: Subsribed " + contract);
                    TORLAFENClient.Global.Subscribe(contract, false);
                    _subscribed.Add(contract);
                }
            }
        }

        /// <summary>
        /// Drops every subscription this panel made; AdjustPriceSubscription adds them back as rows
        /// become visible.
        /// </summary>
        private void UnSubscribePrices()
        {
            foreach (var contract in _subscribed)
                TORLAFENClient.Global.Unsubscribe(contract);

            _subscribed.Clear();
        }

        private void QuoteCustomPriceFormatChanged(object sender, CustomPriceFormatEventArgs e)
        {
            if (e.ContractPriceFormat != null)
                Changed(e.ContractPriceFormat.Contract);
        }

        /// <summary>
        /// Each price change repaints that contract's row. For the underlying, the price strip is
        /// refreshed, and the list is rebuilt when the last price leaves the band between the
        /// nearest strikes. Example: strikes 95, 100 and 105 with last 101 give down 100 and up
        /// 105; a last of 105 or more, or below 100, rebuilds the list.
        /// </summary>
        private void GlobalOnPriceChanged(TORLAFEN.API.Contract contract, Price price)
        {
            Changed(contract);

            if (Underlying == contract)
            {
                UpdatePriceLabel();
                if (price.LastPrice >= _nearestPriceUp || price.LastPrice < _nearestPriceDown)
                    FillList();
            }
        }

        private void Changed(TORLAFEN.API.Contract contract)
        {
            if (lvChain.List != null)
                lvChain.List.Changed(contract);
        }

        /// <summary>
        /// The expiration filter selected before clearing is kept and chosen again when it still
        /// exists, otherwise the first entry is chosen. The change handler is detached meanwhile so
        /// that FillList runs only once, at the end. With no underlying, the list and combos are
        /// left empty.
        /// </summary>
        private void FillChain()
        {
            if (!IsHandleCreated || !Visible || !timer.Enabled)
                return;

            OptionChainBuilder.Clear();

            lvChain.List.Clear();
            OptionChainExpirationCombo.DateRangeFilter selectedDate = cbExpiration.SelectedValue;
            cbExpiration.Items.Clear();

            if (Underlying == null)
                return;

            Set<ExpDateTime> dateCollection = new Set<ExpDateTime>();
            _strikes = new SafeSortedList<ExpDateTime, SortedList<double, int>>();
            _multiBaseOption = IsDuplicateBaseOptionsFound();

            foreach (TORLAFEN.API.Contract option in Underlying.Options)
            {
                OptionChainBuilder.AddItem(option);
                ExpDateTime test = new ExpDateTime(option, _multiBaseOption);
                if (!dateCollection.Contains(test))
                    dateCollection.Add(test);

                if (!_strikes.ContainsKey(test))
                    _strikes.Add(test, new SortedList<double, int>());

                if (!_strikes[test].ContainsKey(option.Strike))
                    _strikes[test].Add(option.Strike, 0);
            }

            if (dateCollection.Count > 0)
            {
                cbExpiration.LoadDates(dateCollection);
                cbExpiration.SelectedIndexChanged -= cbExpiration_SelectedIndexChanged;
                cbExpiration.SelectedValue = selectedDate;
                if (cbExpiration.SelectedIndex == -1)
                    cbExpiration.SelectedValue = cbExpiration.First;
                cbExpiration.SelectedIndexChanged += cbExpiration_SelectedIndexChanged;
            }
            FillList();
        }

        /// <summary>
        /// True as soon as any option's BaseSymbol differs from the first option's; false for an
        /// empty option list.
        /// </summary>
        private bool IsDuplicateBaseOptionsFound()
        {
            var firstBaseSymbol = Underlying.Options.Count > 0 ? Underlying.Options[0].BaseSymbol : null;
            foreach (var option in Underlying.Options)
                if (option.BaseSymbol != firstBaseSymbol)
                    return true;
            return false;
        }

        /// <summary>
        /// Despite its name, this is the underlying's last price. It is 0 when there is no
        /// underlying or no current price, and the moneyness and Near-range checks compare strikes
        /// against it.
        /// </summary>
        public double Strike
        {
            get
            {
                if (Underlying == null || Underlying.CurrentPrice == null )
                    return 0;
                return Underlying.CurrentPrice.LastPrice;
            }
        }

        /// <summary>
        /// Only builder items that have both a call and a put, and whose call expiration passes the
        /// selected filter, are considered. Each is cloned so that CheckAndCutRange can blank a
        /// side without touching the builder's item. A null row goes in before the first item and
        /// whenever GroupName changes. The old selection is restored by matching strike.
        /// </summary>
        private void FillList()
        {
            if (!IsHandleCreated || !Visible || !timer.Enabled || cbExpiration.SelectedIndex == -1)
                return;

            ChainItem selected = lvChain.SelectedObject;
            lvChain.BeginUpdate();
            try
            {
                lvChain.List.Clear();

                UpdatePriceLabel();
                ChainItem prev = null;

                UpdateRangeIndices();

                foreach (ChainItem item in OptionChainBuilder.Values)
                {
                    if (item.CallContract != null
                        && item.PutContract != null)
                    {
                        ExpDateTime date = new ExpDateTime(item.CallContract, _multiBaseOption);
                        if (cbExpiration.SelectedValue.Test(date))
                        {
                            ChainItem clone = item.Clone();
                            if (CheckAndCutRange(clone))
                            {
                                if (prev == null || clone.GroupName != prev.GroupName)
                                    lvChain.List.Add(null);

                                lvChain.List.Add(clone);
                                if (selected != null && clone.Strike == selected.Strike)
                                    lvChain.SelectedObject = clone;
                                prev = clone;
                            }
                        }
                    }
                }
            }
            finally
            {
                lvChain.EndUpdate();
            }
            AdjustPriceSubscription();
        }

        /// <summary>
        /// For each expiration, index counts the strikes at or below the price. Near keeps N
        /// strikes on each side: with strikes 90, 95, 100, 105, 110, price 101 and N = 2, index is
        /// 3, Low is list[1] = 95 and Hight is list[4] = 110. Only selected expirations move the
        /// nearest bounds (here 105 up, 100 down). The defaults MaxValue and 0 keep a missing side
        /// from ever triggering a rebuild.
        /// </summary>
        private void UpdateRangeIndices()
        {
            if (cbExpiration.SelectedIndex == -1)
                return;

            _nearestPriceUp = double.MaxValue;
            _nearestPriceDown = 0.0;
            double price = Strike;
            var strikes = _strikes.CopyDictionary();

            SortedList<ExpDateTime, PriceRange> ranges = new SortedList<ExpDateTime, PriceRange>();

            foreach (var date in strikes.Keys)
            {
                var list = strikes[date].Keys;
                int index = 0;
                while (index < list.Count && list[index] <= price)
                    index++;

                var noOfStrikes = (int)edNoOfStrikes.Value;
                ranges.Add(date, new PriceRange { Low = list[Math.Max(0, index - noOfStrikes)], Hight = list[Math.Min(list.Count - 1, index + noOfStrikes - 1)] });

                if (cbExpiration.SelectedValue.Test(date))
                {
                    double up = index < list.Count ? list[index] : double.MaxValue;
                    double down = index > 0 ? list[index - 1] : 0;
                    _nearestPriceUp = Math.Min(up, _nearestPriceUp);
                    _nearestPriceDown = Math.Max(down, _nearestPriceDown);
                }
            }
            _nearPriceRanges = ranges;
        }

        /// <summary>
        /// Near keeps a row only when its call strike lies inside that expiration's band; an
        /// expiration without a band drops the row. InMoney blanks a call whose strike is above the
        /// price and a put whose strike is below it. OutMoney does the reverse. A strike equal to
        /// the price keeps both sides, and under these two modes the row itself is always kept.
        /// </summary>
        private bool CheckAndCutRange(ChainItem item)
        {
            if (cbRange.SelectedValue == OptionChainRange.Near)
            {
                var testingDate = new ExpDateTime(item.CallContract, _multiBaseOption);
                var testingStrike = item.CallContract.Strike;

                PriceRange range;
                if (!_nearPriceRanges.TryGetValue(testingDate, out range))
                    return false;
                return testingStrike >= range.Low && testingStrike <= range.Hight;
            }

            if (cbRange.SelectedValue == OptionChainRange.InMoney)
            {
                if (Strike < item.CallContract.Strike)
                    item.CallContract = null;
                if (Strike > item.PutContract.Strike)
                    item.PutContract = null;
            }
            else if (cbRange.SelectedValue == OptionChainRange.OutMoney)
            {
                if (Strike > item.CallContract.Strike)
                    item.CallContract = null;
                if (Strike < item.PutContract.Strike)
                    item.PutContract = null;
            }

            return true;
        }

        /// <summary>
        /// Re-syncs subscriptions on each tick while connected, so scrolling that changes the
        /// visible rows is picked up without waiting for a rebuild.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!TORLAFENClient.Global.CompleteConnected)
                return;

            if (Underlying == null) return;

            if (lvChain.List.Count > 0)
            {
                AdjustPriceSubscription();
            }
        }

        /// <summary>
        /// After a new login, the old subscriptions are dropped and the underlying is looked up
        /// again by symbol.
        /// </summary>
        void OnLoginComplete()
        {
            UnSubscribePrices();
            UpdateContract();
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            actAddToQuotes.Enabled = lvChain.ClickedOptionContract != null;
            actColumnSync.Checked = SynchronizeColumnsOrder;
        }

        /// <summary>
        /// The chosen font is stored as a string and applied here. Other open panels of the same
        /// type get it only after the user confirms, and only when more than one such panel exists;
        /// the list includes this panel. Each panel receives its own Font clone.
        /// </summary>
        private void actFont_Click(object sender, EventArgs e)
        {
            fontDialog.Font = lvChain.Font;
            if (fontDialog.ShowDialog(null) == DialogResult.OK)
            {
                ListFont = new InvariantFontConverter().ConvertToString(fontDialog.Font);
                SetFont(fontDialog.Font.Clone() as Font);
                List<OptionsChainPanel> panels = new List<OptionsChainPanel>();
                foreach (TORLAFEN.UI.Layout.BasePanel panel in ViewManager.Manager.GetPanels(GetType()))
                    panels.Add(panel as OptionsChainPanel);

                if (panels.Count > 1 &&
                    MessageDialog.Confirm(FindForm(), Resources.Localize("Do you want apply font settings to all same views?"), Resources.Localize("Save to All"), true))
                {
                    foreach (var panel in panels)
                    {
                        if (panel != this)
                        {
                            panel.ListFont = ListFont;
                            panel.SetFont(fontDialog.Font.Clone() as Font);
                        }
                    }
                }
            }
        }

        private void actAddToQuotes_Click(object sender, EventArgs e)
        {
            QuoteListPanels.AddQuote(null, lvChain.ClickedOptionContract);
        }

        /// <summary>
        /// The price strip uses a bold variant of the list font.
        /// </summary>
        void SetFont(Font font)
        {
            lvChain.Font = font;
            pnCurrentPrice.Font = Tools.CreateNewFont(font, FontStyle.Bold);
        }

        private void actColumnSetup_Click(object sender, EventArgs e)
        {
            lvChain.SetupColumns();
        }

        /// <summary>
        /// Every control in the price strip whose Tag is a string names a BaseQuotesView column
        /// (Bid, Ask, Last, Chg%, TotalVol, High, Low), and that column supplies its text and
        /// colour for Underlying. Untagged labels are skipped, and an unknown name throws.
        /// </summary>
        private void UpdatePriceLabel()
        {
            foreach (Control control in pnCurrentPrice.Controls)
            {
                string name = control.Tag as string;
                if (name != null)
                {
                    TORLAFEN.UI.View.IColumn<TORLAFEN.API.Contract> col = Singleton<BaseQuotesView>.Instance[name];

                    if (col == null)
                        throw new ArgumentException("incorrect column name provided");

                    control.Text = col.GetString(Underlying);
                    control.ForeColor = col.GetColor(Underlying);
                }
            }
        }

        /// <summary>
        /// The builder picked in cbShowBy. FillChain fills it and FillList reads its items.
        /// </summary>
        IOptionChainBuilder OptionChainBuilder
        {
            get { return cbShowBy.SelectedValue; }
        }

        /// <summary>
        /// The symbol column is shown only for underlyings that are not equities. Options are
        /// requested before FillChain, which shows whatever options are already loaded.
        /// </summary>
        private void SelectedContractChanged(object sender, EventArgs e)
        {
            UnderlyingSymbol = Underlying == null ? "" : Underlying.Symbol;
            lvChain.Underlying = Underlying;
            if (Underlying != null)
            {
                lvChain.ColumnView.ShowSymbolColumn = !Underlying.IsEquityAsset;
                lvChain.UpdateColumns();
            }
            RequestOptions();
            FillChain();
        }

        /// <summary>
        /// Underlying for which the base-option lookup was last sent. RequestOptions uses it to
        /// decide whether to look up base options or request their contracts.
        /// </summary>
        TORLAFEN.API.Contract _lastRequestedOptions;

        /// <summary>
        /// Distinct base contracts of the underlying's options, in the order first seen; recomputed
        /// on every read, and empty when there is no underlying or no options.
        /// </summary>
        private List<TORLAFEN.API.BaseContract> BaseOptions
        {
            get
            {
                List<TORLAFEN.API.BaseContract> res = new List<TORLAFEN.API.BaseContract>();

                if (Underlying == null || Underlying.Options.Count == 0)
                    return res;

                foreach (TORLAFEN.API.Contract c in Underlying.Options)
                {
                    if (!res.Contains(c.BaseContract))
                        res.Add(c.BaseContract);
                }

                return res;
            }
        }

        /// <summary>
        /// Reads and writes contractLookup's selection, whose SelectedValueChanged event is wired
        /// to SelectedContractChanged.
        /// </summary>
        public TORLAFEN.API.Contract Underlying
        {
            get { return contractLookup.SelectedValue; }
            set { contractLookup.SelectedValue = value; }
        }

        /// <summary>
        /// Works in two steps. For an underlying not yet handled, it sends the base-option lookup
        /// and records the underlying. Once the reply shows base options for that same underlying,
        /// each one's contracts are requested.
        /// </summary>
        private void RequestOptions()
        {
            if (BaseOptions.Count > 0 && _lastRequestedOptions == Underlying)
            {
                foreach (var bc in BaseOptions)
                    TORLAFENClient.Global.RequestContracts(bc);
            }
            else if (Underlying != null && Underlying.HasOptions)
            {
                _lastRequestedOptions = Underlying;
                RequestSymbolLookup(false, ref _baseOptionResolvingRequestId);
            }
        }

        private void lvChain_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            UpdateColumnWidth();
        }

        private void lvChain_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            UpdateColumnWidth();
        }

        /// <summary>
        /// The calls label spans the columns left of the center column plus a quarter of the list's
        /// border width; for example, Width 800 and ClientSize 780 add 5. In CallsPuts mode the
        /// count is capped by the visible column states. lbPuts gets the same width, and lbCenter
        /// the center column's width. The header panel is then shifted and widened by the scroll
        /// offset.
        /// </summary>
        private void UpdateColumnWidth()
        {
            var callColumnCount = cbType.SelectedValue == OptionChainType.CallsPuts ? Math.Min(lvChain.Columns.Count, lvChain.VisibleColumnStatesCount) - 1 : lvChain.Columns.Count - 1;
            int w = (lvChain.Width - lvChain.ClientSize.Width) / 4;
            for (int i = 0; i < callColumnCount; i++)
                w += lvChain.Columns[i].Width;

            lbCalls.Width = lbPuts.Width = w;
            lbCenter.Width = lvChain.Columns[callColumnCount].Width;

            if (lvChain.List.Count > 0)
                lvChain.RedrawVisibleItems(true);
            pnHeader.Left = -1 * _scrollOffset;
            pnHeader.Width = pnOuterHeader.Width + _scrollOffset;
        }

        /// <summary>
        /// Raises SelectedOptionChanged first and then publishes the option as the hub's selected
        /// contract.
        /// </summary>
        private void SelectedOptionContractChanged(TORLAFEN.API.Contract contract)
        {
            if (SelectedOptionChanged != null)
                SelectedOptionChanged(contract);
            Hub.Instance.SelectedContract.Set(contract);
        }

        public event System.Action<TORLAFEN.API.Contract> SelectedOptionChanged;

        /// <summary>
        /// Switching the greeks view changes the column set, so the header widths are recalculated.
        /// </summary>
        private void btGreeks_CheckedChanged(object sender, EventArgs e)
        {
            lvChain.ColumnView.Greeks = btGreeks.Checked;
            lvChain.UpdateColumns();
            UpdateColumnWidth();
        }

        /// <summary>
        /// Shows only the header labels that match the selected type and then resizes them to the
        /// new columns.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lvChain.ColumnView.Type = cbType.SelectedValue;
            lvChain.UpdateColumns();

            if (cbType.SelectedValue == OptionChainType.Calls)
            {
                lbPuts.Visible = lbCenter.Visible = false;
                lbCalls.Visible = true;
            }
            else if (cbType.SelectedValue == OptionChainType.Puts)
            {
                lbCalls.Visible = lbCenter.Visible = false;
                lbPuts.Visible = true;
            }
            else
            {
                lbPuts.Visible = lbCalls.Visible = lbCenter.Visible = true;
            }
            UpdateColumnWidth();
        }

        /// <summary>
        /// Also handles cbRange changes (see InitializeComponent). The strike-count box is enabled
        /// only for the Near range, and the list is refiltered.
        /// </summary>
        private void cbExpiration_SelectedIndexChanged(object sender, EventArgs e)
        {
            edNoOfStrikes.Enabled = cbRange.SelectedValue == OptionChainRange.Near;
            FillList();
        }

        /// <summary>
        /// FillChain runs first so the newly chosen builder is filled before its column becomes the
        /// center column. Choosing the Strike view then selects the "All" expiration entry.
        /// </summary>
        private void cbShowBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillChain();
            lvChain.ColumnView.CenterColumn = OptionChainBuilder.ItemColumn;
            lvChain.UpdateColumns();
            UpdateColumnWidth();
            if (cbShowBy.SelectedValue == _showByComboStrikeItem)
                cbExpiration.SelectedIndex = cbExpiration.FindStringExact("All");
        }

        /// <summary>
        /// Order requests from list cells use the quantity currently in edQty.
        /// </summary>
        private void PopulateOrder(TORLAFEN.API.Contract contract, bool isBid)
        {
            OrderEntry.PopulateOrder(contract, (int)edQty.Value, isBid);
        }

        /// <summary>
        /// Menu entries are rebuilt on every opening and appear only when more than one leg is
        /// active. ind is copied into i so each click handler keeps its own leg. With 3 legs, the
        /// entries Leg 1 to Leg 3 take positions 0 to 2 and the separator position 3; they are
        /// disabled when symbolContext has no contract.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (ToolStripItem item in _legMenuItems)
                contextMenuStrip.Items.Remove(item);
            _legMenuItems.Clear();

            var legCount = OrderEntry.GetGlobalActiveLegsCount();
            if (legCount <= 1)
                return;

            var menuText = Resources.Localize("Leg {0} {1}");

            for (int ind = 0; ind < legCount; ind++)
            {
                var i = ind;
                var toolStripMenuItem = new ToolStripMenuItem(
                    string.Format(menuText, ind + 1, symbolContext.Contract != null ? "(" + symbolContext.Contract.Symbol + ")" : null))
                {
                    Enabled = symbolContext.Contract != null
                };

                toolStripMenuItem.Click += (ss, ee) => OrderEntry.SetLeg(i + 1, symbolContext.Contract);
                _legMenuItems.Add(toolStripMenuItem);
                contextMenuStrip.Items.Insert(ind, toolStripMenuItem);
            }

            var toolStripSeparator = new ToolStripSeparator();
            contextMenuStrip.Items.Insert(legCount, toolStripSeparator);
            _legMenuItems.Add(toolStripSeparator);
        }

        void symbolContext_PopulateOrder(TORLAFEN.API.Contract contract, OrderSide side, int qty)
        {
            OrderEntry.PopulateOrder(contract, side, qty);
        }

        /// <summary>
        /// The strike count only affects the Near band, which FillList recalculates.
        /// </summary>
        private void edNoOfStrikes_ValueChanged(object sender, EventArgs e)
        {
            FillList();
        }

        /// <summary>
        /// Flips the setting; actionList_Update mirrors it into the action's checked state.
        /// </summary>
        private void actColumnSync_Click(object sender, EventArgs e)
        {
            SynchronizeColumnsOrder = !SynchronizeColumnsOrder;
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private Panel pnChainContainer;
        private FontDialogEx fontDialog;
        private ActionGroup grpGeneral;
        private TORLAFEN.UI.Actions.Action actFont;
        private ContextMenuStrip contextMenuStrip;
        private TORLAFEN.UI.Actions.Action actAddToQuotes;
        private ContractLookup contractLookup;
        private FlowLayoutPanel pnCurrentPrice;
        private Label label2;
        /// <summary>
        /// lbBid and the other value labels carry column-name Tags set in InitializeComponent,
        /// which UpdatePriceLabel reads.
        /// </summary>
        private Label lbBid;
        private Label label4;
        private Label lbAsk;
        private Label label1;
        private Label lbLast;
        private Label label5;
        private Label lbChg;
        private Label label7;
        private Label lbVol;
        private Label label9;
        private Label lbHigh;
        private Label label3;
        private Label lbLow;
        private OptionsChainListView lvChain;
        private Panel pnFilter;
        private Label lbSymbol;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label8;
        private Label label6;
        private OptionChainShowByCombo cbShowBy;
        private Label label13;
        private OptionChainExpirationCombo cbExpiration;
        private OptionChainTypeCombo cbType;
        private OptionChainRangeCombo cbRange;
        private NumericUpDown edQty;
        private CheckBox btGreeks;
        private System.Windows.Forms.Timer timer;
        private SymbolContext symbolContext;
        private ActionGroup grpCommon;
        private TORLAFEN.UI.Actions.Action actColumnSetup;
        private Panel pnOuterHeader;
        private Panel pnHeader;
        private Label lbStub;
        private Label lbPuts;
        private Label lbCenter;
        private Label lbCalls;
        private ActionGroup grpSides;
        private NumericUpDown edNoOfStrikes;
        private Label label14;
        private TORLAFEN.UI.Actions.Action actColumnSync;

        /// <summary>
        /// Disposes the designer container, which owns contextMenuStrip, timer and symbolContext.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout and wiring. cbRange shares cbExpiration's change handler,
        /// contractLookup's SelectedValueChanged drives SelectedContractChanged, the timer ticks
        /// every 1000 ms, and edNoOfStrikes allows 1 to 350 with a default of 3.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsChainPanel));
            pnChainContainer = new Panel();
            contextMenuStrip = new ContextMenuStrip(components);
            lvChain = new OptionsChainListView();
            pnOuterHeader = new Panel();
            pnHeader = new Panel();
            lbStub = new Label();
            lbPuts = new Label();
            lbCenter = new Label();
            lbCalls = new Label();
            pnCurrentPrice = new FlowLayoutPanel();
            lbSymbol = new Label();
            label2 = new Label();
            lbBid = new Label();
            label4 = new Label();
            lbAsk = new Label();
            label1 = new Label();
            lbLast = new Label();
            label5 = new Label();
            lbChg = new Label();
            label7 = new Label();
            lbVol = new Label();
            label9 = new Label();
            lbHigh = new Label();
            label3 = new Label();
            lbLow = new Label();
            fontDialog = new FontDialogEx();
            grpGeneral = new ActionGroup();
            actAddToQuotes = new TORLAFEN.UI.Actions.Action();
            actColumnSetup = new TORLAFEN.UI.Actions.Action();
            actFont = new TORLAFEN.UI.Actions.Action();
            pnFilter = new Panel();
            btGreeks = new CheckBox();
            cbShowBy = new OptionChainShowByCombo();
            label13 = new Label();
            cbExpiration = new OptionChainExpirationCombo();
            cbType = new OptionChainTypeCombo();
            cbRange = new OptionChainRangeCombo();
            edNoOfStrikes = new NumericUpDown();
            edQty = new NumericUpDown();
            label12 = new Label();
            label11 = new Label();
            label14 = new Label();
            label10 = new Label();
            label8 = new Label();
            label6 = new Label();
            contractLookup = new ContractLookup();
            timer = new System.Windows.Forms.Timer(components);
            grpCommon = new ActionGroup();
            actColumnSync = new TORLAFEN.UI.Actions.Action();
            symbolContext = new SymbolContext(components);
            grpSides = new ActionGroup();
            ((ISupportInitialize)actionList).BeginInit();
            pnChainContainer.SuspendLayout();
            pnOuterHeader.SuspendLayout();
            pnHeader.SuspendLayout();
            pnCurrentPrice.SuspendLayout();
            pnFilter.SuspendLayout();
            ((ISupportInitialize)edNoOfStrikes).BeginInit();
            ((ISupportInitialize)edQty).BeginInit();
            SuspendLayout();
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(grpGeneral);
            actionList.ActionGroups.Add(grpCommon);
            actionList.ActionGroups.Add(grpSides);
            actionList.Update += actionList_Update;
            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.Images.SetKeyName(0, "Navigation 2 Down.png");
            imageList.Images.SetKeyName(1, "Navigation 2 Up.png");
            imageList.Images.SetKeyName(2, "Symbol Add.png");
            imageList.Images.SetKeyName(3, "Fit to Height.png");
            imageList.Images.SetKeyName(4, "Favorites.png");
            imageList.Images.SetKeyName(5, "Window Split Horizontal.png");
            imageList.Images.SetKeyName(6, "History.png");
            // 
            // pnChainContainer
            // 
            resources.ApplyResources(pnChainContainer, "pnChainContainer");
            pnChainContainer.BorderStyle = BorderStyle.Fixed3D;
            pnChainContainer.ContextMenuStrip = contextMenuStrip;
            pnChainContainer.Controls.Add(lvChain);
            pnChainContainer.Controls.Add(pnOuterHeader);
            pnChainContainer.Name = "pnChainContainer";
            // 
            // contextMenuStrip
            // 
            contextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
            contextMenuStrip.Opening += contextMenuStrip_Opening;
            // 
            // lvChain
            // 
            lvChain.AllowColumnReorder = true;
            lvChain.CenterColumnColor = Color.LightGray;
            lvChain.ContextMenuStrip = contextMenuStrip;
            lvChain.CustomColor = CustomColor.Alternate;
            resources.ApplyResources(lvChain, "lvChain");
            lvChain.FullRowSelect = true;
            lvChain.GroupRowColor = Color.Khaki;
            lvChain.InMoneyColor = Color.FromArgb(255, 255, 204);
            lvChain.Name = "lvChain";
            lvChain.OwnerDraw = true;
            lvChain.SelectedObject = null;
            lvChain.SortColumn = "ChainItem";
            lvChain.SortReverse = false;
            lvChain.Underlying = null;
            lvChain.UseCompatibleStateImageBehavior = false;
            lvChain.View = System.Windows.Forms.View.Details;
            lvChain.VirtualMode = true;
            lvChain.SelectedOptionContractChanged += SelectedOptionContractChanged;
            lvChain.ColumnWidthChanged += lvChain_ColumnWidthChanged;
            lvChain.ColumnWidthChanging += lvChain_ColumnWidthChanging;
            // 
            // pnOuterHeader
            // 
            pnOuterHeader.Controls.Add(pnHeader);
            resources.ApplyResources(pnOuterHeader, "pnOuterHeader");
            pnOuterHeader.Name = "pnOuterHeader";
            // 
            // pnHeader
            // 
            resources.ApplyResources(pnHeader, "pnHeader");
            pnHeader.Controls.Add(lbStub);
            pnHeader.Controls.Add(lbPuts);
            pnHeader.Controls.Add(lbCenter);
            pnHeader.Controls.Add(lbCalls);
            pnHeader.Name = "pnHeader";
            // 
            // lbStub
            // 
            lbStub.BackColor = SystemColors.HotTrack;
            resources.ApplyResources(lbStub, "lbStub");
            lbStub.ForeColor = Color.White;
            lbStub.Name = "lbStub";
            // 
            // lbPuts
            // 
            lbPuts.BackColor = SystemColors.HotTrack;
            resources.ApplyResources(lbPuts, "lbPuts");
            lbPuts.ForeColor = Color.White;
            lbPuts.Name = "lbPuts";
            // 
            // lbCenter
            // 
            lbCenter.AutoEllipsis = true;
            resources.ApplyResources(lbCenter, "lbCenter");
            lbCenter.Name = "lbCenter";
            // 
            // lbCalls
            // 
            lbCalls.BackColor = SystemColors.HotTrack;
            resources.ApplyResources(lbCalls, "lbCalls");
            lbCalls.ForeColor = Color.White;
            lbCalls.Name = "lbCalls";
            // 
            // pnCurrentPrice
            // 
            pnCurrentPrice.BackColor = SystemColors.Window;
            pnCurrentPrice.Controls.Add(lbSymbol);
            pnCurrentPrice.Controls.Add(label2);
            pnCurrentPrice.Controls.Add(lbBid);
            pnCurrentPrice.Controls.Add(label4);
            pnCurrentPrice.Controls.Add(lbAsk);
            pnCurrentPrice.Controls.Add(label1);
            pnCurrentPrice.Controls.Add(lbLast);
            pnCurrentPrice.Controls.Add(label5);
            pnCurrentPrice.Controls.Add(lbChg);
            pnCurrentPrice.Controls.Add(label7);
            pnCurrentPrice.Controls.Add(lbVol);
            pnCurrentPrice.Controls.Add(label9);
            pnCurrentPrice.Controls.Add(lbHigh);
            pnCurrentPrice.Controls.Add(label3);
            pnCurrentPrice.Controls.Add(lbLow);
            resources.ApplyResources(pnCurrentPrice, "pnCurrentPrice");
            pnCurrentPrice.Name = "pnCurrentPrice";
            // 
            // lbSymbol
            // 
            resources.ApplyResources(lbSymbol, "lbSymbol");
            lbSymbol.Name = "lbSymbol";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lbBid
            // 
            resources.ApplyResources(lbBid, "lbBid");
            lbBid.Name = "lbBid";
            lbBid.Tag = "Bid";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // lbAsk
            // 
            resources.ApplyResources(lbAsk, "lbAsk");
            lbAsk.Name = "lbAsk";
            lbAsk.Tag = "Ask";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // lbLast
            // 
            resources.ApplyResources(lbLast, "lbLast");
            lbLast.Name = "lbLast";
            lbLast.Tag = "Last";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // lbChg
            // 
            resources.ApplyResources(lbChg, "lbChg");
            lbChg.Name = "lbChg";
            lbChg.Tag = "Chg%";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // lbVol
            // 
            resources.ApplyResources(lbVol, "lbVol");
            lbVol.Name = "lbVol";
            lbVol.Tag = "TotalVol";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // lbHigh
            // 
            resources.ApplyResources(lbHigh, "lbHigh");
            lbHigh.Name = "lbHigh";
            lbHigh.Tag = "High";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // lbLow
            // 
            resources.ApplyResources(lbLow, "lbLow");
            lbLow.Name = "lbLow";
            lbLow.Tag = "Low";
            // 
            // fontDialog
            // 
            fontDialog.Color = SystemColors.ControlText;
            // 
            // grpGeneral
            // 
            grpGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actAddToQuotes });
            grpGeneral.Name = "grpGeneral";
            resources.ApplyResources(grpGeneral, "grpGeneral");
            // 
            // actAddToQuotes
            // 
            actAddToQuotes.Image = (Image)resources.GetObject("actAddToQuotes.Image");
            actAddToQuotes.IntroductionDate = new DateTime(2008, 5, 1, 9, 48, 27, 171);
            actAddToQuotes.Name = "actAddToQuotes";
            resources.ApplyResources(actAddToQuotes, "actAddToQuotes");
            actAddToQuotes.Click += actAddToQuotes_Click;
            // 
            // actColumnSetup
            // 
            actColumnSetup.Image = (Image)resources.GetObject("actColumnSetup.Image");
            actColumnSetup.IntroductionDate = new DateTime(2009, 9, 2, 15, 55, 4, 281);
            actColumnSetup.Name = "actColumnSetup";
            resources.ApplyResources(actColumnSetup, "actColumnSetup");
            actColumnSetup.Click += actColumnSetup_Click;
            // 
            // actFont
            // 
            actFont.Image = (Image)resources.GetObject("actFont.Image");
            actFont.IntroductionDate = new DateTime(2008, 4, 24, 21, 12, 20, 227);
            actFont.Name = "actFont";
            resources.ApplyResources(actFont, "actFont");
            actFont.Click += actFont_Click;
            // 
            // pnFilter
            // 
            pnFilter.BackColor = SystemColors.Control;
            pnFilter.Controls.Add(btGreeks);
            pnFilter.Controls.Add(cbShowBy);
            pnFilter.Controls.Add(label13);
            pnFilter.Controls.Add(cbExpiration);
            pnFilter.Controls.Add(cbType);
            pnFilter.Controls.Add(cbRange);
            pnFilter.Controls.Add(edNoOfStrikes);
            pnFilter.Controls.Add(edQty);
            pnFilter.Controls.Add(label12);
            pnFilter.Controls.Add(label11);
            pnFilter.Controls.Add(label14);
            pnFilter.Controls.Add(label10);
            pnFilter.Controls.Add(label8);
            pnFilter.Controls.Add(label6);
            pnFilter.Controls.Add(contractLookup);
            resources.ApplyResources(pnFilter, "pnFilter");
            pnFilter.Name = "pnFilter";
            // 
            // btGreeks
            // 
            resources.ApplyResources(btGreeks, "btGreeks");
            btGreeks.Name = "btGreeks";
            btGreeks.UseVisualStyleBackColor = true;
            btGreeks.CheckedChanged += btGreeks_CheckedChanged;
            // 
            // cbShowBy
            // 
            cbShowBy.DisabledBackColor = SystemColors.ButtonFace;
            cbShowBy.DisabledForeColor = SystemColors.GrayText;
            cbShowBy.DrawMode = DrawMode.OwnerDrawFixed;
            cbShowBy.DropDownHeight = 150;
            cbShowBy.DropDownStyle = ComboBoxStyle.DropDownList;
            cbShowBy.FormattingEnabled = true;
            resources.ApplyResources(cbShowBy, "cbShowBy");
            cbShowBy.Name = "cbShowBy";
            cbShowBy.SelectedValue = null;
            cbShowBy.SelectedIndexChanged += cbShowBy_SelectedIndexChanged;
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // cbExpiration
            // 
            cbExpiration.DisabledBackColor = SystemColors.ButtonFace;
            cbExpiration.DisabledForeColor = SystemColors.GrayText;
            cbExpiration.DrawMode = DrawMode.OwnerDrawFixed;
            cbExpiration.DropDownHeight = 150;
            cbExpiration.DropDownStyle = ComboBoxStyle.DropDownList;
            cbExpiration.FormattingEnabled = true;
            resources.ApplyResources(cbExpiration, "cbExpiration");
            cbExpiration.Name = "cbExpiration";
            cbExpiration.SelectedIndexChanged += cbExpiration_SelectedIndexChanged;
            // 
            // cbType
            // 
            cbType.DisabledBackColor = SystemColors.ButtonFace;
            cbType.DisabledForeColor = SystemColors.GrayText;
            cbType.DrawMode = DrawMode.OwnerDrawFixed;
            cbType.DropDownHeight = 150;
            cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbType.FormattingEnabled = true;
            cbType.InitialValue = OptionChainType.CallsPuts;
            resources.ApplyResources(cbType, "cbType");
            cbType.Name = "cbType";
            cbType.SelectedValue = OptionChainType.Calls;
            cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;
            // 
            // cbRange
            // 
            cbRange.DisabledBackColor = SystemColors.ButtonFace;
            cbRange.DisabledForeColor = SystemColors.GrayText;
            cbRange.DrawMode = DrawMode.OwnerDrawFixed;
            cbRange.DropDownHeight = 150;
            cbRange.DropDownStyle = ComboBoxStyle.DropDownList;
            cbRange.FormattingEnabled = true;
            resources.ApplyResources(cbRange, "cbRange");
            cbRange.Name = "cbRange";
            cbRange.SelectedValue = OptionChainRange.InMoney;
            cbRange.SelectedIndexChanged += cbExpiration_SelectedIndexChanged;
            // 
            // edNoOfStrikes
            // 
            resources.ApplyResources(edNoOfStrikes, "edNoOfStrikes");
            edNoOfStrikes.Maximum = new decimal(new int[] { 350, 0, 0, 0 });
            edNoOfStrikes.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            edNoOfStrikes.Name = "edNoOfStrikes";
            edNoOfStrikes.Value = new decimal(new int[] { 3, 0, 0, 0 });
            edNoOfStrikes.ValueChanged += edNoOfStrikes_ValueChanged;
            // 
            // edQty
            // 
            resources.ApplyResources(edQty, "edQty");
            edQty.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            edQty.Name = "edQty";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // contractLookup
            // 
            contractLookup.BackColor = Color.Transparent;
            resources.ApplyResources(contractLookup, "contractLookup");
            contractLookup.Name = "contractLookup";
            contractLookup.ShowOptionChainButton = false;
            contractLookup.SelectedValueChanged += SelectedContractChanged;
            // 
            // timer
            // 
            timer.Interval = 1000;
            timer.Tick += timer_Tick;
            // 
            // grpCommon
            // 
            grpCommon.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actFont, actColumnSetup, actColumnSync });
            grpCommon.Name = "grpCommon";
            resources.ApplyResources(grpCommon, "grpCommon");
            // 
            // actColumnSync
            // 
            actColumnSync.Checked = true;
            actColumnSync.Image = (Image)resources.GetObject("actColumnSync.Image");
            actColumnSync.IntroductionDate = new DateTime(2013, 3, 13, 12, 55, 0, 0);
            actColumnSync.Name = "actColumnSync";
            resources.ApplyResources(actColumnSync, "actColumnSync");
            actColumnSync.Click += actColumnSync_Click;
            // 
            // symbolContext
            // 
            symbolContext.PopulateOrder += symbolContext_PopulateOrder;
            // 
            // grpSides
            // 
            grpSides.Name = "grpSides";
            resources.ApplyResources(grpSides, "grpSides");
            // 
            // OptionsChainPanel
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = contextMenuStrip;
            Controls.Add(pnChainContainer);
            Controls.Add(pnCurrentPrice);
            Controls.Add(pnFilter);
            MinimumSize = new Size(763, 160);
            Name = "OptionsChainPanel";
            ((ISupportInitialize)actionList).EndInit();
            pnChainContainer.ResumeLayout(false);
            pnOuterHeader.ResumeLayout(false);
            pnHeader.ResumeLayout(false);
            pnCurrentPrice.ResumeLayout(false);
            pnCurrentPrice.PerformLayout();
            pnFilter.ResumeLayout(false);
            pnFilter.PerformLayout();
            ((ISupportInitialize)edNoOfStrikes).EndInit();
            ((ISupportInitialize)edQty).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
