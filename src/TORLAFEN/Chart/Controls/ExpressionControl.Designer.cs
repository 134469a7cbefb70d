namespace TORLAFEN.Chart.Controls
{
    partial class ExpressionControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionControl));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbCheck = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
            this.actionGroup1 = new TORLAFEN.UI.Actions.ActionGroup();
            this.actCheck = new TORLAFEN.UI.Actions.Action();
            this.actInsert = new TORLAFEN.UI.Actions.Action();
            this.actColor = new TORLAFEN.UI.Actions.Action();
            this.actionGroup2 = new TORLAFEN.UI.Actions.ActionGroup();
            this.actCopy = new TORLAFEN.UI.Actions.Action();
            this.actCut = new TORLAFEN.UI.Actions.Action();
            this.actPaste = new TORLAFEN.UI.Actions.Action();
            this.checkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.timerHover = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblError = new System.Windows.Forms.TextBox();
            this.textBox = new RichTextBoxExt();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCheck,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripDropDownButton1,
            this.toolStripSeparator2,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(392, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // tsbCheck
            // 
            this.actionList.SetAction(this.tsbCheck, "actCheck");
            this.tsbCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCheck.Image = ((System.Drawing.Image)(resources.GetObject("tsbCheck.Image")));
            this.tsbCheck.ImageTransparentColor = System.Drawing.Color.FromArgb(192, 192, 192);
            this.tsbCheck.Name = "tsbCheck";
            this.tsbCheck.Size = new System.Drawing.Size(23, 22);
            this.tsbCheck.Text = "Check";
            this.tsbCheck.ToolTipText = "Check";
            // 
            // toolStripButton1
            // 
            this.actionList.SetAction(this.toolStripButton1, "actColor");
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Color Scheme";
            this.toolStripButton1.ToolTipText = "Use Color Scheme of chart";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton1
            // 
            this.actionList.SetAction(this.toolStripDropDownButton1, "actInsert");
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(49, 22);
            this.toolStripDropDownButton1.Text = "Insert";
            this.toolStripDropDownButton1.ToolTipText = "Insert";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actionGroup1);
            this.actionList.ActionGroups.Add(this.actionGroup2);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actionGroup1
            // 
            this.actionGroup1.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actCheck,
            this.actInsert,
            this.actColor});
            this.actionGroup1.Name = "actionGroup1";
            this.actionGroup1.Text = "actionGroup1";
            // 
            // actCheck
            // 
            this.actCheck.Image = ((System.Drawing.Image)(resources.GetObject("actCheck.Image")));
            this.actCheck.IntroductionDate = new System.DateTime(0L);
            this.actCheck.Name = "actCheck";
            this.actCheck.Text = "Check";
            this.actCheck.Click += new System.EventHandler(this.actCheck_Click);
            // 
            // actInsert
            // 
            this.actInsert.HasCases = true;
            this.actInsert.IntroductionDate = new System.DateTime(0L);
            this.actInsert.Name = "actInsert";
            this.actInsert.Text = "Insert";
            this.actInsert.TreeCases = true;
            this.actInsert.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actInsert_CaseClick);
            // 
            // actColor
            // 
            this.actColor.Image = global::TORLAFEN.Chart.Properties.Resources.ColorHS;
            this.actColor.IntroductionDate = new System.DateTime(0L);
            this.actColor.Name = "actColor";
            this.actColor.Text = "Color Scheme";
            this.actColor.ToolTipText = "Use Color Scheme of chart";
            this.actColor.Click += new System.EventHandler(this.actColor_Click);
            // 
            // actionGroup2
            // 
            this.actionGroup2.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actCopy,
            this.actCut,
            this.actPaste});
            this.actionGroup2.Name = "actionGroup2";
            this.actionGroup2.Text = "actionGroup2";
            // 
            // actCopy
            // 
            this.actCopy.Image = ((System.Drawing.Image)(resources.GetObject("actCopy.Image")));
            this.actCopy.IntroductionDate = new System.DateTime(2008, 6, 12, 11, 6, 11, 546);
            this.actCopy.Name = "actCopy";
            this.actCopy.Text = "Copy";
            this.actCopy.Click += new System.EventHandler(this.actCopy_Click);
            // 
            // actCut
            // 
            this.actCut.Image = ((System.Drawing.Image)(resources.GetObject("actCut.Image")));
            this.actCut.IntroductionDate = new System.DateTime(2008, 6, 12, 11, 7, 0, 218);
            this.actCut.Name = "actCut";
            this.actCut.Text = "Cut";
            this.actCut.Click += new System.EventHandler(this.actCut_Click);
            // 
            // actPaste
            // 
            this.actPaste.Image = ((System.Drawing.Image)(resources.GetObject("actPaste.Image")));
            this.actPaste.IntroductionDate = new System.DateTime(2008, 6, 12, 11, 7, 29, 109);
            this.actPaste.Name = "actPaste";
            this.actPaste.Text = "Paste";
            this.actPaste.Click += new System.EventHandler(this.actPaste_Click);
            // 
            // checkToolStripMenuItem
            // 
            this.actionList.SetAction(this.checkToolStripMenuItem, "actCheck");
            this.checkToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("checkToolStripMenuItem.Image")));
            this.checkToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(192, 192, 192);
            this.checkToolStripMenuItem.Name = "checkToolStripMenuItem";
            this.checkToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.checkToolStripMenuItem.Text = "Check";
            this.checkToolStripMenuItem.ToolTipText = "Check";
            // 
            // insertToolStripMenuItem
            // 
            this.actionList.SetAction(this.insertToolStripMenuItem, "actInsert");
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.insertToolStripMenuItem.Text = "Insert";
            this.insertToolStripMenuItem.ToolTipText = "Insert";
            // 
            // copyToolStripMenuItem
            // 
            this.actionList.SetAction(this.copyToolStripMenuItem, "actCopy");
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.ToolTipText = "Copy";
            // 
            // cutToolStripMenuItem
            // 
            this.actionList.SetAction(this.cutToolStripMenuItem, "actCut");
            this.cutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripMenuItem.Image")));
            this.cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.cutToolStripMenuItem.Text = "Cut";
            this.cutToolStripMenuItem.ToolTipText = "Cut";
            // 
            // pasteToolStripMenuItem
            // 
            this.actionList.SetAction(this.pasteToolStripMenuItem, "actPaste");
            this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
            this.pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.ToolTipText = "Paste";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.checkToolStripMenuItem,
            this.insertToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(115, 120);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(111, 6);
            // 
            // timerHover
            // 
            this.timerHover.Interval = 150;
            this.timerHover.Tick += new System.EventHandler(this.timerHover_Tick);
            // 
            // lblError
            // 
            this.lblError.BackColor = System.Drawing.SystemColors.Info;
            this.lblError.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblError.ForeColor = System.Drawing.Color.DarkRed;
            this.lblError.Location = new System.Drawing.Point(0, 107);
            this.lblError.Multiline = true;
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(392, 43);
            this.lblError.TabIndex = 4;
            this.lblError.Visible = false;
            // 
            // textBox
            // 
            this.textBox.AutoWordSelection = true;
            this.textBox.ContextMenuStrip = this.contextMenuStrip;
            this.textBox.DetectUrls = false;
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.EnableAutoDragDrop = true;
            this.textBox.HideSelection = false;
            this.textBox.Location = new System.Drawing.Point(0, 25);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(392, 82);
            this.textBox.TabIndex = 3;
            this.textBox.Text = "";
            this.textBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseMove);
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // toolStripButton2
            // 
            this.actionList.SetAction(this.toolStripButton2, "actCopy");
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "Copy";
            this.toolStripButton2.ToolTipText = "Copy";
            // 
            // toolStripButton3
            // 
            this.actionList.SetAction(this.toolStripButton3, "actCut");
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "Cut";
            this.toolStripButton3.ToolTipText = "Cut";
            // 
            // toolStripButton4
            // 
            this.actionList.SetAction(this.toolStripButton4, "actPaste");
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.Text = "Paste";
            this.toolStripButton4.ToolTipText = "Paste";
            // 
            // ExpressionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.toolStrip);
            this.Name = "ExpressionControl";
            this.Size = new System.Drawing.Size(392, 150);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private TORLAFEN.UI.Actions.ActionList actionList;
        private TORLAFEN.UI.Actions.ActionGroup actionGroup1;
        private TORLAFEN.UI.Actions.Action actCheck;
        private TORLAFEN.UI.Actions.Action actInsert;
        private System.Windows.Forms.ToolStripButton tsbCheck;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem checkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private RichTextBoxExt textBox;
        private TORLAFEN.UI.Actions.Action actColor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Timer timerHover;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox lblError;
        private TORLAFEN.UI.Actions.ActionGroup actionGroup2;
        private TORLAFEN.UI.Actions.Action actCopy;
        private TORLAFEN.UI.Actions.Action actCut;
        private TORLAFEN.UI.Actions.Action actPaste;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
    }
}
