using System.Windows.Forms;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.UI.View
{
	partial class ColumnSelectorExt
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnSelectorExt));
            this.btSaveTemplate = new System.Windows.Forms.Button();
            this.btRemoveTemplate = new System.Windows.Forms.Button();
            this.tblMain = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lvSelected = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btMoveDown = new System.Windows.Forms.Button();
            this.btMoveUp = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lvAvailable = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbTemplates = new TORLAFEN.UI.Controls.SplitterCombo();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.btApplyToAll = new System.Windows.Forms.Button();
            this.tblMain.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btSaveTemplate
            // 
            resources.ApplyResources(this.btSaveTemplate, "btSaveTemplate");
            this.btSaveTemplate.Name = "btSaveTemplate";
            this.btSaveTemplate.UseVisualStyleBackColor = true;
            this.btSaveTemplate.Click += new System.EventHandler(this.btSaveTemplate_Click);
            // 
            // btRemoveTemplate
            // 
            resources.ApplyResources(this.btRemoveTemplate, "btRemoveTemplate");
            this.btRemoveTemplate.Name = "btRemoveTemplate";
            this.btRemoveTemplate.UseVisualStyleBackColor = true;
            this.btRemoveTemplate.Click += new System.EventHandler(this.btRemoveTemplate_Click);
            // 
            // tblMain
            // 
            resources.ApplyResources(this.tblMain, "tblMain");
            this.tblMain.Controls.Add(this.panel3, 2, 0);
            this.tblMain.Controls.Add(this.panel1, 1, 0);
            this.tblMain.Controls.Add(this.panel2, 0, 0);
            this.tblMain.Name = "tblMain";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lvSelected);
            this.panel3.Controls.Add(this.label2);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lvSelected
            // 
            this.lvSelected.AllowDrop = true;
            this.lvSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            resources.ApplyResources(this.lvSelected, "lvSelected");
            this.lvSelected.FullRowSelect = true;
            this.lvSelected.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSelected.HideSelection = false;
            this.lvSelected.Name = "lvSelected";
            this.lvSelected.UseCompatibleStateImageBehavior = false;
            this.lvSelected.View = System.Windows.Forms.View.Details;
            this.lvSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragDrop);
            this.lvSelected.DragOver += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragOver);
            this.lvSelected.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvSelected_KeyDown);
            this.lvSelected.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvSelected_MouseDoubleClick);
            this.lvSelected.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvAvailable_MouseDown);
            this.lvSelected.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvSelected_MouseMove);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btMoveDown);
            this.panel1.Controls.Add(this.btMoveUp);
            this.panel1.Controls.Add(this.btRemove);
            this.panel1.Controls.Add(this.btAdd);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btMoveDown
            // 
            resources.ApplyResources(this.btMoveDown, "btMoveDown");
            this.btMoveDown.Name = "btMoveDown";
            this.btMoveDown.UseVisualStyleBackColor = true;
            this.btMoveDown.Click += new System.EventHandler(this.btMoveDown_Click);
            // 
            // btMoveUp
            // 
            resources.ApplyResources(this.btMoveUp, "btMoveUp");
            this.btMoveUp.Name = "btMoveUp";
            this.btMoveUp.UseVisualStyleBackColor = true;
            this.btMoveUp.Click += new System.EventHandler(this.btMoveUp_Click);
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvAvailable);
            this.panel2.Controls.Add(this.label1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lvAvailable
            // 
            this.lvAvailable.AllowDrop = true;
            this.lvAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.lvAvailable, "lvAvailable");
            this.lvAvailable.FullRowSelect = true;
            this.lvAvailable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvAvailable.HideSelection = false;
            this.lvAvailable.Name = "lvAvailable";
            this.lvAvailable.UseCompatibleStateImageBehavior = false;
            this.lvAvailable.View = System.Windows.Forms.View.Details;
            this.lvAvailable.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragDrop);
            this.lvAvailable.DragOver += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragOver);
            this.lvAvailable.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvSelected_KeyDown);
            this.lvAvailable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvSelected_MouseDoubleClick);
            this.lvAvailable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvAvailable_MouseDown);
            this.lvAvailable.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvSelected_MouseMove);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cbTemplates);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btRemoveTemplate);
            this.groupBox1.Controls.Add(this.tblMain);
            this.groupBox1.Controls.Add(this.btSaveTemplate);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbTemplates
            // 
            this.cbTemplates.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTemplates.FormattingEnabled = true;
            resources.ApplyResources(this.cbTemplates, "cbTemplates");
            this.cbTemplates.Name = "cbTemplates";
            this.cbTemplates.SelectedIndexChanged += new System.EventHandler(this.cbTemplates_SelectedIndexChanged);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            // 
            // btApplyToAll
            // 
            resources.ApplyResources(this.btApplyToAll, "btApplyToAll");
            this.btApplyToAll.Name = "btApplyToAll";
            this.btApplyToAll.UseVisualStyleBackColor = true;
            this.btApplyToAll.Click += new System.EventHandler(this.btApply_Click);
            // 
            // ColumnSelectorExt
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.btApplyToAll);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "ColumnSelectorExt";
            this.tblMain.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        private Button btSaveTemplate;
		private Button btRemoveTemplate;
		private TableLayoutPanel tblMain;
		private Panel panel3;
		private Label label2;
		private Panel panel1;
		private Button btRemove;
		private Button btAdd;
		private Panel panel2;
		private Label label1;
		private Label label3;
		private GroupBox groupBox1;
		private Button btCancel;
		private Button btOK;
		private ListView lvSelected;
		private ColumnHeader columnHeader2;
		private ListView lvAvailable;
		private ColumnHeader columnHeader1;
		private Button btMoveDown;
		private Button btMoveUp;
		private Button btApplyToAll;
		private SplitterCombo cbTemplates;
	}
}
