using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Displays a list of detailed position.
    /// </summary>
    [BusinessPanel("Detailed Positions", MultipleMode = MultipleMode.Single, SuperCategory = "Positions")]
    public class DetailedPositionListPanel : qvDetailedPositionListPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Default group (context).
        /// </summary>
        private TORLAFEN.UI.Actions.ActionGroup groupDefault;

        /// <summary>
        /// Exit selected positions.
        /// </summary>
        private TORLAFEN.UI.Actions.Action actExit;

        /// <summary>
        /// Set position price format.
        /// </summary>
        private TORLAFEN.UI.Actions.Action actAvgPriceFormat;

        /// <summary>
        /// Exit all.
        /// </summary>
        private TORLAFEN.UI.Actions.Action actExitAll;

        /// <summary>
        /// On exit positions event.
        /// </summary>
        public event ExitPositionsEvent ExitPositions;

        /// <summary>
        /// Creates a new intance of the DetailedPositionListPanel class.
        /// </summary>
        public DetailedPositionListPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called when panel is shown.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();

            // Load takes the account value, so the list reloads whenever the selected account
            // changes; this is unsubscribed again in OnHide.
            Hub.SelectedAccount.OnPropertyChanged += ListView.List.Load;

            // Exit requests are routed to the hub only while the panel is shown.
            ExitPositions += Hub.ExitPositions;

            // No account is selected yet, so the list stays unloaded until the first change event.
            if (Hub.SelectedAccount.Value != null)
                ListView.List.Load(Hub.SelectedAccount.Value);
        }

        /// <summary>
        /// Called when a panel is hidden.
        /// </summary>
        protected internal override void OnHide()
        {
            // Removing a handler that was never added is harmless, so this check only skips the
            // call when nothing is subscribed.
            if (ExitPositions != null)
                ExitPositions -= Hub.ExitPositions;

            // Without this the hub keeps a reference to the hidden panel's list and keeps
            // reloading it.
            Hub.SelectedAccount.OnPropertyChanged -= ListView.List.Load;

            base.OnHide();
        }

        /// <summary>
        /// Get the API Hub.
        /// </summary>
        private TORLAFEN.API.UI.Hub Hub
        {
            get
            {
                return TORLAFEN.API.UI.Hub.Instance;
            }
        }

        /// <summary>
        /// Exit Action.
        /// </summary>
        /// <param name="OnlySelected">true if only selected items.</param>
        /// <returns>list of items to be exited</returns>
        private List<IPositionWrapper> GetExitPositions(bool OnlySelected)
        {
            List<IPositionWrapper> items = new List<IPositionWrapper>();

            int index = 0;
            // Position in the list and in SelectedIndices share one index, so the counter must
            // advance for every row, null or not, and only while OnlySelected is set.
            foreach (IPositionWrapper item in this.ListView.List)
            {
                if (OnlySelected && this.ListView.SelectedIndices.IndexOf(index++) <= -1)
                    continue;
                // Rows with zero net volume are already flat and are never sent for exit; a null
                // row is skipped the same way.
                if (item != null && item.Net.Volume != 0)
                    items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Exit item click.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        private void actExit_Click(object sender, EventArgs e)
        {
            // The list may be empty; the hub's handler then receives no positions.
            ExitPositions(GetExitPositions(true));
        }

        /// <summary>
        /// Exit item update.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        private void actExit_Update(object sender, EventArgs e)
        {
            // This handler serves the Update of both exit actions, so each call refreshes both
            // enabled states.
            this.actExit.Enabled = GetExitPositions(true).Count > 0;

            var items = GetExitPositions(false);
            // Exit all is enabled only when some open position exists and the hub does not
            // restrict closing all for the accounts of those positions.
            this.actExitAll.Enabled = items.Count > 0 && !Hub.IsExitAllRestricted(GetAccounts(items));            
        }

        /// <summary>
        /// Get distinct accounts
        /// </summary>
        private IEnumerable<TORLAFEN.API.Account> GetAccounts(ICollection<IPositionWrapper> positions)
        {
            foreach (var wrapper in positions)
            {
                // Positions whose account wrapper holds no account are left out; duplicates are
                // not removed.
                if (wrapper.Account.Account != null)
                    yield return wrapper.Account.Account;
            }
        }

        /// <summary>
        /// Average Price Format item click.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        private void actAvgPriceFormat_Click(object sender, EventArgs e)
        {
            // The list is redrawn only when the selector reports that a format was chosen.
            if (PriceFormatSelector.SelectCustomPriceFormat(TORLAFEN.API.UI.Global.GlobalConfig.AvgCustomPriceFormat, ListView.SelectedObjects))
                ListView.RefreshList();
        }

        /// <summary>
        /// Actions list update.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        private void actionList_Update(object sender, EventArgs e)
        {
            actAvgPriceFormat.Enabled = ListView.SelectedObject != null;
        }

        /// <summary>
        /// Exit all positions.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        private void actExitAll_Click(object sender, EventArgs e)
        {
            ExitPositions(GetExitPositions(false));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailedPositionListPanel));
            this.groupDefault = new TORLAFEN.UI.Actions.ActionGroup();
            this.actExit = new TORLAFEN.UI.Actions.Action();
            this.actAvgPriceFormat = new TORLAFEN.UI.Actions.Action();
            this.actExitAll = new TORLAFEN.UI.Actions.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupDefault);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupDefault
            // 
            this.groupDefault.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actExit,
            this.actAvgPriceFormat,
            this.actExitAll});
            this.groupDefault.Name = "groupDefault";
            resources.ApplyResources(this.groupDefault, "groupDefault");
            // 
            // actExit
            // 
            this.actExit.Name = "actExit";
            this.actExit.Shortcut = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(this.actExit, "actExit");
            this.actExit.Click += new System.EventHandler(this.actExit_Click);
            this.actExit.Update += new System.EventHandler(this.actExit_Update);
            // 
            // actAvgPriceFormat
            // 
            this.actAvgPriceFormat.Name = "actAvgPriceFormat";
            resources.ApplyResources(this.actAvgPriceFormat, "actAvgPriceFormat");
            this.actAvgPriceFormat.Click += new System.EventHandler(this.actAvgPriceFormat_Click);
            // 
            // actExitAll
            // 
            this.actExitAll.Name = "actExitAll";
            resources.ApplyResources(this.actExitAll, "actExitAll");
            this.actExitAll.Click += new System.EventHandler(this.actExitAll_Click);
            this.actExitAll.Update += new System.EventHandler(this.actExit_Update);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DetailedPositionListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
