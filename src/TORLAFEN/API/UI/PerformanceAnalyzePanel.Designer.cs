namespace TORLAFEN.API.UI
{
    partial class PerformanceAnalyzePanel
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            TORLAFEN.API.UI.Views.OpenPositionExtView openPositionExtView1 = new TORLAFEN.API.UI.Views.OpenPositionExtView();
            TORLAFEN.API.UI.Views.PurchaseAndSaleExtView purchaseAndSaleExtView1 = new TORLAFEN.API.UI.Views.PurchaseAndSaleExtView();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpStatistics = new System.Windows.Forms.TabPage();
            this.lvStats = new TORLAFEN.API.UI.Views.StatisticsExtListView();
            this.tpOpenPositions = new System.Windows.Forms.TabPage();
            this.lvOpenPositions = new TORLAFEN.API.UI.Views.OpenPositionsExtListView();
            this.tpPurchaseAndSale = new System.Windows.Forms.TabPage();
            this.lvPurchaseAndSale = new TORLAFEN.API.UI.Views.PurchaseAndSaleExtListView();
            this.tpChart = new System.Windows.Forms.TabPage();
            this.toolStripChart = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cmbFilter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.cmbData = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lbAccount = new System.Windows.Forms.Label();
            this.cbAccount = new TORLAFEN.API.UI.Controls.AccountCombo();
            this.cbMarket = new TORLAFEN.API.UI.Controls.ContractLookup();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bRequest = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupCommon = new TORLAFEN.UI.Actions.ActionGroup();
            this.actRequestReport = new TORLAFEN.UI.Actions.Action();
            this.cbPeriod = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tpStatistics.SuspendLayout();
            this.tpOpenPositions.SuspendLayout();
            this.tpPurchaseAndSale.SuspendLayout();
            this.toolStripChart.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupCommon);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpStatistics);
            this.tabControl.Controls.Add(this.tpOpenPositions);
            this.tabControl.Controls.Add(this.tpPurchaseAndSale);
            this.tabControl.Controls.Add(this.tpChart);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(803, 431);
            this.tabControl.TabIndex = 1;
            // 
            // tpStatistics
            // 
            this.tpStatistics.Controls.Add(this.lvStats);
            this.tpStatistics.Location = new System.Drawing.Point(4, 22);
            this.tpStatistics.Name = "tpStatistics";
            this.tpStatistics.Size = new System.Drawing.Size(795, 405);
            this.tpStatistics.TabIndex = 0;
            this.tpStatistics.Text = "Statistics";
            this.tpStatistics.UseVisualStyleBackColor = true;
            // 
            // lvStats
            // 
            this.lvStats.AutoColumnWidth = false;
            this.lvStats.CustomColor = TORLAFEN.UI.View.CustomColor.Enabled;
            this.lvStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvStats.FullRowSelect = true;
            this.lvStats.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvStats.HideSelection = false;
            this.lvStats.Location = new System.Drawing.Point(0, 0);
            this.lvStats.MultiSelect = false;
            this.lvStats.Name = "lvStats";
            this.lvStats.Size = new System.Drawing.Size(795, 405);
            this.lvStats.SortColumn = "";
            this.lvStats.SortReverse = false;
            this.lvStats.TabIndex = 0;
            this.lvStats.UseCompatibleStateImageBehavior = false;
            this.lvStats.View = System.Windows.Forms.View.Details;
            this.lvStats.VirtualListSize = 43;
            this.lvStats.VirtualMode = true;
            // 
            // tpOpenPositions
            // 
            this.tpOpenPositions.Controls.Add(this.lvOpenPositions);
            this.tpOpenPositions.Location = new System.Drawing.Point(4, 22);
            this.tpOpenPositions.Name = "tpOpenPositions";
            this.tpOpenPositions.Size = new System.Drawing.Size(795, 405);
            this.tpOpenPositions.TabIndex = 1;
            this.tpOpenPositions.Text = "Open Positions";
            this.tpOpenPositions.UseVisualStyleBackColor = true;
            // 
            // lvOpenPositions
            // 
            this.lvOpenPositions.AllowColumnReorder = true;
            this.lvOpenPositions.ColumnView = openPositionExtView1;
            this.lvOpenPositions.CustomColor = TORLAFEN.UI.View.CustomColor.Enabled;
            this.lvOpenPositions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvOpenPositions.FullRowSelect = true;
            this.lvOpenPositions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvOpenPositions.HideSelection = false;
            this.lvOpenPositions.Location = new System.Drawing.Point(0, 0);
            this.lvOpenPositions.MultiSelect = false;
            this.lvOpenPositions.Name = "lvOpenPositions";
            this.lvOpenPositions.SelectedObject = null;
            this.lvOpenPositions.Size = new System.Drawing.Size(795, 405);
            this.lvOpenPositions.SortColumn = "OpenPosition";
            this.lvOpenPositions.SortReverse = false;
            this.lvOpenPositions.TabIndex = 0;
            this.lvOpenPositions.UseCompatibleStateImageBehavior = false;
            this.lvOpenPositions.View = System.Windows.Forms.View.Details;
            this.lvOpenPositions.VirtualMode = true;
            // 
            // tpPurchaseAndSale
            // 
            this.tpPurchaseAndSale.Controls.Add(this.lvPurchaseAndSale);
            this.tpPurchaseAndSale.Location = new System.Drawing.Point(4, 22);
            this.tpPurchaseAndSale.Name = "tpPurchaseAndSale";
            this.tpPurchaseAndSale.Size = new System.Drawing.Size(795, 405);
            this.tpPurchaseAndSale.TabIndex = 2;
            this.tpPurchaseAndSale.Text = "Purchase And Sale";
            this.tpPurchaseAndSale.UseVisualStyleBackColor = true;
            // 
            // lvPurchaseAndSale
            // 
            this.lvPurchaseAndSale.AllowColumnReorder = true;
            this.lvPurchaseAndSale.ColumnView = purchaseAndSaleExtView1;
            this.lvPurchaseAndSale.CustomColor = TORLAFEN.UI.View.CustomColor.Enabled;
            this.lvPurchaseAndSale.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvPurchaseAndSale.FullRowSelect = true;
            this.lvPurchaseAndSale.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvPurchaseAndSale.HideSelection = false;
            this.lvPurchaseAndSale.Location = new System.Drawing.Point(0, 0);
            this.lvPurchaseAndSale.MultiSelect = false;
            this.lvPurchaseAndSale.Name = "lvPurchaseAndSale";
            this.lvPurchaseAndSale.SelectedObject = null;
            this.lvPurchaseAndSale.Size = new System.Drawing.Size(795, 405);
            this.lvPurchaseAndSale.SortColumn = "PurchaseAndSale";
            this.lvPurchaseAndSale.SortReverse = false;
            this.lvPurchaseAndSale.TabIndex = 0;
            this.lvPurchaseAndSale.UseCompatibleStateImageBehavior = false;
            this.lvPurchaseAndSale.View = System.Windows.Forms.View.Details;
            this.lvPurchaseAndSale.VirtualMode = true;
            // 
            // tpChart
            // 
            this.tpChart.Location = new System.Drawing.Point(4, 22);
            this.tpChart.Name = "tpChart";
            this.tpChart.Size = new System.Drawing.Size(795, 405);
            this.tpChart.TabIndex = 2;
            this.tpChart.Text = "Charts";
            this.tpChart.UseVisualStyleBackColor = true;
            // 
            // toolStripChart
            // 
            this.toolStripChart.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.cmbFilter,
            this.toolStripLabel2,
            this.cmbData,
            this.toolStripSeparator1,
            this.toolStripButton1});
            this.toolStripChart.Location = new System.Drawing.Point(0, 0);
            this.toolStripChart.Name = "toolStripChart";
            this.toolStripChart.Size = new System.Drawing.Size(100, 25);
            this.toolStripChart.TabIndex = 0;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(0, 22);
            // 
            // cmbFilter
            // 
            this.cmbFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilter.Name = "cmbFilter";
            this.cmbFilter.Size = new System.Drawing.Size(121, 23);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(0, 0);
            // 
            // cmbData
            // 
            this.cmbData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbData.Name = "cmbData";
            this.cmbData.Size = new System.Drawing.Size(121, 23);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 6);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 4);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(209, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Symbol:";
            // 
            // lbAccount
            // 
            this.lbAccount.AutoSize = true;
            this.lbAccount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbAccount.Location = new System.Drawing.Point(15, 13);
            this.lbAccount.Name = "lbAccount";
            this.lbAccount.Size = new System.Drawing.Size(50, 13);
            this.lbAccount.TabIndex = 13;
            this.lbAccount.Text = "Account:";
            // 
            // cbAccount
            // 
            this.cbAccount.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbAccount.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbAccount.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbAccount.DropDownHeight = 150;
            this.cbAccount.FormattingEnabled = true;
            this.cbAccount.IntegralHeight = false;
            this.cbAccount.Location = new System.Drawing.Point(71, 8);
            this.cbAccount.Name = "cbAccount";
            this.cbAccount.SelectedValue = null;
            this.cbAccount.Size = new System.Drawing.Size(121, 21);
            this.cbAccount.TabIndex = 2;
            // 
            // cbMarket
            // 
            this.cbMarket.BackColor = System.Drawing.Color.Transparent;
            this.cbMarket.Location = new System.Drawing.Point(259, 7);
            this.cbMarket.Name = "cbMarket";
            this.cbMarket.Size = new System.Drawing.Size(164, 21);
            this.cbMarket.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.cbPeriod);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.cbMarket);
            this.panel2.Controls.Add(this.cbAccount);
            this.panel2.Controls.Add(this.lbAccount);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(5);
            this.panel2.Size = new System.Drawing.Size(803, 70);
            this.panel2.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bRequest);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(704, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(94, 60);
            this.panel1.TabIndex = 19;
            // 
            // bRequest
            // 
            this.actionList.SetAction(this.bRequest, "actRequestReport");
            this.bRequest.Location = new System.Drawing.Point(4, 3);
            this.bRequest.Name = "bRequest";
            this.bRequest.Size = new System.Drawing.Size(87, 23);
            this.bRequest.TabIndex = 0;
            this.bRequest.Text = "Request";
            this.bRequest.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tabControl);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 70);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(803, 431);
            this.panel3.TabIndex = 4;
            // 
            // groupCommon
            // 
            this.groupCommon.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actRequestReport});
            this.groupCommon.Name = "groupCommon";
            this.groupCommon.Text = "Common";
            // 
            // actRequestReport
            // 
            this.actRequestReport.IntroductionDate = new System.DateTime(2013, 3, 20, 11, 43, 24, 515);
            this.actRequestReport.Name = "actRequestReport";
            this.actRequestReport.Text = "Request";
            this.actRequestReport.Click += new System.EventHandler(this.actRequestReport_Click);
            // 
            // cbPeriod
            // 
            this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPeriod.FormattingEnabled = true;
            this.cbPeriod.Location = new System.Drawing.Point(71, 36);
            this.cbPeriod.Name = "cbPeriod";
            this.cbPeriod.Size = new System.Drawing.Size(121, 21);
            this.cbPeriod.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(25, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Period:";
            // 
            // PerformanceAnalyzePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Name = "PerformanceAnalyzePanel";
            this.Size = new System.Drawing.Size(803, 501);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tpStatistics.ResumeLayout(false);
            this.tpOpenPositions.ResumeLayout(false);
            this.tpPurchaseAndSale.ResumeLayout(false);
            this.toolStripChart.ResumeLayout(false);
            this.toolStripChart.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private TORLAFEN.UI.Actions.ActionGroup groupCommon;
        private TORLAFEN.UI.Actions.Action actRequestReport;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpStatistics;
        private TORLAFEN.API.UI.Views.StatisticsExtListView lvStats;
        private System.Windows.Forms.TabPage tpOpenPositions;
        private TORLAFEN.API.UI.Views.OpenPositionsExtListView lvOpenPositions;
        private System.Windows.Forms.TabPage tpPurchaseAndSale;
        private System.Windows.Forms.TabPage tpChart;
        private TORLAFEN.API.UI.Views.PurchaseAndSaleExtListView lvPurchaseAndSale;
        private System.Windows.Forms.ToolStrip toolStripChart;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox cmbFilter;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox cmbData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private TORLAFEN.API.UI.Controls.AccountCombo cbAccount;
        private TORLAFEN.API.UI.Controls.ContractLookup cbMarket;
        private System.Windows.Forms.Label lbAccount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bRequest;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbPeriod;
    }
}
