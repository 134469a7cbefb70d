/*
 * An account-summary block for Balance data, shown through a futures list view. The constructor
 * builds the designer controls and seeds the header column states from FuturesHeaders. It also
 * seeds the list view's own column states from the Futures defaults and resets the view at once,
 * so rows exist before the first refresh. The base class reaches the controls through HeaderView
 * and SummaryListView. Mouse and menu handling is forwarded to the list view.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI.Properties;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Views;
using TORLAFEN.API.UI;
using System.Xml.Serialization;

using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;


#endregion

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryFutures : AccountSummaryOfBalance
    {
        /// <summary>
        /// Declared with the base view type but built as AccountSummaryView; it is protected, so
        /// subclasses can reach it.
        /// </summary>
        protected readonly AccountSummaryBaseView _headerView = new AccountSummaryView();

        public AccountSummaryFutures()
        {
            InitializeComponent();
            ColumnStatesT<Balance, ColumnState> headerStates = new ColumnStatesT<Balance, ColumnState>(_headerView);
            HeaderColumnStates = headerStates;

            SetDefaultColumnStates(headerStates, AccountSummaryViewDefaults.FuturesHeaders);
            // Unlike the header states, these are the list view's own column states, so they are
            // seeded directly on lvTotalBalance.
            SetDefaultColumnStates(lvTotalBalance.ColumnStates, AccountSummaryViewDefaults.Futures);
            lvTotalBalance.ResetView();
            UpdateHeight();
        }

        #region Update

        public override void RefreshListView()
        {
            // Each refresh rebuilds the list rows before the base class refresh runs.
            lvTotalBalance.ResetView();
            base.RefreshListView();
        }

        #endregion

        #region Abstract Implementations

        protected override ExtView<Balance> HeaderView
        {
            get { return _headerView; }
        }

        public override AccountSummaryListView<Balance, BaseExtList<Balance>, AccountSummaryFuturesView> SummaryListView
        {
            get { return lvTotalBalance; }
        }

        #endregion

        #region Service Stuff

        private void lvTotalBalance_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the list view as the last clicked control before the event is re-raised as
            // the block's own MouseDown.
            _lastClickedControl = lvTotalBalance;
            OnMouseDown(e);
        }


        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            // The same menu goes to the block and to its list view, so right-clicking rows opens
            // it too.
            set { base.ContextMenuStrip = lvTotalBalance.ContextMenuStrip = value; }
        }

        #endregion

        #region Initialize Component

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummaryFutures));
            this.lvTotalBalance = new TORLAFEN.API.UI.Panels.AccountSummary.AccountSummaryFuturesListView();
            pnBack.SuspendLayout();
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
            this.lvTotalBalance.CustomColor = TORLAFEN.UI.View.CustomColor.HFT;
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
            pnBack.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private AccountSummaryFuturesListView lvTotalBalance;

        #endregion
    }

    /// <summary>
    /// Fixes the generic base to Balance items and the AccountSummaryFuturesView view.
    /// </summary>
    public class AccountSummaryOfBalance : AccountSummaryOf<Balance, AccountSummaryFuturesView>
    {
    }
}
