using TORLAFEN.API.UI.Controls;
namespace TORLAFEN.API.UI
{
	partial class TickStreamBasePanel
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TickStreamBasePanel));
			TORLAFEN.API.UI.TimeAndSalesView timeAndSalesView1 = new TORLAFEN.API.UI.TimeAndSalesView();
			this.todaysActivity = new TORLAFEN.API.UI.Controls.TodaysActivity();
			this.lvTimeAndSales = new TORLAFEN.API.UI.TimeAndSalesListView();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemColSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.edVolumeFilter = new System.Windows.Forms.NumericUpDown();
			this.chbBlockFilter = new System.Windows.Forms.CheckBox();
			this.actGeneral = new TORLAFEN.UI.Actions.ActionGroup();
			this.actExportToCSV = new TORLAFEN.UI.Actions.Action();
			this.actColSetup = new TORLAFEN.UI.Actions.Action();
			this.actFont = new TORLAFEN.UI.Actions.Action();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edVolumeFilter)).BeginInit();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.AddRange(new TORLAFEN.UI.Actions.ActionGroup[] {
            this.actGeneral});
			// 
			// todaysActivity
			// 
			resources.ApplyResources(this.todaysActivity, "todaysActivity");
			this.todaysActivity.Contract = null;
			this.todaysActivity.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
			this.todaysActivity.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.todaysActivity.LinkToQuotes = false;
			this.todaysActivity.Name = "todaysActivity";
			this.todaysActivity.SelectorVisible = true;
			this.todaysActivity.ShowOptionChainButton = true;
			this.todaysActivity.SpaceWidth = 10;
			this.todaysActivity.StorageName = null;
			this.todaysActivity.ValuesFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.todaysActivity.WrapPrices = false;
			this.todaysActivity.SelectedContractChanged += new System.EventHandler(this.todaysActivity_SelectedContractChanged);
			this.todaysActivity.Resize += new System.EventHandler(this.todaysActivity_Resize);
			// 
			// lvTimeAndSales
			// 
			this.lvTimeAndSales.AllowColumnReorder = true;
			resources.ApplyResources(this.lvTimeAndSales, "lvTimeAndSales");
			timeAndSalesView1.ShowExchange = true;
			this.lvTimeAndSales.ColumnView = timeAndSalesView1;
			this.lvTimeAndSales.ContextMenuStrip = this.contextMenuStrip;
			this.lvTimeAndSales.CustomColor = TORLAFEN.UI.View.CustomColor.Back1;
			this.lvTimeAndSales.FullRowSelect = true;
			this.lvTimeAndSales.Name = "lvTimeAndSales";
			this.lvTimeAndSales.SelectedObject = null;
			this.lvTimeAndSales.SortColumn = "TrendTick";
			this.lvTimeAndSales.SortReverse = true;
			this.lvTimeAndSales.UseCompatibleStateImageBehavior = false;
			this.lvTimeAndSales.View = System.Windows.Forms.View.Details;
			this.lvTimeAndSales.VirtualMode = true;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItemColSetup,
            this.exportToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// toolStripMenuItem1
			// 
			this.actionList.SetAction(this.toolStripMenuItem1, "actFont");
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			// 
			// toolStripMenuItemColSetup
			// 
			this.actionList.SetAction(this.toolStripMenuItemColSetup, "actColSetup");
			resources.ApplyResources(this.toolStripMenuItemColSetup, "toolStripMenuItemColSetup");
			this.toolStripMenuItemColSetup.Name = "toolStripMenuItemColSetup";
			// 
			// exportToolStripMenuItem
			// 
			this.actionList.SetAction(this.exportToolStripMenuItem, "actExportToCSV");
			resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.edVolumeFilter);
			this.groupBox1.Controls.Add(this.chbBlockFilter);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// edVolumeFilter
			// 
			resources.ApplyResources(this.edVolumeFilter, "edVolumeFilter");
			this.edVolumeFilter.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
			this.edVolumeFilter.Name = "edVolumeFilter";
			this.edVolumeFilter.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.edVolumeFilter.ValueChanged += new System.EventHandler(this.edVolumeFilter_ValueChanged);
			// 
			// chbBlockFilter
			// 
			resources.ApplyResources(this.chbBlockFilter, "chbBlockFilter");
			this.chbBlockFilter.Name = "chbBlockFilter";
			this.chbBlockFilter.UseVisualStyleBackColor = true;
			this.chbBlockFilter.CheckedChanged += new System.EventHandler(this.chbBlockFilter_CheckedChanged);
			// 
			// actGeneral
			// 
			this.actGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actExportToCSV,
            this.actColSetup,
            this.actFont});
			this.actGeneral.Name = "actGeneral";
			resources.ApplyResources(this.actGeneral, "actGeneral");
			// 
			// actExportToCSV
			// 
			this.actExportToCSV.AutoUsing = false;
			this.actExportToCSV.Image = global::TORLAFEN.API.UI.Properties.Resources.CSV;
			this.actExportToCSV.IntroductionDate = new System.DateTime(2012, 6, 29, 15, 3, 16, 660);
			this.actExportToCSV.Name = "actExportToCSV";
			resources.ApplyResources(this.actExportToCSV, "actExportToCSV");
			this.actExportToCSV.Click += new System.EventHandler(this.actExportToCSV_Click);
			// 
			// actColSetup
			// 
			this.actColSetup.Image = global::TORLAFEN.API.UI.Properties.Resources.Configuration_Tools;
			this.actColSetup.IntroductionDate = new System.DateTime(2012, 7, 25, 14, 19, 6, 197);
			this.actColSetup.Name = "actColSetup";
			resources.ApplyResources(this.actColSetup, "actColSetup");
			this.actColSetup.Click += new System.EventHandler(this.actColSetup_Click);
			// 
			// actFont
			// 
			this.actFont.Image = global::TORLAFEN.API.UI.Properties.Resources.FontDialogHS;
			this.actFont.IntroductionDate = new System.DateTime(2012, 7, 25, 14, 22, 38, 113);
			this.actFont.Name = "actFont";
			resources.ApplyResources(this.actFont, "actFont");
			this.actFont.Click += new System.EventHandler(this.actFont_Click);
			// 
			// TickStreamBasePanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.todaysActivity);
			this.Controls.Add(this.lvTimeAndSales);
			this.Controls.Add(this.groupBox1);
			this.MinimumSize = new System.Drawing.Size(259, 129);
			this.Name = "TickStreamBasePanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.edVolumeFilter)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private TimeAndSalesListView lvTimeAndSales;
		private TodaysActivity todaysActivity;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chbBlockFilter;
		private System.Windows.Forms.NumericUpDown edVolumeFilter;
		private TORLAFEN.UI.Actions.ActionGroup actGeneral;
		private TORLAFEN.UI.Actions.Action actExportToCSV;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private TORLAFEN.UI.Actions.Action actColSetup;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemColSetup;
		private TORLAFEN.UI.Actions.Action actFont;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
	}
}
