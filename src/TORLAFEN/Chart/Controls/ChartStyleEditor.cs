/*
 * Extends a line-properties list editor so each row also shows and edits a series chart type and a
 * marker style. A "Type" column is inserted at position 1, so CreateItem adds a matching subitem
 * and ShowEditor passes index minus one to the base editor. Two hidden combo boxes are laid over
 * the clicked subitem's bounds, shown and focused; on Leave they write the choice back into the
 * edited ChartStyle and the row text, then hide. Which columns are drawn or editable depends on
 * each row's chart type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.Chart.Controls
{
	public class ChartStyleEditor : LinePropertiesControl
	{
        /// <summary>
        /// Hidden until the Type column is clicked; its items are rebuilt from the row's series
        /// each time it opens.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbChartType;
        /// <summary>
        /// Hidden until the last column of a Point row is clicked.
        /// </summary>
        private ComboBoxMarkerStyle cmbPointStyle;
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.cmbChartType = new System.Windows.Forms.ComboBox();
            this.cmbPointStyle = new ComboBoxMarkerStyle();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Size = new System.Drawing.Size(272, 88);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // cmbChartType
            // 
            this.cmbChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChartType.FormattingEnabled = true;
            this.cmbChartType.Location = new System.Drawing.Point(136, 42);
            this.cmbChartType.Name = "cmbChartType";
            this.cmbChartType.Size = new System.Drawing.Size(80, 21);
            this.cmbChartType.TabIndex = 3;
            this.cmbChartType.Visible = false;
            this.cmbChartType.Leave += new System.EventHandler(this.cmbChartType_Leave);
            this.cmbChartType.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbPointStyle_KeyUp);
            // 
            // cmbPointStyle
            // 
            this.cmbPointStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbPointStyle.DropDownHeight = 150;
            this.cmbPointStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointStyle.FormattingEnabled = true;
            this.cmbPointStyle.IntegralHeight = false;
            this.cmbPointStyle.Location = new System.Drawing.Point(96, 34);
            this.cmbPointStyle.Name = "cmbPointStyle";
            this.cmbPointStyle.SelectedValue = TORLAFEN.Chart.Details.MarkerStyle.Default;
            this.cmbPointStyle.Size = new System.Drawing.Size(80, 21);
            this.cmbPointStyle.TabIndex = 4;
            this.cmbPointStyle.Visible = false;
            this.cmbPointStyle.Leave += new System.EventHandler(this.cmbPointStyle_Leave);
            this.cmbPointStyle.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbPointStyle_KeyUp);
            // 
            // ChartStyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.cmbPointStyle);
            this.Controls.Add(this.cmbChartType);
            this.Name = "ChartStyleEditor";
            this.Size = new System.Drawing.Size(272, 88);
            this.Controls.SetChildIndex(this.comboBoxWidth, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.cmbChartType, 0);
            this.Controls.SetChildIndex(this.cmbPointStyle, 0);
            this.ResumeLayout(false);

		}
		#endregion
        public ChartStyleEditor()
		{
			InitializeComponent();
            ColumnHeader coltype = new ColumnHeader();
            coltype.Text = "Type";
            // Index 1 places Type right after the first column, shifting color, width and style to
            // columns 2, 3 and 4.
            listView.Columns.Insert(1, coltype);
            
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void listView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ChartStyle setting = listView.Items[e.ItemIndex].Tag as ChartStyle;
            switch (e.ColumnIndex)
            {
                case 0:
                case 1:
                    e.DrawDefault=true;
                    break;
                case 2:
                    DrawColor(e);
                    break;
                case 3:
                    // Area-like types (SplineArea, Area, Column, Range) leave the width cell
                    // blank.
                    if (setting.ChartType != SeriesChartType.SplineArea && setting.ChartType != SeriesChartType.Area && setting.ChartType != SeriesChartType.Column && setting.ChartType != SeriesChartType.Range)
                    DrawWidth(e);
                    break;
                case 4:
                    // Line-like types draw a line style; Point shows the marker name as plain
                    // text; any other type leaves the cell blank.
                    if (setting.ChartType == SeriesChartType.Line || setting.ChartType == SeriesChartType.StepLine || setting.ChartType == SeriesChartType.Spline)
                        DrawStyle(e);
                    else if (setting.ChartType == SeriesChartType.Point)
                        e.DrawDefault = true;
                    break;
            }
            
        }
        protected override ListViewItem CreateItem(LineProperties Line)
        {
            ChartStyle lp=Line as ChartStyle;
            ListViewItem li=base.CreateItem(Line);
            // Inserted at 1 to match the Type column; the last subitem is then overwritten with
            // the marker name.
            li.SubItems.Insert(1,new ListViewItem.ListViewSubItem(li,lp.ChartType.ToString()));
            li.SubItems[li.SubItems.Count-1].Text=lp.MarkerStyle.ToString();
            return li;
        }

        protected override void ShowEditor(ListViewItem li, int index, int id)
        {
            ChartStyle setting = li.Tag as ChartStyle;
            // Used only for the Type column, to list the chart types this series allows.
            DataSeries serie = TagOf.Invoke(setting, li.Index) as DataSeries;
            if(index>1)
            {
                // Lets the width picker render point-style samples for Point rows.
                comboBoxWidth.DrawPoint = setting.ChartType == SeriesChartType.Point;
                // Last column: Point rows get the marker combo; other non-line types get no
                // editor; line types fall through to the base editor.
                if (index == li.SubItems.Count - 1)
                {
                    if (setting.ChartType == SeriesChartType.Point)
                    {
                        ListViewItem.ListViewSubItem si = li.SubItems[index];
                        //Select current item
                        cmbPointStyle.SelectedItem = setting.MarkerStyle;

                        //Set location 
                        cmbPointStyle.Bounds = si.Bounds;

                        cmbPointStyle.Visible = true;
                        cmbPointStyle.BringToFront();
                        cmbPointStyle.Focus();
                        return;
                    }
                    else if (setting.ChartType != SeriesChartType.Line && setting.ChartType != SeriesChartType.Spline && setting.ChartType != SeriesChartType.StepLine)
                        return;
                }
                // Width column: area-like types get no editor.
                if (index == li.SubItems.Count - 2)
                { 
                   if(setting.ChartType == SeriesChartType.SplineArea || setting.ChartType == SeriesChartType.Area || setting.ChartType == SeriesChartType.Column || setting.ChartType == SeriesChartType.Range)
                        return;
                }
                // Passing index minus one undoes the Type column shift, e.g. a click on column 3
                // (width) is passed on as 2.
                base.ShowEditor(li, index, index-1);
            }
            else if (index == 1)
            {
                cmbChartType.Items.Clear();
                foreach (SeriesChartType type in serie.AvailableSeriesTypes)
                    cmbChartType.Items.Add(type);
                ListViewItem.ListViewSubItem si = li.SubItems[index];
                //Select current item
                cmbChartType.SelectedItem = setting.ChartType;

                //Set location 
                cmbChartType.Bounds = si.Bounds;

                cmbChartType.Visible = true;
                cmbChartType.BringToFront();
                cmbChartType.Focus();
            }
            
        }

        private void cmbChartType_Leave(object sender, EventArgs e)
        {
            // Commits only when an edit is in progress and something is selected; the combo is
            // hidden either way.
            if (EditedLine != null && cmbChartType.SelectedItem != null)
            {
                ((ChartStyle)EditedLine).ChartType = (SeriesChartType)cmbChartType.SelectedItem;
                // Subitem 1 is the Type column.
                EditedItem.SubItems[1].Text = cmbChartType.SelectedItem.ToString();
            }

            cmbChartType.Visible = false;
        }

        protected override void DrawWidth(DrawListViewSubItemEventArgs e)
        {
            ChartStyle style = e.Item.Tag as ChartStyle;
            if (style.ChartType != SeriesChartType.Point)
            {
                base.DrawWidth(e);
                return;
            }
            Rectangle r = e.Bounds;
            Graphics gr = e.Graphics;
            float y0, x0, x1;
            // For a Point row the width is drawn as a short thick segment centered in the cell:
            // with Left 10, Right 90 and Width 4, x0 = (100 - 4) / 2 = 48 and x1 = 52, giving a
            // 4-by-4 mark.
            y0 = (r.Top + r.Bottom) / 2f;
            x0 = (float)((r.Left + r.Right - style.Width) / 2.0);
            x1 = x0 + style.Width;
            using (Pen p = new Pen(listView.ForeColor, (float)style.Width)) gr.DrawLine(p, x0, y0, x1, y0);            
        }

        private void cmbPointStyle_Leave(object sender, EventArgs e)
        {
            if (EditedLine != null && cmbPointStyle.SelectedItem != null)
            {
                ((ChartStyle)EditedLine).MarkerStyle = cmbPointStyle.SelectedValue;
                // The last subitem is the marker column, as set up by CreateItem.
                EditedItem.SubItems[EditedItem.SubItems.Count - 1].Text = cmbPointStyle.SelectedValue.ToString();
            }
            cmbPointStyle.Visible = false;
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Raised with null event arguments; listeners read SelectedIndex instead.
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, null);
        }

        public int SelectedIndex
        {
            // Returns the first selected index, or -1 when nothing is selected.
            get { return listView.SelectedIndices.Count >0?listView.SelectedIndices[0]:-1; }
            set
            { 
                listView.SelectedIndices.Clear();
                // Values out of range, including -1, leave the selection cleared.
                if (value < listView.Items.Count && value > -1)
                    listView.SelectedIndices.Add(value);
            }
        }
        public event EventHandler SelectedItemChanged;

        /// <summary>
        /// Both combos use this handler: Return moves focus to the list, which raises the combo's
        /// Leave and commits the choice.
        /// </summary>
        private void cmbPointStyle_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                listView.Focus();
        }
	}
}
