namespace TORLAFEN.API.UI.Controls
{
    partial class AccountSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete -= new TORLAFEN.API.OnLoginCompleteEvent(GlobalOnLoginComplete);
                Hub.Instance.SelectedAccount.OnPropertyChanged -= new TORLAFEN.UI.TrackedProperty<API.IMultiAssetAccountOrBlock>.OnPropertyChangedEvent(HubOnSelectedAccountChanged);
                Hub.Instance.AllocationBlocks.OnPropertyChanged -= new TORLAFEN.UI.TrackedProperty<AllocationBlockList>.OnPropertyChangedEvent(HubOnAllocationBlocksChanged);

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.accountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
            this.actionGroup1 = new TORLAFEN.UI.Actions.ActionGroup();
            this.actSelectAccount = new TORLAFEN.UI.Actions.Action();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.accountToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(83, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // accountToolStripMenuItem
            // 
            this.actionList.SetAction(this.accountToolStripMenuItem, "actSelectAccount");
            this.accountToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.accountToolStripMenuItem.Name = "accountToolStripMenuItem";
            this.accountToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
            this.accountToolStripMenuItem.Text = "Account: ?";
            this.accountToolStripMenuItem.ToolTipText = "Account: ?";
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actionGroup1);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actionGroup1
            // 
            this.actionGroup1.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actSelectAccount});
            this.actionGroup1.Name = "actionGroup1";
            this.actionGroup1.Text = "actionGroup1";
            // 
            // actSelectAccount
            // 
            this.actSelectAccount.CustomChecked = true;
            this.actSelectAccount.HasCases = true;
            this.actSelectAccount.IntroductionDate = new System.DateTime(2017, 7, 20, 2, 51, 6, 896);
            this.actSelectAccount.Name = "actSelectAccount";
            this.actSelectAccount.Text = "Account: ?";
            this.actSelectAccount.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actSelectAccount_CaseClick);
            this.actSelectAccount.CaseDetails += new TORLAFEN.UI.Actions.CaseDetailsEventHandler(this.actSelectAccount_CaseDetails);
            // 
            // AccountSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.menuStrip1);
            this.Name = "AccountSelector";
            this.Size = new System.Drawing.Size(83, 24);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem accountToolStripMenuItem;
        private TORLAFEN.UI.Actions.ActionList actionList;
        private TORLAFEN.UI.Actions.ActionGroup actionGroup1;
        private TORLAFEN.UI.Actions.Action actSelectAccount;
    }
}
