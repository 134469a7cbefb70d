/*
 * A collapsible account-summary block for EquityBalance data. The constructor builds the designer
 * list view and binds the header column states to a private header view, using defaults from
 * AccountSummaryViewDefaults.EquitiesHeaders. It then sizes itself. The base class reaches the
 * list through SummaryListView and the header through HeaderView. Refresh, mouse-down and
 * context-menu calls are passed on to the embedded list view.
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
using TORLAFEN.API.UI;
using System.Xml.Serialization;

using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;

#endregion

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryEquities : AccountSummaryOfEquityBalance
    {

        private readonly AccountSummaryEquitiesHeaderView _headerView = new AccountSummaryEquitiesHeaderView();

        public AccountSummaryEquities()
        {
            // This must run first, because it creates the list view that SummaryListView hands to
            // the base class.
            InitializeComponent();
            ColumnStatesT<EquityBalance, ColumnState> headerStates = new ColumnStatesT<EquityBalance, ColumnState>(_headerView);
            HeaderColumnStates = headerStates;

            SetDefaultColumnStates(headerStates, AccountSummaryViewDefaults.EquitiesHeaders);
            UpdateHeight();
        }

        #region Update

        public override void RefreshListView()
        {
            lvAccountSummaryEquities.ResetView();
            base.RefreshListView();
        }

        #endregion

        #region Abstract Implementations

        protected override ExtView<EquityBalance> HeaderView
        {
            get { return _headerView; }
        }

        public override AccountSummaryListView<EquityBalance, BaseExtList<EquityBalance>, AccountSummaryEquitiesView> SummaryListView
        {
            get { return lvAccountSummaryEquities; }
        }

        #endregion

        #region Service Stuff

        private void lvAccountSummaryEquities_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores the list view in the shared _lastClickedControl field, then re-raises the
            // event as the block's own MouseDown.
            _lastClickedControl = lvAccountSummaryEquities;
            OnMouseDown(e);
        }


        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            // Assigns one menu to both the block and its list view, so the menu also opens over
            // the list rows.
            set { base.ContextMenuStrip = lvAccountSummaryEquities.ContextMenuStrip = value; }
        }

        #endregion

        #region Initialize Component

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummaryEquities));
            this.lvAccountSummaryEquities = new TORLAFEN.API.UI.Panels.AccountSummary.AccountSummaryEquitiesListView();
            pnBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnBack
            // 
            this.pnBack.Controls.Add(this.lvAccountSummaryEquities);
            resources.ApplyResources(this.pnBack, "pnBack");
            this.pnBack.Controls.SetChildIndex(this.pnHeader, 0);
            this.pnBack.Controls.SetChildIndex(this.lvAccountSummaryEquities, 0);
            // 
            // lvAccountSummaryEquities
            // 
            resources.ApplyResources(this.lvAccountSummaryEquities, "lvAccountSummaryEquities");
            this.lvAccountSummaryEquities.AutoColumnWidth = false;
            this.lvAccountSummaryEquities.BackColor = System.Drawing.SystemColors.Window;
            this.lvAccountSummaryEquities.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvAccountSummaryEquities.CustomColor = TORLAFEN.UI.View.CustomColor.HFT;
            this.lvAccountSummaryEquities.FullRowSelect = true;
            this.lvAccountSummaryEquities.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAccountSummaryEquities.Name = "lvAccountSummaryEquities";
            this.lvAccountSummaryEquities.Scrollable = false;
            this.lvAccountSummaryEquities.SortReverse = false;
            this.lvAccountSummaryEquities.UseCompatibleStateImageBehavior = false;
            this.lvAccountSummaryEquities.View = System.Windows.Forms.View.Details;
            this.lvAccountSummaryEquities.VirtualListSize = 22;
            this.lvAccountSummaryEquities.VirtualMode = true;
            this.lvAccountSummaryEquities.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvAccountSummaryEquities_MouseDown);
            // 
            // AccountSummaryEquities
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "AccountSummaryEquities";
            pnBack.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private AccountSummaryEquitiesListView lvAccountSummaryEquities;

        #endregion
    }

    /// <summary>
    /// Fixes the generic base to EquityBalance items and the AccountSummaryEquitiesView view.
    /// </summary>
    public class AccountSummaryOfEquityBalance : AccountSummaryOf<EquityBalance, AccountSummaryEquitiesView>
    {
    }
}
