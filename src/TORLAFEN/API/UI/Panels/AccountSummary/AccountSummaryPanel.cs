/*
 * Stacks one AccountSummary control for each account or block of the selected account inside a
 * flow panel, and keeps the stack consistent. Showing the panel subscribes to balance and
 * selected-account events, rebuilds the stack through SelectedAccountChanged, then resizes; hiding
 * unsubscribes. Balance events are throttled by a 500 ms timer. Column and header widths are
 * copied across all summaries. OnResize stretches each child to the panel width but never below
 * the widest total column width. Context-menu actions act on whichever summary the menu was opened
 * over.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;

using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;

#endregion

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    [BusinessPanel("Account Summary", MultipleMode = MultipleMode.Single, SuperCategory = "Account PL Summary",  ReleaseAutoShow = true)]
    public class AccountSummaryPanel : BasePanel
    {

        #region Private fields

        /// <summary>
        /// The summary the context menu was last opened over. It is set in contextMenuStrip_Opening
        /// and used by the action handlers, which actionList_Update enables only while it is
        /// non-null.
        /// </summary>
        private AccountSummary _selectedAccountSummary;

        /// <summary>
        /// Set when a balance event arrives while updateTimer is running; the next tick then
        /// performs a single deferred UpdateBalance.
        /// </summary>
        private bool _pendingUpdates;

        #endregion

        #region Public properties

        /// <summary>
        /// The XmlArrayItem entries name each concrete AccountSummary subtype the list may hold, so
        /// the serializer can write and read them.
        /// </summary>
        [XmlSerializable]//not using ConfigurationValue because it is not XmlSerializable
        [XmlArrayItem(typeof(AccountSummaryEquities))]
        [XmlArrayItem(typeof(AccountSummaryFutures))]
        [XmlArrayItem(typeof(AccountSummaryForex))]
        public List<AccountSummary> AccountSummaries = new List<AccountSummary>();

        /// <summary>
        /// The asset classes of the summaries in their last displayed order. OrderAccountSumarries
        /// sorts accounts by it, and its first entry decides which new summary starts expanded.
        /// </summary>
        [XmlSerializable]//not using ConfigurationValue because it is not XmlSerializable
        public List<AssetClass> DefaultOrder = new List<AssetClass>();

        #endregion

        #region Constructors

        public AccountSummaryPanel()
        {
            InitializeComponent();

            // Export is offered as two cases: a CSV file or the clipboard.
            actExport.Cases = new TORLAFEN.UI.Actions.Action[] { actExportToCSV, actExportToClipboard };
        }

        #endregion

        #region Initialization

        protected internal override void OnShow()
        {
            base.OnShow();

            // required to update account value
            TORLAFENClient.Global.OnBalanceChanged += GlobalOnBalanceChanged;
            // not sure if it is right to ignore currency changes
            TORLAFENClient.Global.OnAccountSummaryChanged += GlobalOnBalanceChanged;
            // Each subscription made here is removed again in OnHide.
            Hub.Instance.SelectedAccount.OnPropertyChanged += SelectedAccountChanged;

            // Saved summaries are added and wired first, so SelectedAccountChanged can find and
            // reuse them instead of creating new ones.
            flowPanel.SuspendLayout();
            flowPanel.Controls.Clear();
            AccountSummaries.ForEach(delegate (AccountSummary accs) {
                flowPanel.Controls.Add(accs);
                PrepareControl(accs);
            });
            flowPanel.ResumeLayout();

            // Passing true forces the saved DefaultOrder to be applied when the panel is shown.
            SelectedAccountChanged(Hub.Instance.SelectedAccount.Value, true);

            AccountSummaries.ForEach(delegate (AccountSummary accs) {
                accs.RefreshListView();
            });

            OnResize(EventArgs.Empty);
        }

        protected internal override void OnHide()
        {
            base.OnHide();

            TORLAFENClient.Global.OnBalanceChanged -= GlobalOnBalanceChanged;
            TORLAFENClient.Global.OnAccountSummaryChanged -= GlobalOnBalanceChanged;
            Hub.Instance.SelectedAccount.OnPropertyChanged -= SelectedAccountChanged;
        }

        #endregion

        #region Public Methods

        public override ContextMenuStrip ContextMenu
        {
            get
            {
                return contextMenuStrip;
            }
        }

        #endregion

        #region Update

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // Every tick stops the timer, and only the next balance event that finds it idle
            // starts it again.
            updateTimer.Stop();
            if (_pendingUpdates)
            {
                UpdateBalance();
                _pendingUpdates = false;
            }
        }

        /// <summary>
        /// Throttling example: events at 0, 100 and 300 ms give one update at 0 and one at the 500
        /// ms tick. An event after that tick updates at once again. The account and currency
        /// arguments are ignored.
        /// </summary>
        private void GlobalOnBalanceChanged(Account account, Currency currency)
        {
            if (!updateTimer.Enabled)
            {
                UpdateBalance();
                updateTimer.Start();
            }
            else _pendingUpdates = true;
        }

        private void UpdateBalance()
        {
            foreach (AccountSummary acct in AccountSummaries)
            {
                // Summaries that have no account yet are skipped.
                if (acct.Account != null)
                {
                    acct.UpdateAccount();
                }
            }
        }

        private IMultiAssetAccountOrBlock _firstAccountSelection;

        private void SelectedAccountChanged(IMultiAssetAccountOrBlock value){
            // This is true only when there was a previous selection and the new one's string
            // differs from it. Its negation is passed on, so the default order applies on the
            // first selection or when the string is unchanged.
            var isDefaultOrder = _firstAccountSelection != null && value != null && _firstAccountSelection.ToString() != value.ToString();//to understand if selection is "Show ALL"
            _firstAccountSelection = value;
            SelectedAccountChanged(value, !isDefaultOrder);
        }

        private void SelectedAccountChanged(IMultiAssetAccountOrBlock value, bool isDefaultOrder)
        {
            // A null selection leaves the current summaries untouched.
            if (value == null) return;
            var summariesToSave = new List<AccountSummary>(); //Save Summaries in this List and Remove them from the _accounts contain untill the end of the loop
            // A copy, so that reordering leaves the selection's own collection alone.
            var accounts = new List<IAccountOrBlock>(value.AccountOrBlocks);
            if (isDefaultOrder)
                OrderAccountSumarries(accounts);
            foreach (var account in accounts)
            {
                AccountSummary accs =
                    AccountSummaries.Find(delegate (AccountSummary alreadyAdded) {
                        return alreadyAdded.IsSuitableAccountFuzzyAsset(account);
                    });
                // Removing a matched summary from AccountSummaries stops a later account from
                // claiming the same one. Summaries that are never matched stay in the list and are
                // dropped when it is cleared below.
                if (accs == null){
                    accs = AccountSummary.Create(account);
                    // A new summary starts expanded only under the default order and when its
                    // asset class equals the first DefaultOrder entry. DefaultOrder is read here
                    // before it is rebuilt below.
                    var expand = isDefaultOrder && DefaultOrder.Count > 0 && DefaultOrder[0] == AssetClassConditions.GetAssetClass(account);
                    accs.Collapsed = !expand;
                    PrepareControl(accs);
                } else AccountSummaries.Remove(accs);
                accs.Account = account;//account need for get unique instance
                summariesToSave.Add(accs);
            };
            DefaultOrder.Clear();
            // DefaultOrder now records the asset classes in the order just built.
            summariesToSave.ForEach(acc => DefaultOrder.Add(AssetClassConditions.GetAssetClass(acc.Account)));
            //Clear all AccountSummary before Adding
            AccountSummaries.Clear();
            AccountSummaries.AddRange(summariesToSave);
            flowPanel.SuspendLayout();
            flowPanel.Controls.Clear();
            // The flow panel is refilled so that its child order matches the list.
            AccountSummaries.ForEach(delegate (AccountSummary accs) {
                flowPanel.Controls.Add(accs);
            });
            flowPanel.ResumeLayout();

            // Newly created summaries may have different header sizes, so the headers are
            // realigned.
            SyncHeaders();
        }

        /// <summary>
        /// Place the summaries by using DefaultAccountOrder, but new summaries will be on the end
        /// </summary>
        /// <param name="accounts"></param>
        private void OrderAccountSumarries(List<IAccountOrBlock> accounts){
            // Example with DefaultOrder [B, A] and accounts [A, C, B]: B and then A are pulled out
            // and reinserted at the front, giving [B, A, C]. Only the first account of each asset
            // class is moved.
            var excludeList = new List<IAccountOrBlock>();
            foreach (var ac in DefaultOrder)
            {
                var account = accounts.Find(a => AssetClassConditions.GetAssetClass(a) == ac);
                if (account != null)
                {
                    excludeList.Add(account);
                    accounts.Remove(account);
                }
            }
            accounts.InsertRange(0, excludeList);
        }

        private void PrepareControl(AccountSummary control)
        {
            // Wires column-width events for column sync, header size for header alignment, and
            // collapse for relayout. The shared context menu is assigned as well.
            control.ListView.ColumnWidthChanged += ListView_ColumnWidthChanged;
            control.ListView.ColumnWidthChanging += ListView_ColumnWidthChanging;
            control.HeaderSizeChanged += control_HeaderSizeChanged;
            control.CollapsedChanged += () => OnResize(EventArgs.Empty);
            control.ContextMenuStrip = contextMenuStrip;
        }

        private void control_HeaderSizeChanged(object sender, TORLAFEN.UI.EventArgs<Control> e)
        {
            SyncHeaders();
        }

        private void SyncHeaders()
        {
            // The first pass finds the widest control at each header index across all summaries.
            // When a summary has more header controls than any before it, the list is extended
            // with a zero.
            List<int> widths = new List<int>();
            foreach (AccountSummary accs in AccountSummaries)
            {
                for (int i = 0; i < accs.HeaderPanel.Controls.Count; i++)
                {
                    Control ctl = accs.HeaderPanel.Controls[i];
                    if (widths.Count == i) widths.Add(0);
                    widths[i] = Math.Max(widths[i], ctl.Size.Width);
                }
            }
            foreach (AccountSummary accs in AccountSummaries)
            {
                for (int i = 0; i < accs.HeaderPanel.Controls.Count; i++)
                {
                    Control ctl = accs.HeaderPanel.Controls[i];
                    int padding = widths[i] - ctl.Size.Width;
                    // The second pass pads each control's right margin from a base of 3, so every
                    // index takes the same width. Example: widths 80 and 100 at index 0 give
                    // margins 23 and 3.
                    ctl.Margin = new Padding(ctl.Margin.Left, ctl.Margin.Top, 3 + padding, ctl.Margin.Bottom);
                }
            }
        }

        /// <summary>
        /// Guards SyncColumns, because setting another list's column Width raises these width
        /// events again and would recurse.
        /// </summary>
        private bool _isSynchronizingColumns;
        private void ListView_ColumnWidthChanging(object sender,
            ColumnWidthChangingEventArgs e)
        {
            SyncColumns((ListView)sender, e.ColumnIndex);
        }

        private void ListView_ColumnWidthChanged(object sender,
            ColumnWidthChangedEventArgs e)
        {
            SyncColumns((ListView)sender, e.ColumnIndex);
        }

        private int _maxWidth = 0;
        private void SyncColumns(ListView listView, int colInd)
        {
            if (_isSynchronizingColumns) return;
            _isSynchronizingColumns = true;
            // Recomputed from scratch as the largest column-width sum of any summary, plus 5.
            _maxWidth = 0;
            foreach (AccountSummary accs in AccountSummaries)
            {
                int width = 0;
                foreach (ColumnHeader header in accs.ListView.Columns) width += header.Width;
                if (width > _maxWidth) _maxWidth = width;
                // Only the sender's width at colInd is copied, and only to lists that have that
                // many columns.
                if (accs.ListView != listView && colInd < accs.ListView.Columns.Count)
                {
                    accs.ListView.Columns[colInd].Width =
                        listView.Columns[colInd].Width;
                }
            }
            _maxWidth += 5;
            _isSynchronizingColumns = false;
            OnResize(EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            if (flowPanel == null)
            {
                base.OnResize(e);
                return;
            }
            // The difference between the outer and client width of the flow panel, such as a
            // vertical scroll bar.
            int vsbWidth = flowPanel.Width - flowPanel.ClientSize.Width;
            int parentWidth;
            // When the panel grows, the base layout runs before the children widen; when it
            // shrinks, the children narrow first.
            if (Size.Width > flowPanel.Size.Width)
            {
                base.OnResize(e);
                parentWidth = Size.Width - vsbWidth;
                UpdateChildrenWidths(parentWidth);
            }
            else
            {
                parentWidth = Size.Width - vsbWidth;
                UpdateChildrenWidths(parentWidth);
                base.OnResize(e);
            }
            // Resizing the children can show or hide the scroll bar and so change the client
            // width; the widths are then computed again.
            int newVsbWidth = flowPanel.Width - flowPanel.ClientSize.Width;
            if (newVsbWidth != vsbWidth)
            {
                parentWidth = Size.Width - newVsbWidth;
                UpdateChildrenWidths(parentWidth);
            }
        }

        private void UpdateChildrenWidths(int parentWidth)
        {
            foreach(Control control in flowPanel.Controls)
            {
                // Example: parentWidth 400, padding 6 and margin 6 give 388, unless _maxWidth is
                // larger.
                control.Width = Math.Max(_maxWidth,
                    parentWidth - flowPanel.Padding.Horizontal - control.Margin.Horizontal);
            }
        }

        private void flowPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            // This path uses the client width directly, with no separate scroll-bar measurement.
            UpdateChildrenWidths(flowPanel.ClientSize.Width);
        }

        #endregion

        #region Service stuff

        private void actExportToClipboard_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.ExportToClipboard();
        }

        private void actExportToCSV_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.ExportToCSV();
        }

        private void actFont_Click(object sender, EventArgs e)
        {
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                _selectedAccountSummary.SetFont(fontDialog.Font);
            }
        }

        private void actRowSetup_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.SetupColumns();
        }

        private void actAllCurrencies_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.AllCurrencies = !_selectedAccountSummary.AllCurrencies;
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Every action needs a selected summary.
            actExportToCSV.Enabled =
            actFont.Enabled =            
            actExportToClipboard.Enabled =
            actExport.Enabled =              
            actAllCurrencies.Enabled =            
            actRowSetup.Enabled =
            actColumnSetup.Enabled = (_selectedAccountSummary != null);

            actAllCurrencies.Checked = _selectedAccountSummary != null && _selectedAccountSummary.AllCurrencies;

            if (_selectedAccountSummary != null)
            {
                // Row setup is enabled for the list body and column setup for the header,
                // depending on which was clicked last. Both actions call SetupColumns.
                actRowSetup.Enabled = !_selectedAccountSummary.IsHeaderLastClicked;
                actColumnSetup.Enabled = _selectedAccountSummary.IsHeaderLastClicked;
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            //Find what account summary we are showing menu
            for (Control parent = contextMenuStrip.SourceControl; 
                parent != null; parent = parent.Parent)
            {
                // Walks up from the clicked control to the enclosing AccountSummary. If none is
                // found, the previous selection is kept.
                if (parent is AccountSummary)
                {
                    _selectedAccountSummary = (AccountSummary)parent;
                    // Passes the exact source control, so the summary knows which of its parts was
                    // clicked.
                    _selectedAccountSummary.SetLastClickedControl(contextMenuStrip.SourceControl);
                    break;
                }
            }
        }

        #endregion

        #region Initialize Component

        private System.ComponentModel.IContainer components;
        private TORLAFEN.UI.BufferedFlowPanel flowPanel;
        private TORLAFEN.UI.Actions.ActionGroup groupGeneral;
        private TORLAFEN.UI.Actions.Action actAllCurrencies;
        private TORLAFEN.UI.Actions.Action actRowSetup;
        private TORLAFEN.UI.Actions.Action actFont;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private TORLAFEN.UI.Actions.Action actExport;
        private TORLAFEN.UI.Actions.Action actExportToCSV;
        private TORLAFEN.UI.Actions.Action actExportToClipboard;
        private TORLAFEN.UI.FontDialogEx fontDialog;
        private System.Windows.Forms.Timer updateTimer;
        private TORLAFEN.UI.Actions.Action actColumnSetup;

        protected override void Dispose(bool disposing)
        {
            // Also disposes the context menu and timer, which were created on components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummaryPanel));
            this.flowPanel = new TORLAFEN.UI.BufferedFlowPanel();
            this.groupGeneral = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAllCurrencies = new TORLAFEN.UI.Actions.Action();
            this.actRowSetup = new TORLAFEN.UI.Actions.Action();
            this.actFont = new TORLAFEN.UI.Actions.Action();
            this.actExport = new TORLAFEN.UI.Actions.Action();
            this.actExportToCSV = new TORLAFEN.UI.Actions.Action();
            this.actExportToClipboard = new TORLAFEN.UI.Actions.Action();
            this.actColumnSetup = new TORLAFEN.UI.Actions.Action();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fontDialog = new TORLAFEN.UI.FontDialogEx();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupGeneral);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // flowPanel
            // 
            resources.ApplyResources(this.flowPanel, "flowPanel");
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.flowPanel_ControlAdded);
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAllCurrencies,
            this.actRowSetup,
            this.actFont,
            this.actExport,
            this.actExportToCSV,
            this.actExportToClipboard,
            this.actColumnSetup});
            this.groupGeneral.Name = "groupGeneral";
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            // 
            // actAllCurrencies
            // 
            this.actAllCurrencies.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 22, 30, 312);
            this.actAllCurrencies.Name = "actAllCurrencies";
            resources.ApplyResources(this.actAllCurrencies, "actAllCurrencies");
            this.actAllCurrencies.Click += new System.EventHandler(this.actAllCurrencies_Click);
            // 
            // actRowSetup
            // 
            this.actRowSetup.Image = global::TORLAFEN.API.UI.Properties.Resources.Configuration_Tools;
            this.actRowSetup.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 22, 31, 171);
            this.actRowSetup.Name = "actRowSetup";
            resources.ApplyResources(this.actRowSetup, "actRowSetup");
            this.actRowSetup.Click += new System.EventHandler(this.actRowSetup_Click);
            // 
            // actFont
            // 
            this.actFont.Image = global::TORLAFEN.API.UI.Properties.Resources.FontDialogHS;
            this.actFont.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 25, 2, 500);
            this.actFont.Name = "actFont";
            resources.ApplyResources(this.actFont, "actFont");
            this.actFont.Click += new System.EventHandler(this.actFont_Click);
            // 
            // actExport
            // 
            this.actExport.HasCases = true;
            this.actExport.Image = global::TORLAFEN.API.UI.Properties.Resources.SaveAs;
            this.actExport.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 53, 6, 343);
            this.actExport.Name = "actExport";
            resources.ApplyResources(this.actExport, "actExport");
            // 
            // actExportToCSV
            // 
            this.actExportToCSV.AutoUsing = false;
            this.actExportToCSV.Image = global::TORLAFEN.API.UI.Properties.Resources.CSV;
            this.actExportToCSV.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 53, 6, 984);
            this.actExportToCSV.Name = "actExportToCSV";
            resources.ApplyResources(this.actExportToCSV, "actExportToCSV");
            this.actExportToCSV.Click += new System.EventHandler(this.actExportToCSV_Click);
            // 
            // actExportToClipboard
            // 
            this.actExportToClipboard.AutoUsing = false;
            this.actExportToClipboard.Image = global::TORLAFEN.API.UI.Properties.Resources.Copy;
            this.actExportToClipboard.IntroductionDate = new System.DateTime(2009, 6, 16, 12, 53, 7, 656);
            this.actExportToClipboard.Name = "actExportToClipboard";
            resources.ApplyResources(this.actExportToClipboard, "actExportToClipboard");
            this.actExportToClipboard.Click += new System.EventHandler(this.actExportToClipboard_Click);
            // 
            // actColumnSetup
            // 
            this.actColumnSetup.Image = global::TORLAFEN.API.UI.Properties.Resources.Configuration_Tools;
            this.actColumnSetup.IntroductionDate = new System.DateTime(2014, 8, 22, 9, 29, 0, 0);
            this.actColumnSetup.Name = "actColumnSetup";
            resources.ApplyResources(this.actColumnSetup, "actColumnSetup");
            this.actColumnSetup.Click += new System.EventHandler(this.actRowSetup_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // AccountSummaryPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowPanel);
            this.MinimumSize = new System.Drawing.Size(50, 30);
            this.Name = "AccountSummaryPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
