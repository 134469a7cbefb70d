using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.DalraTor.UI
{
    public partial class ExtendedMappingForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            nudPriceMultiplier = new System.Windows.Forms.NumericUpDown();
            label3 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            cmbAccount = new AccountOrBlockCombo();
            nudQtyMultiplier = new System.Windows.Forms.NumericUpDown();
            label7 = new System.Windows.Forms.Label();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            btnBrowse = new System.Windows.Forms.Button();
            rbWorkspaceAny = new System.Windows.Forms.RadioButton();
            rbWorkspace = new System.Windows.Forms.RadioButton();
            tbWorkspace = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            rbTSSymbolAny = new System.Windows.Forms.RadioButton();
            rbTSSymbol = new System.Windows.Forms.RadioButton();
            tbTSSymbol = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            panel3 = new System.Windows.Forms.Panel();
            rbIntervalAny = new System.Windows.Forms.RadioButton();
            rbInterval = new System.Windows.Forms.RadioButton();
            tbInterval = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            ofdWorkspace = new System.Windows.Forms.OpenFileDialog();
            pnlTORLAFENSymbol = new System.Windows.Forms.Panel();
            rbContract = new System.Windows.Forms.RadioButton();
            cmbContract = new ContractCombo();
            rbBaseContract = new System.Windows.Forms.RadioButton();
            label1 = new System.Windows.Forms.Label();
            cmbBaseContract = new BaseContractCombo();
            groupBox1 = new System.Windows.Forms.GroupBox();
            btnEditDefaultOTM = new System.Windows.Forms.Button();
            btnMappings = new System.Windows.Forms.Button();
            cmbOTMMapping = new System.Windows.Forms.ComboBox();
            cmbOTMSignal = new System.Windows.Forms.ComboBox();
            btnClear = new System.Windows.Forms.Button();
            btnRemove = new System.Windows.Forms.Button();
            btnAdd = new System.Windows.Forms.Button();
            lvOrderTypeMapping = new OrderTapMappingListView();
            cmbDefaultOrderTypeMapping = new System.Windows.Forms.ComboBox();
            label8 = new System.Windows.Forms.Label();
            actionList = new ActionList(components);
            groupOrderTypeMapping = new ActionGroup();
            actAdd = new Action();
            actRemove = new Action();
            actClear = new Action();
            actManageMappings = new Action();
            actEditDefaultOTM = new Action();
            chkDuplicates = new System.Windows.Forms.CheckBox();
            gbCheckDuplicates = new System.Windows.Forms.GroupBox();
            label9 = new System.Windows.Forms.Label();
            rbNaturalHours = new System.Windows.Forms.RadioButton();
            rbSessionHours = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(nudPriceMultiplier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(nudQtyMultiplier)).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            pnlTORLAFENSymbol.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(actionList)).BeginInit();
            gbCheckDuplicates.SuspendLayout();
            SuspendLayout();
            // 
            // nudPriceMultiplier
            // 
            nudPriceMultiplier.DecimalPlaces = 3;
            nudPriceMultiplier.Location = new System.Drawing.Point(363, 85);
            nudPriceMultiplier.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            nudPriceMultiplier.Minimum = new decimal(new int[] { 1, 0, 0, 393216 });
            nudPriceMultiplier.Name = "nudPriceMultiplier";
            nudPriceMultiplier.Size = new System.Drawing.Size(67, 20);
            nudPriceMultiplier.TabIndex = 24;
            nudPriceMultiplier.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudPriceMultiplier.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(279, 85);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(78, 13);
            label3.TabIndex = 27;
            label3.Text = "Price Multiplier:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(307, 9);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(50, 13);
            label6.TabIndex = 46;
            label6.Text = "Account:";
            // 
            // cmbAccount
            // 
            cmbAccount.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cmbAccount.DropDownHeight = 150;
            cmbAccount.FormattingEnabled = true;
            cmbAccount.IntegralHeight = false;
            cmbAccount.Location = new System.Drawing.Point(363, 6);
            cmbAccount.Name = "cmbAccount";
            cmbAccount.SelectedValue = null;
            cmbAccount.Size = new System.Drawing.Size(142, 21);
            cmbAccount.TabIndex = 45;
            // 
            // nudQtyMultiplier
            // 
            nudQtyMultiplier.Location = new System.Drawing.Point(363, 107);
            nudQtyMultiplier.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudQtyMultiplier.Name = "nudQtyMultiplier";
            nudQtyMultiplier.Size = new System.Drawing.Size(67, 20);
            nudQtyMultiplier.TabIndex = 47;
            nudQtyMultiplier.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudQtyMultiplier.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(287, 107);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(70, 13);
            label7.TabIndex = 48;
            label7.Text = "Qty Multiplier:";
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(346, 418);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 49;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(427, 418);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 50;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnBrowse);
            panel1.Controls.Add(rbWorkspaceAny);
            panel1.Controls.Add(rbWorkspace);
            panel1.Controls.Add(tbWorkspace);
            panel1.Controls.Add(label4);
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(291, 51);
            panel1.TabIndex = 52;
            // 
            // btnBrowse
            // 
            btnBrowse.AutoSize = true;
            btnBrowse.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnBrowse.Location = new System.Drawing.Point(265, 5);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(26, 23);
            btnBrowse.TabIndex = 56;
            btnBrowse.Text = "...";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            // 
            // rbWorkspaceAny
            // 
            rbWorkspaceAny.AutoSize = true;
            rbWorkspaceAny.Location = new System.Drawing.Point(124, 32);
            rbWorkspaceAny.Name = "rbWorkspaceAny";
            rbWorkspaceAny.Size = new System.Drawing.Size(43, 17);
            rbWorkspaceAny.TabIndex = 55;
            rbWorkspaceAny.TabStop = true;
            rbWorkspaceAny.Text = "Any";
            rbWorkspaceAny.UseVisualStyleBackColor = true;
            rbWorkspaceAny.CheckedChanged += new System.EventHandler(rbWorkspace_CheckedChanged);
            // 
            // rbWorkspace
            // 
            rbWorkspace.AutoSize = true;
            rbWorkspace.Location = new System.Drawing.Point(124, 9);
            rbWorkspace.Name = "rbWorkspace";
            rbWorkspace.Size = new System.Drawing.Size(14, 13);
            rbWorkspace.TabIndex = 54;
            rbWorkspace.TabStop = true;
            rbWorkspace.UseVisualStyleBackColor = true;
            rbWorkspace.CheckedChanged += new System.EventHandler(rbWorkspace_CheckedChanged);
            // 
            // tbWorkspace
            // 
            tbWorkspace.Location = new System.Drawing.Point(144, 6);
            tbWorkspace.Name = "tbWorkspace";
            tbWorkspace.Size = new System.Drawing.Size(122, 20);
            tbWorkspace.TabIndex = 52;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(53, 6);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(65, 13);
            label4.TabIndex = 53;
            label4.Text = "Workspace:";
            // 
            // panel2
            // 
            panel2.Controls.Add(rbTSSymbolAny);
            panel2.Controls.Add(rbTSSymbol);
            panel2.Controls.Add(tbTSSymbol);
            panel2.Controls.Add(label5);
            panel2.Location = new System.Drawing.Point(0, 55);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(273, 49);
            panel2.TabIndex = 53;
            // 
            // rbTSSymbolAny
            // 
            rbTSSymbolAny.AutoSize = true;
            rbTSSymbolAny.Location = new System.Drawing.Point(124, 28);
            rbTSSymbolAny.Name = "rbTSSymbolAny";
            rbTSSymbolAny.Size = new System.Drawing.Size(142, 17);
            rbTSSymbolAny.TabIndex = 41;
            rbTSSymbolAny.TabStop = true;
            rbTSSymbolAny.Text = "Any (default symbol map)";
            rbTSSymbolAny.UseVisualStyleBackColor = true;
            rbTSSymbolAny.CheckedChanged += new System.EventHandler(rbTSSymbol_CheckedChanged);
            // 
            // rbTSSymbol
            // 
            rbTSSymbol.AutoSize = true;
            rbTSSymbol.Location = new System.Drawing.Point(124, 5);
            rbTSSymbol.Name = "rbTSSymbol";
            rbTSSymbol.Size = new System.Drawing.Size(14, 13);
            rbTSSymbol.TabIndex = 40;
            rbTSSymbol.TabStop = true;
            rbTSSymbol.UseVisualStyleBackColor = true;
            rbTSSymbol.CheckedChanged += new System.EventHandler(rbTSSymbol_CheckedChanged);
            // 
            // tbTSSymbol
            // 
            tbTSSymbol.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbTSSymbol.Location = new System.Drawing.Point(144, 5);
            tbTSSymbol.Name = "tbTSSymbol";
            tbTSSymbol.Size = new System.Drawing.Size(122, 20);
            tbTSSymbol.TabIndex = 39;
            tbTSSymbol.TextChanged += new System.EventHandler(tbTSSymbol_TextChanged);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(10, 5);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(76, 13);
            label5.TabIndex = 38;
            label5.Text = "AutoX Symbol:";
            // 
            // panel3
            // 
            panel3.Controls.Add(rbIntervalAny);
            panel3.Controls.Add(rbInterval);
            panel3.Controls.Add(tbInterval);
            panel3.Controls.Add(label2);
            panel3.Location = new System.Drawing.Point(0, 107);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(254, 52);
            panel3.TabIndex = 54;
            // 
            // rbIntervalAny
            // 
            rbIntervalAny.AutoSize = true;
            rbIntervalAny.Location = new System.Drawing.Point(124, 30);
            rbIntervalAny.Name = "rbIntervalAny";
            rbIntervalAny.Size = new System.Drawing.Size(43, 17);
            rbIntervalAny.TabIndex = 48;
            rbIntervalAny.TabStop = true;
            rbIntervalAny.Text = "Any";
            rbIntervalAny.UseVisualStyleBackColor = true;
            rbIntervalAny.CheckedChanged += new System.EventHandler(rbInterval_CheckedChanged);
            // 
            // rbInterval
            // 
            rbInterval.AutoSize = true;
            rbInterval.Location = new System.Drawing.Point(124, 7);
            rbInterval.Name = "rbInterval";
            rbInterval.Size = new System.Drawing.Size(14, 13);
            rbInterval.TabIndex = 47;
            rbInterval.TabStop = true;
            rbInterval.UseVisualStyleBackColor = true;
            rbInterval.CheckedChanged += new System.EventHandler(rbInterval_CheckedChanged);
            // 
            // tbInterval
            // 
            tbInterval.Location = new System.Drawing.Point(144, 4);
            tbInterval.Name = "tbInterval";
            tbInterval.Size = new System.Drawing.Size(84, 20);
            tbInterval.TabIndex = 46;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(73, 7);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(45, 13);
            label2.TabIndex = 45;
            label2.Text = "Interval:";
            // 
            // ofdWorkspace
            // 
            ofdWorkspace.AddExtension = false;
            ofdWorkspace.CheckFileExists = false;
            ofdWorkspace.CheckPathExists = false;
            ofdWorkspace.DefaultExt = "tsw";
            ofdWorkspace.Filter = "Workspace Files|*.tsw|All Files|*.*";
            ofdWorkspace.Title = "Workspace";
            // 
            // pnlTORLAFENSymbol
            // 
            pnlTORLAFENSymbol.Controls.Add(rbContract);
            pnlTORLAFENSymbol.Controls.Add(cmbContract);
            pnlTORLAFENSymbol.Controls.Add(rbBaseContract);
            pnlTORLAFENSymbol.Controls.Add(label1);
            pnlTORLAFENSymbol.Controls.Add(cmbBaseContract);
            pnlTORLAFENSymbol.Location = new System.Drawing.Point(290, 32);
            pnlTORLAFENSymbol.Name = "pnlTORLAFENSymbol";
            pnlTORLAFENSymbol.Size = new System.Drawing.Size(215, 50);
            pnlTORLAFENSymbol.TabIndex = 55;
            // 
            // rbContract
            // 
            rbContract.AutoSize = true;
            rbContract.Location = new System.Drawing.Point(73, 28);
            rbContract.Name = "rbContract";
            rbContract.Size = new System.Drawing.Size(14, 13);
            rbContract.TabIndex = 45;
            rbContract.TabStop = true;
            rbContract.UseVisualStyleBackColor = true;
            rbContract.CheckedChanged += new System.EventHandler(rbBaseContract_CheckedChanged);
            // 
            // cmbContract
            // 
            cmbContract.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cmbContract.DropDownHeight = 150;
            cmbContract.FormattingEnabled = true;
            cmbContract.IntegralHeight = false;
            cmbContract.Location = new System.Drawing.Point(93, 25);
            cmbContract.Name = "cmbContract";
            cmbContract.SelectedValue = null;
            cmbContract.Size = new System.Drawing.Size(122, 21);
            cmbContract.TabIndex = 44;
            // 
            // rbBaseContract
            // 
            rbBaseContract.AutoSize = true;
            rbBaseContract.Location = new System.Drawing.Point(73, 6);
            rbBaseContract.Name = "rbBaseContract";
            rbBaseContract.Size = new System.Drawing.Size(14, 13);
            rbBaseContract.TabIndex = 43;
            rbBaseContract.TabStop = true;
            rbBaseContract.UseVisualStyleBackColor = true;
            rbBaseContract.CheckedChanged += new System.EventHandler(rbBaseContract_CheckedChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(-2, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(44, 13);
            label1.TabIndex = 42;
            label1.Text = "Symbol:";
            // 
            // cmbBaseContract
            // 
            cmbBaseContract.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cmbBaseContract.DropDownHeight = 150;
            cmbBaseContract.FormattingEnabled = true;
            cmbBaseContract.IntegralHeight = false;
            cmbBaseContract.Location = new System.Drawing.Point(93, 3);
            cmbBaseContract.Name = "cmbBaseContract";
            cmbBaseContract.SelectedValue = null;
            cmbBaseContract.Size = new System.Drawing.Size(122, 21);
            cmbBaseContract.TabIndex = 41;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnEditDefaultOTM);
            groupBox1.Controls.Add(btnMappings);
            groupBox1.Controls.Add(cmbOTMMapping);
            groupBox1.Controls.Add(cmbOTMSignal);
            groupBox1.Controls.Add(btnClear);
            groupBox1.Controls.Add(btnRemove);
            groupBox1.Controls.Add(btnAdd);
            groupBox1.Controls.Add(lvOrderTypeMapping);
            groupBox1.Controls.Add(cmbDefaultOrderTypeMapping);
            groupBox1.Controls.Add(label8);
            groupBox1.Location = new System.Drawing.Point(12, 224);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(490, 188);
            groupBox1.TabIndex = 56;
            groupBox1.TabStop = false;
            groupBox1.Text = "Signals/Order Type Mapping";
            // 
            // btnEditDefaultOTM
            // 
            actionList.SetAction(btnEditDefaultOTM, "actEditDefaultOTM");
            btnEditDefaultOTM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnEditDefaultOTM.Location = new System.Drawing.Point(320, 19);
            btnEditDefaultOTM.Name = "btnEditDefaultOTM";
            btnEditDefaultOTM.Size = new System.Drawing.Size(26, 21);
            btnEditDefaultOTM.TabIndex = 9;
            btnEditDefaultOTM.Text = "...";
            btnEditDefaultOTM.UseVisualStyleBackColor = true;
            // 
            // btnMappings
            // 
            actionList.SetAction(btnMappings, "actManageMappings");
            btnMappings.Location = new System.Drawing.Point(409, 144);
            btnMappings.Name = "btnMappings";
            btnMappings.Size = new System.Drawing.Size(75, 23);
            btnMappings.TabIndex = 8;
            btnMappings.Text = "Mappings...";
            btnMappings.UseVisualStyleBackColor = true;
            // 
            // cmbOTMMapping
            // 
            cmbOTMMapping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbOTMMapping.FormattingEnabled = true;
            cmbOTMMapping.Location = new System.Drawing.Point(196, 104);
            cmbOTMMapping.Name = "cmbOTMMapping";
            cmbOTMMapping.Size = new System.Drawing.Size(121, 21);
            cmbOTMMapping.TabIndex = 7;
            cmbOTMMapping.Visible = false;
            cmbOTMMapping.SelectedIndexChanged += new System.EventHandler(cmbOTMMapping_SelectedIndexChanged);
            cmbOTMMapping.KeyUp += cmbOTMSignal_KeyUp;
            // 
            // cmbOTMSignal
            // 
            cmbOTMSignal.FormattingEnabled = true;
            cmbOTMSignal.Location = new System.Drawing.Point(43, 103);
            cmbOTMSignal.Name = "cmbOTMSignal";
            cmbOTMSignal.Size = new System.Drawing.Size(121, 21);
            cmbOTMSignal.TabIndex = 6;
            cmbOTMSignal.Visible = false;
            cmbOTMSignal.KeyUp += cmbOTMSignal_KeyUp;
            // 
            // btnClear
            // 
            actionList.SetAction(btnClear, "actClear");
            btnClear.Location = new System.Drawing.Point(409, 115);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(75, 23);
            btnClear.TabIndex = 5;
            btnClear.Text = "Clear";
            btnClear.UseVisualStyleBackColor = true;
            // 
            // btnRemove
            // 
            actionList.SetAction(btnRemove, "actRemove");
            btnRemove.Location = new System.Drawing.Point(409, 86);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new System.Drawing.Size(75, 23);
            btnRemove.TabIndex = 4;
            btnRemove.Text = "Remove";
            btnRemove.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            actionList.SetAction(btnAdd, "actAdd");
            btnAdd.Location = new System.Drawing.Point(409, 57);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(75, 23);
            btnAdd.TabIndex = 3;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            // 
            // lvOrderTypeMapping
            // 
            lvOrderTypeMapping.AllowColumnReorder = true;
            lvOrderTypeMapping.CustomColor = TORLAFEN.UI.View.CustomColor.MultilineRows;
            lvOrderTypeMapping.FullRowSelect = true;
            lvOrderTypeMapping.Location = new System.Drawing.Point(6, 46);
            lvOrderTypeMapping.Name = "lvOrderTypeMapping";
            lvOrderTypeMapping.SelectedObject = null;
            lvOrderTypeMapping.Size = new System.Drawing.Size(397, 136);
            lvOrderTypeMapping.SortColumn = "SignalOrderMapping";
            lvOrderTypeMapping.SortReverse = false;
            lvOrderTypeMapping.TabIndex = 2;
            lvOrderTypeMapping.UseCompatibleStateImageBehavior = false;
            lvOrderTypeMapping.View = System.Windows.Forms.View.Details;
            lvOrderTypeMapping.VirtualMode = true;
            lvOrderTypeMapping.OnShowEditor += new TORLAFEN.UI.View.EditableListView<ExtendedMapLine.SignalOrderMapping, SignalOrderMappingExtList>.OnShowEditorEvent(lvOrderTypeMapping_OnShowEditor);
            lvOrderTypeMapping.OnHideEditor += new TORLAFEN.UI.View.EditableListView<ExtendedMapLine.SignalOrderMapping, SignalOrderMappingExtList>.OnHideEditorEvent(lvOrderTypeMapping_OnHideEditor);
            // 
            // cmbDefaultOrderTypeMapping
            // 
            cmbDefaultOrderTypeMapping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbDefaultOrderTypeMapping.FormattingEnabled = true;
            cmbDefaultOrderTypeMapping.Location = new System.Drawing.Point(158, 19);
            cmbDefaultOrderTypeMapping.Name = "cmbDefaultOrderTypeMapping";
            cmbDefaultOrderTypeMapping.Size = new System.Drawing.Size(162, 21);
            cmbDefaultOrderTypeMapping.TabIndex = 1;
            cmbDefaultOrderTypeMapping.SelectedIndexChanged += new System.EventHandler(cmbDefaultOrderTypeMapping_SelectedIndexChanged);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(11, 22);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(144, 13);
            label8.TabIndex = 0;
            label8.Text = "Default Order Type Mapping:";
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(groupOrderTypeMapping);
            actionList.DesignAtRuntime = false;
            actionList.Images = null;
            actionList.UpdateEnabled = true;
            actionList.Update += actionList_Update;
            // 
            // groupOrderTypeMapping
            // 
            groupOrderTypeMapping.Actions.AddRange(new Action[] { actAdd, actRemove, actClear, actManageMappings, actEditDefaultOTM });
            groupOrderTypeMapping.Name = "groupOrderTypeMapping";
            groupOrderTypeMapping.Text = "Order Type Mapping";
            // 
            // actAdd
            // 
            actAdd.IntroductionDate = new System.DateTime(2008, 2, 15, 15, 48, 20, 0);
            actAdd.Name = "actAdd";
            actAdd.Text = "Add";
            actAdd.Click += new System.EventHandler(actAdd_Click);
            // 
            // actRemove
            // 
            actRemove.IntroductionDate = new System.DateTime(2008, 2, 15, 15, 48, 30, 640);
            actRemove.Name = "actRemove";
            actRemove.Text = "Remove";
            actRemove.Click += new System.EventHandler(actRemove_Click);
            // 
            // actClear
            // 
            actClear.IntroductionDate = new System.DateTime(2008, 2, 15, 15, 48, 41, 187);
            actClear.Name = "actClear";
            actClear.Text = "Clear";
            actClear.Click += new System.EventHandler(actClear_Click);
            // 
            // actManageMappings
            // 
            actManageMappings.IntroductionDate = new System.DateTime(2008, 2, 20, 12, 41, 56, 468);
            actManageMappings.Name = "actManageMappings";
            actManageMappings.Text = "Mappings...";
            actManageMappings.ToolTipText = "Manage Mappings";
            actManageMappings.Click += new System.EventHandler(actManageMappings_Click);
            // 
            // actEditDefaultOTM
            // 
            actEditDefaultOTM.IntroductionDate = new System.DateTime(2008, 2, 20, 13, 16, 22, 984);
            actEditDefaultOTM.Name = "actEditDefaultOTM";
            actEditDefaultOTM.Text = "...";
            actEditDefaultOTM.ToolTipText = "Edit default order type mapping";
            actEditDefaultOTM.Click += new System.EventHandler(actEditDefaultOTM_Click);
            // 
            // chkDuplicates
            // 
            chkDuplicates.AutoSize = true;
            chkDuplicates.Location = new System.Drawing.Point(6, 0);
            chkDuplicates.Name = "chkDuplicates";
            chkDuplicates.Size = new System.Drawing.Size(142, 17);
            chkDuplicates.TabIndex = 57;
            chkDuplicates.Text = "Check Duplicate Signals";
            chkDuplicates.UseVisualStyleBackColor = true;
            chkDuplicates.CheckedChanged += new System.EventHandler(chkDuplicates_CheckedChanged);
            // 
            // gbCheckDuplicates
            // 
            gbCheckDuplicates.Controls.Add(label9);
            gbCheckDuplicates.Controls.Add(rbNaturalHours);
            gbCheckDuplicates.Controls.Add(rbSessionHours);
            gbCheckDuplicates.Controls.Add(chkDuplicates);
            gbCheckDuplicates.Location = new System.Drawing.Point(12, 165);
            gbCheckDuplicates.Name = "gbCheckDuplicates";
            gbCheckDuplicates.Size = new System.Drawing.Size(490, 53);
            gbCheckDuplicates.TabIndex = 58;
            gbCheckDuplicates.TabStop = false;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(6, 20);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(111, 13);
            label9.TabIndex = 60;
            label9.Text = "For bar building, used:";
            // 
            // rbNaturalHours
            // 
            rbNaturalHours.AutoSize = true;
            rbNaturalHours.Location = new System.Drawing.Point(222, 20);
            rbNaturalHours.Name = "rbNaturalHours";
            rbNaturalHours.Size = new System.Drawing.Size(90, 17);
            rbNaturalHours.TabIndex = 59;
            rbNaturalHours.TabStop = true;
            rbNaturalHours.Text = "Natural Hours";
            rbNaturalHours.UseVisualStyleBackColor = true;
            // 
            // rbSessionHours
            // 
            rbSessionHours.AutoSize = true;
            rbSessionHours.Location = new System.Drawing.Point(123, 20);
            rbSessionHours.Name = "rbSessionHours";
            rbSessionHours.Size = new System.Drawing.Size(93, 17);
            rbSessionHours.TabIndex = 58;
            rbSessionHours.TabStop = true;
            rbSessionHours.Text = "Session Hours";
            rbSessionHours.UseVisualStyleBackColor = true;
            // 
            // ExtendedMappingForm
            // 
            ClientSize = new System.Drawing.Size(514, 453);
            Controls.Add(gbCheckDuplicates);
            Controls.Add(groupBox1);
            Controls.Add(pnlTORLAFENSymbol);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(nudQtyMultiplier);
            Controls.Add(label7);
            Controls.Add(label6);
            Controls.Add(cmbAccount);
            Controls.Add(nudPriceMultiplier);
            Controls.Add(label3);
            Name = "ExtendedMappingForm";
            Text = "AutoX Mapping";
            ((System.ComponentModel.ISupportInitialize)(nudPriceMultiplier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(nudQtyMultiplier)).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            pnlTORLAFENSymbol.ResumeLayout(false);
            pnlTORLAFENSymbol.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(actionList)).EndInit();
            gbCheckDuplicates.ResumeLayout(false);
            gbCheckDuplicates.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private NumericUpDown nudPriceMultiplier;
        private Label label3;
        private Label label6;
        private AccountOrBlockCombo cmbAccount;
        private NumericUpDown nudQtyMultiplier;
        private Label label7;
        private Button btnOK;
        private Button btnCancel;
        private Panel panel1;
        private Button btnBrowse;
        private RadioButton rbWorkspaceAny;
        private RadioButton rbWorkspace;
        private TextBox tbWorkspace;
        private Label label4;
        private Panel panel2;
        private RadioButton rbTSSymbolAny;
        private RadioButton rbTSSymbol;
        private TextBox tbTSSymbol;
        private Label label5;
        private Panel panel3;
        private RadioButton rbIntervalAny;
        private RadioButton rbInterval;
        private TextBox tbInterval;
        private Label label2;
        private OpenFileDialog ofdWorkspace;
        private Panel pnlTORLAFENSymbol;
        private RadioButton rbContract;
        private ContractCombo cmbContract;
        private RadioButton rbBaseContract;
        private Label label1;
        private BaseContractCombo cmbBaseContract;
        private GroupBox groupBox1;
        private OrderTapMappingListView lvOrderTypeMapping;
        private ComboBox cmbDefaultOrderTypeMapping;
        private Label label8;
        private Button btnClear;
        private Button btnRemove;
        private Button btnAdd;
        private ActionList actionList;
        private ActionGroup groupOrderTypeMapping;
        private Action actAdd;
        private Action actRemove;
        private Action actClear;
        private ComboBox cmbOTMMapping;
        private ComboBox cmbOTMSignal;
        private Button btnMappings;
        private Action actManageMappings;
        private Button btnEditDefaultOTM;
        private Action actEditDefaultOTM;
        private CheckBox chkDuplicates;
        private GroupBox gbCheckDuplicates;
        private Label label9;
        private RadioButton rbNaturalHours;
        private RadioButton rbSessionHours;
    }
}
