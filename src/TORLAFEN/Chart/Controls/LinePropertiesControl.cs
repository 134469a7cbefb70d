/*
 * Lists chart line properties in an owner-drawn details view, with one row per line showing a
 * label, a color swatch, a width sample and a dash-style sample. LoadLines clears the rows and
 * adds each line through Add and CreateItem, which store the line object in the row's Tag so the
 * draw handlers can read it back. Releasing the mouse on a cell records the row and its line, then
 * calls ShowEditor with the cell's column. The color column opens a modal color editor at once.
 * The width and style columns place a hidden combo box over the cell, and the box writes its
 * choice back to EditedLine when it loses focus. When WindowsService is set, Return or Escape in
 * the list closes the drop-down it hosts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace TORLAFEN.Chart.Controls
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class LinePropertiesControl : UserControl
    {
        /// <summary>
        /// Gets line index value.
        /// </summary>
        public delegate object TagOfDelegate( Chart.Details.LineProperties Line, int Index );
        /// <summary>
        /// Gets line index value as a text
        /// </summary>
        public delegate string TextOfDelegate( Chart.Details.LineProperties Line, int Index );

        /// <summary>
        /// The constructor sets TextOf to TextOfInternal, so rows are labelled with their
        /// zero-based position unless a caller assigns another delegate.
        /// </summary>
        public TextOfDelegate TextOf;
        public TagOfDelegate TagOf;        
        /// <summary>
        /// Represents a list of control rows.
        /// </summary>
        public ListView listView;
        private System.ComponentModel.IContainer components;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        /// <summary>
        /// Hidden until ShowEditor moves it over a width cell; comboBoxDashStyle works the same way
        /// for the style column.
        /// </summary>
        internal ComboBoxWidth comboBoxWidth;
        private ComboBoxDashStyle comboBoxDashStyle;
        /// <summary>
        /// Only listView_KeyUp reads this; while it is null, key presses in the list close nothing.
        /// </summary>
        internal System.Windows.Forms.Design.IWindowsFormsEditorService WindowsService;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary> 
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
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.comboBoxWidth = new TORLAFEN.Chart.Controls.ComboBoxWidth();
            this.comboBoxDashStyle = new TORLAFEN.Chart.Controls.ComboBoxDashStyle();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.OwnerDraw = true;
            this.listView.Size = new System.Drawing.Size(219, 88);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listView_DrawSubItem);
            this.listView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView_MouseUp);
            this.listView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listView_DrawColumnHeader);
            this.listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView_KeyUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Series";
            this.columnHeader1.Width = 45;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Color";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Width";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Style";
            // 
            // comboBoxWidth
            // 
            this.comboBoxWidth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxWidth.DrawPoint = false;
            this.comboBoxWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWidth.FormattingEnabled = true;
            this.comboBoxWidth.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.comboBoxWidth.Location = new System.Drawing.Point(87, 25);
            this.comboBoxWidth.Name = "comboBoxWidth";
            this.comboBoxWidth.SelectedWidth = 1;
            this.comboBoxWidth.Size = new System.Drawing.Size(81, 21);
            this.comboBoxWidth.TabIndex = 1;
            this.comboBoxWidth.Visible = false;
            this.comboBoxWidth.Leave += new System.EventHandler(this.comboBoxWidth_Leave);
            this.comboBoxWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxWidth_KeyUp);
            // 
            // comboBoxDashStyle
            // 
            this.comboBoxDashStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxDashStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDashStyle.FormattingEnabled = true;
            this.comboBoxDashStyle.Items.AddRange(new object[] {
            System.Drawing.Drawing2D.DashStyle.Solid,
            System.Drawing.Drawing2D.DashStyle.Dash,
            System.Drawing.Drawing2D.DashStyle.DashDot,
            System.Drawing.Drawing2D.DashStyle.DashDotDot,
            System.Drawing.Drawing2D.DashStyle.Dot});
            this.comboBoxDashStyle.Location = new System.Drawing.Point(95, 59);
            this.comboBoxDashStyle.Name = "comboBoxDashStyle";
            this.comboBoxDashStyle.SelectedStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboBoxDashStyle.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDashStyle.TabIndex = 2;
            this.comboBoxDashStyle.Visible = false;
            this.comboBoxDashStyle.Leave += new System.EventHandler(this.comboBoxDashStyle_Leave);
            this.comboBoxDashStyle.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxWidth_KeyUp);
            // 
            // LinePropertiesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxDashStyle);
            this.Controls.Add(this.comboBoxWidth);
            this.Controls.Add(this.listView);
            this.Name = "LinePropertiesControl";
            this.Size = new System.Drawing.Size(219, 88);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Line control class constructor.
        /// </summary>
        public LinePropertiesControl()
            : base()
        {
            InitializeComponent();

            this.TextOf = new TextOfDelegate(TextOfInternal);
        }

        /// <summary>
        /// Loads lines to view.
        /// </summary>
        /// <param name="Lines">List of lines to load.</param>
        public void LoadLines(System.Collections.IEnumerable Lines)
        {
            // Clearing first makes a reload replace the rows instead of appending to them. The
            // foreach casts each element to LineProperties, so an element of another type throws
            // InvalidCastException.
            listView.Items.Clear();
            foreach (Chart.Details.LineProperties line in Lines)
            {
                Add(line);
            }
        }

        protected virtual ListViewItem CreateItem( Chart.Details.LineProperties Line )
        {
            ListViewItem li = new ListViewItem();
            // The index passed is the item count before this row is added, which is the position
            // Add gives it: the third line gets 2 and is labelled "2".
            li.Text = TextOf.Invoke(Line, listView.Items.Count);
            li.Tag = Line;
            // Columns 1 to 3 are painted from the Tag by the draw handlers, so these texts are not
            // what the user sees.
            li.SubItems.AddRange(new string[]{Line.Color.ToString(), Line.Width.ToString(), Line.Style.ToString()});

            return li;

        }

        /// <summary>
        /// Adds a line to the list. Override to customise.
        /// </summary>
        protected virtual void Add( Chart.Details.LineProperties Line )
        {            
            this.listView.Items.Add(CreateItem(Line));            
        }

        private string TextOfInternal(Chart.Details.LineProperties Line, int Index)
        {
            return Index.ToString();
        }

        protected virtual void listView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Column 0 keeps the system drawing; any column past 3 is left unpainted.
            switch (e.ColumnIndex)
            {
                default:
                    // nothing
                    break;
                case 0:
                    e.DrawDefault = true;                    
                    break;
                case 1:
                    DrawColor( e );
                    break;
                case 2:
                    DrawWidth( e );
                    break;
                case 3:
                    DrawStyle( e );
                    break;
            }
        }

        protected void DrawColor( DrawListViewSubItemEventArgs e )
        {
            Chart.Details.LineProperties line = e.Item.Tag as Chart.Details.LineProperties;

            // The swatch is inset one pixel and is Height+2 wide by Height-2 tall: a 17-pixel row
            // gives a 19 by 15 swatch at (Left+1, Top+1).
            Rectangle colorRect = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Height + 2, e.Bounds.Height - 2);
            using (Brush backBrush = new SolidBrush((Color)line.Color))
            {
                e.Graphics.FillRectangle(backBrush, colorRect);
            }

            using (Brush textBrush = new SolidBrush(listView.ForeColor))
            {
                // The name starts 2 pixels right of the swatch. A 60-pixel cell with a 19-pixel
                // swatch leaves a text width of 60-19-1 = 40.
                Rectangle textRect = new Rectangle(colorRect.Right + 2, colorRect.Top, e.Bounds.Width - colorRect.Width - 1, colorRect.Height);
                e.Graphics.DrawString(line.Color.Name, listView.Font, textBrush, textRect);
            }
            
        }

        /// <summary>
        /// Draws line width. Override to customize.
        /// </summary>
        /// <param name="e">Source DrawListViewSubItemEventArgs passed.</param>
        protected virtual void DrawWidth( DrawListViewSubItemEventArgs e )
        {
            Chart.Details.LineProperties line = e.Item.Tag as Chart.Details.LineProperties;
            // Float division keeps the half pixel, so Top 20 and Bottom 37 give y = 28.5.
            float y = (e.Bounds.Top + e.Bounds.Bottom) / 2F;

            // The pen takes the line's own width, so the sample is drawn as thick as the chart
            // line.
            using (Pen p = new Pen(listView.ForeColor, line.Width))
            {
                e.Graphics.DrawLine(p, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
            }
        }

        /// <summary>
        /// Draws line style.
        /// </summary>
        protected void DrawStyle( DrawListViewSubItemEventArgs e )
        {
            Chart.Details.LineProperties line = e.Item.Tag as Chart.Details.LineProperties;
            float y = (e.Bounds.Top + e.Bounds.Bottom) / 2F;

            // The pen keeps its default one-pixel width, so only the dash pattern differs between
            // rows.
            using (Pen p = new Pen(listView.ForeColor))
            {
                p.DashStyle = line.Style;
                e.Graphics.DrawLine(p, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
            }
        }

        private void listView_DrawColumnHeader( object sender, DrawListViewColumnHeaderEventArgs e )
        {
            // With OwnerDraw on the list, headers are painted only when a handler asks for default
            // drawing.
            e.DrawDefault = true;
        }

        /// <summary>
        /// Shows editor on the selected list item. Override to customize.
        /// </summary>
        /// <param name="li">List item to use.</param>
        /// <param name="index">Subitem index to show editor for.</param>
        /// <param name="id">Identifier to use.</param>
        protected virtual void ShowEditor( ListViewItem li, int index, int id )
        {
            // index chooses the cell whose bounds place the editor, and id chooses which editor is
            // shown. listView_MouseUp passes the same column number for both and sets EditedLine
            // first.
            ListViewItem.ListViewSubItem si = li.SubItems[index];
                           
            switch ( id )
            {
                default:
                    // nothing
                    break;

                case 1:
                    // The bottom-left corner of the cell, converted to screen coordinates, opens
                    // the color editor just below the cell.
                    Point p = si.Bounds.Location;
                    p.Y = si.Bounds.Bottom;
                    p = listView.PointToScreen(p);
                    // The chosen color is written straight into the line, and Invalidate repaints
                    // the swatch with it.
                    EditedLine.Color = (TORLAFEN.UI.StoredColor)(Color)TORLAFEN.UI.ModalDesignerForm.EditValue<System.Drawing.Design.ColorEditor>( this.FindForm(), p, false, (Color)EditedLine.Color );
                    listView.Invalidate();
                    break;

                case 2:
                    // Preloading the current width means leaving the box without a change writes
                    // the same value back. Focus is needed because the value is committed only by
                    // the Leave event.
                    comboBoxWidth.SelectedWidth = EditedLine.Width;
                    comboBoxWidth.Bounds = si.Bounds;
                    comboBoxWidth.Visible = true;                    
                    comboBoxWidth.BringToFront();
                    comboBoxWidth.Focus();
                    break;

                case 3:
                    comboBoxDashStyle.SelectedStyle = EditedLine.Style;
                    comboBoxDashStyle.Bounds = si.Bounds;
                    comboBoxDashStyle.Visible = true;
                    comboBoxDashStyle.BringToFront();
                    comboBoxDashStyle.Focus();
                    break;
            }            
        }

        /// <summary>
        /// EditedLine is set on any click that hits a row, while EditedItem is set only when a cell
        /// is also hit.
        /// </summary>
        protected Chart.Details.LineProperties EditedLine;
        protected ListViewItem EditedItem;        

        private void listView_MouseUp( object sender, MouseEventArgs e )
        {
            ListViewItem li = listView.GetItemAt(e.X, e.Y);
            if (li != null)
            {
                EditedLine = li.Tag as Chart.Details.LineProperties;
                ListViewItem.ListViewSubItem si = li.GetSubItemAt(e.X, e.Y);
                if (si != null)
                {
                    // The column position is used as both index and id, and column 0, the label,
                    // matches no editor case.
                    int i = li.SubItems.IndexOf(si);
                    EditedItem = li;
                    ShowEditor(li, i, i);
                }
            }
        }

        private void comboBoxWidth_Leave( object sender, EventArgs e )
        {
            // A value is committed only when an item is selected, but the box is hidden either
            // way.
            if ( EditedLine != null && comboBoxWidth.SelectedItem != null)
            {
                EditedLine.Width = comboBoxWidth.SelectedWidth;
            }
            comboBoxWidth.Visible = false;
        }

        private void comboBoxDashStyle_Leave( object sender, EventArgs e )
        {
            if ( EditedLine != null && comboBoxDashStyle.SelectedItem != null)
            {
                EditedLine.Style = comboBoxDashStyle.SelectedStyle;
            }
            comboBoxDashStyle.Visible = false;
        }

        private void listView_KeyUp( object sender, KeyEventArgs e )
        {
            if ( this.WindowsService == null )
            {
                return;
            }

            // Return and Escape both close the drop-down; edits already written to the line stay
            // as they are.
            if ( ( e.KeyCode == Keys.Return ) || ( e.KeyCode == Keys.Escape ) )
            {
                this.WindowsService.CloseDropDown();
            }                        
        }

        /// <summary>
        /// Both combo boxes share this handler. Return moves focus to the list, which raises Leave
        /// and commits the choice.
        /// </summary>
        private void comboBoxWidth_KeyUp( object sender, KeyEventArgs e )
        {
            if (e.KeyCode == Keys.Return)
            {
                listView.Focus();
            }
        }        
    }

}	// namespace
