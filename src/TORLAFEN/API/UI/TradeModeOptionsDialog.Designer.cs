namespace TORLAFEN.API.UI
{
    partial class TradeModeOptionsDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradeModeOptionsDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpDisplay = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.rbPLSMHide = new System.Windows.Forms.RadioButton();
            this.rbPLSMTicks = new System.Windows.Forms.RadioButton();
            this.rbPLSMPoints = new System.Windows.Forms.RadioButton();
            this.rbPLSMCurrency = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbCancelWOonReverse = new System.Windows.Forms.CheckBox();
            this.cbCancelWOonExitAll = new System.Windows.Forms.CheckBox();
            this.grOptions = new System.Windows.Forms.GroupBox();
            this.cbCurrencyPL = new System.Windows.Forms.CheckBox();
            this.cbOpenPL = new System.Windows.Forms.CheckBox();
            this.tpNumberPad = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tbNumPad9 = new System.Windows.Forms.TextBox();
            this.tbNumPad8 = new System.Windows.Forms.TextBox();
            this.tbNumPad7 = new System.Windows.Forms.TextBox();
            this.tbNumPad6 = new System.Windows.Forms.TextBox();
            this.tbNumPad5 = new System.Windows.Forms.TextBox();
            this.tbNumPad4 = new System.Windows.Forms.TextBox();
            this.tbNumPad3 = new System.Windows.Forms.TextBox();
            this.tbNumPad2 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tbNumPad1 = new System.Windows.Forms.TextBox();
            this.btnNumPadSetDefaults = new System.Windows.Forms.Button();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.chbAllowEntireBracketModification = new System.Windows.Forms.CheckBox();
            this.fontDialog = new TORLAFEN.UI.FontDialogEx();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpDisplay.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grOptions.SuspendLayout();
            this.tpNumberPad.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpDisplay);
            this.tabControl1.Controls.Add(this.tpNumberPad);
            this.tabControl1.Controls.Add(this.tabPage1);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tpDisplay
            // 
            this.tpDisplay.Controls.Add(this.groupBox9);
            this.tpDisplay.Controls.Add(this.groupBox4);
            this.tpDisplay.Controls.Add(this.grOptions);
            resources.ApplyResources(this.tpDisplay, "tpDisplay");
            this.tpDisplay.Name = "tpDisplay";
            this.tpDisplay.UseVisualStyleBackColor = true;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.rbPLSMHide);
            this.groupBox9.Controls.Add(this.rbPLSMTicks);
            this.groupBox9.Controls.Add(this.rbPLSMPoints);
            this.groupBox9.Controls.Add(this.rbPLSMCurrency);
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // rbPLSMHide
            // 
            resources.ApplyResources(this.rbPLSMHide, "rbPLSMHide");
            this.rbPLSMHide.Name = "rbPLSMHide";
            this.rbPLSMHide.TabStop = true;
            this.rbPLSMHide.Tag = "Hide";
            this.rbPLSMHide.UseVisualStyleBackColor = true;
            this.rbPLSMHide.CheckedChanged += new System.EventHandler(this.rbPLSMCurrency_CheckedChanged);
            // 
            // rbPLSMTicks
            // 
            resources.ApplyResources(this.rbPLSMTicks, "rbPLSMTicks");
            this.rbPLSMTicks.Name = "rbPLSMTicks";
            this.rbPLSMTicks.TabStop = true;
            this.rbPLSMTicks.Tag = "Ticks";
            this.rbPLSMTicks.UseVisualStyleBackColor = true;
            this.rbPLSMTicks.CheckedChanged += new System.EventHandler(this.rbPLSMCurrency_CheckedChanged);
            // 
            // rbPLSMPoints
            // 
            resources.ApplyResources(this.rbPLSMPoints, "rbPLSMPoints");
            this.rbPLSMPoints.Name = "rbPLSMPoints";
            this.rbPLSMPoints.TabStop = true;
            this.rbPLSMPoints.Tag = "Points";
            this.rbPLSMPoints.UseVisualStyleBackColor = true;
            this.rbPLSMPoints.CheckedChanged += new System.EventHandler(this.rbPLSMCurrency_CheckedChanged);
            // 
            // rbPLSMCurrency
            // 
            resources.ApplyResources(this.rbPLSMCurrency, "rbPLSMCurrency");
            this.rbPLSMCurrency.Name = "rbPLSMCurrency";
            this.rbPLSMCurrency.TabStop = true;
            this.rbPLSMCurrency.Tag = "Currency";
            this.rbPLSMCurrency.UseVisualStyleBackColor = true;
            this.rbPLSMCurrency.CheckedChanged += new System.EventHandler(this.rbPLSMCurrency_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbCancelWOonReverse);
            this.groupBox4.Controls.Add(this.cbCancelWOonExitAll);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // cbCancelWOonReverse
            // 
            resources.ApplyResources(this.cbCancelWOonReverse, "cbCancelWOonReverse");
            this.cbCancelWOonReverse.Name = "cbCancelWOonReverse";
            this.cbCancelWOonReverse.UseVisualStyleBackColor = true;
            this.cbCancelWOonReverse.CheckedChanged += new System.EventHandler(this.cbCancelWOonReverse_CheckedChanged);
            // 
            // cbCancelWOonExitAll
            // 
            resources.ApplyResources(this.cbCancelWOonExitAll, "cbCancelWOonExitAll");
            this.cbCancelWOonExitAll.Name = "cbCancelWOonExitAll";
            this.cbCancelWOonExitAll.UseVisualStyleBackColor = true;
            this.cbCancelWOonExitAll.CheckedChanged += new System.EventHandler(this.cbCancelWOonExitAll_CheckedChanged);
            // 
            // grOptions
            // 
            resources.ApplyResources(this.grOptions, "grOptions");
            this.grOptions.Controls.Add(this.cbCurrencyPL);
            this.grOptions.Controls.Add(this.cbOpenPL);
            this.grOptions.Name = "grOptions";
            this.grOptions.TabStop = false;
            // 
            // cbCurrencyPL
            // 
            resources.ApplyResources(this.cbCurrencyPL, "cbCurrencyPL");
            this.cbCurrencyPL.Name = "cbCurrencyPL";
            this.cbCurrencyPL.UseVisualStyleBackColor = true;
            this.cbCurrencyPL.CheckedChanged += new System.EventHandler(this.cbCurrencyPL_CheckedChanged);
            // 
            // cbOpenPL
            // 
            resources.ApplyResources(this.cbOpenPL, "cbOpenPL");
            this.cbOpenPL.Name = "cbOpenPL";
            this.cbOpenPL.UseVisualStyleBackColor = true;
            this.cbOpenPL.CheckedChanged += new System.EventHandler(this.cbOpenPL_CheckedChanged);
            // 
            // tpNumberPad
            // 
            this.tpNumberPad.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tpNumberPad, "tpNumberPad");
            this.tpNumberPad.Name = "tpNumberPad";
            this.tpNumberPad.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad9, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad8, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad7, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad6, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad5, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad3, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbNumPad1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnNumPadSetDefaults, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tbNumPad9
            // 
            resources.ApplyResources(this.tbNumPad9, "tbNumPad9");
            this.tbNumPad9.Name = "tbNumPad9";
            this.tbNumPad9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // tbNumPad8
            // 
            resources.ApplyResources(this.tbNumPad8, "tbNumPad8");
            this.tbNumPad8.Name = "tbNumPad8";
            this.tbNumPad8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // tbNumPad7
            // 
            resources.ApplyResources(this.tbNumPad7, "tbNumPad7");
            this.tbNumPad7.Name = "tbNumPad7";
            this.tbNumPad7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // tbNumPad6
            // 
            resources.ApplyResources(this.tbNumPad6, "tbNumPad6");
            this.tbNumPad6.Name = "tbNumPad6";
            this.tbNumPad6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // tbNumPad5
            // 
            resources.ApplyResources(this.tbNumPad5, "tbNumPad5");
            this.tbNumPad5.Name = "tbNumPad5";
            this.tbNumPad5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // tbNumPad4
            // 
            resources.ApplyResources(this.tbNumPad4, "tbNumPad4");
            this.tbNumPad4.Name = "tbNumPad4";
            this.tbNumPad4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // tbNumPad3
            // 
            resources.ApplyResources(this.tbNumPad3, "tbNumPad3");
            this.tbNumPad3.Name = "tbNumPad3";
            this.tbNumPad3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // tbNumPad2
            // 
            resources.ApplyResources(this.tbNumPad2, "tbNumPad2");
            this.tbNumPad2.Name = "tbNumPad2";
            this.tbNumPad2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // button1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.button1, 3);
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // tbNumPad1
            // 
            resources.ApplyResources(this.tbNumPad1, "tbNumPad1");
            this.tbNumPad1.Name = "tbNumPad1";
            this.tbNumPad1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumPadEdit_KeyPress);
            // 
            // btnNumPadSetDefaults
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.btnNumPadSetDefaults, 3);
            resources.ApplyResources(this.btnNumPadSetDefaults, "btnNumPadSetDefaults");
            this.btnNumPadSetDefaults.Name = "btnNumPadSetDefaults";
            this.btnNumPadSetDefaults.UseVisualStyleBackColor = true;
            this.btnNumPadSetDefaults.Click += new System.EventHandler(this.btnNumPadSetDefaults_Click);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox11);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.chbAllowEntireBracketModification);
            resources.ApplyResources(this.groupBox11, "groupBox11");
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.TabStop = false;
            // 
            // chbAllowEntireBracketModification
            // 
            resources.ApplyResources(this.chbAllowEntireBracketModification, "chbAllowEntireBracketModification");
            this.chbAllowEntireBracketModification.Checked = true;
            this.chbAllowEntireBracketModification.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbAllowEntireBracketModification.Name = "chbAllowEntireBracketModification";
            this.chbAllowEntireBracketModification.UseVisualStyleBackColor = true;
            this.chbAllowEntireBracketModification.CheckedChanged += new System.EventHandler(this.chbAllowEntireBracketModification_CheckedChanged);
            // 
            // TradeModeOptionsDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Name = "TradeModeOptionsDialog";
            this.StoreParameters = false;
            this.Load += new System.EventHandler(this.DOMOptionsDialog_Load);
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpDisplay.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grOptions.ResumeLayout(false);
            this.tpNumberPad.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpDisplay;
        private System.Windows.Forms.TabPage tpNumberPad;
        private System.Windows.Forms.GroupBox grOptions;
        private System.Windows.Forms.CheckBox cbOpenPL;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbCancelWOonReverse;
        private System.Windows.Forms.CheckBox cbCancelWOonExitAll;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox tbNumPad9;
        private System.Windows.Forms.TextBox tbNumPad8;
        private System.Windows.Forms.TextBox tbNumPad7;
        private System.Windows.Forms.TextBox tbNumPad6;
        private System.Windows.Forms.TextBox tbNumPad5;
        private System.Windows.Forms.TextBox tbNumPad4;
        private System.Windows.Forms.TextBox tbNumPad3;
        private System.Windows.Forms.TextBox tbNumPad2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox tbNumPad1;
        private System.Windows.Forms.Button btnNumPadSetDefaults;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.RadioButton rbPLSMTicks;
        private System.Windows.Forms.RadioButton rbPLSMPoints;
        private System.Windows.Forms.RadioButton rbPLSMCurrency;
        private System.Windows.Forms.CheckBox cbCurrencyPL;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.CheckBox chbAllowEntireBracketModification;
        private System.Windows.Forms.RadioButton rbPLSMHide;
        private TORLAFEN.UI.FontDialogEx fontDialog;
    }
}
