/*
 * Shows a balance summary panel as a header view above a virtual list view of Balance rows, both
 * inside pnBack. The constructor builds the controls, ties the header column states to the header
 * view, applies default column layouts to the header and the list, then resets the list and
 * recomputes height. RefreshListView and ContextMenuStrip keep the list in step with the panel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryOfBalanceFX : AccountSummaryOf<Balance, AccountSummaryForexView>
    {
        public AccountSummaryOfBalanceFX()
        {
        }
    }

    public class AccountSummaryForex : AccountSummaryOfBalanceFX
    {
        private AccountSummaryForexListView lvTotalBalance;
        protected readonly AccountSummaryBaseView _headerView = new AccountSummaryBaseView();

        public AccountSummaryForex()
        {
            // Must run first, because lvTotalBalance is created here and the next steps read its
            // ColumnStates.
            InitializeComponent();

            ColumnStatesT<Balance, ColumnState> cs = new ColumnStatesT<Balance, ColumnState>(_headerView);
            HeaderColumnStates = cs;

            SetDefaultColumnStates(cs, AccountSummaryViewDefaults.FuturesHeaders);
            SetDefaultColumnStates(lvTotalBalance.ColumnStates, AccountSummaryViewDefaults.Futures);

            lvTotalBalance.ResetView();
            UpdateHeight();
        }

        public override void RefreshListView()
        {
            lvTotalBalance.ResetView();
            base.RefreshListView();
        }

        protected override ExtView<Balance> HeaderView
        {
            get { return _headerView; }
        }

        public override AccountSummaryListView<Balance, BaseExtList<Balance>, AccountSummaryForexView> SummaryListView
        {
            get { return lvTotalBalance; }
        }

        private void lvTotalBalance_MouseDown(object sender, MouseEventArgs e)
        {
            // Recorded before OnMouseDown so that handler can tell the click came from the list.
            _lastClickedControl = lvTotalBalance;
            OnMouseDown(e);
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get {return base.ContextMenuStrip;}
            // The chained assignment gives the list view the same menu, so a right-click on the
            // rows opens the panel's menu.
            set {base.ContextMenuStrip = SummaryListView.ContextMenuStrip = value; }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AccountSummaryFutures));
            this.lvTotalBalance = new AccountSummaryForexListView();
            this.pnBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnBack
            // 
            this.pnBack.Controls.Add(this.lvTotalBalance);
            resources.ApplyResources(this.pnBack, "pnBack");
            this.pnBack.Controls.SetChildIndex(this.pnHeader, 0);
            this.pnBack.Controls.SetChildIndex(this.lvTotalBalance, 0);
            // 
            // lvTotalBalance
            // 
            resources.ApplyResources(this.lvTotalBalance, "lvTotalBalance");
            this.lvTotalBalance.AutoColumnWidth = false;
            this.lvTotalBalance.BackColor = System.Drawing.SystemColors.Window;
            this.lvTotalBalance.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvTotalBalance.CustomColor = TORLAFEN.UI.View.CustomColor.OnNonFocusedWindows;
            this.lvTotalBalance.FullRowSelect = true;
            this.lvTotalBalance.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvTotalBalance.Name = "lvTotalBalance";
            this.lvTotalBalance.Scrollable = false;
            this.lvTotalBalance.SortReverse = false;
            this.lvTotalBalance.UseCompatibleStateImageBehavior = false;
            this.lvTotalBalance.View = System.Windows.Forms.View.Details;
            this.lvTotalBalance.VirtualListSize = 9;
            this.lvTotalBalance.VirtualMode = true;
            this.lvTotalBalance.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvTotalBalance_MouseDown);
            // 
            // AccountSummaryFutures
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "AccountSummaryFutures";
            this.pnBack.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
