/*
 * Lets the user edit a QuotesDisplayConfig of row colours, fonts, tick highlighting and grid
 * settings. The caller sets the public config field before showing the dialog. The Load handler
 * copies that field into the controls, and the controls, including the font example labels, hold
 * the edits until SaveSettings copies them back out. Save writes into config itself, while Apply
 * writes into a fresh config and raises OnApplySettings. If Apply was used, Cancel raises the
 * event again with config, and the m_Applied flag links these two handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// btnSave and btnCancel carry DialogResult OK and Cancel, so either click also closes the
    /// dialog when it is shown modally.
    /// </summary>
    public class QuotesDisplaySettingsDialog : DialogBase
    {
        /// <summary>
        /// Set by Apply and never cleared, so after one Apply every later Cancel re-raises
        /// OnApplySettings with config.
        /// </summary>
        private bool m_Applied = false;
        
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private ColorCombo clrHeaderRow;
        private ColorCombo clrSelectedRow;
        private ColorCombo clrEvenRow;
        private ColorCombo clrOddRow;
        private System.Windows.Forms.NumericUpDown numRowsToRotateEvenRowColor;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private ColorCombo clrNewHigh;
        private ColorCombo clrVerticalGridLine;
        private ColorCombo clrHorizontalGridLine;
        private ColorCombo clrNewLow;
        private System.Windows.Forms.CheckBox chkShowVerticalGridLines;
        private System.Windows.Forms.CheckBox chkShowHorizontalGridLines;
        private System.Windows.Forms.CheckBox chkSymbosAsColumns;
        private ColorCombo clrDownTick;
        private ColorCombo clrUpTick;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label lblHeaderFontExample;
        private System.Windows.Forms.Button btnChangeHeaderFont;
        private System.Windows.Forms.Button btnChangeDefaultFont;
        private System.Windows.Forms.Label lblDefaultFontExample;
        private System.Windows.Forms.RadioButton rbUseOddColorForBlank;
        private System.Windows.Forms.RadioButton rbRotateEvenRowColor;
        private System.Windows.Forms.CheckBox chkUseSystemColor;
        private System.Windows.Forms.Label label6;
        private ColoringMethodCombo cmbMethod;
        private System.Windows.Forms.Button btnApply;
        /// <summary>
        /// Read by Load and overwritten in place only by Save. Apply never touches it, so until
        /// Save it still holds the values the dialog opened with.
        /// </summary>
        public QuotesDisplayConfig config = new QuotesDisplayConfig();

        public QuotesDisplaySettingsDialog() {
            InitializeComponent();
        }
        /// <summary>
        /// Raised by Apply with a new config built from the controls, and by Cancel with config to
        /// undo an earlier Apply.
        /// </summary>
        public event EventHandler<DisplaySettingsEventArgs> OnApplySettings;
        /// <summary>
        /// Copies every control into cfg field by field. Load does the reverse, so a setting added
        /// to one method must be added to the other.
        /// </summary>
        private void SaveSettings(QuotesDisplayConfig cfg)
        {
            cfg.EvenRowColor = clrEvenRow.Color;
            cfg.HeaderRowColor = clrHeaderRow.Color;
            // When the system-colour box is checked, the combo's own colour is ignored and
            // SystemColors.Highlight is stored instead.
            cfg.SelectedRowColor = chkUseSystemColor.Checked ? SystemColors.Highlight : clrSelectedRow.Color;
            cfg.OddRowColor = clrOddRow.Color;
            cfg.UseOddColorForBlank = rbUseOddColorForBlank.Checked;
            cfg.RotateEvenRowColor = rbRotateEvenRowColor.Checked;
            // InitializeComponent limits the spinner's decimal Value to 1–99, so the cast to int
            // keeps it exactly; for example, 3 stays 3.
            cfg.RowsToRotateEvenRowColor = (int)numRowsToRotateEvenRowColor.Value;
            // The example labels double as storage. The font dialogs write their result only to
            // these labels, and the font and colour are read back here.
            cfg.HeaderFont = lblHeaderFontExample.Font;
            cfg.HeaderFontColor = lblHeaderFontExample.ForeColor;
            cfg.DefaultFont = lblDefaultFontExample.Font;
            cfg.DefaultFontColor = lblDefaultFontExample.ForeColor;
            cfg.UpTickColor = clrUpTick.Color;
            cfg.DownTickColor = clrDownTick.Color;
            cfg.NewHighColor = clrNewHigh.Color;
            cfg.NewLowColor = clrNewLow.Color;
            cfg.HighlightMethod = cmbMethod.SelectedValue;
            cfg.SymbolsAsColumns = chkSymbosAsColumns.Checked;
            cfg.ShowHorizontalGrid = chkShowHorizontalGridLines.Checked;
            cfg.ShowVerticalGrid = chkShowVerticalGridLines.Checked;
            cfg.VerticalGridColor = clrVerticalGridLine.Color;
            cfg.HorizontalGridColor = clrHorizontalGridLine.Color;
        }

        /// <summary>
        /// Runs before the form closes with DialogResult OK, writing the edits into config for the
        /// caller to read afterwards.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            SaveSettings(config);
        }

        private void QuotesDisplaySettingsDialog_Load(object sender, EventArgs e) {
            clrEvenRow.Color = config.EvenRowColor;
            clrHeaderRow.Color = config.HeaderRowColor;
            clrSelectedRow.Color = config.SelectedRowColor;
            // The box is checked only when the stored colour equals SystemColors.Highlight. Color
            // equality also compares the known-colour state, so an ARGB colour with the same
            // channel values does not match.
            chkUseSystemColor.Checked = config.SelectedRowColor == SystemColors.Highlight;
            clrOddRow.Color = config.OddRowColor;
            rbUseOddColorForBlank.Checked = config.UseOddColorForBlank;
            rbRotateEvenRowColor.Checked = config.RotateEvenRowColor;
            // NumericUpDown throws when given a value outside its 1–99 Minimum and Maximum, so a
            // stored value of 0 fails here.
            numRowsToRotateEvenRowColor.Value = config.RowsToRotateEvenRowColor;
            lblHeaderFontExample.Font = config.HeaderFont;
            lblHeaderFontExample.ForeColor = config.HeaderFontColor;
            lblDefaultFontExample.Font = config.DefaultFont;
            lblDefaultFontExample.ForeColor = config.DefaultFontColor;
            clrUpTick.Color = config.UpTickColor;
            clrDownTick.Color = config.DownTickColor;
            clrNewHigh.Color = config.NewHighColor;
            clrNewLow.Color = config.NewLowColor;
            cmbMethod.SelectedValue = config.HighlightMethod;
            chkSymbosAsColumns.Checked = config.SymbolsAsColumns;
            chkShowHorizontalGridLines.Checked = config.ShowHorizontalGrid;
            chkShowVerticalGridLines.Checked = config.ShowVerticalGrid;
            clrVerticalGridLine.Color = config.VerticalGridColor;
            clrHorizontalGridLine.Color = config.HorizontalGridColor;
        }

        /// <summary>
        /// Seeds the font dialog with the label's current font and colour. On OK both go back onto
        /// the label; on any other result the label is left unchanged.
        /// </summary>
        private void btnChangeHeaderFont_Click(object sender, EventArgs e) {
            FontDialogEx dlg = new FontDialogEx();
            dlg.Font = lblHeaderFontExample.Font;
            dlg.ShowColor = true;
            dlg.Color = lblHeaderFontExample.ForeColor;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                lblHeaderFontExample.Font = dlg.Font;
                lblHeaderFontExample.ForeColor = dlg.Color;
            }
        }

        /// <summary>
        /// Works like the header font handler, but feeds DefaultFont and DefaultFontColor through
        /// the default example label.
        /// </summary>
        private void btnChangeDefaultFont_Click(object sender, EventArgs e) {
            FontDialogEx dlg = new FontDialogEx();
            dlg.Font = lblDefaultFontExample.Font;
            dlg.Color = lblDefaultFontExample.ForeColor;
            dlg.ShowColor = true;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                lblDefaultFontExample.Font = dlg.Font;
                lblDefaultFontExample.ForeColor = dlg.Color;
            }
        }

        /// <summary>
        /// Carries the config passed to OnApplySettings listeners; Config is set only by the
        /// constructor.
        /// </summary>
        public class DisplaySettingsEventArgs : EventArgs {
            public QuotesDisplayConfig Config { get; private set; }
            public DisplaySettingsEventArgs(QuotesDisplayConfig config) {
                Config = config;
            }
        }
        private void btnApply_Click(object sender, EventArgs e) {
            // A separate object is built here so that config keeps the values from Load, which
            // Cancel can then send back.
            QuotesDisplayConfig config = new QuotesDisplayConfig();
            SaveSettings(config);
            OnApplySettings(this, new DisplaySettingsEventArgs(config));
            m_Applied = true;
        }

        /// <summary>
        /// Runs as the form closes with DialogResult Cancel. After an Apply, the listener receives
        /// config again, which still holds the values loaded into the dialog because Save was not
        /// clicked.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            if (m_Applied) {
                // changes were aplied to the control, but not saved
                // restore to the previous settings
                OnApplySettings(this, new DisplaySettingsEventArgs(config));
            }
        }

        /// <summary>
        /// Keeps the checkbox in step with the combo. Choosing the highlight colour checks it, and
        /// any other colour clears it.
        /// </summary>
        private void clrSelectedRow_SelectedIndexChanged(object sender, EventArgs e) {
            chkUseSystemColor.Checked = clrSelectedRow.Color == SystemColors.Highlight;
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then passes the call to the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotesDisplaySettingsDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkUseSystemColor = new System.Windows.Forms.CheckBox();
            this.rbRotateEvenRowColor = new System.Windows.Forms.RadioButton();
            this.rbUseOddColorForBlank = new System.Windows.Forms.RadioButton();
            this.numRowsToRotateEvenRowColor = new System.Windows.Forms.NumericUpDown();
            this.clrSelectedRow = new TORLAFEN.UI.ColorCombo();
            this.clrEvenRow = new TORLAFEN.UI.ColorCombo();
            this.clrOddRow = new TORLAFEN.UI.ColorCombo();
            this.clrHeaderRow = new TORLAFEN.UI.ColorCombo();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnChangeHeaderFont = new System.Windows.Forms.Button();
            this.lblHeaderFontExample = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnChangeDefaultFont = new System.Windows.Forms.Button();
            this.lblDefaultFontExample = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmbMethod = new TORLAFEN.API.UI.QuotesDisplaySettingsDialog.ColoringMethodCombo();
            this.label6 = new System.Windows.Forms.Label();
            this.clrDownTick = new TORLAFEN.UI.ColorCombo();
            this.clrUpTick = new TORLAFEN.UI.ColorCombo();
            this.clrNewLow = new TORLAFEN.UI.ColorCombo();
            this.label19 = new System.Windows.Forms.Label();
            this.clrNewHigh = new TORLAFEN.UI.ColorCombo();
            this.label18 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkShowVerticalGridLines = new System.Windows.Forms.CheckBox();
            this.chkShowHorizontalGridLines = new System.Windows.Forms.CheckBox();
            this.chkSymbosAsColumns = new System.Windows.Forms.CheckBox();
            this.clrVerticalGridLine = new TORLAFEN.UI.ColorCombo();
            this.label17 = new System.Windows.Forms.Label();
            this.clrHorizontalGridLine = new TORLAFEN.UI.ColorCombo();
            this.label16 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRowsToRotateEvenRowColor)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkUseSystemColor);
            this.groupBox1.Controls.Add(this.rbRotateEvenRowColor);
            this.groupBox1.Controls.Add(this.rbUseOddColorForBlank);
            this.groupBox1.Controls.Add(this.numRowsToRotateEvenRowColor);
            this.groupBox1.Controls.Add(this.clrSelectedRow);
            this.groupBox1.Controls.Add(this.clrEvenRow);
            this.groupBox1.Controls.Add(this.clrOddRow);
            this.groupBox1.Controls.Add(this.clrHeaderRow);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkUseSystemColor
            // 
            resources.ApplyResources(this.chkUseSystemColor, "chkUseSystemColor");
            this.chkUseSystemColor.Name = "chkUseSystemColor";
            this.chkUseSystemColor.UseVisualStyleBackColor = true;
            // 
            // rbRotateEvenRowColor
            // 
            resources.ApplyResources(this.rbRotateEvenRowColor, "rbRotateEvenRowColor");
            this.rbRotateEvenRowColor.Name = "rbRotateEvenRowColor";
            this.rbRotateEvenRowColor.TabStop = true;
            this.rbRotateEvenRowColor.UseVisualStyleBackColor = true;
            // 
            // rbUseOddColorForBlank
            // 
            resources.ApplyResources(this.rbUseOddColorForBlank, "rbUseOddColorForBlank");
            this.rbUseOddColorForBlank.Name = "rbUseOddColorForBlank";
            this.rbUseOddColorForBlank.TabStop = true;
            this.rbUseOddColorForBlank.UseVisualStyleBackColor = true;
            // 
            // numRowsToRotateEvenRowColor
            // 
            resources.ApplyResources(this.numRowsToRotateEvenRowColor, "numRowsToRotateEvenRowColor");
            this.numRowsToRotateEvenRowColor.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numRowsToRotateEvenRowColor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRowsToRotateEvenRowColor.Name = "numRowsToRotateEvenRowColor";
            this.numRowsToRotateEvenRowColor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // clrSelectedRow
            // 
            this.clrSelectedRow.Color = System.Drawing.Color.Empty;
            this.clrSelectedRow.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrSelectedRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrSelectedRow.FormattingEnabled = true;
            resources.ApplyResources(this.clrSelectedRow, "clrSelectedRow");
            this.clrSelectedRow.Name = "clrSelectedRow";
            this.clrSelectedRow.SelectedIndexChanged += new System.EventHandler(this.clrSelectedRow_SelectedIndexChanged);
            // 
            // clrEvenRow
            // 
            this.clrEvenRow.Color = System.Drawing.Color.Empty;
            this.clrEvenRow.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrEvenRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrEvenRow.FormattingEnabled = true;
            resources.ApplyResources(this.clrEvenRow, "clrEvenRow");
            this.clrEvenRow.Name = "clrEvenRow";
            // 
            // clrOddRow
            // 
            this.clrOddRow.Color = System.Drawing.Color.Empty;
            this.clrOddRow.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrOddRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrOddRow.FormattingEnabled = true;
            resources.ApplyResources(this.clrOddRow, "clrOddRow");
            this.clrOddRow.Name = "clrOddRow";
            // 
            // clrHeaderRow
            // 
            this.clrHeaderRow.Color = System.Drawing.Color.Empty;
            this.clrHeaderRow.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrHeaderRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrHeaderRow.FormattingEnabled = true;
            resources.ApplyResources(this.clrHeaderRow, "clrHeaderRow");
            this.clrHeaderRow.Name = "clrHeaderRow";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnChangeHeaderFont);
            this.groupBox2.Controls.Add(this.lblHeaderFontExample);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btnChangeHeaderFont
            // 
            resources.ApplyResources(this.btnChangeHeaderFont, "btnChangeHeaderFont");
            this.btnChangeHeaderFont.Name = "btnChangeHeaderFont";
            this.btnChangeHeaderFont.UseVisualStyleBackColor = true;
            this.btnChangeHeaderFont.Click += new System.EventHandler(this.btnChangeHeaderFont_Click);
            // 
            // lblHeaderFontExample
            // 
            this.lblHeaderFontExample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblHeaderFontExample, "lblHeaderFontExample");
            this.lblHeaderFontExample.Name = "lblHeaderFontExample";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnChangeDefaultFont);
            this.groupBox3.Controls.Add(this.lblDefaultFontExample);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnChangeDefaultFont
            // 
            resources.ApplyResources(this.btnChangeDefaultFont, "btnChangeDefaultFont");
            this.btnChangeDefaultFont.Name = "btnChangeDefaultFont";
            this.btnChangeDefaultFont.UseVisualStyleBackColor = true;
            this.btnChangeDefaultFont.Click += new System.EventHandler(this.btnChangeDefaultFont_Click);
            // 
            // lblDefaultFontExample
            // 
            this.lblDefaultFontExample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblDefaultFontExample, "lblDefaultFontExample");
            this.lblDefaultFontExample.Name = "lblDefaultFontExample";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmbMethod);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.clrDownTick);
            this.groupBox4.Controls.Add(this.clrUpTick);
            this.groupBox4.Controls.Add(this.clrNewLow);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.clrNewHigh);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.label14);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // cmbMethod
            // 
            this.cmbMethod.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmbMethod.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cmbMethod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbMethod.DropDownHeight = 150;
            this.cmbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMethod.FormattingEnabled = true;
            resources.ApplyResources(this.cmbMethod, "cmbMethod");
            this.cmbMethod.Name = "cmbMethod";
            this.cmbMethod.SelectedValue = HighlightMethod.Outlining;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // clrDownTick
            // 
            this.clrDownTick.Color = System.Drawing.Color.Empty;
            this.clrDownTick.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrDownTick.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrDownTick.FormattingEnabled = true;
            resources.ApplyResources(this.clrDownTick, "clrDownTick");
            this.clrDownTick.Name = "clrDownTick";
            // 
            // clrUpTick
            // 
            this.clrUpTick.Color = System.Drawing.Color.Empty;
            this.clrUpTick.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrUpTick.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrUpTick.FormattingEnabled = true;
            resources.ApplyResources(this.clrUpTick, "clrUpTick");
            this.clrUpTick.Name = "clrUpTick";
            // 
            // clrNewLow
            // 
            this.clrNewLow.Color = System.Drawing.Color.Empty;
            this.clrNewLow.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrNewLow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrNewLow.FormattingEnabled = true;
            resources.ApplyResources(this.clrNewLow, "clrNewLow");
            this.clrNewLow.Name = "clrNewLow";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // clrNewHigh
            // 
            this.clrNewHigh.Color = System.Drawing.Color.Empty;
            this.clrNewHigh.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrNewHigh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrNewHigh.FormattingEnabled = true;
            resources.ApplyResources(this.clrNewHigh, "clrNewHigh");
            this.clrNewHigh.Name = "clrNewHigh";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkShowVerticalGridLines);
            this.groupBox5.Controls.Add(this.chkShowHorizontalGridLines);
            this.groupBox5.Controls.Add(this.chkSymbosAsColumns);
            this.groupBox5.Controls.Add(this.clrVerticalGridLine);
            this.groupBox5.Controls.Add(this.label17);
            this.groupBox5.Controls.Add(this.clrHorizontalGridLine);
            this.groupBox5.Controls.Add(this.label16);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // chkShowVerticalGridLines
            // 
            resources.ApplyResources(this.chkShowVerticalGridLines, "chkShowVerticalGridLines");
            this.chkShowVerticalGridLines.Name = "chkShowVerticalGridLines";
            this.chkShowVerticalGridLines.UseVisualStyleBackColor = true;
            // 
            // chkShowHorizontalGridLines
            // 
            resources.ApplyResources(this.chkShowHorizontalGridLines, "chkShowHorizontalGridLines");
            this.chkShowHorizontalGridLines.Name = "chkShowHorizontalGridLines";
            this.chkShowHorizontalGridLines.UseVisualStyleBackColor = true;
            // 
            // chkSymbosAsColumns
            // 
            resources.ApplyResources(this.chkSymbosAsColumns, "chkSymbosAsColumns");
            this.chkSymbosAsColumns.Name = "chkSymbosAsColumns";
            this.chkSymbosAsColumns.UseVisualStyleBackColor = true;
            // 
            // clrVerticalGridLine
            // 
            this.clrVerticalGridLine.Color = System.Drawing.Color.Empty;
            this.clrVerticalGridLine.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrVerticalGridLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrVerticalGridLine.FormattingEnabled = true;
            resources.ApplyResources(this.clrVerticalGridLine, "clrVerticalGridLine");
            this.clrVerticalGridLine.Name = "clrVerticalGridLine";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // clrHorizontalGridLine
            // 
            this.clrHorizontalGridLine.Color = System.Drawing.Color.Empty;
            this.clrHorizontalGridLine.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clrHorizontalGridLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clrHorizontalGridLine.FormattingEnabled = true;
            resources.ApplyResources(this.clrHorizontalGridLine, "clrHorizontalGridLine");
            this.clrHorizontalGridLine.Name = "clrHorizontalGridLine";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // QuotesDisplaySettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "QuotesDisplaySettingsDialog";
            this.Load += new System.EventHandler(this.QuotesDisplaySettingsDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRowsToRotateEvenRowColor)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);

        }
#endregion

        /// <summary>
        /// Closes EnumExtCombo over HighlightMethod as a plain named type. InitializeComponent
        /// creates it as cmbMethod, and Load and SaveSettings read and write its SelectedValue.
        /// </summary>
        public class ColoringMethodCombo : TORLAFEN.UI.Controls.EnumExtCombo<HighlightMethod> {
                        
        }
    }
}
