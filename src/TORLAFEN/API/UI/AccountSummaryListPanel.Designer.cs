namespace TORLAFEN.API.UI
{
    partial class AccountSummaryListPanel
    {
        private System.ComponentModel.IContainer components = null;
        private TORLAFEN.UI.Actions.ActionGroup groupDefault;
        private TORLAFEN.UI.Actions.Action actAllCurrencies;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummaryListPanel));
            this.groupDefault = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAllCurrencies = new TORLAFEN.UI.Actions.Action();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            this.ListView.ContextMenuStrip = this.contextMenuStrip;
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupDefault);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupDefault
            // 
            this.groupDefault.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAllCurrencies});
            this.groupDefault.Name = "groupDefault";
            resources.ApplyResources(this.groupDefault, "groupDefault");
            // 
            // actAllCurrencies
            // 
            this.actAllCurrencies.Name = "actAllCurrencies";
            resources.ApplyResources(this.actAllCurrencies, "actAllCurrencies");
            this.actAllCurrencies.Click += new System.EventHandler(this.actAllCurrencies_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // AccountSummaryListPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "AccountSummaryListPanel";
            this.Controls.SetChildIndex(this.ListView, 0);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
