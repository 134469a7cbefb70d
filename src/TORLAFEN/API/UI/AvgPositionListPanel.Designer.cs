namespace TORLAFEN.API.UI
{
    partial class AvgPositionListPanel
    {
        private System.ComponentModel.IContainer components = null;
        private TORLAFEN.UI.Actions.ActionGroup actGroup;
        private TORLAFEN.UI.Actions.Action actExit;
        private TORLAFEN.UI.Actions.ActionGroup groupFilter;
        private TORLAFEN.UI.Actions.Action actAvgPriceFormat;
        private TORLAFEN.UI.Actions.Action actExitAll;
        private TORLAFEN.UI.Actions.Action actRoll;
        private TORLAFEN.UI.Actions.Action actPosTask;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvgPositionListPanel));
            this.actGroup = new TORLAFEN.UI.Actions.ActionGroup();
            this.actExit = new TORLAFEN.UI.Actions.Action();
            this.actExitAll = new TORLAFEN.UI.Actions.Action();
            this.actAvgPriceFormat = new TORLAFEN.UI.Actions.Action();
            this.actRoll = new TORLAFEN.UI.Actions.Action();
            this.actPosTask = new TORLAFEN.UI.Actions.Action();
            this.groupFilter = new TORLAFEN.UI.Actions.ActionGroup();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            this.ListView.SelectedIndexChanged += new System.EventHandler(this._ListView_SelectedIndexChanged);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actGroup);
            this.actionList.ActionGroups.Add(this.groupFilter);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actGroup
            // 
            this.actGroup.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actExit,
            this.actExitAll,
            this.actAvgPriceFormat,
            this.actRoll,
            this.actPosTask});
            this.actGroup.Name = "actGroup";
            resources.ApplyResources(this.actGroup, "actGroup");
            // 
            // actExit
            // 
            this.actExit.Name = "actExit";
            this.actExit.Shortcut = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(this.actExit, "actExit");
            this.actExit.Click += new System.EventHandler(this.actExit_Click);
            // 
            // actExitAll
            // 
            this.actExitAll.Name = "actExitAll";
            resources.ApplyResources(this.actExitAll, "actExitAll");
            this.actExitAll.Click += new System.EventHandler(this.actExitAll_Click);
            // 
            // actAvgPriceFormat
            // 
            this.actAvgPriceFormat.Name = "actAvgPriceFormat";
            resources.ApplyResources(this.actAvgPriceFormat, "actAvgPriceFormat");
            this.actAvgPriceFormat.Click += new System.EventHandler(this.actAvgPriceFormat_Click);
            // 
            // actRoll
            // 
            this.actRoll.Name = "actRoll";
            resources.ApplyResources(this.actRoll, "actRoll");
            this.actRoll.Click += new System.EventHandler(this.actRoll_Click);
            // 
            // actPosTask
            // 
            this.actPosTask.Name = "actPosTask";
            resources.ApplyResources(this.actPosTask, "actPosTask");
            this.actPosTask.Click += new System.EventHandler(this.actPosTask_Click);
            // 
            // groupFilter
            // 
            this.groupFilter.Name = "groupFilter";
            resources.ApplyResources(this.groupFilter, "groupFilter");
            // 
            // AvgPositionListPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "AvgPositionListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
