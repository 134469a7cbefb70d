/*
 * Shows an options chain for one underlying contract, one base option symbol and one expiry
 * month-year, with calls, strikes and puts side by side in three list controls that are filled
 * with the same window of rows. FillChain collects the parent contract's options that match the
 * expiry and base symbol, keeps only strikes that have both a call and a put, sorts them, and
 * centres the window on the last price. Center and the scroll handlers move m_topIndex and call
 * FillList, which copies RowsNumber items into all three lists and then matches price
 * subscriptions to the visible contracts plus the parent. OnShow attaches the price, contract,
 * login and price-format events that refresh rows and the price label, and OnHide detaches them
 * and drops every subscription. Column layout, sort, font, row count and the three contract keys
 * are saved with the panel's XML state and read back from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Actions;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI
{
    [BusinessPanel("Options Chain", MultipleMode = MultipleMode.Always, ActivateInForm = true,
        NewViewRequest = "CreateNewView", DefaultWidth = 800, DefaultHeight = 200, DefaultShowTools = true)]
    public partial class OptionsChainPanel : BasePanel
    {
        /// <summary>
        /// Contracts this panel has subscribed prices for; AdjustPriceSubscription diffs against it
        /// and UnSubscribePrices empties it, so it must list exactly what was passed to Subscribe.
        /// </summary>
        private List<Contract> m_subscribed = new List<Contract>();
        /// <summary>
        /// Full sorted chain of call/put pairs; the lists on screen show only the RowsNumber items
        /// starting at m_topIndex.
        /// </summary>
        private List<OptionsChainItem> m_chainItemsList = new List<OptionsChainItem>();
        private string m_contract;
        private string m_expireMonthYear;
        private string m_baseOptionContract;
        /// <summary>
        /// Index into m_chainItemsList of the first visible row.
        /// </summary>
        private int m_topIndex;

        /// <summary>
        /// Last price recorded by the most recent FillList; 0 means no price was known then, and
        /// Global_OnPriceChanged uses that to recentre once when the first real price arrives.
        /// </summary>
        public double LastPriceValue;

        [XmlSerializable]
        public string ListFont;

        public OptionsChainPanel()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            Size = new Size(800,200);
            // Row counts the Rows action offers; Center indexes the row just above the middle of
            // the window, so it needs at least two rows.
            actRowsNumber.Cases = new int[] { 3, 4, 5, 6, 7, 8, 9, 10 };
            callsPanel.Call = true;
            putsPanel.Put = true;
            strikePanel.Strike = true;

            fillPanel.lblHeader.Text = string.Empty;
            fillPanel.listView.Columns.Add("");
            // A single zero-width column with a blank header makes the filler panel to the right
            // of the chain show as an empty area.
            fillPanel.listView.Columns[0].Width = 0;

            labelLast.BackColor = Color.Transparent;

            // Calls and puts are linked as mirrors of each other, because row i in both lists is
            // the same OptionsChainItem.
            callsPanel.ListView.MirrorListView = putsPanel.ListView;
            putsPanel.ListView.MirrorListView = callsPanel.ListView;
        }

        public override ContextMenuStrip ContextMenu
        {
            get { return ContextMenuStrip; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The designer also runs OnLoad, so fonts, event hooks and label placement are only
            // set up at run time.
            if (!DesignMode)
            {
                if (!string.IsNullOrEmpty(ListFont))
                {
                    FontConverter converter = new FontConverter();
                    Font font = converter.ConvertFromString(ListFont) as Font;
                    SetFont(font);
                }

                callsPanel.ListView.OnSelectedObjectChanged += new BaseExtListView<OptionsChainItem, OptionsChainList>.OnSelectedObjectChangedEvent(Calls_OnSelectedObjectChanged);
                putsPanel.ListView.OnSelectedObjectChanged += new BaseExtListView<OptionsChainItem, OptionsChainList>.OnSelectedObjectChangedEvent(Puts_OnSelectedObjectChanged);

                labelLast.Text = string.Empty;
                labelLast.Parent = chainContainerPanel;
                labelLast.BringToFront();// ensure label isnt covered in child panel z order
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Selecting a row in the calls list publishes that row's call contract as the
        /// application-wide selected contract; the puts handler below does the same with the put
        /// contract.
        /// </summary>
        private void Calls_OnSelectedObjectChanged(OptionsChainItem value)
        {
            if (value != null)
            {
                Hub.Instance.SelectedContract.Value = value.CallContract;
            }
        }

        private void Puts_OnSelectedObjectChanged(OptionsChainItem value)
        {
            if (value != null)
            {
                Hub.Instance.SelectedContract.Value = value.PutContract;
            }
        }

        /// <summary>
        /// Sets the three keys that FillChain uses to build the chain; ShortTitle joins the base
        /// option symbol and the month-year with no separator, and the header adds the category
        /// after a space.
        /// </summary>
        public static OptionsChainPanel CreatePanel(Contract Contract, BaseContract baseOption, string monthYear)
        {
            OptionsChainPanel view = new OptionsChainPanel();

            view.Contract = Contract.Symbol;
            view.BaseOptionContract = baseOption.Symbol;
            view.ExpireMonthYear = monthYear;
            view.HeaderText = view.ShortTitle + " " + view.Category;
            view.TabHeader = view.ShortTitle;

            return view;
        }
        private void actColumnSetup_Click(object sender, EventArgs e)
        {
            // Collects every open panel of this type, this one included, so the new column layout
            // can optionally be pushed to all of them.
            List<OptionsChainPanel> panels = new List<OptionsChainPanel>();
            foreach (BasePanel panel in ViewManager.Manager.GetPanels(GetType()))
            {
                panels.Add(panel as OptionsChainPanel);
            }

            bool all = panels.Count > 1;
            // Column setup is edited on the calls list only; the dialog offers "apply to all" when
            // more than one such panel is open and returns that choice in all.
            if (callsPanel.ListView.Execute(HeaderText, panels.Count > 1, out all))
            {
                // copy from calls to puts
                callsPanel.ListView.ColumnStatesBase.CopyTo(putsPanel.ListView.ColumnStatesBase);
                putsPanel.ListView.ResetView();
                if (all)
                {
                    foreach (OptionsChainPanel panel in panels)
                    {
                        if (panel != this)
                        {
                            // Each other panel gets the same two-step copy as this one: this calls
                            // layout into its calls list, then its calls layout into its puts
                            // list.
                            callsPanel.ListView.ColumnStatesBase.CopyTo(panel.callsPanel.ListView.ColumnStatesBase);
                            panel.callsPanel.ListView.ResetView();
                            panel.callsPanel.ListView.ColumnStatesBase.CopyTo(panel.putsPanel.ListView.ColumnStatesBase);
                            panel.putsPanel.ListView.ResetView();
                        }
                    }
                }
            }
        }

        [XmlSerializable]
        public ColumnStates ColumnStates
        {
            // Only the calls layout is saved; puts always take a copy of it, as ReadState and
            // actColumnSetup_Click show.
            get { return callsPanel.ListView.ColumnStatesBase; }
        }
        public override void ReadState(XmlElement State)
        {
            base.ReadState(State);

            // Column states are loaded into the calls list and then copied to puts, so both lists
            // stay in step after a restore.
            ColumnStates.ReadState(State);
            callsPanel.ListView.ResetView();
            callsPanel.ListView.ColumnStatesBase.CopyTo(putsPanel.ListView.ColumnStatesBase);
            putsPanel.ListView.ResetView();
            // Searches from the state's parent node and takes the first Sort element found in
            // document order; bool.Parse throws on any value other than true or false in any
            // letter case.
            XmlElement element = State.ParentNode.SelectSingleNode("descendant::Sort") as XmlElement;
            if (element != null)
            {
                if (element.Attributes["Column"] != null)
                {
                    callsPanel.ListView.SortColumn = element.Attributes["Column"].Value;
                }
                if (element.Attributes["Reverse"] != null)
                {
                    callsPanel.ListView.SortReverse = bool.Parse(element.Attributes["Reverse"].Value);
                }
            }
        }
        public override void WriteState(XmlWriter State)
        {
            base.WriteState(State);

            ColumnStates.WriteState(State);
            // A Sort element is always written; a missing attribute leaves the default sort column
            // or direction when ReadState reads it back.
            State.WriteStartElement("Sort");
            // The finally block closes the Sort element even if writing an attribute throws, so
            // the XML writer is never left inside an open element.
            try
            {
                if (!string.IsNullOrEmpty(callsPanel.ListView.SortColumn))
                {
                    State.WriteAttributeString("Column", callsPanel.ListView.SortColumn);
                }

                if (callsPanel.ListView.SortReverse)
                {
                    State.WriteAttributeString("Reverse", callsPanel.ListView.SortReverse.ToString());
                }
            }
            finally
            {
                State.WriteEndElement();
            }
        }

        /// <summary>
        /// Named by NewViewRequest in the BusinessPanel attribute, so keep the two in step. Returns
        /// null when the dialog is cancelled, otherwise a new panel that is not yet shown.
        /// </summary>
        static public BasePanel CreateNewView(BasePanel Original)
        {
            OptionContractDialog dialog = new OptionContractDialog();
            DialogResult result = dialog.ShowDialog();
            if (result != DialogResult.Cancel)
            {
                return CreatePanel(dialog.SelectedContract, dialog.BaseContract, dialog.SelectedMonthYear);
            }

            return null;
        }

        static public void CreatePopup()
        {
            OptionContractDialog dialog = new OptionContractDialog();
            DialogResult result = dialog.ShowDialog();
            if (result != DialogResult.Cancel)
            {
                CreatePopup(dialog.SelectedContract, dialog.BaseContract, dialog.SelectedMonthYear);
            }
        }

        /// <summary>
        /// If a panel with the same contract, base option symbol and month-year is already open, it
        /// is activated and null is returned instead of opening a duplicate. A DockForm is returned
        /// only when a new popup container is created.
        /// </summary>
        static public DockForm CreatePopup(Contract c, BaseContract bc, string monthYear)
        {
            foreach (OptionsChainPanel panel in ViewManager.Manager.GetPanels<OptionsChainPanel>())
            {
                if (panel.Contract == c.Symbol && panel.ExpireMonthYear == monthYear && panel.BaseOptionContract == bc.Symbol)
                {
                    ViewManager.Manager.Activate(panel, false);
                    return null;
                }
            }
            OptionsChainPanel chainPanel = CreatePanel(c, bc, monthYear);
            if (chainPanel != null)
            {
                if (!ViewManager.IsOnScreen(chainPanel))
                { 
                return ViewManager.Manager.CreateContainer(chainPanel).Popup(true);
                }
                else
                {
                    ViewManager.Manager.Activate(chainPanel, false);
                }
            }

            return null;
        }

        [XmlSerializable]
        public int RowsNumber = 10;
        [XmlSerializable]
        public string Contract
        {
            get { return m_contract; }
            set { m_contract = value; }
        }
        [XmlSerializable]
        public string ExpireMonthYear
        {
            get { return m_expireMonthYear; }
            set { m_expireMonthYear = value; }
        }
        [XmlSerializable]
        public string BaseOptionContract
        {
            get { return m_baseOptionContract; }
            set { m_baseOptionContract = value; }
        }

        /// <summary>
        /// Enables each action from the current state: scroll down only while rows remain below the
        /// window, scroll up only when the window is not at the top, Center only when there is a
        /// chain, market selection only when fully connected, and Add To Quotes only when a call or
        /// put row is selected.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            actScrollDown.Enabled = m_topIndex + RowsNumber < m_chainItemsList.Count;
            actScrollUp.Enabled = m_topIndex > 0;
            actCenter.Enabled = m_chainItemsList != null && m_chainItemsList.Count > 0;
            actSelector.Enabled = TORLAFENClient.Global.CompleteConnected;
            actAddToQuotes.Enabled = putsPanel.ListView.SelectedObject != null
                || callsPanel.ListView.SelectedObject != null;
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (!DesignMode)
            {
                // The saved row count is shown as the selected case of the Rows action.
                actRowsNumber.SelectedCase = RowsNumber;
                callsPanel.ListView.MouseWheel += new MouseEventHandler(OnMouseWheel);
                putsPanel.ListView.MouseWheel += new MouseEventHandler(OnMouseWheel);
                strikePanel.ListView.MouseWheel += new MouseEventHandler(OnMouseWheel);
                HeaderText = ShortTitle + " " + Category;
                TabHeader = ShortTitle;
                TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(OnLoginComplete);
                // When not yet connected, the chain stays empty until OnLoginComplete calls
                // FillChain.
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    FillChain();
                }
                TORLAFENClient.Global.OnPriceChanged += new OnPriceChangedEvent(Global_OnPriceChanged);
                TORLAFENClient.Global.OnContractsChanged += new OnContractsChangedEvent(ContractsChanged);
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += new EventHandler<CustomPriceFormatEventArgs>(QuoteCustomPriceFormat_Changed);
            }
        }

        /// <summary>
        /// Scrolls one row per standard wheel notch of 120: a notch up (Delta +120) moves the
        /// window up one row. The result is clamped to 0..Count-RowsNumber, e.g. with 30 items, 10
        /// rows, index 19 and Delta -240 it gives 21 and is clamped to 20. Nothing moves when the
        /// whole chain already fits in the window.
        /// </summary>
        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (m_chainItemsList.Count == 0 || m_chainItemsList.Count <= RowsNumber)
            {
                return;
            }
            int newIndex = m_topIndex - e.Delta / 120;
            if (newIndex + RowsNumber >= m_chainItemsList.Count)
            {
                newIndex = m_chainItemsList.Count - RowsNumber;
            }
            if (newIndex < 0)
            {
                newIndex = 0;
            }
            m_topIndex = newIndex;
            FillList();
        }

        /// <summary>
        /// Rebuilds only when the changed base contract is the one this panel shows.
        /// </summary>
        private void ContractsChanged(BaseContract bc)
        {
            if (bc.Symbol == BaseOptionContract)
            {
                FillChain();
            }
        }

        /// <summary>
        /// Works out the contracts that should receive prices (the call and put of every visible
        /// row plus the parent contract) and diffs them against m_subscribed, so contracts that
        /// left the window are unsubscribed and only new ones are subscribed.
        /// </summary>
        private void AdjustPriceSubscription()
        {
            List<Contract> list = new List<Contract>();
            foreach (OptionsChainItem item in callsPanel.ListView.List)
            {
                if (item.CallContract != null)
                {
                    list.Add(item.CallContract);
                }
                if (item.PutContract != null)
                {
                    list.Add(item.PutContract);
                }
            }
            if (ParentContract != null)
            {
                list.Add(ParentContract);
            }
            // Iterates over a copy because m_subscribed is modified inside the loop.
            foreach (Contract contract in m_subscribed.ToArray())
            {
                if (!list.Contains(contract))
                {
                    TORLAFENClient.Global.Unsubscribe(contract);
                    m_subscribed.Remove(contract);
                }
            }
            foreach (Contract contract2 in list)
            {
                // Checking m_subscribed here also stops a contract that appears twice in list from
                // being subscribed twice.
                if (!m_subscribed.Contains(contract2))
                {
                    TORLAFENClient.Global.Subscribe(contract2);
                    m_subscribed.Add(contract2);
                }
            }
        }
        private void UnSubscribePrices()
        {
            foreach (Contract contract in m_subscribed)
            {
                TORLAFENClient.Global.Unsubscribe(contract);
            }
            m_subscribed.Clear();
        }

        private void QuoteCustomPriceFormat_Changed(object sender, CustomPriceFormatEventArgs e)
        {
            if (e.ContractPriceFormat != null)
            {
                Changed(e.ContractPriceFormat.Contract);
            }
        }

        /// <summary>
        /// Recentres when the parent contract's price changes while LastPriceValue is still 0;
        /// since Center calls FillList, which stores the new last price, this happens only until a
        /// nonzero price has been recorded.
        /// </summary>
        private void Global_OnPriceChanged(Contract contract, Price price)
        {
            if (ParentContract == contract)
            {
                if (LastPriceValue == 0)
                    Center();
            }
            Changed(contract);
            if (ParentContract == contract)
            {
                UpdatePriceLabel();
            }
        }

        /// <summary>
        /// Finds the first visible row whose call or put symbol matches the contract and tells the
        /// calls and puts lists that the row changed; contracts that are not visible are ignored.
        /// </summary>
        private void Changed(Contract contract)
        {
            OptionsChainItem coupleItem = null;

            foreach (OptionsChainItem item in callsPanel.ListView.List)
            {
                if (item.CallSymbol == contract.Symbol || item.PutSymbol == contract.Symbol)
                {
                    coupleItem = item;
                    break;
                }
            }
            if (coupleItem != null)
            {
                callsPanel.ListView.List.Changed(coupleItem);
                putsPanel.ListView.List.Changed(coupleItem);
            }
        }

        /// <summary>
        /// Base option symbol followed directly by the month-year; used for the tab text and, with
        /// the category, the header.
        /// </summary>
        public override string ShortTitle
        {
            get { return BaseOptionContract + ExpireMonthYear; }
        }

        /// <summary>
        /// Detaches every handler attached in OnShow and drops every price subscription. Removing
        /// with a fresh delegate works because delegates compare by target and method.
        /// </summary>
        protected override void OnHide()
        {
            TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(OnLoginComplete);
            UnSubscribePrices();
            TORLAFENClient.Global.OnPriceChanged -= new OnPriceChangedEvent(Global_OnPriceChanged);
            Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= new EventHandler<CustomPriceFormatEventArgs>(QuoteCustomPriceFormat_Changed);
            TORLAFENClient.Global.OnContractsChanged -= new OnContractsChangedEvent(ContractsChanged);
            callsPanel.ListView.MouseWheel -= new MouseEventHandler(OnMouseWheel);
            putsPanel.ListView.MouseWheel -= new MouseEventHandler(OnMouseWheel);
            strikePanel.ListView.MouseWheel -= new MouseEventHandler(OnMouseWheel);
        }
        private void FillChain()
        {
            // The three lists are cleared first, so the view stays empty when a key is missing or
            // a contract cannot be found.
            callsPanel.ListView.List.Clear();
            putsPanel.ListView.List.Clear();
            strikePanel.ListView.List.Clear();
            if (string.IsNullOrEmpty(Contract) || string.IsNullOrEmpty(BaseOptionContract) || string.IsNullOrEmpty(ExpireMonthYear))
            {
                return;
            }

            BaseContract baseOption = TORLAFENClient.Global.BaseContracts[BaseOptionContract];
            if (ParentContract == null || baseOption == null) return;

            // Groups options by strike: each strike gets one item, with its put and call slots
            // filled as the matching contracts turn up; a later contract with the same strike and
            // type replaces an earlier one.
            Dictionary<float, OptionsChainItem> table = new Dictionary<float, OptionsChainItem>();
            foreach (Contract contract in ParentContract.Options)
            {
                if (contract.MonthYear != ExpireMonthYear || contract.BaseSymbol != BaseOptionContract)
                {
                    continue;
                }
                if (!table.ContainsKey(contract.Strike))
                {
                    table.Add(contract.Strike, new OptionsChainItem());
                }
                if (contract.Put)
                {
                    table[contract.Strike].PutContract = contract;
                }
                else
                {
                    table[contract.Strike].CallContract = contract;
                }
            }

            m_chainItemsList = new List<OptionsChainItem>();
            foreach (KeyValuePair<float, OptionsChainItem> item in table)
            {
                if (item.Value.CallContract != null && item.Value.PutContract != null) // just couple.
                {
                    m_chainItemsList.Add(item.Value);
                }
            }
            // Order comes from OptionsChainItem's own comparison; Center relies on it when it
            // looks for the two rows that bracket the last price.
            m_chainItemsList.Sort();
            UpdatePriceLabel();
            // Center calls FillList, which also sets up the price subscriptions for the new chain.
            Center();
        }

        private void FillList()
        {
            // fill list
            List<OptionsChainItem> items = new List<OptionsChainItem>();
            LastPriceValue = LastPrice;
            for (int i = 0; i < RowsNumber; i++)
            {
                if (m_topIndex + i < m_chainItemsList.Count)
                {
                    // IsLower marks rows whose strike is at or below the current last price.
                    m_chainItemsList[m_topIndex + i].IsLower = m_chainItemsList[m_topIndex + i].Strike <= LastPrice;
                    m_chainItemsList[m_topIndex + i].ParentContract = ParentContract;
                    items.Add(m_chainItemsList[m_topIndex + i]);
                }
            }
            callsPanel.ListView.List.Clear();
            putsPanel.ListView.List.Clear();
            strikePanel.ListView.List.Clear();
            // The same item instances go into all three lists, which keeps row i aligned across
            // calls, strikes and puts.
            callsPanel.ListView.List.AddRange(items);
            putsPanel.ListView.List.AddRange(items);
            strikePanel.ListView.List.AddRange(items);

            AdjustPriceSubscription();
        }

        private void OnLoginComplete()
        {
            // Bookkeeping is cleared before rebuilding after a login, so AdjustPriceSubscription
            // subscribes every visible contract again instead of treating it as already
            // subscribed.
            UnSubscribePrices();
            FillChain();
        }

        private void actMoveUp_Click(object sender, EventArgs e)
        {
            if (m_topIndex > 0)
            {
                m_topIndex--;
                FillList();
            }
        }

        private void actMoveDown_Click(object sender, EventArgs e)
        {
            // This check would allow scrolling until only the last item is in view;
            // actionList_Update enables the action only while rows remain below the window.
            if (m_topIndex + 1 < m_chainItemsList.Count)
            {
                m_topIndex++;
                FillList();
            }
        }

        private void actSelector_Click(object sender, EventArgs e)
        {
            OptionContractDialog dialog = new OptionContractDialog();
            DialogResult result = dialog.ShowDialog();
            if (result != DialogResult.Cancel)
            {
                Contract = dialog.SelectedContract.Symbol;
                ExpireMonthYear = dialog.SelectedMonthYear;
                BaseOptionContract = dialog.BaseContract.Symbol;
                // need to resubscribe
                HeaderText = ShortTitle + " " + Category;
                TabHeader = ShortTitle;
                // When not connected, only the keys and titles change; the chain is rebuilt after
                // the next login.
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    FillChain();
                }
            }
        }

        private void actFont_Click(object sender, EventArgs e)
        {
            fontDialog.Font = callsPanel.ListView.Font;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                FontConverter converter = new FontConverter();
                // The font is stored in string form so it is saved with the panel state and
                // reapplied by OnLoad.
                ListFont = converter.ConvertToString(fontDialog.Font);
                SetFont(fontDialog.Font.Clone() as Font);

                // apply all
                List<OptionsChainPanel> panels = new List<OptionsChainPanel>();
                foreach (BasePanel panel in ViewManager.Manager.GetPanels(GetType()))
                {
                    panels.Add(panel as OptionsChainPanel);
                }

                // The font is offered to other panels only when more than one is open and the user
                // confirms; each panel gets its own clone.
                if (panels.Count > 1 && MessageDialog.Confirm("Do you want apply font settings to all same views?", "Save to All", true))
                {
                    foreach (OptionsChainPanel panel in panels)
                    {
                        if (panel != this)
                        {
                            panel.ListFont = this.ListFont;
                            panel.SetFont(fontDialog.Font.Clone() as Font);
                        }
                    }
                }
            }
        }

        private void SetFont(Font font)
        {
            callsPanel.Font = font;
            putsPanel.Font = font;
            strikePanel.Font = font;
            fillPanel.Font = font;
            // The price label uses a bold version of the list font.
            labelLast.Font = new Font(font, FontStyle.Bold);
        }

        private void actCenter_Click(object sender, EventArgs e)
        {
            Center();
        }

        /// <summary>
        /// Looked up by symbol from the client's contract table on every access, so each use
        /// reflects the current table.
        /// </summary>
        public Contract ParentContract
        {
            get
            {
                if (string.IsNullOrEmpty(Contract))
                {
                    return null;
                }
                else
                {
                    return TORLAFENClient.Global.Contracts[Contract];
                }
            }
        }

        /// <summary>
        /// Returns 0 when there is no parent contract or it has no current price, so 0 doubles as
        /// "no price".
        /// </summary>
        public double LastPrice
        {
            get
            {
                if (ParentContract == null)
                {
                    return 0;
                }
                double value = 0;
                if (ParentContract.CurrentPrice != null)
                {
                    value = ParentContract.CurrentPrice.LastPrice;
                }

                return value;
            }
        }

        /// <summary>
        /// Starts at the top and moves the window down one row at a time until the row just above
        /// the middle has a strike &gt;= LastPrice and the middle row has a strike &lt;= LastPrice.
        /// With 10 rows, half is 5, so it compares window rows 4 and 5. When no pair matches,
        /// m_topIndex ends at Count-5, e.g. 25 for 30 items, and the window shows only 5 rows.
        /// </summary>
        private void Center()
        {
            m_topIndex = 0;
            for (int i = 0; i < m_chainItemsList.Count - RowsNumber / 2; i++)
            {
                if (m_chainItemsList[m_topIndex + RowsNumber / 2 - 1].Strike >= LastPrice && m_chainItemsList[m_topIndex + RowsNumber / 2].Strike <= LastPrice)
                {
                    break;
                }
                m_topIndex++;
            }
            FillList();
        }
        /// <summary>
        /// Shows "symbol @ price", using the custom quote price format when one is configured and
        /// the contract's own formatting otherwise; with no parent contract the label is blank.
        /// </summary>
        private void UpdatePriceLabel()
        {
            string text = string.Empty;
            double price = 0;
            if (ParentContract != null)
            {
                if (ParentContract.CurrentPrice != null)
                {
                    price = ParentContract.CurrentPrice.LastPrice;
                }
                if (Global.GlobalConfig.QuoteCustomPriceFormat != null)
                {
                    text = string.Format("{0} @ {1}", ParentContract.Symbol, Global.GlobalConfig.QuoteCustomPriceFormat.PriceToString(ParentContract, price));
                }
                else
                {
                    text = string.Format("{0} @ {1}", ParentContract.Symbol, ParentContract.PriceToString(price));
                }
            }
            labelLast.Text = text;
            // Centres the label over the three columns: with widths 264, 39 and 264 and a label
            // 115 wide, Left is (567-115)/2 = 226 plus callsPanel.Left.
            labelLast.Left = (callsPanel.Width + putsPanel.Width + strikePanel.Width - labelLast.Width) / 2 + callsPanel.Left;
            labelLast.Top = callsPanel.Top;
        }


        /// <summary>
        /// Each size change of a column panel or the container moves the label so it stays centred
        /// over the columns.
        /// </summary>
        private void callsPanel_SizeChanged(object sender, EventArgs e)
        {
            UpdatePriceLabel();
        }

        private void strikePanel_SizeChanged(object sender, EventArgs e)
        {
            UpdatePriceLabel();
        }

        private void putsPanel_SizeChanged(object sender, EventArgs e)
        {
            UpdatePriceLabel();
        }

        private void chainContainerPanel_SizeChanged(object sender, EventArgs e)
        {
            UpdatePriceLabel();
        }

        private void actRowsNumber_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            // FillList shows the new row count at the old position, then Center chooses a new
            // position and fills again.
            RowsNumber = (int)actRowsNumber.SelectedCase;
            FillList();
            Center();
        }

        /// <summary>
        /// A selected call takes priority; the put selection is used only when no call row is
        /// selected.
        /// </summary>
        private void actAddToQuotes_Click(object sender, EventArgs e)
        {
            Contract contract = null;
            OptionsChainItem item = callsPanel.ListView.SelectedObject;
            if (item != null)
            {
                contract = item.CallContract;
            }
            else
            {
                item = putsPanel.ListView.SelectedObject;
                if (item != null)
                {
                    contract = item.PutContract;
                }
            }
            if (contract != null)
            {
                QuoteListPanel.AddQuote(null, contract);
            }
        }
    }
}
