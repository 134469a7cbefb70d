/*
 * Shows a watch list of quote rows, where each row is a contract, a header text or a blank, and
 * keeps those rows in StoredContracts as strings for the panel's XML state. FillContracts turns
 * the strings back into rows, either on show or on login; symbols it cannot find at once are
 * resolved asynchronously and written into their original row through UpdateContract. After most
 * edits, moves, pastes, rolls and removals, StoreMarkets rebuilds StoredContracts from the view so
 * it follows the row order. Market data subscriptions follow the panel's visibility: OnShow
 * subscribes each contract row and OnHide releases them. Action states are recomputed in
 * actionList_Update, and display settings reach the list view through ApplyDisplaySettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.API.UI.Properties;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The XmlSerializable public fields and DisplaySettings are the state written by WriteState.
    /// FillContracts builds the visible rows from StoredContracts alone, so any row change must
    /// reach StoredContracts or it is lost when the panel is reopened.
    /// </summary>
    [BusinessPanel("Quotes", MergedMenu = true, MultipleMode = MultipleMode.ByXmlId_NewByParameter)]
    public class QuoteListPanel : qvQuoteListPanel, IViewState, IDropDragDdeLinkView, IManualDropView
    {
        private const string BaseSymbolSeparator = "@$@";
        /// <summary>
        /// Limit applied by ApplyContractNumberConstraint to the contracts returned from the lookup
        /// dialog in actAddMarket_Click.
        /// </summary>
        private const int MaxAddedContracts = 100;

		//Used to prevent repeated, simultaneous error messages to the user.
        private static bool _datafeedErrorShown;

        /// <summary>
        /// Static counter shared by all quote panels. ValidateHeaderText raises it whenever a
        /// header starts with Category, and GetNextName begins numbering from it.
        /// </summary>
        private static int PanelNameIndex;
        
        /// <summary>
        /// Each entry is "" for a blank row, "header: " plus text for a header row, or base and
        /// symbol joined by BaseSymbolSeparator for a contract. actPaste_Click can also add a bare
        /// symbol here while offline.
        /// </summary>
        [XmlSerializable]
        public List<string> StoredContracts = new List<string>();
        
		[XmlSerializable]
		public string QuotesFont;

        [XmlSerializable]
        public bool SymbolsAsColumns;

        /// <summary>
        /// Handled by OnSnapshot, and attached only between OnShow and OnHide.
        /// </summary>
        private readonly ISnapshotEvent _snapshotEvent;
        /// <summary>
        /// Raised on double-click for the selected contract.
        /// </summary>
        private readonly IRaiseSnapshotEvent _raiseSnapshotEvent;

        /// <summary>
        /// Backing field for DisplaySettings; the getter creates it on first use.
        /// </summary>
        private QuotesDisplayConfig _displaySettings;

        private SortedList<string, ContractOrHeader> _requestedBases = new SortedList<string, ContractOrHeader>();


        /// <summary>
        /// Contract under the mouse pointer. MouseMove compares against it so the tooltip is
        /// rebuilt only when the pointer moves to another contract.
        /// </summary>
        private Contract _hoverContract;

        /// <summary>
        /// Adds Quotes-category plugin items to the context menu in ActivatePlugins.
        /// </summary>
        private ToolStripPluginManager m_quotePluginManager;

        private IContainer components;
        private ContractLookup contractCombo;
        protected ActionGroup groupList;
        protected Action actAddMarket;
        protected Action actRemoveMarket;
        protected Action actRemoveMarkets;
        protected Action actInsertBlankLine;
        protected ActionGroup groupMovements;
        protected Action actMoveUp;
        protected Action actMoveDown;
        protected ActionGroup groupSetup2;
        protected Action actCustomPriceFormat;
        protected Action actRename;
        protected ToolTip toolTip;
        protected ActionGroup groupAlerts;
        protected Action actAddAlert;
        protected Action actRemoveAlert;
        protected Action actViewAlerts;
        protected ActionGroup groupOperations;
        private Action actRollForward;
        private Action actRollBackward;
        private Action actSymbolsAsColumns;
        private Action actInsertHeaderRow;
        private Action actAddNewWatchList;
        private Action actQuotesDisplaySettings;
        private Action actHistoricalQuotes1;
        private Action actPaste;
        private SymbolContext symbolContext;
        private ActionGroup groupOrderPopulating;

        /// <summary>
        /// Everything the later steps use, including symbolContext and the action groups, is
        /// created in InitializeComponent, so that call has to stay first.
        /// </summary>
        public QuoteListPanel()
        {
            InitializeComponent();

            InitializeQuickSearching();

            m_quotePluginManager = new ToolStripPluginManager(PluginCategory.Quotes);

            _snapshotEvent = ApiUiStaticAccess.SnapshotEvent;
            _raiseSnapshotEvent = ApiUiStaticAccess.RaiseSnapshotEvent;

            // The editor show and hide handlers control editing of the symbol column. A header
            // change or a drag inside the list only changes row order, and StoredContracts is
            // saved again to match.
            this.ListView.OnShowEditor += ListView_OnShowEditor;
            this.ListView.OnHideEditor += ListView_OnHideEditor;
            this.ListView.OnHeaderChanged += ListView_OnHeaderChanged;
            this.ListView.OnLocalDragDrop += ListView_OnLocalDragDrop;

            // Sorting also changes row order, so the new order is saved; see
            // ListView_SortingUpdated for when that is skipped.
            this.ListView.SortingUpdated += ListView_SortingUpdated;
            AddSymbolContextActions();

            // Uses the Unpaid value of the CustomColor setting for the list view.
            this.ListView.CustomColor = CustomColor.Unpaid;
        }

        /// <summary>
        /// Saves only when fully connected and the view has rows. StoreMarkets first clears
        /// StoredContracts, so a sort on an empty view would wipe the stored list.
        /// </summary>
        private void ListView_SortingUpdated(object sender, EventArgs e)
        {
            if (TORLAFENClient.Global.CompleteConnected && this.ListView.List.Count > 0)
            {
                StoreMarkets();
            }
        }

        /// <summary>
        /// Renames the panel to the next free name when another panel already uses this header. The
        /// shared counter is then raised whenever the header starts with Category, so the next
        /// default name is numbered higher.
        /// </summary>
        private void ValidateHeaderText()
        {
            if (QuoteListPanels.IsAlreadyExists(HeaderText, this, false))
                HeaderText = GetNextName();

            if (HeaderText.StartsWith(this.Category, StringComparison.OrdinalIgnoreCase))
                PanelNameIndex++;
        }

        /// <summary>
        /// Returns Category alone while the counter is 0 and that name is free; otherwise it
        /// appends the first free number above the counter. For example, if Category is "Quotes"
        /// and PanelNameIndex is 0: i is 0, so result stays "Quotes"; if that name exists, i
        /// becomes 2 and result becomes "Quotes2". If PanelNameIndex is 1, the first try is already
        /// "Quotes2".
        /// </summary>
        internal string GetNextName()
        {
            var result = Category;
            var i = PanelNameIndex;
            do
            {
                if (i++ > 0) result = this.Category + i;
            } while (QuoteListPanels.IsAlreadyExists(result, null, false));

            return result;
        }

        /// <summary>
        /// Lets the shared symbol actions act on this panel's selected contract, and fills the two
        /// groups with them. Because each group is cleared first, it holds exactly these actions.
        /// GetMenuItemIndex depends on actTickStream being the last action in groupOperations.
        /// </summary>
        private void AddSymbolContextActions()
        {
            symbolContext.RegisterContext(() => SelectedContract);

            groupOrderPopulating.Actions.Clear();
            groupOrderPopulating.Actions.AddRange(new Action[]
            {
                symbolContext.actSide1,
                symbolContext.actSide2,
            });

            groupOperations.Actions.Clear();
            groupOperations.Actions.AddRange(new Action[]
            {
                symbolContext.actOptionChain,
                symbolContext.actHistQuotes,
                symbolContext.actDOM,
                symbolContext.actDealWidget,
                symbolContext.actChart,
                symbolContext.actTickStream,
            });
        }

        /// <summary>
        /// A drag inside the list reorders rows, so the stored order is saved again.
        /// </summary>
        private void ListView_OnLocalDragDrop()
        {
            StoreMarkets();
        }

        /// <summary>
        /// The view saves its rows again whenever its header changes.
        /// </summary>
        private void ListView_OnHeaderChanged()
        {
            StoreMarkets();
        }

        /// <summary>
        /// Commits an edit of the symbol column once the lookup editor closes, as long as the edit
        /// was not cancelled and ShowStatus is set.
        /// </summary>
        private void ListView_OnHideEditor(ListViewItem ListItem, int ColumnIndex, Control Editor)
        {
            const int kSymbolColumn = 0;

            if ((
                    ColumnIndex == kSymbolColumn)
                && !ListView.IsLastChangesCancelled
                && ShowStatus
                )
            {
                ContractLookup cLookup = Editor as ContractLookup;

                // The selected row's object. It is null when the edited row is blank, because
                // blank rows are stored as null entries.
                ContractOrHeader oldItem = this.ListView.SelectedObject;

                // Blank row: the chosen contract is written into that row, provided it is not
                // already in the list. The stored list is saved afterwards.
                if (
                    (oldItem == null)
                    && !this.ListView.Exists(cLookup.SelectedValue)
                    )
                {
                    UpdateContract(cLookup.SelectedValue, ListItem.Index);

                    StoreMarkets();
                }

                // Contract row changed to another contract that is not already listed: the old row
                // is removed and its subscription released, and InsertContract adds the new
                // contract, selects it and saves.
                if (
                    (cLookup.SelectedValue != null)
                    && (oldItem != null)
                    && !cLookup.SelectedValue.Equals(oldItem.contract)
                    && !this.ListView.Exists(cLookup.SelectedValue)
                    )
                {
                    // BeginUpdate and EndUpdate batch the removal and insertion. EndUpdate sits in
                    // finally so the view resumes updating even if the insert throws.
                    ListView.BeginUpdate();
                    try
                    {
                        this.ListView.List.Remove(oldItem);

                        TORLAFENClient.Global.Unsubscribe(oldItem.contract);

                        InsertContract(cLookup.SelectedValue, true);
                    }
                    finally
                    {
                        ListView.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the lookup editor opens for a cell, and loads it with the row's contract
        /// and the default font.
        /// </summary>
        private void ListView_OnShowEditor(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            const int kSymbolColumnIndex = 0;
            // Editing is turned off whenever symbols are shown as columns.
            if (SymbolsAsColumns)
            {
                ShowEditor = false;
                return;
            }
            
            if (ColumnIndex == kSymbolColumnIndex)
            {
                // A row whose Tag is null is blank. The cast to Contract picks the Contract
                // constructor rather than the string one, which gives an empty item, so the editor
                // opens with no contract.
                ContractOrHeader contractOrHeader = ListItem.Tag as ContractOrHeader;
                if (contractOrHeader == null)
                {
                    contractOrHeader = new ContractOrHeader((Contract)null);
                }

                if (contractOrHeader.IsContract || contractOrHeader.IsEmpty)
                {
                    (Editor as ContractLookup).Font = DisplaySettings.DefaultFont;
                    (Editor as ContractLookup).SelectedValue = contractOrHeader.contract;
                }
                else
                {
                    // Header rows cannot be edited in this editor.
                    ShowEditor = false;
                }
            }
        }

        /// <summary>
        /// Never returns null, because the getter creates default settings on first use. The setter
        /// applies the new settings at once, whether they come from loaded state, the settings
        /// dialog or CreatePanel.
        /// </summary>
        [XmlSerializable]
        public QuotesDisplayConfig DisplaySettings
        {
            get
            {
                if (_displaySettings == null)
                    _displaySettings = new QuotesDisplayConfig();
                return _displaySettings;
            }
            set
            {
                _displaySettings = value;
                ApplyDisplaySettings();
            }
        }

        /// <summary>
        /// Shortcut to the Hub singleton, used to publish the selection and to resolve symbols.
        /// </summary>
        private Hub Hub
        {
            get { return Hub.Instance; }
        }

        /// <summary>
        /// Uses QuotesFont when no list font is set. The contract lookup editor is attached to
        /// column 0 after base.OnLoad, and plugins are activated last.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
                if (ListFont == null)
                    ListFont = QuotesFont;

            base.OnLoad(e);
            ListView.AssignEditor(0, contractCombo);

            ActivatePlugins();
        }

        
        /// <summary>
        /// OnShow reverses OnHide: it subscribes each contract row again, then rebuilds the rows
        /// right away if already connected, or later through OnLoginComplete. ApplyDisplaySettings
        /// and ValidateHeaderText run even in design mode.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();

            if (!DesignMode)
            {
                for (int i = 0; i < ListView.List.Count; ++i)
                {
                    ContractOrHeader coh = ListView.List[i];
                    if (coh != null && coh.IsContract && coh.contract != null)
                        TORLAFENClient.Global.Subscribe(coh.contract, false);
                }

                // Lets rows be filled when login completes after the panel is shown.
                TORLAFENClient.Global.OnLoginComplete += OnLoginComplete;
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    FillContracts();
                }

                // The snapshot handler and both selection handlers are attached here and detached
                // in OnHide, so showing the panel repeatedly does not attach them twice.
                _snapshotEvent.Snapshot += OnSnapshot;
                ListView.OnSelectedObjectChanged += ListView_OnSelectedObjectChanged;
                ListView.OnSelectedObjectsChanged += ListView_OnSelectedObjectsChanged;

                UpdateSymbolsFlow();
            }
            ApplyDisplaySettings();
            ValidateHeaderText();
        }

        /// <summary>
        /// Every contract subscription is released while the panel is hidden, and OnShow subscribes
        /// the kept rows again before FillContracts refills them.
        /// </summary>
        protected internal override void OnHide()
        {
            for (int i = 0; i < ListView.List.Count; ++i)
            {
                ContractOrHeader coh = ListView.List[i];
                if (coh != null && coh.IsContract && coh.contract != null)
                    TORLAFENClient.Global.Unsubscribe(coh.contract);
            }

            // Detaches exactly the handlers that OnShow attached.
            _snapshotEvent.Snapshot -= OnSnapshot;
            ListView.OnSelectedObjectChanged -= ListView_OnSelectedObjectChanged;
            ListView.OnSelectedObjectsChanged -= ListView_OnSelectedObjectsChanged;
            TORLAFENClient.Global.OnLoginComplete -= OnLoginComplete;
            base.OnHide();
        }

        /// <summary>
        /// Records this panel as the most recently focused quote panel. Dispose clears that
        /// reference.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            QuoteListPanels.LastActivePanel = this;
        }

        /// <summary>
        /// Only contract rows change the Hub's selected contract; selecting a header or a blank row
        /// leaves it as it was.
        /// </summary>
        private void ListView_OnSelectedObjectChanged(ContractOrHeader value)
        {
            if (value != null && value.IsContract) Hub.SelectedContract.Set(value.contract);
        }
        /// <summary>
        /// SelectedContracts is evaluated lazily against the live selection, so it is copied into a
        /// list before being handed to the Hub.
        /// </summary>
        private void ListView_OnSelectedObjectsChanged(object sender, EventArgs e)
        {
            var list = new List<Contract>(SelectedContracts);
            Hub.SelectedContracts.Set(list);
        }

        /// <summary>
        /// The roll actions are shown only when the futures asset class is among the entitled
        /// classes; this is a bit-flag test.
        /// </summary>
        public override void HideUnaccessible()
        {
            base.HideUnaccessible();

            actRollBackward.Visible = actRollForward.Visible =
                (AssetClassConditions.EntitledAssetClasses & AssetClass.Future) != 0;
        }

        /// <summary>
        /// SymbolsAsColumns maps to the view's ColumnsAsRows. The view is changed only when the two
        /// differ.
        /// </summary>
        private void UpdateSymbolsFlow()
        {
            if (ListView.ColumnsAsRows != SymbolsAsColumns)
            {
                ListView.ColumnsAsRows = SymbolsAsColumns;
            }
        }

        /// <summary>
        /// The field and DisplaySettings are both updated, so that a later ApplyDisplaySettings,
        /// which copies from the settings, does not undo the toggle.
        /// </summary>
        private void actSymbolsAsColumns_Click(object sender, EventArgs e)
        {
            SymbolsAsColumns = !SymbolsAsColumns;
            DisplaySettings.SymbolsAsColumns = SymbolsAsColumns;
            UpdateSymbolsFlow();
        }

        /// <summary>
        /// Plugin menu items are placed relative to the index from GetMenuItemIndex. The delegate
        /// is called when a plugin runs, so it reads the selection at that time.
        /// </summary>
        protected override void ActivatePlugins()
        {
            base.ActivatePlugins();

            m_quotePluginManager.ActivatePlugin(ContextMenu, actionList, false, GetMenuItemIndex(), delegate ()
            {
                return SelectedContract;
            });
        }

        /// <summary>
        /// Finds the context-menu item whose text equals the last action in groupOperations.
        /// Returns -1 when no item matches.
        /// </summary>
        private int GetMenuItemIndex()
        {
            int menuItemIndex = -1;

            Action lastOp = groupOperations.Actions[groupOperations.Actions.Count - 1];
            for (int i = 0; i < this.ContextMenu.Items.Count; ++i)
            {
                if (this.ContextMenu.Items[i].Text == lastOp.Text)
                {
                    menuItemIndex = i;
                    break;
                }
            }
            return menuItemIndex;
        }

        /// <summary>
        /// The global configuration's alert list is shared by all panels; this panel filters it by
        /// contract.
        /// </summary>
        private PriceAlertList GlobalPriceAlerts
        {
            get { return Global.GlobalConfig.PriceAlerts; }
        }

        /// <summary>
        /// Rebuilds the rows once login has completed.
        /// </summary>
        private void OnLoginComplete()
        {
            FillContracts();
        }

        protected void FillContracts()
        {
            int i = 0;
            foreach (StoredSymbol s in StoredSymbols)
            {
                if (s.IsHeader)
                {
                    UpdateHeader(s.Header, i++);
                }
                else
                {
                    Contract c = null;
                    // j keeps this entry's position for the callbacks. A lambda captures the
                    // variable itself, and i keeps increasing, so using i in the callback would
                    // target a later row.
                    int j = i;
                    if (!String.IsNullOrEmpty(s.Symbol))
                    {
                        // A stored symbol equal to its base symbol names the base itself. The
                        // front-month contract of the loaded base is used, and if none is found, a
                        // lookup request is made.
                        if (s.Symbol == s.BaseSymbol)
                        {
                            BaseContract bc = TORLAFENClient.Global.BaseContracts[s.BaseSymbol];
                            if (c == null && bc != null)
                            {
                                c = new List<Contract>(bc.Contracts).Find(delegate (Contract ct) { return ct.IsFrontMonth; });
                            }
                            if (c == null)
                            {
                                var lookupProvider = new ContractLookupProvider();
                                lookupProvider.DoRequest(s.Symbol, new SymbolLookupCriteria(),
                                    delegate (System.Collections.Generic.IEnumerable<Contract> coll)
                                    {
                                        // The first lookup result, or none, is written into the
                                        // row reserved at position j.
                                        UpdateContract(TORLAFEN.Tools.FirstOrDefault(coll), j);
                                    });

                            }
                        }
                        else
                        {
                            // Looks up a specific contract among the loaded contracts. If it is
                            // missing, Hub.ResolveContract fills the row later.
                            c = TORLAFENClient.Global.Contracts[s.Symbol];
                            if (c == null)
                            {
                                Hub.ResolveContract(s.Symbol, s.BaseSymbol, delegate (Contract _contact)
                                {
                                    UpdateContract(_contact,j);
                                });
                            }
                        }
                    }

                    // Runs for every non-header entry, including empty symbols. An unresolved
                    // contract leaves null here, so the row stays blank until its callback runs.
                    UpdateContract(c, i++);
                }
            }
        }

        /// <summary>
        /// Rebuilds StoredContracts from the view, in view order, using the entry formats described
        /// on the field. A null or empty row becomes "".
        /// </summary>
        private void StoreMarkets()
        {
            StoredContracts.Clear();
            foreach (ContractOrHeader coh in this.ListView.List)
            {
                if ((coh == null) || coh.IsEmpty)
                {
                    StoredContracts.Add(string.Empty);
                }
                else if (coh.IsContract)
                {
                    StoredContracts.Add(string.Format("{0}{1}{2}", coh.contract.BaseSymbol, BaseSymbolSeparator, coh.contract.Symbol));
                }
                else if (coh.IsHeader)
                {
                    StoredContracts.Add(string.Format("{0}{1}", "header: ", coh.header));
                }
            }

        }

        /// <summary>
        /// Puts a header row at the given position. If the position is past the end, the header is
        /// appended, so it lands at Count. A contract it replaces is unsubscribed only while
        /// ShowStatus is set.
        /// </summary>
        public void UpdateHeader(string header, int position)
        {
            ContractOrHeader oldItem = null;
            if (ListView.List.Count > position)
            {
                oldItem = ListView.List[position];
                ListView.List[position] = new ContractOrHeader(header);
            }
            else
            {
                this.ListView.List.Add(new ContractOrHeader(header));
            }

            if (ShowStatus)
            {
                if (oldItem != null && oldItem.IsContract)
                {
                    TORLAFENClient.Global.Unsubscribe(oldItem.contract);
                }
            }
        }

        /// <summary>
        /// Parses StoredContracts lazily, one StoredSymbol per entry. The "header: " prefix is
        /// matched case-sensitively. A null or empty entry gives both symbols null, and
        /// FillContracts turns that into a blank row.
        /// </summary>
        private IEnumerable<StoredSymbol> StoredSymbols
        {
            get
            {
                foreach (string ss in StoredContracts)
                {
                    string baseSymbol, symbol;
                    const string headerStart = "header: ";
                    if (ss != null && ss.StartsWith(headerStart))
                    {
                        yield return new StoredSymbol() { IsHeader = true, Header = ss.Substring(headerStart.Length) };
                    }
                    else
                    {
                        GetBaseAndSymbol(ss, out baseSymbol, out symbol);
                        yield return new StoredSymbol { BaseSymbol = baseSymbol, Symbol = symbol };
                    }
                }
            }
        }

        /// <summary>
        /// Parsed form of one stored entry: either a header with its text, or a symbol and base
        /// symbol that are both null for a blank row.
        /// </summary>
        private struct StoredSymbol
        {
            public string Symbol;
            public string BaseSymbol;
            
            public bool IsHeader;
            public string Header;
        }

        private static void GetBaseAndSymbol(string baseAndSymbolSource, out string baseSymbol, out string symbol)
        {
            if (string.IsNullOrEmpty(baseAndSymbolSource))
            {
                baseSymbol = null;
                symbol = null;
                return;
            }

            string[] split = baseAndSymbolSource.Split(new string[] { BaseSymbolSeparator }, StringSplitOptions.None);
            if (split.Length == 2)
            {
                baseSymbol = split[0];
                symbol = split[1];
                return;
            }

            symbol = baseSymbol = split[0];
            
            baseSymbol = BaseContract.GetBaseNameBySymbol(symbol);
        }

        /// <summary>
        /// Writes a contract, or a blank row when Contract is null, at the given position, or
        /// appends it past the end. Async resolve callbacks call it too, which is why it returns at
        /// once once the panel is disposed.
        /// </summary>
        public void UpdateContract(Contract Contract, int position)
        {
            if (IsDisposed)
            {
                return;
            }

            // Checking the entitlement only shows a message; the contract is placed either way.
            CheckEntitlement(Contract);

            ContractOrHeader oldItem = null;
            if (ListView.List.Count > position)
            {
                oldItem = ListView.List[position];

                if (Contract == null)
                {
                    ListView.List[position] = null;
                }
                else
                {
                    ListView.List[position] = new ContractOrHeader(Contract);
                }
            }
            else
            {
                this.ListView.List.Add(Contract != null ? new ContractOrHeader(Contract) : null);
            }

            Contract oldContrasts = null;
            if (oldItem != null && oldItem.IsContract)
            {
                oldContrasts = oldItem.contract;
            }

            // Subscriptions change only when the row's contract differs (compared with !=) and
            // ShowStatus is set. For example, replacing A with B unsubscribes A and subscribes B;
            // writing A over A changes nothing.
            if (ShowStatus && oldContrasts != Contract)
            {
                if (oldContrasts != null)
                {
                    TORLAFENClient.Global.Unsubscribe(oldContrasts);
                }
                if (Contract != null)
                {
                    TORLAFENClient.Global.Subscribe(Contract, false);
                }
            }
        }

        /// <summary>
        /// Adds a contract that is not null and not already listed. It goes before the first
        /// selected row, or at the end when nothing is selected. It is optionally selected,
        /// subscribed while ShowStatus is set, and saved to StoredContracts.
        /// </summary>
        public void InsertContract(Contract Contract, bool AndSelect)
        {
            if (Contract == null)
                return;
            
            if (ListView.Exists(Contract))
                return;

            CheckEntitlement(Contract);

            if (ListView.SelectedIndices.Count > 0)
            {
                this.ListView.List.Insert(ListView.SelectedIndices[0], new ContractOrHeader(Contract));
            }
            else
            {
                this.ListView.List.Add(new ContractOrHeader(Contract));
            }
            if (AndSelect)
            {
                // With AndSelect, the new row becomes the only selection; it is scrolled into view
                // only while ShowStatus is set.
                ListView.SelectedIndices.Clear();
                this.ListView.SelectedObjects.Add(new ContractOrHeader(Contract));
                if (ShowStatus) ListView.EnsureVisible(new ContractOrHeader(Contract));
            }

            if (ShowStatus) TORLAFENClient.Global.Subscribe(Contract, false);

            StoreMarkets();
        }

        /// <summary>
        /// Shows the data-feed error only when the "RealTimePnL" property is "1", the contract's
        /// exchange has PaidData, and no data-feed entitlement has the same exchange ID. A null
        /// contract or exchange never triggers it.
        /// </summary>
        private void CheckEntitlement(Contract contract)
        {
            const string kRealTimePnLKey = "RealTimePnL";

			if( TORLAFENClient.Global.Properties[kRealTimePnLKey] == "1" && contract != null && contract.Exchange != null && contract.Exchange.PaidData &&
                !TORLAFEN.Tools.Any(TORLAFENClient.Global.DataFeedEntitlements, e => 
                    (e.Exchange != null && e.Exchange.ID==contract.Exchange.ID)))
			{
				ShowDataFeedError();
			}
        }

		/// <summary>
		/// The message is modeless. The flag set right after the call blocks further messages until
		/// the close callback clears it.
		/// </summary>
		protected virtual void ShowDataFeedError()
		{
			if( _datafeedErrorShown == false )
			{
				MessageDialog.AlertModelessLocalized(FindForm(),"System Error: Data feed is not entitled", 
					( f,p ) => { _datafeedErrorShown = false; }
				);
				_datafeedErrorShown = true;
			}
		}

        /// <summary>
        /// Blank rows are null entries. With insert true and a selection, the blank row goes before
        /// the first selected row; otherwise it is appended.
        /// </summary>
        private void InsertBlankLine(bool insert)
        {
            if (insert && ListView.SelectedIndices.Count > 0)
            {
                this.ListView.List.Insert(ListView.SelectedIndices[0], null);
            }
            else
            {
                this.ListView.List.Add(null);
            }

            StoreMarkets();
        }

        /// <summary>
        /// The stored list is refreshed from the view only when rows exist, so an empty view, for
        /// example before FillContracts has run, keeps the existing StoredContracts. Expired price
        /// alerts are also removed before the base writes the state.
        /// </summary>
        public override void WriteState(XmlWriter state)
        {
            if (this.ListView.List.Count > 0)
            {
                StoreMarkets();
                GlobalPriceAlerts.RemoveExpired();
            }
            base.WriteState(state);
        }

        /// <summary>
        /// Builds one line per global alert on the hovered contract, for example "Alert: &gt;= "
        /// plus the price from PriceToString plus the alert text. A positive Sign gives "&gt;=",
        /// any other gives "&lt;=", and every line after the first starts with a newline. With no
        /// hovered contract or no alerts, the tooltip is cleared.
        /// </summary>
        private void ReloadToolTip()
        {
            if (_hoverContract == null)
            {
                toolTip.SetToolTip(ListView, "");
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (PriceAlert alert in GlobalPriceAlerts)
            {
                if (alert.Contract == _hoverContract)
                {
                    sb.AppendFormat("{0}Alert: {1} {2} {3}",
                        sb.Length == 0 ? "" : "\n",
                        alert.Sign > 0 ? ">=" : "<=",
                        _hoverContract.PriceToString(alert.Price), alert.Text);
                }
            }
            toolTip.SetToolTip(ListView, sb.ToString());
        }

        /// <summary>
        /// Yields the global alerts whose contract is the selected one; yields nothing when no
        /// contract is selected.
        /// </summary>
        private IEnumerable<PriceAlert> GetAlerts()
        {
            if (SelectedContract != null)
            {
                foreach (PriceAlert alert in GlobalPriceAlerts)
                {
                    if (alert.Contract == SelectedContract)
                        yield return alert;
                }
            }
        }

        /// <summary>
        /// Same test as GetAlerts, but stops at the first match. actionList_Update uses it to
        /// enable alert removal.
        /// </summary>
        private bool hasAlerts
        {
            get
            {
                if (SelectedContract != null)
                {
                    foreach (PriceAlert alert in GlobalPriceAlerts)
                    {
                        if (alert.Contract == SelectedContract)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Wraps the contract in a new item and tells the list that this contract's row changed.
        /// </summary>
        public void OnSnapshot(Contract Contract)
        {
            this.ListView.List.Changed(new ContractOrHeader(Contract));
        }

        /// <summary>
        /// Recomputes the action states from the connection, the selection and the list contents.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            bool Connected = TORLAFENClient.Global.CompleteConnected;
            bool Selected = ListView.SelectedIndices.Count > 0;
            var contract = SelectedContract;
            bool ContractSelected = contract != null;
            actInsertHeaderRow.Enabled = actInsertBlankLine.Enabled = 
                actAddMarket.Enabled = Connected;
            actRemoveMarket.Enabled = Selected;
            // The roll actions need a selected contract whose asset class includes Future, so a
            // selected header or blank row disables them.
            bool isFutureContract = Selected && ((AssetClassConditions.GetAssetClass(contract) & AssetClass.Future) != 0);
            actRollForward.Enabled = ContractSelected && isFutureContract;
            actRollBackward.Enabled = ContractSelected && isFutureContract;
            actRemoveMarkets.Enabled = this.ListView.List.Count > 0;
            // The checks assume SelectedIndices is in ascending order. Move down needs the last
            // selected row above the final row, and move up needs the first selected row below row
            // 0.
            actMoveDown.Enabled = Selected && ListView.SelectedIndices[ListView.SelectedIndices.Count - 1] < this.ListView.List.Count - 1;
            actMoveUp.Enabled = Selected && ListView.SelectedIndices[0] > 0;
            actAddAlert.Enabled = ContractSelected;
            actRemoveAlert.Enabled = Connected && hasAlerts;
            actViewAlerts.Enabled = Connected && !GlobalPriceAlerts.Empty;
            bool enableCustPrice = Connected && ContractSelected;
            actCustomPriceFormat.Enabled = enableCustPrice;
            actSymbolsAsColumns.Checked = SymbolsAsColumns;

            // Clipboard calls can throw when another process holds the clipboard. The failure is
            // ignored, and actPaste keeps its previous Enabled state.
            try
            {
                actPaste.Enabled = Connected && Clipboard.ContainsText();
            }
            catch { }
        }

        /// <summary>
        /// Adds each contract chosen in the lookup dialog that is not null and not already listed,
        /// without selecting it. Each insert also saves StoredContracts.
        /// </summary>
        private void actAddMarket_Click(object sender, EventArgs e)
        {
            List<Contract> rColls = ApplyContractNumberConstraint(new List<Contract>(SymbolLookupForm.LookupSymbols()));
            foreach(var pair  in rColls)
            {
                if (pair != null && !ListView.Exists(pair))
                {
                    InsertContract(pair, false);
                }
            }
        }

        /// <summary>
        /// When more than MaxAddedContracts are given, a warning is shown and a segment starting at
        /// Count minus the limit, floored at 0, with at most the limit in items is kept. For
        /// example, 130 contracts keeps items 30 to 129; 40 keeps all 40.
        /// </summary>
        protected List<Contract> ApplyContractNumberConstraint(List<Contract> contracts)
        {
            if (contracts.Count > MaxAddedContracts)
            {
                MessageDialog.AlertLocalized(FindForm(), "Too many contracts selected, only {0} contracts will be added", MaxAddedContracts);
            }
            return new List<Contract>(new TORLAFEN.Tools.ListSegment<Contract>(contracts, Math.Max(0, contracts.Count - MaxAddedContracts), Math.Min(contracts.Count, MaxAddedContracts)));
        }

        private void actRollForward_Click(object sender, EventArgs e)
        {
            ReplaceSelectedMarkets(true);
        }
        private void actRollBackward_Click(object sender, EventArgs e)
        {
            ReplaceSelectedMarkets(false);
        }

        /// <summary>
        /// Starts a roll for every selected row that has a contract. Indices are copied first
        /// because the callbacks may change the selection, and they are processed from last to
        /// first.
        /// </summary>
        private void ReplaceSelectedMarkets(bool isForward)
        {
            int[] indices = new int[ListView.SelectedIndices.Count];
            ListView.SelectedIndices.CopyTo(indices, 0);

            foreach (int index in TORLAFEN.Tools.Reverse(indices))
            {
                if(ListView.List[index] != null)
                { 
                    Contract contract = ListView.List[index].contract;
                
                    if (contract != null)
                    {
                        // A new local for each iteration, so each callback keeps its own row
                        // index.
                        int rollContractIndex = index;
                        Action<RollContractTask> act = crt =>
                        {
                            ReplaceMarket(rollContractIndex, crt);
                        };
                        RollContractTask.Roll(contract, isForward, act);
                    }
                }
            }
            StoreMarkets();
        }

        /// <summary>
        /// Applies a finished roll to the row it was started from. Nothing happens when the index
        /// is out of range, the task or rolled contract is missing, or the row no longer holds the
        /// contract that was rolled.
        /// </summary>
        private void ReplaceMarket(int rollContractIndex, RollContractTask rollTask)
        {
            if (rollContractIndex < 0)
                return;

            QuoteListView quoteLV = ListView;

            QuoteList quoteList = ListView?.List;

            if (quoteList == null || rollTask == null)
                return;

            if (0 >= quoteList.Count)
                return;

            if (quoteList.Count <= rollContractIndex)
                return;

            // quotelv[index] might not be rollContract to avoid race condition
            // where user has rearranged contract index.
            Contract contractAtRollIndex = quoteList[rollContractIndex]?.contract;

            if(contractAtRollIndex == null)
                return;

            if (!contractAtRollIndex.Equals(rollTask.Contract) || rollTask.RolledContract == null)
                return;

            // If the rolled-to contract is already listed, the old row is only removed. Otherwise
            // the old contract is unsubscribed, the new one takes its place and is subscribed, and
            // the row is added to the selection.
            if (quoteLV.Exists(rollTask.RolledContract))
            {
                quoteList.RemoveAt(rollContractIndex);
            }
            else
            {
                TORLAFENClient.Global.Unsubscribe(contractAtRollIndex);

                quoteList.RemoveAt(rollContractIndex);

                quoteList.Insert(rollContractIndex, new ContractOrHeader(rollTask.RolledContract));

                TORLAFENClient.Global.Subscribe(rollTask.RolledContract, false);

                if (!quoteLV.SelectedIndices.Contains(rollContractIndex))
                {
                    quoteLV.SelectedIndices.Add(rollContractIndex);
                }
            }        
        }

        /// <summary>
        /// Removes the selected rows, unless a cell editor is open. &amp;&amp; binds tighter than
        /// ||, so the condition is (CurrentEditor open and visible) or heditor visible.
        /// </summary>
        private void actRemoveMarket_Click(object sender, EventArgs e)
        {
            if (
                (ListView.CurrentEditor != null)
                && (ListView.CurrentEditor.Visible)
                ||
                ListView.heditor.Visible)
            {
                // With Delete as the shortcut, the key press is sent as WM_KEYDOWN with VK_DELETE
                // to the focused editor, or to its focused child control, so Delete edits text
                // instead of removing rows.
                if (actRemoveMarket.Shortcut == Keys.Delete)
                {
                    Control editor = ListView.heditor.Visible ? ListView.heditor : ListView.CurrentEditor;
                    const int WM_KEYDOWN = 0x100;
                    const int VK_DELETE = 0x2E;
                    if (!editor.Focused)
                    {
                        foreach (Control c in editor.Controls)
                        {
                            if (c.Focused)
                            {
                                editor = c;
                                break;
                            }
                        }
                    }
                    TORLAFEN.UI.Tools.SendMessage(new HandleRef(editor, editor.Handle), WM_KEYDOWN, VK_DELETE, 0);
                    return;
                }
            }
            // Removal uses a sorted copy of the indices, walked from highest to lowest, so each
            // remaining index still points at the same row.
            ArrayList indices = new ArrayList(ListView.SelectedIndices);
            int max = -1;
            int count = indices.Count;

            ListView.BeginUpdate();
            try
            {
                indices.Sort();

                for (int i = indices.Count - 1; i >= 0; --i)
                {
                    int index = (int)indices[i];
                    ContractOrHeader coh = this.ListView.List[index];
                    
                    this.ListView.List.RemoveAt(index);

                    Contract Contract = null;
                    if (coh != null && coh.IsContract)
                    {
                        Contract = coh.contract;
                    }
                    if (Contract != null)
                    {
                        if (ShowStatus) TORLAFENClient.Global.Unsubscribe(Contract);
                    }

                    if (index > max)
                    {
                        max = index;
                    }
                }
            }
            finally
            {
                ListView.EndUpdate();
            }
            StoreMarkets();

            // Moves focus to the row that followed the highest removed row, clamped to the last
            // row. For example, removing rows 2 and 5 of 8: max is 5, then 5 − (2 − 1) = 4, and
            // new row 4 is old row 6.
            if (max != -1 && this.ListView.List.Count > 0)
            {
                max -= count - 1;

                ListView.FocusedIndex = this.ListView.List.Count - 1 > max ? max : this.ListView.List.Count - 1;
            }
        }

        /// <summary>
        /// Releases subscriptions while ShowStatus is set, then empties the view.
        /// </summary>
        private void RemoveMarkets()
        {
            if (ShowStatus)
            {
                foreach (ContractOrHeader coh in this.ListView.List)
                {
                    if (coh != null && coh.IsContract) TORLAFENClient.Global.Unsubscribe(coh.contract);
                }
            }
            this.ListView.List.Clear();
        }

        /// <summary>
        /// Runs only after confirmation. StoredContracts is cleared directly because the view is
        /// empty now.
        /// </summary>
        private void actRemoveMarkets_Click(object sender, EventArgs e)
        {
            if (MessageDialog.Confirm(FindForm(), TORLAFEN.UI.Resources.Localize("Are you sure you want to remove all markets?"), TORLAFEN.UI.Resources.Localize("Warning!"), true))
            {
                RemoveMarkets();

                StoredContracts.Clear();
            }
        }

        private void actInsertBlankLine_Click(object sender, EventArgs e)
        {
            InsertBlankLine(true);
        }

        /// <summary>
        /// Applies the chosen custom price format to the selected contracts. The list is refreshed
        /// only when the selector reports a change.
        /// </summary>
        private void actCustomPriceFormat_Click(object sender, EventArgs e)
        {
            if (PriceFormatSelector.SelectCustomPriceFormat(Global.GlobalConfig.QuoteCustomPriceFormat, SelectedContracts))
            {
                ListView.RefreshList();
            }
        }

        /// <summary>
        /// Moves each selected row up by one, in ascending order, then selects the moved rows. For
        /// example, selected rows 2 and 3 move to 1 and 2 and are selected again there.
        /// </summary>
        private void actMoveUp_Click(object sender, EventArgs e)
        {
            int[] indices = new int[ListView.SelectedIndices.Count];
            int i = 0;
            foreach (int index in ListView.SelectedIndices)
            {
                this.ListView.List.MoveUp(index);
                indices[i++] = index - 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (int index in indices)
                ListView.SelectedIndices.Add(index);

            StoreMarkets();
        }

        /// <summary>
        /// Works from the last selected row back to the first, so a selected block moves down as a
        /// unit. For example, rows 2 and 3 become 3 and 4.
        /// </summary>
        private void actMoveDown_Click(object sender, EventArgs e)
        {
            int[] indices = new int[ListView.SelectedIndices.Count];
            for (int i = ListView.SelectedIndices.Count - 1; i >= 0; --i)
            {
                int index = ListView.SelectedIndices[i];
                this.ListView.List.MoveDown(index);
                indices[i] = index + 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (int index in indices)
                ListView.SelectedIndices.Add(index);

            StoreMarkets();
        }

        /// <summary>
        /// Blank and header rows leave the tooltip as it was. Only a change to another contract
        /// rebuilds it.
        /// </summary>
        private void _ListView_MouseMove(object sender, MouseEventArgs e)
        {
            ContractOrHeader coh = ListView.GetObjectAt(e.X, e.Y);
            if (
                (coh == null)
                || coh.IsHeader
                )
            {
                return;
            }

            if (coh.contract == _hoverContract)
            {
                return;
            }
            _hoverContract = coh.contract;
            ReloadToolTip();
        }

        /// <summary>
        /// A double-click raises a snapshot event for the selected contract.
        /// </summary>
        private void _ListView_DoubleClick(object sender, EventArgs e)
        {
            if (SelectedContract != null)
                _raiseSnapshotEvent.Raise(SelectedContract);
        }

        /// <summary>
        /// A single click publishes the selected contract to the Hub again, passing true, in
        /// addition to the selection-changed handler.
        /// </summary>
        private void _ListView_Click(object sender, EventArgs e)
        {
            if (SelectedContract != null) Hub.SelectedContract.Set(SelectedContract, true);
        }

        private void actViewAlerts_Click(object sender, EventArgs e)
        {
            PriceAlertsManagerPanel.ShowAlerts();
            ReloadToolTip();
        }

        /// <summary>
        /// The matching alerts are copied into a list first, so removing them does not change the
        /// collection that GetAlerts is still enumerating.
        /// </summary>
        private void actRemoveAlert_Click(object sender, EventArgs e)
        {
            foreach (PriceAlert alert in new List<PriceAlert>(GetAlerts()))
                GlobalPriceAlerts.Remove(alert);
            ReloadToolTip();
        }

        /// <summary>
        /// Creates an alert for the selected contract. A null result means nothing is added.
        /// </summary>
        private void actAddAlert_Click(object sender, EventArgs e)
        {
            if (SelectedContract == null)
                return;
            PriceAlert alert = PriceAlertEdit.CreateAlert(SelectedContract, 0);
            if (alert != null)
            {
                GlobalPriceAlerts.Add(alert);
                ReloadToolTip();
            }
        }

        /// <summary>
        /// Prompts until the input is usable. An empty result ends without change, and so does the
        /// same name ignoring case. A name used by another panel prompts again, and any other name
        /// is applied.
        /// </summary>
        private void actRename_Click(object sender, EventArgs e)
        {
            do
            {
                var res = InputBox.ExecuteLocalized("Custom name of Quotes panel", "Please enter new name:", HeaderText);
                if (string.IsNullOrEmpty(res)) break;
                if (!string.Equals(res, HeaderText, StringComparison.OrdinalIgnoreCase))
                {
                    if (QuoteListPanels.IsAlreadyExists(res,null, true)) continue;
                    HeaderText = res;
                }
                break;
            } while (true);
        }

        /// <summary>
        /// Renaming from the tab header goes through the same prompt; returning true reports the
        /// rename as handled.
        /// </summary>
        public override bool OnTabHeaderRenaming(string text)
        {
            actRename.Execute();
            return true;
        }

        /// <summary>
        /// Searching starts at CurrentIndex and compares against the start of the contract
        /// symbol or header text, ignoring case. Blank rows are skipped.
        /// </summary>
        protected override int SearchText(int CurrentIndex, string Text)
        {
            // Searches forward only, without wrapping, and returns -1 when no row from
            // CurrentIndex onward matches. Case is ignored by comparing the ToUpper forms.
            for (int i = CurrentIndex; i >= 0 && i < ItemsCount; ++i)
            {
                ContractOrHeader contractOrHeader = this.ListView.List[i];

                if (contractOrHeader != null)
                {
                    string symbol = "";

                    if (contractOrHeader.IsContract)
                    {
                        symbol = contractOrHeader.contract.Symbol;
                    }
                    else
                    {
                        if (contractOrHeader.IsHeader)
                        {
                            symbol = contractOrHeader.header;
                        }
                    }

                    if (
                        (symbol.Length >= Text.Length) &&
                        symbol.ToUpper().StartsWith(Text.ToUpper())
                        )
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        #region IDropDragDdeLinkView Members

        /// <summary>
        /// Registers the list view for drag, drop and DDE links. A contract row gives its symbol as
        /// text and a header gives "". Each item maps to a one-element Contract array, with null
        /// for a blank row. The name list gives the fields that are offered.
        /// </summary>
        void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
        {
            support.Register<ContractOrHeader, Contract, QuoteList>(
                ListView,
                item => item.IsContract
                        ? item.contract.Symbol
                        : ""
                , "tik"
                , item => new Contract[] { item != null ? item.contract : null }
                , new [] 
                {
                    "Base Contract", "Symbol", "Description", "Currency", "Exchange",
                    "Group", 
                    "Type", "Expires", "Start Time", "Stop Time" ,
               });
        }

        #endregion

        /// <summary>
        /// Creates a panel of the source panel's runtime type, which needs a parameterless
        /// constructor, or a plain QuoteListPanel when there is no source. The copy-mode flags
        /// choose whether settings and markets are copied.
        /// </summary>
        public static QuoteListPanel CreatePanel(string headerText, WatchListCopyMode copymode, QuoteListPanel sourcePanel)
        {
            Type panelType = sourcePanel != null ? sourcePanel.GetType() : null;
            var panel = panelType != null ? (QuoteListPanel)Activator.CreateInstance(panelType) : new QuoteListPanel();
            panel.HeaderText = headerText;
            panel.TabHeader = headerText;

            if (sourcePanel != null)
            {
                if ((copymode & WatchListCopyMode.Settings) > 0)
                {
                    panel.CopyConfiguration(sourcePanel);

                    // The settings are cloned so the two panels do not share one configuration
                    // object.
                    panel.DisplaySettings = (QuotesDisplayConfig)sourcePanel.DisplaySettings.Clone();
                }

                if ((copymode & WatchListCopyMode.Markets) > 0)
                {
                    // Only the stored strings are copied; the new panel builds its rows from them
                    // when it is shown.
                    panel.StoredContracts.AddRange(sourcePanel.StoredContracts);
                }
            }

            return panel;
        }

        /// <summary>
        /// HeaderText is set before base handling of the rename.
        /// </summary>
        public override void OnTabHeaderRenamed(string text)
        {
            HeaderText = text;
            base.OnTabHeaderRenamed(text);
        }

        /// <summary>
        /// Requires a full connection. Returns null when not connected or when the dialog is
        /// cancelled; otherwise returns a panel built from the dialog's name, copy mode and source.
        /// </summary>
        public static BasePanel CreateNewView(BasePanel Original)
        {
            if (!TORLAFENClient.Global.CompleteConnected)
            {
                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Please login to TORLAFEN");
                return null;
            }

            string targetName;
            WatchListCopyMode copyType;
            QuoteListPanel sourcePanel;
            if ( AddWatchListDialog.Execute((QuoteListPanel)Original, out targetName, out copyType, out sourcePanel))
            {
                return CreatePanel(targetName, copyType, sourcePanel);
            }

            return null;
        }

        /// <summary>
        /// The new panel gets its own dock container, copies this panel's container configuration,
        /// and is added next to this panel's container.
        /// </summary>
        private void actAddNewWatchList_Click(object sender, EventArgs e)
        {
            BasePanel newPanel = CreateNewView(this);
            if (newPanel != null)
            {
                ViewManager.Manager.CreateContainer(newPanel);

                newPanel.DockContainer.CopyConfiguration(this.DockContainer);

                ViewManager.Manager.AddNewView(newPanel.DockContainer, this.DockContainer);
            }
        }

        /// <summary>
        /// The dialog edits a clone. Apply assigns its config at once, and OK assigns the final
        /// config. Settings applied through Apply stay in effect even if the dialog is then
        /// cancelled.
        /// </summary>
        private void actQuotesDisplaySettings_Click(object sender, EventArgs e)
        {
            QuotesDisplaySettingsDialog settingsDialog = new QuotesDisplaySettingsDialog();
            settingsDialog.config = (QuotesDisplayConfig)DisplaySettings.Clone();
            settingsDialog.OnApplySettings += (obj, eventargs) =>
                                                  {
                                                      DisplaySettings = eventargs.Config;
                                                  };

            if (settingsDialog.ShowDialog() == DialogResult.OK)
            {
                DisplaySettings = settingsDialog.config;
            }
        }

        /// <summary>
        /// Refreshes the list, then uses whichever of the default and header fonts is larger in
        /// Size; a tie picks the header font. SymbolsAsColumns and the view's layout are taken from
        /// the settings.
        /// </summary>
        private void ApplyDisplaySettings()
        {
            ListView.RefreshList();

            if (DisplaySettings.DefaultFont.Size > DisplaySettings.HeaderFont.Size)
                ListView.Font = DisplaySettings.DefaultFont;
            else
                ListView.Font = DisplaySettings.HeaderFont;

            SymbolsAsColumns = DisplaySettings.SymbolsAsColumns;
            UpdateSymbolsFlow();
            ListView.ApplyDisplaySettings();
        }

        /// <summary>
        /// The panel font is the default font in DisplaySettings. Setting it applies the settings
        /// again.
        /// </summary>
        protected override Font PanelFont
        {
            get
            {
                return DisplaySettings.DefaultFont;
            }
            set
            {
                DisplaySettings.DefaultFont = value;
                ApplyDisplaySettings();
            }
        }

        /// <summary>
        /// Inserts a non-empty header before the first selected row, or appends it. If the input is
        /// cancelled or empty, nothing is added, but StoredContracts is still saved.
        /// </summary>
        private void actInsertHeaderRow_Click(object sender, EventArgs e)
        {
            string res = InputBox.ExecuteLocalized("Header Row", "Please enter a Header string", "");
            if (!string.IsNullOrEmpty(res))
            {
                if (ListView.SelectedIndices.Count > 0)
                {
                    this.ListView.List.Insert(ListView.SelectedIndices[0], new ContractOrHeader(res));
                }
                else
                {
                    this.ListView.List.Add(new ContractOrHeader(res));
                }
            }

            StoreMarkets();
        }

        /// <summary>
        /// Drop handling is passed straight to the list view.
        /// </summary>
        public void DoManualDrop(DragEventArgs drgevent)
        {
            ListView.DoManualDrop(drgevent);
        }

        /// <summary>
        /// The list view decides which drop effects are allowed.
        /// </summary>
        public DragDropEffects GetAllowedDropEffects(DragEventArgs drgevent)
        {
            return ListView.GetAllowedDropEffects(drgevent);
        }

        /// <summary>
        /// Takes one symbol from each non-empty clipboard line: either the quoted text, or the text
        /// before the first separator. For example, with a comma list separator, "ABC,100" gives
        /// "ABC" and "'A B' x" gives "A B". When connected, each symbol is resolved and inserted;
        /// offline, it is added to StoredContracts for later filling.
        /// </summary>
        private void actPaste_Click(object sender, EventArgs e)
        {
            // Parameters in the clipboard as a string, or null
            string clipboardString = null;
            try
            {
                // Get the string from the clipboard
                if (Clipboard.ContainsText())
                {
                    clipboardString = Clipboard.GetText();
                }
            }
            catch
            {
                
            }

            // Separator characters: the culture's list separator and tab
            List<char> chars = new List<char>(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray());

            // The culture's list separator may contain several characters, and each one counts as
            // a separator, along with tab.
            chars.Add('\t');

            char[] space = chars.ToArray();

            // If the string isn't null, or isn't empty, parse it line by line
            if (!String.IsNullOrEmpty(clipboardString))
            {
                // Removing '\r' lets CRLF text split on '\n' alone.
                foreach (string thisLine in clipboardString.Replace("\r", "").Split(new char[] {'\n', }))
                {
                    string trimmedLine = thisLine.Trim();
                    // Skip empty lines
                    if (trimmedLine.Length == 0)
                    {
                        continue;
                    }
                    string contract;
                    // If the first input (that isn't whitespace) is a quote sign
                    if ((trimmedLine[0] == '\"') || (trimmedLine[0] == '\''))
                    {
                        // Look for a matching endquote (begins at 1-> beyond starting quote)
                        int endQuote = trimmedLine.IndexOf(trimmedLine[0], 1);
                        // If no endquote exists, cease parsing
                        if (endQuote == -1)
                        {
                            continue;
                        }
                        // Go from *after* the starting quote to *before* the end quote -> this is our contract
                        contract = trimmedLine.Substring(1, endQuote - 1);
                    }
                    // Otherwise, take the contract from the start of the string up to the first separator
                    else
                    {
                        // Index of the first separator character
                        int end = trimmedLine.IndexOfAny(space);

                        // If no separator characters were found, accept contract as entire trimmed string
                        if ( end == -1)
                        {
                            contract = trimmedLine;
                        }
                        // Otherwise, set contract to continue up until the separator- this is our contract
                        else
                        {
                            contract = trimmedLine.Substring(0, end);
                        }
                    }

                    if (!string.IsNullOrEmpty(contract))
                    {
                        if (TORLAFENClient.Global.CompleteConnected)
                        {
                            // The panel may be closed before resolution finishes, so the callback
                            // checks IsDisposed. InsertContract skips contracts that are already
                            // listed.
                            Hub.ResolveContract(contract,null, delegate(Contract resolvedContract)
                            {
                                if (resolvedContract != null && !this.IsDisposed)
                                {
                                    InsertContract(resolvedContract, false);
                                }
                            });
                        }
                        else
                        {
                            // Offline, the symbol is skipped when an entry equals it or starts
                            // with it followed by the separator. The bare symbol is parsed later
                            // by GetBaseAndSymbol.
                            if (StoredContracts.Find(delegate(string x) { return (x == contract) || x.StartsWith(contract+BaseSymbolSeparator); }) == null)
                            {
                                StoredContracts.Add(contract);
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Lazily yields the contracts of the selected rows and skips rows without a contract.
        /// </summary>
        public IEnumerable<Contract> SelectedContracts
        {
            get
            {
                foreach (ContractOrHeader obj in ListView.SelectedObjects)
                {
                    if (obj.contract != null)
                        yield return obj.contract;
                }
            }
        }
        /// <summary>
        /// Null when nothing is selected or the selected row has no contract.
        /// </summary>
        public Contract SelectedContract
        {
            get
            {
                if (ListView.SelectedObject == null)
                    return null;

                return ListView.SelectedObject.contract;
            }
        }

        /// <summary>
        /// Clears LastActivePanel when it still points at this panel, so the static reference does
        /// not keep a disposed panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (QuoteListPanels.LastActivePanel == this)
                {
                    QuoteListPanels.LastActivePanel = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the actions and groups, wires their click handlers and the list view's mouse
        /// events, and adds the six groups to actionList. groupOperations and groupOrderPopulating
        /// are left empty here and filled by AddSymbolContextActions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuoteListPanel));
            this.contractCombo = new ContractLookup();
            this.groupList = new ActionGroup();
            this.actInsertHeaderRow = new Action();
            this.actAddMarket = new Action();
            this.actRemoveMarket = new Action();
            this.actRemoveMarkets = new Action();
            this.actInsertBlankLine = new Action();
            this.actRollForward = new Action();
            this.actRollBackward = new Action();
            this.actPaste = new Action();
            this.actSymbolsAsColumns = new Action();
            this.groupMovements = new ActionGroup();
            this.actMoveUp = new Action();
            this.actMoveDown = new Action();
            this.groupSetup2 = new ActionGroup();
            this.actCustomPriceFormat = new Action();
            this.actRename = new Action();
            this.actAddNewWatchList = new Action();
            this.actQuotesDisplaySettings = new Action();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupAlerts = new ActionGroup();
            this.actAddAlert = new Action();
            this.actRemoveAlert = new Action();
            this.actViewAlerts = new Action();
            this.groupOperations = new ActionGroup();
            this.actHistoricalQuotes1 = new Action();
            this.symbolContext = new SymbolContext(this.components);
            this.groupOrderPopulating = new ActionGroup();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // groupGeneral
            // 
            this.groupGeneral.ImageIndex = 6;
            // 
            // ListView
            // 
            resources.ApplyResources(this.ListView, "ListView");
            this.ListView.Click += new System.EventHandler(this._ListView_Click);
            this.ListView.DoubleClick += new System.EventHandler(this._ListView_DoubleClick);
            this.ListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this._ListView_MouseMove);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupList);
            this.actionList.ActionGroups.Add(this.groupMovements);
            this.actionList.ActionGroups.Add(this.groupSetup2);
            this.actionList.ActionGroups.Add(this.groupAlerts);
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.ActionGroups.Add(this.groupOrderPopulating);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Add.png");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "Remove.png");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "");
            this.imageList.Images.SetKeyName(12, "");
            this.imageList.Images.SetKeyName(13, "");
            this.imageList.Images.SetKeyName(14, "");
            this.imageList.Images.SetKeyName(15, "");
            this.imageList.Images.SetKeyName(16, "");
            this.imageList.Images.SetKeyName(17, "");
            this.imageList.Images.SetKeyName(18, "SymbolsAsColumns.png");
            // 
            // contractCombo
            // 
            this.contractCombo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contractCombo, "contractCombo");
            this.contractCombo.Name = "contractCombo";
            // 
            // groupList
            // 
            this.groupList.Actions.AddRange(new Action[] {
            this.actInsertHeaderRow,
            this.actAddMarket,
            this.actRemoveMarket,
            this.actRemoveMarkets,
            this.actInsertBlankLine,
            this.actRollForward,
            this.actRollBackward,
            this.actPaste});
            this.groupList.Name = "groupList";
            resources.ApplyResources(this.groupList, "groupList");
            // 
            // actInsertHeaderRow
            // 
            this.actInsertHeaderRow.Image = global::TORLAFEN.API.UI.Properties.Resources.InsertHeaderRow;
            this.actInsertHeaderRow.IntroductionDate = new System.DateTime(2009, 4, 17, 13, 4, 31, 711);
            this.actInsertHeaderRow.Name = "actInsertHeaderRow";
            resources.ApplyResources(this.actInsertHeaderRow, "actInsertHeaderRow");
            this.actInsertHeaderRow.Click += new System.EventHandler(this.actInsertHeaderRow_Click);
            // 
            // actAddMarket
            // 
            this.actAddMarket.Image = global::TORLAFEN.API.UI.Properties.Resources.Add;
            this.actAddMarket.IsLocal = true;
            this.actAddMarket.Name = "actAddMarket";
            this.actAddMarket.Shortcut = System.Windows.Forms.Keys.Insert;
            resources.ApplyResources(this.actAddMarket, "actAddMarket");
            this.actAddMarket.Click += new System.EventHandler(this.actAddMarket_Click);
            // 
            // actRemoveMarket
            // 
            this.actRemoveMarket.Image = global::TORLAFEN.API.UI.Properties.Resources.Remove;
            this.actRemoveMarket.IsLocal = true;
            this.actRemoveMarket.Name = "actRemoveMarket";
            this.actRemoveMarket.Shortcut = System.Windows.Forms.Keys.Delete;
            resources.ApplyResources(this.actRemoveMarket, "actRemoveMarket");
            this.actRemoveMarket.Click += new System.EventHandler(this.actRemoveMarket_Click);
            // 
            // actRemoveMarkets
            // 
            this.actRemoveMarkets.ImageIndex = 3;
            this.actRemoveMarkets.Name = "actRemoveMarkets";
            resources.ApplyResources(this.actRemoveMarkets, "actRemoveMarkets");
            this.actRemoveMarkets.Click += new System.EventHandler(this.actRemoveMarkets_Click);
            // 
            // actInsertBlankLine
            // 
            this.actInsertBlankLine.ImageIndex = 4;
            this.actInsertBlankLine.Name = "actInsertBlankLine";
            resources.ApplyResources(this.actInsertBlankLine, "actInsertBlankLine");
            this.actInsertBlankLine.Click += new System.EventHandler(this.actInsertBlankLine_Click);
            // 
            // actRollForward
            // 
            this.actRollForward.Image = global::TORLAFEN.API.UI.Properties.Resources.RollForward;
            this.actRollForward.Name = "actRollForward";
            resources.ApplyResources(this.actRollForward, "actRollForward");
            this.actRollForward.Click += new System.EventHandler(this.actRollForward_Click);
            // 
            // actRollBackward
            // 
            this.actRollBackward.Image = global::TORLAFEN.API.UI.Properties.Resources.RollBackward;
            this.actRollBackward.Name = "actRollBackward";
            resources.ApplyResources(this.actRollBackward, "actRollBackward");
            this.actRollBackward.Click += new System.EventHandler(this.actRollBackward_Click);
            // 
            // actPaste
            // 
            this.actPaste.Image = global::TORLAFEN.API.UI.Properties.Resources.Paste;
            this.actPaste.IntroductionDate = new System.DateTime(2009, 10, 15, 10, 19, 50, 12);
            this.actPaste.Name = "actPaste";
            resources.ApplyResources(this.actPaste, "actPaste");
            this.actPaste.Click += new System.EventHandler(this.actPaste_Click);
            // 
            // actSymbolsAsColumns
            // 
            this.actSymbolsAsColumns.ImageIndex = 18;
            this.actSymbolsAsColumns.IntroductionDate = new System.DateTime(2008, 9, 19, 16, 29, 29, 107);
            this.actSymbolsAsColumns.Name = "actSymbolsAsColumns";
            resources.ApplyResources(this.actSymbolsAsColumns, "actSymbolsAsColumns");
            this.actSymbolsAsColumns.Click += new System.EventHandler(this.actSymbolsAsColumns_Click);
            // 
            // groupMovements
            // 
            this.groupMovements.Actions.AddRange(new Action[] {
            this.actMoveUp,
            this.actMoveDown});
            this.groupMovements.Name = "groupMovements";
            resources.ApplyResources(this.groupMovements, "groupMovements");
            // 
            // actMoveUp
            // 
            this.actMoveUp.ImageIndex = 16;
            this.actMoveUp.Name = "actMoveUp";
            resources.ApplyResources(this.actMoveUp, "actMoveUp");
            this.actMoveUp.Click += new System.EventHandler(this.actMoveUp_Click);
            // 
            // actMoveDown
            // 
            this.actMoveDown.ImageIndex = 17;
            this.actMoveDown.Name = "actMoveDown";
            resources.ApplyResources(this.actMoveDown, "actMoveDown");
            this.actMoveDown.Click += new System.EventHandler(this.actMoveDown_Click);
            // 
            // groupSetup2
            // 
            this.groupSetup2.Actions.AddRange(new Action[] {
            this.actSymbolsAsColumns,
            this.actCustomPriceFormat,
            this.actRename,
            this.actAddNewWatchList,
            this.actQuotesDisplaySettings});
            this.groupSetup2.Name = "groupSetup2";
            resources.ApplyResources(this.groupSetup2, "groupSetup2");
            // 
            // actCustomPriceFormat
            // 
            this.actCustomPriceFormat.ImageIndex = 6;
            this.actCustomPriceFormat.Name = "actCustomPriceFormat";
            resources.ApplyResources(this.actCustomPriceFormat, "actCustomPriceFormat");
            this.actCustomPriceFormat.Click += new System.EventHandler(this.actCustomPriceFormat_Click);
            // 
            // actRename
            // 
            this.actRename.ImageIndex = 7;
            this.actRename.Name = "actRename";
            resources.ApplyResources(this.actRename, "actRename");
            this.actRename.Click += new System.EventHandler(this.actRename_Click);
            // 
            // actAddNewWatchList
            // 
            this.actAddNewWatchList.Image = global::TORLAFEN.API.UI.Properties.Resources.AddNewWatchList;
            this.actAddNewWatchList.IntroductionDate = new System.DateTime(2009, 4, 17, 15, 17, 53, 738);
            this.actAddNewWatchList.Name = "actAddNewWatchList";
            resources.ApplyResources(this.actAddNewWatchList, "actAddNewWatchList");
            this.actAddNewWatchList.Click += new System.EventHandler(this.actAddNewWatchList_Click);
            // 
            // actQuotesDisplaySettings
            // 
            this.actQuotesDisplaySettings.Image = global::TORLAFEN.API.UI.Properties.Resources.Config;
            this.actQuotesDisplaySettings.IntroductionDate = new System.DateTime(2009, 5, 1, 11, 50, 13, 805);
            this.actQuotesDisplaySettings.Name = "actQuotesDisplaySettings";
            resources.ApplyResources(this.actQuotesDisplaySettings, "actQuotesDisplaySettings");
            this.actQuotesDisplaySettings.Click += new System.EventHandler(this.actQuotesDisplaySettings_Click);
            // 
            // groupAlerts
            // 
            this.groupAlerts.Actions.AddRange(new Action[] {
            this.actAddAlert,
            this.actRemoveAlert,
            this.actViewAlerts});
            this.groupAlerts.ImageIndex = 8;
            this.groupAlerts.Name = "groupAlerts";
            resources.ApplyResources(this.groupAlerts, "groupAlerts");
            // 
            // actAddAlert
            // 
            this.actAddAlert.ImageIndex = 9;
            this.actAddAlert.Name = "actAddAlert";
            resources.ApplyResources(this.actAddAlert, "actAddAlert");
            this.actAddAlert.Click += new System.EventHandler(this.actAddAlert_Click);
            // 
            // actRemoveAlert
            // 
            this.actRemoveAlert.ImageIndex = 11;
            this.actRemoveAlert.Name = "actRemoveAlert";
            resources.ApplyResources(this.actRemoveAlert, "actRemoveAlert");
            this.actRemoveAlert.Click += new System.EventHandler(this.actRemoveAlert_Click);
            // 
            // actViewAlerts
            // 
            this.actViewAlerts.ImageIndex = 10;
            this.actViewAlerts.Name = "actViewAlerts";
            resources.ApplyResources(this.actViewAlerts, "actViewAlerts");
            this.actViewAlerts.Click += new System.EventHandler(this.actViewAlerts_Click);
            // 
            // groupOperations
            // 
            this.groupOperations.Name = "groupOperations";
            resources.ApplyResources(this.groupOperations, "groupOperations");
            // 
            // actHistoricalQuotes1
            // 
            this.actHistoricalQuotes1.IntroductionDate = new System.DateTime(2009, 6, 9, 18, 24, 49, 890);
            this.actHistoricalQuotes1.Name = "actHistoricalQuotes1";
            // 
            // groupOrderPopulating
            // 
            this.groupOrderPopulating.Name = "groupOrderPopulating";
            resources.ApplyResources(this.groupOrderPopulating, "groupOrderPopulating");
            // 
            // QuoteListPanel
            // 
            this.AllowDrop = true;
            this.AllowTabHeaderRename = true;
            resources.ApplyResources(this, "$this");
            this.Name = "QuoteListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
