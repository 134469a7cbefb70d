namespace TORLAFEN.API.UI
{
	partial class SymbolContext
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOptionChain;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHistQuotes;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTimeAndSales;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDOM;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBuy;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSell;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		public TORLAFEN.UI.Actions.ActionList actionList;
		public TORLAFEN.UI.Actions.ActionGroup actionGroup;
		public TORLAFEN.UI.Actions.Action actHistQuotes;
		public TORLAFEN.UI.Actions.Action actOptionChain;
		public TORLAFEN.UI.Actions.Action actDOM;
		public TORLAFEN.UI.Actions.Action actSide1;
		public TORLAFEN.UI.Actions.Action actSide2;
		public TORLAFEN.UI.Actions.Action actChart;
		public TORLAFEN.UI.Actions.Action actTickStream;
		public TORLAFEN.UI.Actions.Action actDealWidget;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDealWidget;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolContext));
			this.toolStripMenuItemOptionChain = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemHistQuotes = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemTimeAndSales = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemDOM = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemBuy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSell = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemDealWidget = new System.Windows.Forms.ToolStripMenuItem();
			this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
			this.actionGroup = new TORLAFEN.UI.Actions.ActionGroup();
			this.actHistQuotes = new TORLAFEN.UI.Actions.Action();
			this.actDOM = new TORLAFEN.UI.Actions.Action();
			this.actChart = new TORLAFEN.UI.Actions.Action();
			this.actOptionChain = new TORLAFEN.UI.Actions.Action();
			this.actSide1 = new TORLAFEN.UI.Actions.Action();
			this.actSide2 = new TORLAFEN.UI.Actions.Action();
			this.actTickStream = new TORLAFEN.UI.Actions.Action();
			this.actDealWidget = new TORLAFEN.UI.Actions.Action();
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			// 
			// toolStripMenuItemOptionChain
			// 
			this.actionList.SetAction(this.toolStripMenuItemOptionChain, "actOptionChain");
			resources.ApplyResources(this.toolStripMenuItemOptionChain, "toolStripMenuItemOptionChain");
			this.toolStripMenuItemOptionChain.Name = "toolStripMenuItemOptionChain";
			// 
			// toolStripMenuItemHistQuotes
			// 
			this.actionList.SetAction(this.toolStripMenuItemHistQuotes, "actHistQuotes");
			resources.ApplyResources(this.toolStripMenuItemHistQuotes, "toolStripMenuItemHistQuotes");
			this.toolStripMenuItemHistQuotes.Name = "toolStripMenuItemHistQuotes";
			// 
			// toolStripMenuItemTimeAndSales
			// 
			this.actionList.SetAction(this.toolStripMenuItemTimeAndSales, "actTickStream");
			resources.ApplyResources(this.toolStripMenuItemTimeAndSales, "toolStripMenuItemTimeAndSales");
			this.toolStripMenuItemTimeAndSales.Name = "toolStripMenuItemTimeAndSales";
			// 
			// toolStripMenuItemDOM
			// 
			this.actionList.SetAction(this.toolStripMenuItemDOM, "actDOM");
			resources.ApplyResources(this.toolStripMenuItemDOM, "toolStripMenuItemDOM");
			this.toolStripMenuItemDOM.Name = "toolStripMenuItemDOM";
			// 
			// toolStripMenuItemBuy
			// 
			this.actionList.SetAction(this.toolStripMenuItemBuy, "actSide1");
			this.toolStripMenuItemBuy.Name = "toolStripMenuItemBuy";
			resources.ApplyResources(this.toolStripMenuItemBuy, "toolStripMenuItemBuy");
			// 
			// toolStripMenuItemSell
			// 
			this.actionList.SetAction(this.toolStripMenuItemSell, "actSide2");
			this.toolStripMenuItemSell.Name = "toolStripMenuItemSell";
			resources.ApplyResources(this.toolStripMenuItemSell, "toolStripMenuItemSell");
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemOptionChain,
				this.toolStripMenuItemHistQuotes,
				this.toolStripMenuItemTimeAndSales,
				this.toolStripMenuItemDOM,
				this.toolStripMenuItemBuy,
				this.toolStripMenuItemSell,
				this.toolStripMenuItemDealWidget});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// toolStripMenuItemDealWidget
			// 
			this.actionList.SetAction(this.toolStripMenuItemDealWidget, "actDealWidget");
			resources.ApplyResources(this.toolStripMenuItemDealWidget, "toolStripMenuItemDealWidget");
			this.toolStripMenuItemDealWidget.Name = "toolStripMenuItemDealWidget";
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.actionGroup);
			this.actionList.DesignAtRuntime = false;
			this.actionList.Images = null;
			this.actionList.UpdateEnabled = true;
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// actionGroup
			// 
			this.actionGroup.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
				this.actHistQuotes,
				this.actDOM,
				this.actChart,
				this.actOptionChain,
				this.actSide1,
				this.actSide2,
				this.actTickStream,
				this.actDealWidget});
			this.actionGroup.Name = "actionGroup";
			resources.ApplyResources(this.actionGroup, "actionGroup");
			// 
			// actHistQuotes
			// 
			this.actHistQuotes.Image = Properties.Resources.HistoricalQuotes;
			this.actHistQuotes.IntroductionDate = new System.DateTime(2009, 8, 12, 17, 52, 2, 31);
			this.actHistQuotes.Name = "actHistQuotes";
			resources.ApplyResources(this.actHistQuotes, "actHistQuotes");
			this.actHistQuotes.Click += new System.EventHandler(this.actHistQuotes_Click);
			// 
			// actDOM
			// 
			this.actDOM.Image = Properties.Resources.DOM;
			this.actDOM.IntroductionDate = new System.DateTime(2009, 8, 12, 17, 52, 2, 984);
			this.actDOM.Name = "actDOM";
			resources.ApplyResources(this.actDOM, "actDOM");
			this.actDOM.Click += new System.EventHandler(this.actDOM_Click);
			// 
			// actChart
			// 
			this.actChart.Image = Properties.Resources.Chart_Dot;
			this.actChart.IntroductionDate = new System.DateTime(2009, 12, 8, 9, 38, 57, 816);
			this.actChart.Name = "actChart";
			resources.ApplyResources(this.actChart, "actChart");
			this.actChart.Click += new System.EventHandler(this.actChart_Click);
			// 
			// actOptionChain
			// 
			this.actOptionChain.Image = Properties.Resources.FindOptionsChain;
			this.actOptionChain.IntroductionDate = new System.DateTime(2009, 8, 12, 17, 59, 4, 953);
			this.actOptionChain.Name = "actOptionChain";
			resources.ApplyResources(this.actOptionChain, "actOptionChain");
			this.actOptionChain.Click += new System.EventHandler(this.actOptionChain_Click);
			// 
			// actSide1
			// 
			this.actSide1.IntroductionDate = new System.DateTime(2009, 12, 8, 8, 58, 49, 176);
			this.actSide1.Name = "actSide1";
			resources.ApplyResources(this.actSide1, "actSide1");
			this.actSide1.Click += new System.EventHandler(this.actSide_Click);
			// 
			// actSide2
			// 
			this.actSide2.IntroductionDate = new System.DateTime(2009, 12, 8, 8, 59, 6, 582);
			this.actSide2.Name = "actSide2";
			resources.ApplyResources(this.actSide2, "actSide2");
			this.actSide2.Click += new System.EventHandler(this.actSide_Click);
			// 
			// actTickStream
			// 
			this.actTickStream.IntroductionDate = new System.DateTime(2012, 6, 14, 11, 52, 31, 131);
			this.actTickStream.Name = "actTickStream";
			resources.ApplyResources(this.actTickStream, "actTickStream");
			this.actTickStream.Click += new System.EventHandler(this.actTickStream_Click);
			// 
			// actDealWidget
			// 
			this.actDealWidget.Image = ((System.Drawing.Image)(resources.GetObject("actDealWidget.Image")));
			this.actDealWidget.IntroductionDate = new System.DateTime(2013, 2, 4, 15, 57, 28, 864);
			this.actDealWidget.Name = "actDealWidget";
			resources.ApplyResources(this.actDealWidget, "actDealWidget");
			this.actDealWidget.Click += new System.EventHandler(this.actDealWidget_Click);
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
		}

		#endregion
	}
}
