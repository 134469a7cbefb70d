namespace TORLAFEN.API.UI
{
	partial class SymbolLookupForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolLookupForm));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.chbFavorites = new System.Windows.Forms.CheckBox();
			this.edDefaultQty = new System.Windows.Forms.NumericUpDown();
			this.lbDefQty = new System.Windows.Forms.Label();
			this.btDetails = new System.Windows.Forms.Button();
			this.btGo = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.edSearchText = new SymbolLookupControl();
			this.lvContracts = new LookupSymbolListView();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.columnSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pnContractProps = new System.Windows.Forms.Panel();
			this.contractProperties = new System.Windows.Forms.PropertyGrid();
			this.legsSplitter = new System.Windows.Forms.Splitter();
			this.panel7 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.pnLegs = new System.Windows.Forms.Panel();
			this.lvLegs = new ContractLegsListView();
			this.panel9 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.pnFilters = new System.Windows.Forms.Panel();
			this.pnAdditionalFilters = new System.Windows.Forms.Panel();
			this.cbLockType = new System.Windows.Forms.ComboBox();
			this.cbCompoundType = new System.Windows.Forms.ComboBox();
			this.cbSessionFilter = new System.Windows.Forms.ComboBox();
			this.cbContractGroup = new System.Windows.Forms.ComboBox();
			this.cbExchangeFilter = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.lbLockType = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.contractKindFilters = new ContractKindFilter();
			this.pnBottom = new System.Windows.Forms.Panel();
			this.lbServerFilterDesc = new System.Windows.Forms.Label();
			this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
			this.groupGeneral = new TORLAFEN.UI.Actions.ActionGroup();
			this.actColumnSetup = new TORLAFEN.UI.Actions.Action();
			this.actSelectAll = new TORLAFEN.UI.Actions.Action();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edDefaultQty)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.pnContractProps.SuspendLayout();
			this.panel7.SuspendLayout();
			this.pnLegs.SuspendLayout();
			this.panel9.SuspendLayout();
			this.pnFilters.SuspendLayout();
			this.pnAdditionalFilters.SuspendLayout();
			this.pnBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.chbFavorites);
			this.splitContainer.Panel1.Controls.Add(this.edDefaultQty);
			this.splitContainer.Panel1.Controls.Add(this.lbDefQty);
			this.splitContainer.Panel1.Controls.Add(this.btDetails);
			this.splitContainer.Panel1.Controls.Add(this.btGo);
			this.splitContainer.Panel1.Controls.Add(this.label1);
			this.splitContainer.Panel1.Controls.Add(this.edSearchText);
			this.splitContainer.Panel1.Controls.Add(this.lvContracts);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.pnContractProps);
			resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
			this.splitContainer.TabStop = false;
			// 
			// chbFavorites
			// 
			resources.ApplyResources(this.chbFavorites, "chbFavorites");
			this.chbFavorites.Name = "chbFavorites";
			this.chbFavorites.UseVisualStyleBackColor = true;
			this.chbFavorites.CheckedChanged += new System.EventHandler(this.chbFavorites_CheckedChanged);
			// 
			// edDefaultQty
			// 
			resources.ApplyResources(this.edDefaultQty, "edDefaultQty");
			this.edDefaultQty.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
			this.edDefaultQty.Name = "edDefaultQty";
			this.edDefaultQty.ValueChanged += new System.EventHandler(this.edDefaultQty_ValueChanged);
			// 
			// lbDefQty
			// 
			resources.ApplyResources(this.lbDefQty, "lbDefQty");
			this.lbDefQty.Name = "lbDefQty";
			// 
			// btDetails
			// 
			resources.ApplyResources(this.btDetails, "btDetails");
			this.btDetails.Name = "btDetails";
			this.btDetails.UseVisualStyleBackColor = true;
			this.btDetails.Click += new System.EventHandler(this.btDetails_Click);
			// 
			// btGo
			// 
			resources.ApplyResources(this.btGo, "btGo");
			this.btGo.Name = "btGo";
			this.btGo.UseVisualStyleBackColor = true;
			this.btGo.Click += new System.EventHandler(this.btGo_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// edSearchText
			// 
			resources.ApplyResources(this.edSearchText, "edSearchText");
			this.edSearchText.Name = "edSearchText";
			this.edSearchText.PopulateOnLostFocus = false;
			this.edSearchText.SelectedObject = null;
			this.edSearchText.TextChanged += new System.EventHandler(this.edSearchText_TextChanged);
			this.edSearchText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edSearchText_KeyDown);
			// 
			// lvContracts
			// 
			this.lvContracts.AllowColumnReorder = true;
			resources.ApplyResources(this.lvContracts, "lvContracts");
			this.lvContracts.ContextMenuStrip = this.contextMenuStrip;
			this.lvContracts.CustomColor = TORLAFEN.UI.View.CustomColor.Light;
			this.lvContracts.FullRowSelect = true;
			this.lvContracts.MultiSelect = false;
			this.lvContracts.Name = "lvContracts";
			this.lvContracts.SelectedObject = null;
			this.lvContracts.SortColumn = "Symbol";
			this.lvContracts.SortReverse = false;
			this.lvContracts.UseCompatibleStateImageBehavior = false;
			this.lvContracts.View = System.Windows.Forms.View.Details;
			this.lvContracts.VirtualMode = true;
			this.lvContracts.OnSelectedObjectsChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			this.lvContracts.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			this.lvContracts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
			this.lvContracts.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.columnSetupToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// columnSetupToolStripMenuItem
			// 
			this.actionList.SetAction(this.columnSetupToolStripMenuItem, "actColumnSetup");
			this.columnSetupToolStripMenuItem.Name = "columnSetupToolStripMenuItem";
			resources.ApplyResources(this.columnSetupToolStripMenuItem, "columnSetupToolStripMenuItem");
			// 
			// pnContractProps
			// 
			this.pnContractProps.Controls.Add(this.contractProperties);
			this.pnContractProps.Controls.Add(this.legsSplitter);
			this.pnContractProps.Controls.Add(this.panel7);
			this.pnContractProps.Controls.Add(this.pnLegs);
			resources.ApplyResources(this.pnContractProps, "pnContractProps");
			this.pnContractProps.Name = "pnContractProps";
			// 
			// contractProperties
			// 
			resources.ApplyResources(this.contractProperties, "contractProperties");
			this.contractProperties.Name = "contractProperties";
			this.contractProperties.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.contractProperties.ToolbarVisible = false;
			this.contractProperties.ViewForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
			// 
			// legsSplitter
			// 
			resources.ApplyResources(this.legsSplitter, "legsSplitter");
			this.legsSplitter.Name = "legsSplitter";
			this.legsSplitter.TabStop = false;
			// 
			// panel7
			// 
			this.panel7.Controls.Add(this.label3);
			resources.ApplyResources(this.panel7, "panel7");
			this.panel7.Name = "panel7";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// pnLegs
			// 
			this.pnLegs.Controls.Add(this.lvLegs);
			this.pnLegs.Controls.Add(this.panel9);
			resources.ApplyResources(this.pnLegs, "pnLegs");
			this.pnLegs.Name = "pnLegs";
			// 
			// lvLegs
			// 
			this.lvLegs.AllowColumnReorder = true;
			this.lvLegs.CustomColor = TORLAFEN.UI.View.CustomColor.Light;
			resources.ApplyResources(this.lvLegs, "lvLegs");
			this.lvLegs.FullRowSelect = true;
			this.lvLegs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvLegs.Name = "lvLegs";
			this.lvLegs.SelectedObject = null;
			this.lvLegs.SortColumn = "Leg";
			this.lvLegs.SortReverse = false;
			this.lvLegs.UseCompatibleStateImageBehavior = false;
			this.lvLegs.View = System.Windows.Forms.View.Details;
			this.lvLegs.VirtualMode = true;
			// 
			// panel9
			// 
			this.panel9.Controls.Add(this.label5);
			resources.ApplyResources(this.panel9, "panel9");
			this.panel9.Name = "panel9";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// btOk
			// 
			resources.ApplyResources(this.btOk, "btOk");
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Name = "btOk";
			this.btOk.UseVisualStyleBackColor = true;
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// pnFilters
			// 
			this.pnFilters.BackColor = System.Drawing.SystemColors.Control;
			this.pnFilters.Controls.Add(this.pnAdditionalFilters);
			this.pnFilters.Controls.Add(this.contractKindFilters);
			resources.ApplyResources(this.pnFilters, "pnFilters");
			this.pnFilters.Name = "pnFilters";
			// 
			// pnAdditionalFilters
			// 
			this.pnAdditionalFilters.Controls.Add(this.cbLockType);
			this.pnAdditionalFilters.Controls.Add(this.cbCompoundType);
			this.pnAdditionalFilters.Controls.Add(this.cbSessionFilter);
			this.pnAdditionalFilters.Controls.Add(this.cbContractGroup);
			this.pnAdditionalFilters.Controls.Add(this.cbExchangeFilter);
			this.pnAdditionalFilters.Controls.Add(this.label4);
			this.pnAdditionalFilters.Controls.Add(this.label6);
			this.pnAdditionalFilters.Controls.Add(this.lbLockType);
			this.pnAdditionalFilters.Controls.Add(this.label7);
			this.pnAdditionalFilters.Controls.Add(this.label8);
			this.pnAdditionalFilters.Controls.Add(this.label2);
			resources.ApplyResources(this.pnAdditionalFilters, "pnAdditionalFilters");
			this.pnAdditionalFilters.Name = "pnAdditionalFilters";
			// 
			// cbLockType
			// 
			this.cbLockType.DropDownHeight = 180;
			this.cbLockType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLockType.DropDownWidth = 180;
			this.cbLockType.FormattingEnabled = true;
			resources.ApplyResources(this.cbLockType, "cbLockType");
			this.cbLockType.Name = "cbLockType";
			this.cbLockType.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
			// 
			// cbCompoundType
			// 
			this.cbCompoundType.DropDownHeight = 180;
			this.cbCompoundType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCompoundType.DropDownWidth = 180;
			this.cbCompoundType.FormattingEnabled = true;
			resources.ApplyResources(this.cbCompoundType, "cbCompoundType");
			this.cbCompoundType.Name = "cbCompoundType";
			this.cbCompoundType.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
			// 
			// cbSessionFilter
			// 
			this.cbSessionFilter.DropDownHeight = 180;
			this.cbSessionFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSessionFilter.DropDownWidth = 120;
			this.cbSessionFilter.FormattingEnabled = true;
			resources.ApplyResources(this.cbSessionFilter, "cbSessionFilter");
			this.cbSessionFilter.Name = "cbSessionFilter";
			this.cbSessionFilter.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
			// 
			// cbContractGroup
			// 
			this.cbContractGroup.DropDownHeight = 180;
			this.cbContractGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbContractGroup.DropDownWidth = 120;
			this.cbContractGroup.FormattingEnabled = true;
			resources.ApplyResources(this.cbContractGroup, "cbContractGroup");
			this.cbContractGroup.Name = "cbContractGroup";
			this.cbContractGroup.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
			// 
			// cbExchangeFilter
			// 
			this.cbExchangeFilter.DropDownHeight = 180;
			this.cbExchangeFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbExchangeFilter.DropDownWidth = 120;
			this.cbExchangeFilter.FormattingEnabled = true;
			resources.ApplyResources(this.cbExchangeFilter, "cbExchangeFilter");
			this.cbExchangeFilter.Name = "cbExchangeFilter";
			this.cbExchangeFilter.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// lbLockType
			// 
			resources.ApplyResources(this.lbLockType, "lbLockType");
			this.lbLockType.Name = "lbLockType";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// contractKindFilters
			// 
			resources.ApplyResources(this.contractKindFilters, "contractKindFilters");
			this.contractKindFilters.Name = "contractKindFilters";
			this.contractKindFilters.ContractKindSelectionChanged += new System.EventHandler(this.contractKindFilters_ContractKindSelectionChanged);
			// 
			// pnBottom
			// 
			this.pnBottom.Controls.Add(this.lbServerFilterDesc);
			this.pnBottom.Controls.Add(this.btOk);
			this.pnBottom.Controls.Add(this.btCancel);
			resources.ApplyResources(this.pnBottom, "pnBottom");
			this.pnBottom.Name = "pnBottom";
			// 
			// lbServerFilterDesc
			// 
			resources.ApplyResources(this.lbServerFilterDesc, "lbServerFilterDesc");
			this.lbServerFilterDesc.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lbServerFilterDesc.Name = "lbServerFilterDesc";
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupGeneral);
			this.actionList.DesignAtRuntime = false;
			this.actionList.Images = null;
			this.actionList.UpdateEnabled = true;
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// groupGeneral
			// 
			this.groupGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
			this.actColumnSetup,
			this.actSelectAll});
			this.groupGeneral.Name = "groupGeneral";
			resources.ApplyResources(this.groupGeneral, "groupGeneral");
			// 
			// actColumnSetup
			// 
			this.actColumnSetup.IntroductionDate = new System.DateTime(2009, 7, 17, 13, 49, 55, 609);
			this.actColumnSetup.Name = "actColumnSetup";
			resources.ApplyResources(this.actColumnSetup, "actColumnSetup");
			this.actColumnSetup.Click += new System.EventHandler(this.actColumnSetup_Click);
			// 
			// actSelectAll
			// 
			this.actSelectAll.IntroductionDate = new System.DateTime(2010, 11, 12, 8, 13, 38, 287);
			this.actSelectAll.IsLocal = true;
			this.actSelectAll.Name = "actSelectAll";
			this.actSelectAll.Shortcut = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A;
			resources.ApplyResources(this.actSelectAll, "actSelectAll");
			this.actSelectAll.Click += new System.EventHandler(this.actSelectAll_Click);
			// 
			// SymbolLookupForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.pnFilters);
			this.Controls.Add(this.pnBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "SymbolLookupForm";
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.edDefaultQty)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.pnContractProps.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel7.PerformLayout();
			this.pnLegs.ResumeLayout(false);
			this.panel9.ResumeLayout(false);
			this.panel9.PerformLayout();
			this.pnFilters.ResumeLayout(false);
			this.pnAdditionalFilters.ResumeLayout(false);
			this.pnAdditionalFilters.PerformLayout();
			this.pnBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}

		private SymbolLookupControl edSearchText;
		private System.Windows.Forms.Label label1;
		private LookupSymbolListView lvContracts;
		private System.Windows.Forms.Button btGo;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel pnFilters;
		private System.Windows.Forms.Button btDetails;
		private System.Windows.Forms.Panel pnContractProps;
		private System.Windows.Forms.PropertyGrid contractProperties;
		private System.Windows.Forms.Splitter legsSplitter;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel pnLegs;
		private ContractLegsListView lvLegs;
		private System.Windows.Forms.Panel panel9;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel pnBottom;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cbExchangeFilter;
		private System.Windows.Forms.ComboBox cbSessionFilter;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cbContractGroup;
		private TORLAFEN.UI.Actions.ActionList actionList;
		private TORLAFEN.UI.Actions.ActionGroup groupGeneral;
		private System.Windows.Forms.CheckBox chbFavorites;
		private System.Windows.Forms.NumericUpDown edDefaultQty;
		private System.Windows.Forms.Label lbDefQty;
		private TORLAFEN.UI.Actions.Action actColumnSetup;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem columnSetupToolStripMenuItem;
		private System.Windows.Forms.Label lbServerFilterDesc;
		private ContractKindFilter contractKindFilters;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbCompoundType;
		public System.Windows.Forms.ComboBox cbLockType;
		public System.Windows.Forms.Label lbLockType;
		private TORLAFEN.UI.Actions.Action actSelectAll;
		private System.Windows.Forms.Panel pnAdditionalFilters;
	}
}
