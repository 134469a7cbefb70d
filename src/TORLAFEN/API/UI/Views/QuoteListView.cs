/*
 * Shows a list of contracts and header rows in an owner-drawn list view. It works in two layouts:
 * one contract per row, or a transposed layout (ColumnsAsRows) where each list item is a column
 * and each contract is a subitem. Cell colors, tick highlights, rotating row colors and grid lines
 * all come from the DisplaySettings of the parent QuoteListPanel, so the view only works while
 * hosted in one. Header rows are edited in place through a hidden TextBox shown on double-click.
 * Drag and drop either reorders rows within this view or inserts contracts dropped from elsewhere.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using Designer=System.ComponentModel.Design;

using TORLAFEN.API;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI.Views
{
    public class QuoteListView : InversedExtListView<ContractOrHeader, QuoteList, QuotesView>, IManualDropView
    {
        public TextBox heditor;
        /// <summary>
        /// Substituted for null list entries so IsHeader and Tracker can be read without further
        /// null checks.
        /// </summary>
        private static readonly ContractOrHeader Empty = new ContractOrHeader((Contract)null);
        public bool EnableDragDrop { get; set; }
        public const string HeaderPrefix = "header: ";
        /// <summary>
        /// Cached grid pens used only by DrawGridLines; ApplyDisplaySettings replaces them when the
        /// grid colors change.
        /// </summary>
        private Pen _verGridPen = new Pen(Color.Gray);
        private Pen _horGridPen = new Pen(Color.Gray);

        public delegate void OnHeaderChangedEvent();
        public delegate void OnLocalDragDropEventHandler();
        public event OnHeaderChangedEvent OnHeaderChanged;
        public event OnLocalDragDropEventHandler OnLocalDragDrop;

        /// <summary>
        /// heditor stays hidden until a header row is double-clicked. The base editor flags make it
        /// not open on a single click, not close when a list item changes, and accept changes on
        /// Enter.
        /// </summary>
        public QuoteListView()
        {
            this.HeaderRedrawing = true;
            // Dropping is allowed only in the row layout; OnItemDrag also returns early when
            // ColumnsAsRows is set.
            this.AllowDrop = !this.ColumnsAsRows;
            this.OwnerDraw = true;
            heditor = new TextBox();
            heditor.Visible = false;
            heditor.Parent = this;
            heditor.BorderStyle = BorderStyle.FixedSingle;
            heditor.LostFocus += new EventHandler(heditor_LostFocus);
            heditor.KeyDown += new KeyEventHandler(heditor_KeyDown);
            _showEditorOnMouseClick = false;
            _hideEditorOnListItemChanged = false;
            _acceptChangesOnEnter = true;
        }

        /// <summary>
        /// A saved column titled Settle is restored under the title Prior Settle, and the base
        /// migration then sees the new title.
        /// </summary>
        protected override void MigrateColumnState(ColumnState state)
        {
            if (state.Title == "Settle")
                state.Title = "Prior Settle";
            base.MigrateColumnState(state);
        }

        /// <summary>
        /// Enter writes the text into the selected header row and raises OnHeaderChanged. Escape
        /// hides the box without saving. Losing focus also hides it without saving.
        /// </summary>
        private void heditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ContractOrHeader coh = SelectedObject;
                if (coh != null && coh.IsHeader)
                {
                    coh.header = heditor.Text;
                    if (OnHeaderChanged != null)
                        OnHeaderChanged();
                }
                heditor.Visible = false;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                heditor.Visible = false;
            }
        }

        /// <summary>
        /// Casts Parent to QuoteListPanel: with another parent this throws InvalidCastException,
        /// and with no parent it throws NullReferenceException.
        /// </summary>
        protected QuotesDisplayConfig DisplaySettings { get { return ((QuoteListPanel)Parent).DisplaySettings; } }

        /// <summary>
        /// Must be called after grid colors change, because DrawGridLines uses the cached pens; the
        /// other grid drawing in this class creates fresh pens on each call.
        /// </summary>
        public void ApplyDisplaySettings()
        {
            _verGridPen = new Pen(DisplaySettings.VerticalGridColor);
            _horGridPen = new Pen(DisplaySettings.HorizontalGridColor);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Drawing happens only inside WM_PAINT (under Mono, only while painting); draw events
            // raised at other times are ignored.
            if (!_isInWmPaintMsg && !DrawsOnlyInPaint)
                return;
            // In the row layout, header rows are drawn here as a whole: the full row is filled and
            // the header text is drawn across the entire row width. OnDrawSubItemHorizontally
            // skips header rows so their subitems do not paint over this.
            if (e.Item != null && e.Item.Tag != null
                && e.Item.Tag is ContractOrHeader
                && (e.Item.Tag as ContractOrHeader).IsHeader)
            {
                ContractOrHeader coh = e.Item.Tag as ContractOrHeader;
                using (Brush bsh = new SolidBrush(e.Item.Selected ? DisplaySettings.SelectedRowColor : DisplaySettings.HeaderRowColor))
                    e.Graphics.FillRectangle(bsh, e.Bounds);               
                TextFormatFlags headerTextFlags = TextFormatFlags.Default;
                headerTextFlags |= TextFormatFlags.WordEllipsis;
                headerTextFlags |= TextFormatFlags.NoPrefix;
                headerTextFlags |= TextFormatFlags.VerticalCenter;
                TextRenderer.DrawText(e.Graphics, coh.header, DisplaySettings.HeaderFont, e.Bounds, DisplaySettings.HeaderFontColor, headerTextFlags);
            }
            // Row-level grid lines run along the top and bottom of the full row for horizontal
            // grids, and down its outer left and right edges for vertical grids.
            if (DisplaySettings.ShowHorizontalGrid)
                using (Pen gridPen = new Pen(DisplaySettings.HorizontalGridColor))
                {
                    e.Graphics.DrawLine(gridPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Top);
                    e.Graphics.DrawLine(gridPen, e.Bounds.Left, e.Bounds.Bottom, e.Bounds.Right, e.Bounds.Bottom);
                }
            if (DisplaySettings.ShowVerticalGrid)
                using (Pen gridPen = new Pen(DisplaySettings.VerticalGridColor))
                {
                    e.Graphics.DrawLine(gridPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Left, e.Bounds.Bottom);
                    e.Graphics.DrawLine(gridPen, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
                }
        }

        private void FillCell(DrawListViewSubItemEventArgs e, Color c)
        {            
            FillCell(e.Graphics, e.Bounds, c);
        }

        private void FillCell(Graphics g, Rectangle r, Color c)
        {
            using (Brush bsh = new SolidBrush(c))
                g.FillRectangle(bsh, r);
        }

        /// <summary>
        /// Transparent or HighlightMethod.None means no highlight. Outlining draws a 2-pixel border
        /// shrunk by 2 pixels on every side by Inflate; Cell fills the whole cell with the color.
        /// </summary>
        private void HighlightCell(Graphics g, Rectangle r, Color c)
        {
            HighlightMethod hlm = DisplaySettings.HighlightMethod;
            if (c != System.Drawing.Color.Transparent &&
            hlm != HighlightMethod.None)
            {
                if (hlm == HighlightMethod.Outlining)
                    using (Pen border = new Pen(c, 2))
                    {
                        Rectangle hb = new System.Drawing.Rectangle(r.Location, r.Size);
                        hb.Location.Offset(1, 1);
                        hb.Inflate(-2, -2);
                        g.DrawRectangle(border, hb);
                    }
                else if (hlm == HighlightMethod.Cell)
                    FillCell(g, r, c);
            }
        }

        /// <summary>
        /// OwnerDraw is set back to true after the base setter, so custom drawing stays on in both
        /// layouts.
        /// </summary>
        public override bool ColumnsAsRows
        {
            get
            { 
                return base.ColumnsAsRows; 
            }
            set
            {
                base.ColumnsAsRows = value;
                this.OwnerDraw = true;
            }
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            if (!_isInWmPaintMsg && !DrawsOnlyInPaint)
                return;
            // The sub-item handlers differ because the two layouts map screen rows and columns to
            // contracts and fields in opposite ways.
            if(ColumnsAsRows)
                OnDrawSubItemInverse(e);
            else
                OnDrawSubItemHorizontally(e);
        }

        /// <summary>
        /// In the transposed layout, each ListViewItem stands for one field (its Text is the column
        /// name) and each subitem after the first stands for one contract. The list index is the
        /// subitem position minus 1: the third subitem maps to List[1]. Position 0 is the field
        /// caption, drawn by DrawHeaderItem. Positions past List.Count draw nothing.
        /// </summary>
        protected void OnDrawSubItemInverse(DrawListViewSubItemEventArgs e)
        {
            string colname = e.Item.Text;
            int index = e.Item.SubItems.IndexOf(e.SubItem) - 1;
            if (index < 0)
            {
                DrawHeaderItem(e);
                return;
            }
            if (index < base.List.Count)
            {
                bool selected = false;
                // Only the first selected index counts as selected in this layout.
                if (SelectedIndices.Count > 0 && SelectedIndices[0] == index)
                    selected = true;
                Color bc = GetCellColor(index, colname, selected);
                Color hiBC = GetHighlightCellColor(index, colname, selected);
                FillCell(e.Graphics, e.Bounds, bc);
                HighlightCell(e.Graphics, e.Bounds, hiBC);
                ContractOrHeader ch = base.List[index];
                if(ch == null)
                    ch = Empty;
                if(ch.IsHeader)
                {
                    FillCell(e.Graphics, e.Bounds, selected ? DisplaySettings.SelectedRowColor : DisplaySettings.HeaderRowColor);
                    Rectangle cellBounds = e.Bounds;
                    using (Brush textBsh = new SolidBrush(DisplaySettings.HeaderFontColor))
                    {
                        // A header contract is drawn as one tall vertical label. The same
                        // subitem's bounds are taken from the first item, and its height is
                        // multiplied by the item count; for example, 20 px times 12 items gives
                        // 240 px. The origin moves to the bottom-right corner and is rotated 180
                        // degrees, so DirectionVertical text reads from bottom to top. The old
                        // transform is restored in finally so later cells are not drawn rotated.
                        Rectangle bounds = Items[0].SubItems[e.Item.SubItems.IndexOf(e.SubItem)].Bounds;
                        bounds.Height = bounds.Height * Items.Count;
                        StringFormat stringFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                        stringFormat.Alignment |= StringAlignment.Far;
                        System.Drawing.Drawing2D.Matrix oldTransform = e.Graphics.Transform;
                        try
                        {
                            e.Graphics.TranslateTransform(bounds.X + bounds.Width, bounds.Y + bounds.Height);
                            e.Graphics.RotateTransform(180);
                            Rectangle RotatedBounds = new Rectangle(0, 0, bounds.Width, bounds.Height);
                            e.Graphics.DrawString(ch.header, DisplaySettings.HeaderFont, textBsh, RotatedBounds, stringFormat);
                        }
                        finally
                        {
                            e.Graphics.Transform = oldTransform;
                        }
                    }
                    if (DisplaySettings.ShowVerticalGrid)
                        using (Pen verGridPen = new Pen(DisplaySettings.VerticalGridColor))
                        {
                            // The bottom edge is drawn only on the last item, so the header column
                            // looks like one cell spanning all fields. The vertical-grid setting
                            // draws a horizontal line here because the axes are swapped.
                            if(e.Item.Index == Items.Count - 1)
                                e.Graphics.DrawLine(verGridPen, cellBounds.Left, cellBounds.Bottom, cellBounds.Right, cellBounds.Bottom);
                        }
                    if (DisplaySettings.ShowHorizontalGrid)
                        using (Pen horGridPen = new Pen(DisplaySettings.HorizontalGridColor))
                        {
                            e.Graphics.DrawLine(horGridPen, cellBounds.Left, cellBounds.Top, cellBounds.Left, cellBounds.Bottom);
                            e.Graphics.DrawLine(horGridPen, cellBounds.Right, cellBounds.Top, cellBounds.Right, cellBounds.Bottom);
                        }
                }
                else
                {
                    // The Trend field is drawn by the contract's tracker as a graphic instead of
                    // text.
                    if (colname == "Trend")
                    {
                        ch.Tracker.DrawTrend(e.Graphics, e.Bounds, DisplaySettings);
                        DrawGridLines(e.Graphics, e.Bounds);
                        return;
                    }
                    TextFormatFlags colTextFlags = TextFormatFlags.HorizontalCenter;                   
                    colTextFlags |= TextFormatFlags.WordEllipsis;
                    colTextFlags |= TextFormatFlags.NoPrefix;
                    colTextFlags |= TextFormatFlags.VerticalCenter;
                    TextRenderer.DrawText(e.Graphics, e.SubItem.Text, DisplaySettings.DefaultFont, e.Bounds, GetHighlightTextColor(index, colname, e.SubItem, selected), colTextFlags);
                    DrawGridLines(e.Graphics, e.Bounds);
                }                
            }//notFound do nothing
        }

        /// <summary>
        /// A selected cell using the system Highlight color gets HighlightText. A selected cell
        /// with a custom selection color gets DefaultFontColor. Any other cell keeps the subitem's
        /// own ForeColor.
        /// </summary>
        private Color GetHighlightTextColor(int rowindex, string colname, ListViewItem.ListViewSubItem subitem, bool selected)
        {
            return selected ? (DisplaySettings.SelectedRowColor == SystemColors.Highlight ? SystemColors.HighlightText : DisplaySettings.DefaultFontColor)
                : subitem.ForeColor;
        }

        /// <summary>
        /// Only the Ask, Bid and Last columns are highlighted. An up tick wins over a down tick,
        /// and a new high wins over a new low. The result is Transparent when no flag is set, which
        /// HighlightCell treats as no highlight.
        /// </summary>
        private Color GetHighlightCellColor(int rowindex, string colname, bool selected)
        {
            Color highlightCellColor = System.Drawing.Color.Transparent;
            ContractOrHeader ch = base.List[rowindex];
            if(ch == null)
                ch = Empty;
            if (colname == "Ask")
            {
                if (ch.Tracker.IsUpAsk)
                    highlightCellColor = DisplaySettings.UpTickColor;
                else if (ch.Tracker.IsDownAsk)
                    highlightCellColor = DisplaySettings.DownTickColor;
            }
            else if (colname == "Bid")
            {
                if (ch.Tracker.IsUpBid)
                    highlightCellColor = DisplaySettings.UpTickColor;
                else if (ch.Tracker.IsDownBid)
                    highlightCellColor = DisplaySettings.DownTickColor;
            }
            else if (colname == "Last")
            {
                if (ch.Tracker.IsNewHigh)
                    highlightCellColor = DisplaySettings.NewHighColor;
                else if (ch.Tracker.IsNewLow)
                    highlightCellColor = DisplaySettings.NewLowColor;
            }
            return highlightCellColor;
        }

		/// <summary>
		/// Color priority: first the column's custom color (foreground or background, depending on
		/// CustomColor), falling back to the default column's. Selection overrides that. If the
		/// color is still Empty, the rotating row color is used.
		/// </summary>
		private Color GetCellColor(int rowindex, string colname, bool selected)
		{
			Color cellColor = Color.Empty;
			ContractOrHeader ch = base.List[rowindex];
			IColumn<ContractOrHeader> col = base.ColumnView[colname];

			if (CustomColor == CustomColor.Foreground)
			{
				cellColor = col.GetColor(ch);
				if (cellColor == Color.Empty)
					cellColor = base.ColumnView.DefaultColumn.GetColor(ch);
			}
			else if (CustomColor == CustomColor.Background)
			{
				cellColor = col.GetBackColor(ch);
				if (cellColor == Color.Empty)
					cellColor = base.ColumnView.DefaultColumn.GetBackColor(ch);
			}
			if (ch == null)
				ch = Empty;
			if (selected)
				cellColor = DisplaySettings.SelectedRowColor;
			if(cellColor == Color.Empty)
				cellColor = GetRotateColor(rowindex, ch);
			return cellColor;
		}

		/// <summary>
		/// With RotateEvenRowColor on, rows alternate in blocks of RowsToRotateEvenRowColor. With
		/// 3, rows 0 to 2 take OddRowColor, rows 3 to 5 take EvenRowColor, and rows 6 to 8 take
		/// OddRowColor again. A block size of 0 throws DivideByZeroException. With rotation off,
		/// null or empty entries take OddRowColor and the rest take EvenRowColor.
		/// </summary>
		private Color GetRotateColor(int rowindex, ContractOrHeader coh)
        {
            Color rowRotate = System.Drawing.Color.Transparent;
            if (DisplaySettings.RotateEvenRowColor)
                rowRotate = rowindex / DisplaySettings.RowsToRotateEvenRowColor % 2 == 1 ? DisplaySettings.EvenRowColor : DisplaySettings.OddRowColor;
            else if (coh == null || coh.IsEmpty)
                rowRotate = DisplaySettings.OddRowColor;
            else
                rowRotate = DisplaySettings.EvenRowColor;
            return rowRotate;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// Draws a field caption in the transposed layout using the control's own Font and the
        /// system text color, not the DisplaySettings fonts.
        /// </summary>
        private void DrawHeaderItem(DrawListViewSubItemEventArgs e)
        {
            TextFormatFlags textFlags = TextFormatFlags.Default;
            textFlags |= TextFormatFlags.WordEllipsis;
            textFlags |= TextFormatFlags.NoPrefix;
            textFlags |= TextFormatFlags.VerticalCenter;
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, SystemColors.ControlText, textFlags);
        }

        /// <summary>
        /// In the row layout, the item and each of its subitems get the rotating background color,
        /// so cells left to default drawing match the owner-drawn ones.
        /// </summary>
        protected override ListViewItem CreateItem(int index)
        {
            ListViewItem lvi = base.CreateItem(index);
            if (!DisplaySettings.SymbolsAsColumns && index >=0 && index < List.Count)
            {
                lvi.UseItemStyleForSubItems = true;
                lvi.BackColor = GetRotateColor(index, List[index]);
                for (int i = 0; i < lvi.SubItems.Count; i++)
                    lvi.SubItems[i].BackColor = lvi.BackColor;
            }
            return lvi;
        }

        /// <summary>
        /// In the row layout, e.Item.Tag holds the row's ContractOrHeader. Header rows return at
        /// once because OnDrawItem already painted them.
        /// </summary>
        protected void OnDrawSubItemHorizontally(DrawListViewSubItemEventArgs e)
        {
            if (e.Item == null)
                return;
            ContractOrHeader ch = e.Item.Tag as ContractOrHeader;
            if (ch != null && ch.IsHeader)
                return;

            if (ch == null)
                ch = Empty;
            string colname = this.Columns[e.ColumnIndex].Name;          
            // Default base drawing is used only when every one of these holds: the column is not
            // Trend; it is not a tick column, or highlighting is off; the selection color is the
            // system Highlight; and no grid is shown. Every other cell is drawn by hand below.
            if (colname != "Trend")
                if ((colname != "Ask" &&
                  colname != "Bid" &&
                  colname != "Last")
                || DisplaySettings.HighlightMethod == HighlightMethod.None)
                    if (DisplaySettings.SelectedRowColor == SystemColors.Highlight
                        && DisplaySettings.ShowVerticalGrid == false && DisplaySettings.ShowHorizontalGrid == false)
                    {
                        base.OnDrawSubItem( e);
                        return;
                    }
            bool selected = e.Item.Selected;
            Color bc = GetCellColor( e.ItemIndex, colname, selected);
            Color hiBC = GetHighlightCellColor( e.ItemIndex, colname, selected);
            if (hiBC == System.Drawing.Color.Transparent ||
                DisplaySettings.HighlightMethod != HighlightMethod.Cell) //else not needed - we will fill cell with hiBC
                FillCell(e, bc);

            HighlightCell(e.Graphics, e.Bounds, hiBC);

            if (colname == "Trend")
            {
                ch.Tracker.DrawTrend(e.Graphics, e.Bounds, DisplaySettings);
            }
            else
            {
                ColumnHeader col = Columns[e.ColumnIndex];
                TextFormatFlags colTextFlags;
                // Left maps to the default left alignment and Center to centered; Right and any
                // other value draw right-aligned.
                switch (col.TextAlign)
                {
                    case HorizontalAlignment.Left:
                        colTextFlags = TextFormatFlags.Default;
                        break;
                    case HorizontalAlignment.Center:
                        colTextFlags = TextFormatFlags.HorizontalCenter;
                        break;
                    default:
                        colTextFlags = TextFormatFlags.Right;
                        break;
                }
                colTextFlags |= TextFormatFlags.WordEllipsis;
                colTextFlags |= TextFormatFlags.NoPrefix;
                colTextFlags |= TextFormatFlags.VerticalCenter;

                // Highlighted cells that are not selected use DefaultFontColor instead of the
                // subitem's ForeColor; all other cells go through GetHighlightTextColor.
                Color cellColor = ((hiBC == Color.Transparent || hiBC == Color.Empty) || selected)
                                ? GetHighlightTextColor(e.ItemIndex, colname, e.SubItem, selected) : DisplaySettings.DefaultFontColor;
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, DisplaySettings.DefaultFont, e.Bounds, cellColor, colTextFlags);
            }
            DrawGridLines(e.Graphics, e.Bounds);
        }

        /// <summary>
        /// When both grids are on with equal pen colors, one rectangle is drawn. Otherwise each
        /// pair of lines is drawn on its own. In the transposed layout the settings swap:
        /// ShowVerticalGrid draws the top and bottom edges with the vertical pen, and
        /// ShowHorizontalGrid draws the side edges.
        /// </summary>
        private void DrawGridLines(Graphics g, Rectangle r)
		{
			if (DisplaySettings.ShowVerticalGrid && DisplaySettings.ShowHorizontalGrid
                    && _verGridPen.Color == _horGridPen.Color)
				g.DrawRectangle(_horGridPen, r);
			else
			{
				if (ColumnsAsRows ? DisplaySettings.ShowVerticalGrid : DisplaySettings.ShowHorizontalGrid)
				{
					Pen p = ColumnsAsRows ? _verGridPen : _horGridPen;
					g.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
					g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);
				}

				if ( ColumnsAsRows ? DisplaySettings.ShowHorizontalGrid : DisplaySettings.ShowVerticalGrid)
				{
					Pen p = ColumnsAsRows ? _horGridPen : _verGridPen;
					g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom);
					g.DrawLine(p, r.Right, r.Top, r.Right, r.Bottom);
				}
			}
		}

        /// <summary>
        /// True only while this view's own DoDragDrop is running. DoDragDrop blocks until the drop
        /// ends, so OnDragDrop and GetAllowedDropEffects can tell an internal reorder from an
        /// outside drop.
        /// </summary>
        private bool m_isDrag = false;
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            if (this.ColumnsAsRows)
                return;
            this.AllowDrop = true;
            try
            {
                m_isDrag = true;
                base.OnItemDrag(e);
                if (EnableDragDrop)
                {
                    // The selected rows are packaged as List<ContractOrHeader>, the format that
                    // OnDragDrop and TryInsert look for first.
                    DataObject data = new DataObject();
                    List<ContractOrHeader> draggedRows = new List<ContractOrHeader>();
                    foreach (int i in SelectedIndices)
                        draggedRows.Add(List[i]);
                    data.SetData(typeof(List<ContractOrHeader>), draggedRows);
                    DoDragDrop(data, DragDropEffects.Move);
                }
            }
            finally
            {
                m_isDrag = false;
            }
            this.OwnerDraw = true;
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            drgevent.Effect = GetAllowedDropEffects(drgevent);
        }

        /// <summary>
        /// Guards OnDragOver against re-entry: a nested call skips the scroll-and-refresh step, and
        /// the flag is cleared in finally.
        /// </summary>
        bool used = false;

        protected override void OnDragOver(DragEventArgs e)
        {
            e.Effect = GetAllowedDropEffects(e);
            try
            {
                if (used)
                    return;
                used = true;

                // Scrolls the item under the cursor into view and repaints. Any exception sets the
                // effect to None instead of escaping the drag loop.
                Point clientPoint = this.PointToClient(new Point(e.X, e.Y));
                ListViewItem qDropTarget = this.GetItemAt(clientPoint.X, clientPoint.Y);
                if (qDropTarget == null) return;
                qDropTarget.EnsureVisible();
                this.Refresh();
                e.Effect = GetAllowedDropEffects(e);
            }
            catch
            {
                e.Effect = DragDropEffects.None;
            }
            finally { used = false; }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            Point p = PointToClient(new Point(e.X, e.Y));
            ListViewItem ldt = this.GetItemAt(p.X, p.Y);
            // Dropping over empty space appends: dropIndex becomes ItemsCount.
            int dropIndex = ldt != null ? ldt.Index : this.ItemsCount;
            this.BeginUpdate();
            try
            {
                // An internal reorder works on ListViewItems tagged with their list entries.
                // Clones of the selected items (each carrying the same Tag) are inserted at
                // dropIndex, the originals are removed by reference, and the resulting order is
                // written back into List. Example: A B C D with B selected, dropped on D (index
                // 3): inserting B' gives A B C B' D; removing B gives A C B' D. List becomes A C B
                // D, and index 2 is reselected.
                if (m_isDrag)
                {
                    //maintance of this.Selection (quantesView-list) is simpler after all actions in ListView
                    //Selection list items are missed after any actions with listview
                    List<ListViewItem> currSelItems = new List<ListViewItem>();
                    List<ListViewItem> selectedItems = new List<ListViewItem>();
                    
                    for (int i=0;i<List.Count;i++)
                    {
                        base.Items[i].Tag=List[i];
                        
                        selectedItems.Add(base.Items[i]);
                        if (base.Items[i].Selected)
                            currSelItems.Add(base.Items[i]);
                    }
                    List<ListViewItem> draggedItems = new List<ListViewItem>();
                    foreach (ListViewItem t in currSelItems)
                    {
                        ListViewItem item = (ListViewItem)t.Clone();
                        selectedItems.Insert(dropIndex, item);
                        draggedItems.Add(item); //to find them after changes
                        dropIndex++;
                    }
                    foreach (ListViewItem t in currSelItems)
                    {
                        selectedItems.Remove(t);
                    }
                    SelectedIndices.Clear();
                    for (int i = 0; i < List.Count; ++i)
                    {
                        List.SetContract(i,selectedItems[i].Tag as ContractOrHeader);
                        if (draggedItems.Contains(selectedItems[i]))
                            SelectedIndices.Add(i);
                    }
                    // Cached items are cleared before Refresh so the rows are rebuilt from the
                    // reordered List.
                    this.ClearCache(-1);
                    this.Refresh();

                    if (OnLocalDragDrop != null)
                        OnLocalDragDrop();
                    return;
                }

                // An outside drop first tries ContractOrHeader lists, as sent by another quote
                // view. Only when that format is absent does it try plain Contract lists, wrapping
                // each contract.
                if (!TryInsert<ContractOrHeader>(dropIndex, e.Data, ch => ch))
                    TryInsert<Contract>(dropIndex, e.Data, c => new ContractOrHeader(c));
            }
            finally { this.EndUpdate(); }
        }

        /// <summary>
        /// Returns false when the format is missing, the data is a COM object, or an item is a
        /// transparent proxy. The proxy check happens inside the loop, so items before that one are
        /// already inserted. Entries already in the list are skipped. The others are cloned and
        /// inserted one after another starting at dropIndex, so their dropped order is kept.
        /// </summary>
        private bool TryInsert<T>(int dropIndex, IDataObject data, Converter<T, ContractOrHeader> getCoH)
        {
            if (!data.GetDataPresent(typeof(List<T>)))
                return false;

            object d = data.GetData(typeof(List<T>));
            if (d.GetType().IsCOMObject)
                return false;

            foreach (T item in (List<T>)d)
            {
                if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(item))
                    return false;

                ContractOrHeader c = getCoH(item);
                if (!this.Exists(c))
                {
                    this.List.Insert(dropIndex, (c != null ? getCoH(item).Clone() : null));
                    dropIndex++;
                }
            }

            return true;
        }

        /// <summary>
        /// The result depends on how IndexOf matches a freshly built ContractOrHeader against the
        /// entries already in the list.
        /// </summary>
        public bool Exists(Contract contract)
        {
            return Exists(new ContractOrHeader(contract));
        }

        public bool Exists(ContractOrHeader coh)
        {
            return List.IndexOf(coh) > -1;
        }

        protected override void OnClick(EventArgs e)
        {
            // In the transposed layout, every click resets the columns before the base click
            // handling runs.
            if (ColumnsAsRows)
                ResetColumns();
            base.OnClick(e);
        }

        /// <summary>
        /// Any open cell editor is hidden first. A header row then gets heditor placed over the
        /// whole row in the header font. A TextBox whose height differs from the row is centered
        /// vertically: a 30 px row and a 22 px box give a 4 px offset. Other rows open the normal
        /// cell editor.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (CurrentEditor != null)
                HideEditor(true);
            ContractOrHeader coh = SelectedObject;
            if (coh != null && coh.IsHeader)
            {
                ListViewItem li = CursorItem;
                EditItem = li;

                heditor.Font = this.DisplaySettings.HeaderFont;
                heditor.Text = coh.header;
                heditor.Bounds = li.Bounds;
                
                if (heditor.Bounds.Height != li.Bounds.Height)
                {
                    Rectangle hR = heditor.Bounds;
                    hR.Y = li.Bounds.Y + (li.Bounds.Height - hR.Height) / 2;
                    heditor.Bounds = hR;
                }
                    
                heditor.Visible = true;
                heditor.Focus();
                heditor.Select();
                return;
            }

            ShowEditor(CursorItem, CursorSubItem);
        }

        void heditor_LostFocus(object sender, EventArgs e)
        {

            heditor.Visible = false;
        }

        /// <summary>
        /// After the base moves the cell editor, heditor follows the header row it edits. It does
        /// nothing once EditItem is gone or its index is past the last item.
        /// </summary>
        protected override void MoveEditor()
        {
            base.MoveEditor();
            if (EditItem == null || EditItem.Index >= this.Items.Count)
                return;
            ContractOrHeader coh = SelectedObject;
            if (coh != null && coh.IsHeader)
                heditor.Bounds = EditItem.Bounds;
        }

        /// <summary>
        /// Lets another control forward a drop so it goes through the same insertion or reorder
        /// logic.
        /// </summary>
        public void DoManualDrop(DragEventArgs drgevent)
        {
            OnDragDrop(drgevent);
        }

        /// <summary>
        /// A ContractOrHeader list gives Move during this view's own drag and Copy otherwise. A
        /// Contract list gives Copy. Any other data gives None.
        /// </summary>
        public DragDropEffects GetAllowedDropEffects(DragEventArgs drgevent)
        {
            return drgevent.Data.GetDataPresent(typeof(List<ContractOrHeader>))   
                ? (m_isDrag? DragDropEffects.Move : DragDropEffects.Copy)
                : drgevent.Data.GetDataPresent(typeof(List<Contract>))
                ? DragDropEffects.Copy
                : DragDropEffects.None;
        }
    }
}
