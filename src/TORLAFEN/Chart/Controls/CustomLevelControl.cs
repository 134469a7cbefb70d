/*
 * Holds the list editor for custom chart levels, with one list row per CustomLevel. Each row's
 * text is the level's value and its tag is the CustomLevel object, so edits are written straight
 * back into that object. Add appends a new level and opens its label for typing, Remove deletes
 * the first selected row, and Clear empties the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using System.Drawing;

namespace TORLAFEN.Chart.Controls
{
    class CustomLevelControl : LinePropertiesControl
    {
        System.ComponentModel.IContainer components;
        Panel panel1;
        Button btnRemove;
        Button btnAdd;
        Button btnClearAll;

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.LabelEdit = true;
            this.listView.Size = new System.Drawing.Size(243, 99);
            this.listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClearAll);
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 99);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(243, 30);
            this.panel1.TabIndex = 3;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(68, 4);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(59, 23);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(3, 4);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(59, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new System.Drawing.Point(133, 4);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(59, 23);
            this.btnClearAll.TabIndex = 2;
            this.btnClearAll.Text = "Clear";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // Level
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panel1);
            this.Name = "CustomLevelControl";
            this.Size = new System.Drawing.Size(243, 129);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public CustomLevelControl()
        {
            InitializeComponent();
            // The base class's TextOf and TagOf hooks get this class's methods, so each row shows
            // the level's value and keeps the CustomLevel itself as its tag.
            TextOf = TextOfInternal;
            TagOf = TagOfInternal;
            listView.Columns[0].Text = "Level";

        }
        string TextOfInternal(LineProperties Line, int Index)
        {
            return (Line as CustomLevel).Value.ToString();
        }
        object TagOfInternal(LineProperties Line, int Index)
        {
            return Line;
        }
        /// <summary>
        /// A label edit is committed only if the text parses as a double. The parsing follows the
        /// current culture, so "1.5" may fail where the comma is the decimal mark. If parsing
        /// fails, the edit is cancelled and the old label comes back.
        /// </summary>
        void listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem item = listView.Items[e.Item];
            CustomLevel S = item.Tag as CustomLevel;
            // Label is null when the user cancels or leaves the text unchanged, so the value is
            // left as it was.
            if (e.Label == null)
                e.CancelEdit = true;
            else
                try
                {
                    S.Value = Double.Parse(e.Label);
                }
                catch
                {
                    e.CancelEdit = true;
                }

        }

        void btnAdd_Click(object sender, EventArgs e)
        {
            Add(new CustomLevel());
            // The last row is put into label edit, so a newly added level is typed in right away.
            listView.Items[listView.Items.Count - 1].BeginEdit();
        }

        void btnRemove_Click(object sender, EventArgs e)
        {
            // Only the first selected row is removed, even if more than one row is selected.
            if (listView.SelectedItems.Count > 0)
                listView.SelectedItems[0].Remove();
        }

        void btnClearAll_Click(object sender, EventArgs e)
        {
            listView.Items.Clear();
        }

    }
}
