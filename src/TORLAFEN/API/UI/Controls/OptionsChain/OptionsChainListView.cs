/*
 * Shows an options chain as a custom-drawn list in which each row pairs the call and put contracts
 * of one strike, and null entries in List mark group rows whose name is taken from the row below.
 * The drawing overrides fill group rows across the width, shade in-the-money cells, draw the
 * center column with its borders and outline the selected contract's side of its row. Mouse clicks
 * and arrow keys pick a contract, keep its row in _selectedOptionIndex, redraw the old and new
 * rows and raise SelectedOptionContractChanged. Column layout lives in three state sets, plain and
 * greek for the call side and one for puts, and UpdateColumns rebuilds the base ColumnStates from
 * them after a reorder, a column setup or a sync change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using TORLAFEN.UI;
using Contract = TORLAFEN.API.Contract;

namespace TORLAFEN.API.UI.Controls.OptionsChain
{
    public class OptionsChainListView : ExtEditableListView<ChainItem, OptionsChainList, OptionsChainView>
    {
        /// <summary>
        /// Reads a window's scroll position through the Win32 API; it is called with bar 0, the
        /// horizontal scroll bar.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetScrollPos(IntPtr hWnd, int nBar);

        public Color CenterColumnColor { get; set; }
        public Color GroupRowColor { get; set; }
        public Color InMoneyColor { get; set; }
        public Pen SelectionPen { get; set; }
        public Contract Underlying { get; set; }
        public Contract SelectedOptionContract { get; private set; }
        public Contract ClickedOptionContract { get; private set; }

        /// <summary>
        /// Call-side states without greek columns; ColumnStatesCurrent returns this set when
        /// ColumnView.Greeks is false.
        /// </summary>
        private readonly ColumnStatesT<Contract, ColumnState> _columnStatesNormal = new ColumnStatesT<Contract, ColumnState>(new OptionsContractView(false, true));
        /// <summary>
        /// Call-side states with greek columns, returned by ColumnStatesCurrent when
        /// ColumnView.Greeks is true.
        /// </summary>
        private readonly ColumnStatesT<Contract, ColumnState> _columnStatesGreeks = new ColumnStatesT<Contract, ColumnState>(new OptionsContractView(true, true));
        /// <summary>
        /// Put-side states, shared by the plain and greek views; with column sync on, UpdateColumns
        /// overwrites it with a copy of the current call-side set.
        /// </summary>
        private readonly ColumnStatesT<Contract, ColumnState> _columnStatesPuts = new ColumnStatesT<Contract, ColumnState>(new OptionsContractView(true, true));

        private readonly TextFormatFlags _textFormatFlags;
        /// <summary>
        /// Row index in List of SelectedOptionContract, or -1 when nothing is selected; it lets the
        /// old row be redrawn when the selection moves.
        /// </summary>
        private int _selectedOptionIndex = -1;
        /// <summary>
        /// Last horizontal scroll position passed to HorizontalScroll, so the event fires only when
        /// the position changes.
        /// </summary>
        private int _leftOffset;
        /// <summary>
        /// When true the put side takes the call side's column order; when false each side is
        /// reordered on its own.
        /// </summary>
        private bool _SynchronizeColumnsOrder = true;
        private bool _syncReverseColumsOrder = false;

        public OptionsChainListView()
        {
            CenterColumnColor = Color.LightGray;
            GroupRowColor = Color.Khaki;
            InMoneyColor = Color.PaleGoldenrod;
            SelectionPen = Pens.Gray;
            // Cell text is centered both ways and cut with an ellipsis when wider than its cell.
            _textFormatFlags = TextFormatFlags.EndEllipsis;
            _textFormatFlags |= TextFormatFlags.HorizontalCenter;
            _textFormatFlags |= TextFormatFlags.VerticalCenter;
            // Both call-side sets are checked against their views and given plain or greek
            // visibility before the put set is seeded by copying whichever of them is current.
            _columnStatesNormal.CheckCurrentViewBeforeRead();
            OptionsContractView.AdjustVisibility(_columnStatesNormal, false);
            _columnStatesGreeks.CheckCurrentViewBeforeRead();
            OptionsContractView.AdjustVisibility(_columnStatesGreeks, true);
            ColumnStatesCurrent.CopyTo(_columnStatesPuts);
        }

        public OptionsChainView ColumnView
        {
            get { return _columnView as OptionsChainView; }
        }

        public bool SynchronizeColumnsOrder
        {
            get
            {
                return _SynchronizeColumnsOrder;
            }
            set
            {
                // Only turning sync on rebuilds the columns at once, because UpdateColumns then
                // copies the call order to the put side; turning it off keeps the present layout.
                if (_SynchronizeColumnsOrder != value)
                {
                    _SynchronizeColumnsOrder = value;
                    if (_SynchronizeColumnsOrder)
                    {
                        UpdateColumns();
                        OnColumnWidthChanged(new ColumnWidthChangedEventArgs(0));
                    }
                }
            }
        }

        #region Overrides

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Header painting is where the scroll position is polled, so HorizontalScroll is
            // raised when the header repaints after a scroll.
            int offset = GetScrollPos(this.Handle, 0);
            if (offset != _leftOffset)
            {
                this.OnHorizontalScroll(offset);
                _leftOffset = offset;
            }
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        public event Action<int> HorizontalScroll;

        private void OnHorizontalScroll(int offset)
        {
            if (this.HorizontalScroll != null)
                this.HorizontalScroll(offset);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Drawing is skipped unless the control is inside a paint message or DrawsOnlyInPaint
            // is set.
            if (!_isInWmPaintMsg && !DrawsOnlyInPaint)
            {
                return;
            }
            // A null entry is a group row; its name is read from the next entry, so a group row
            // must be followed by a chain row.
            if (List[e.ItemIndex] == null) //group row
            {
                string groupName = List[e.ItemIndex + 1].GroupName;
                using (var b = new SolidBrush(GroupRowColor))
                    e.Graphics.FillRectangle(b, e.Bounds);
                int width = 0, columnIndex = 0;
                Rectangle bnds;
                // With calls and puts side by side the name is drawn twice, across all visible
                // call columns and again across the area right of the center column;
                // VisibleColumnStatesCount includes the center, so one less is the call column
                // count. Example: three call columns of width 60 and a center of 50 put the first
                // text at 0–180 and the second from 230 to the row's end.
                if (ColumnView.Type == OptionChainType.CallsPuts)
                {
                    int count = VisibleColumnStatesCount - 1;
                    for (var i = 0; i < count; i++)
                    {
                        width += Columns[i].Width;
                    }
                    bnds = new Rectangle(e.Bounds.X, e.Bounds.Y, width, e.Bounds.Height);
                    TextRenderer.DrawText(e.Graphics, groupName, this.Font, bnds, Color.Black, _textFormatFlags);
                    columnIndex = count;
                }
                // In other layouts columnIndex stays 0, so the name is drawn once, right of the
                // first column.
                width += Columns[columnIndex].Width;
                bnds = new Rectangle(e.Bounds.X + width, e.Bounds.Y, e.Bounds.Width - width, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, groupName, this.Font, bnds, Color.Black, _textFormatFlags);
            }
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            if (!_isInWmPaintMsg && !DrawsOnlyInPaint)
            {
                return;
            }
            // The header's Tag holds the column object, and its position in ColumnView.Columns
            // gives its call, put or center type; headers whose column is not found are left
            // undrawn.
            int colIndex = ColumnView.Columns.IndexOf(e.Header.Tag as IColumn<ChainItem>);
            if (colIndex == -1)
            {
                return;
            }
            var colType = ColumnView.GetColumnType(colIndex);
            // The center column is drawn for group rows too, so it runs unbroken down the list.
            if (colType == OptionChainColumnType.Center)
            {
                DrawCenterColumnItem(e);
            }
            else
            {
                if (List[e.ItemIndex] == null)
                {
                    return; // group row. Handled separately
                }
                bool isPut = (colType == OptionChainColumnType.Put);
                Contract contract = isPut ? List[e.ItemIndex].PutContract : List[e.ItemIndex].CallContract;
                if (contract == null)
                {
                    return;
                }
                // Without an underlying price no cell is shaded as in the money.
                bool hasPrice = Underlying != null && Underlying.CurrentPrice != null;
                DrawColumnItem(e, isPut, hasPrice);
                // Every cell of the selected contract's side in this row gets part of the outline.
                if (contract == SelectedOptionContract)
                {
                    DrawFocusRect(e, colType);
                }

                string txt = (e.ItemIndex == -1) ? e.Item.Text : e.SubItem.Text;
                Font fnt = (e.ItemIndex == -1) ? e.Item.Font : e.SubItem.Font;
                Color color = (e.ItemIndex == -1) ? e.Item.ForeColor : e.SubItem.ForeColor;
                TextRenderer.DrawText(e.Graphics, txt, fnt, e.Bounds, color, _textFormatFlags);
            }
        }

        private void DrawFocusRect(DrawListViewSubItemEventArgs e, OptionChainColumnType clickedColType)
        {
            // The outline around a side's block of cells is built per cell: each cell gets top and
            // bottom lines, and only cells at the ends of the block, where there is no neighbour
            // or the neighbour column has another type, get a vertical edge. Example: call columns
            // 0–2 before the center give cell 0 a left edge and cell 2 a right edge.
            bool isLeftBoundary = e.Header.Index == 0 || ColumnView.GetColumnType(ToColumnIndex(e.Header.Index - 1)) != clickedColType;
            bool isRightBoundary = e.Header.Index == Columns.Count - 1 || ColumnView.GetColumnType(ToColumnIndex(e.Header.Index + 1)) != clickedColType;
            // The last call cell's right edge is pulled in two pixels, keeping it off the gray
            // line the center column draws one pixel left of its own bounds.
            var additRightMargin = isRightBoundary && clickedColType == OptionChainColumnType.Call ? 2 : 1;
            e.Graphics.DrawLine(SelectionPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right - additRightMargin, e.Bounds.Top);
            e.Graphics.DrawLine(SelectionPen, e.Bounds.Left, e.Bounds.Bottom - 1, e.Bounds.Right - additRightMargin, e.Bounds.Bottom - 1);
            if (isLeftBoundary)
            {
                e.Graphics.DrawLine(SelectionPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Left, e.Bounds.Bottom - 1);
            }
            if (isRightBoundary)
            {
                e.Graphics.DrawLine(SelectionPen, e.Bounds.Right - additRightMargin, e.Bounds.Top, e.Bounds.Right - additRightMargin, e.Bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// Maps a header position in Columns to the column's position in ColumnView.Columns through
        /// the column object kept in the header's Tag; gives -1 when it is not found.
        /// </summary>
        private int ToColumnIndex(int headerIndex)
        {
            return ColumnView.Columns.IndexOf(Columns[headerIndex].Tag as IColumn<ChainItem>);
        }

        private void DrawColumnItem(DrawListViewSubItemEventArgs e, bool isPut, bool hasPrice)
        {
            // The in-the-money color is used as is on cells with the list's own background, and
            // mixed with the cell's back color otherwise so that tint still shows.
            using (var b = new SolidBrush(e.SubItem.BackColor == e.Item.ListView.BackColor ? InMoneyColor : TORLAFEN.UI.Tools.MixColor(e.SubItem.BackColor, InMoneyColor, 2)))
            {
                // A put is in the money when the last price is below its strike, a call when it is
                // at or above. Example: last 101 and strike 100 shade the call cells but not the
                // put cells.
                if (hasPrice && isPut && Underlying.CurrentPrice.LastPrice < List[e.ItemIndex].PutContract.Strike)
                {
                    e.Graphics.FillRectangle(b, e.Bounds);
                }
                else if (hasPrice && !isPut && Underlying.CurrentPrice.LastPrice >= List[e.ItemIndex].CallContract.Strike)
                {
                    e.Graphics.FillRectangle(b, e.Bounds);
                }
                else
                    e.DrawBackground();
            }
        }

        /// <summary>
        /// Fills with CenterColumnColor, writes the column's text for chain rows only, and draws
        /// gray lines at both sides; the last row also gets a bottom line that closes the column.
        /// </summary>
        private void DrawCenterColumnItem(DrawListViewSubItemEventArgs e)
        {
            using (var b = new SolidBrush(CenterColumnColor))
                e.Graphics.FillRectangle(b, e.Bounds);
            if (List[e.ItemIndex] != null)
            {
                TextRenderer.DrawText(e.Graphics, ((IColumn<ChainItem>)e.Header.Tag).GetString(List[e.ItemIndex]), this.Font, e.Bounds, Color.Black, _textFormatFlags);
            }
            e.Graphics.DrawLine(Pens.Gray, e.Bounds.Left - 1, e.Bounds.Top, e.Bounds.Left - 1, e.Bounds.Bottom);
            e.Graphics.DrawLine(Pens.Gray, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom);
            if (e.ItemIndex == List.Count - 1)
                e.Graphics.DrawLine(Pens.Gray, e.Bounds.Left - 1, e.Bounds.Bottom, e.Bounds.Right - 1, e.Bounds.Bottom);
        }

        #endregion

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ListViewHitTestInfo info = HitTest(e.X, e.Y);
            Contract clickedContract = null;
            if (info.Item != null && info.SubItem != null)
            {
                // Group rows carry a null Tag, so a click on one leaves the clicked contract null.
                var item = (ChainItem)info.Item.Tag;
                if (item != null)
                {
                    int subItemIndex = info.Item.SubItems.IndexOf(info.SubItem);
                    // The sub item index is a header index, mapped to a column type to pick the
                    // call or put contract; a click on the center column gives null.
                    var colType = ColumnView.GetColumnType(ToColumnIndex(subItemIndex));
                    clickedContract = colType == OptionChainColumnType.Call ? item.CallContract : colType == OptionChainColumnType.Put ? item.PutContract : null;
                }
            }
            // ClickedOptionContract follows every mouse button, while the selection changes only
            // on a left click on a different contract, and a null contract clears it.
            ClickedOptionContract = clickedContract;
            if ((e.Button & MouseButtons.Left) != 0 && SelectedOptionContract != clickedContract)
            {
                SelectedOptionContract = clickedContract;
                // The old row is redrawn before the index changes so its outline is erased, then
                // the new row is drawn with it.
                RedrawItem(_selectedOptionIndex);
                _selectedOptionIndex = info.Item != null ? info.Item.Index : -1;
                RedrawItem(_selectedOptionIndex);
                OnSelectedOptionContractChanged();
            }
            base.OnMouseDown(e);
        }

        private void RedrawItem(int ind)
        {
            if (ind >= 0 && ind < List.Count)
            {
                RedrawItems(ind, ind, true);
            }
        }

        private void OnSelectedOptionContractChanged()
        {
            if (SelectedOptionContractChanged != null)
            {
                SelectedOptionContractChanged(SelectedOptionContract);
            }
        }

        public event ContractChangedHandler SelectedOptionContractChanged;
        public delegate void ContractChangedHandler(Contract contract);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up and Down pass useFirst false so the search starts past the current row and stays
            // on the selected contract's side.
            base.OnKeyDown(e);
            Contract contract = null;
            int newInd = -1;
            if (SelectedOptionContract == null)
            {
                // With nothing selected, Down picks the topmost call, or the topmost put when no
                // row has a call.
                if (e.KeyCode == Keys.Down && List.Count >= 0)
                {
                    contract = GetFirstOption(0, true, true, false, out newInd)
                        ?? GetFirstOption(0, true, true, true, out newInd);
                }
            }
            else
            {
                if (e.KeyCode == Keys.Down)
                {
                    contract = GetFirstOption(_selectedOptionIndex, true, false, SelectedOptionContract.Put, out newInd);
                }
                if (e.KeyCode == Keys.Up)
                {
                    contract = GetFirstOption(_selectedOptionIndex, false, false, SelectedOptionContract.Put, out newInd);
                }
                // Left from a put goes to the call in the same row, or else to the nearest call
                // above (below when there is none above). Right from a call works the same way
                // toward puts.
                if (e.KeyCode == Keys.Left && SelectedOptionContract.Put)
                {
                    contract = GetFirstOption(_selectedOptionIndex, false, true, false, out newInd)
                        ?? GetFirstOption(_selectedOptionIndex, true, false, false, out newInd);
                }
                if (e.KeyCode == Keys.Right && !SelectedOptionContract.Put)
                {
                    contract = GetFirstOption(_selectedOptionIndex, false, true, true, out newInd)
                        ?? GetFirstOption(_selectedOptionIndex, true, false, true, out newInd);
                }
            }
            if (contract != null)
            {
                // A keyboard move sets both the clicked and the selected contract.
                ClickedOptionContract = SelectedOptionContract = contract;
                RedrawItem(_selectedOptionIndex);
                _selectedOptionIndex = newInd;
                if (newInd > 0)
                {
                    EnsureVisible(newInd);
                }
                RedrawItem(_selectedOptionIndex);
                OnSelectedOptionContractChanged();
            }
            // Keeps the base list's selected object on the row holding the selected contract.
            if (_selectedOptionIndex >= 0 && _selectedOptionIndex < List.Count)
                SelectedObject = List[_selectedOptionIndex];
        }

        /// <summary>
        /// Walks List from startIndex, or from the next row in the search direction when useFirst
        /// is false, passing group rows and rows without the wanted side; returns the first
        /// contract found with its row in newInd, or null and -1 once the walk leaves the list.
        /// Example: upward from row 4 with useFirst false, a group row 3 and a row 2 without a put
        /// are passed and the put at row 1 is returned.
        /// </summary>
        private Contract GetFirstOption(int startIndex, bool isSearchDown, bool useFirst, bool isSearchPut, out int newInd)
        {
            var inc = isSearchDown ? 1 : -1;
            if (!useFirst)
                startIndex += inc;
            while (startIndex < List.Count && startIndex >= 0)
            {
                if (List[startIndex] != null)
                {
                    if (isSearchPut && List[startIndex].PutContract != null)
                    {
                        newInd = startIndex;
                        return List[startIndex].PutContract;
                    }
                    if (!isSearchPut && List[startIndex].CallContract != null)
                    {
                        newInd = startIndex;
                        return List[startIndex].CallContract;
                    }
                }
                startIndex += inc; // to avoid unattended group rows
            }
            newInd = -1;
            return null;
        }

        #region Columns

        public ColumnStatesT<Contract, ColumnState> ColumnStatesNormal
        {
            get { return _columnStatesNormal; }
        }

        public ColumnStatesT<Contract, ColumnState> ColumnStatesPuts
        {
            get { return _columnStatesPuts; }
        }

        public ColumnStatesT<Contract, ColumnState> ColumnStatesGreeks
        {
            get { return _columnStatesGreeks; }
        }

        public ColumnStatesT<Contract, ColumnState> ColumnStatesCurrent
        {
            // Greek and plain views keep separate call-side layouts, while the put set is shared.
            get { return ColumnView.Greeks ? ColumnStatesGreeks : ColumnStatesNormal; }
        }

        /// <summary>
        /// Count of visible states on the first side plus one for the center column, set at the end
        /// of UpdateColumns; group row drawing and display index mapping depend on it.
        /// </summary>
        public int VisibleColumnStatesCount { get; private set; }

        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            // The native reorder is always cancelled; the move is applied to the state sets and
            // the columns rebuilt, so a drag between different column types changes nothing.
            e.Cancel = true;
            var firstColType = ColumnView.GetColumnType(ToColumnIndex(e.OldDisplayIndex));
            var secondColType = ColumnView.GetColumnType(ToColumnIndex(e.NewDisplayIndex));
            if (firstColType == secondColType)
            {
                // With sync on, a move on either side is applied to both sets; with it off, only
                // to the set of the side that was dragged.
                if (_SynchronizeColumnsOrder || firstColType == OptionChainColumnType.Call)
                    ColumnStatesCurrent.MoveColumnState(GetColumnStateIndex(e.OldDisplayIndex), GetColumnStateIndex(e.NewDisplayIndex));
                if (_SynchronizeColumnsOrder || firstColType == OptionChainColumnType.Put)
                    _columnStatesPuts.MoveColumnState(GetColumnStateIndex(e.OldDisplayIndex), GetColumnStateIndex(e.NewDisplayIndex));
                UpdateColumns();
                OnColumnWidthChanged(new ColumnWidthChangedEventArgs(e.NewDisplayIndex));
            }
        }

        private int GetColumnStateIndex(int displayIndex)
        {
            // Turns a display index into a position within its side: call columns count from 0 in
            // the calls-and-puts layout, the other layout subtracts one, and put columns follow
            // VisibleColumnStatesCount. Example: three visible call columns make the count 4, so
            // display index 5 maps to 1, the second put column.
            return displayIndex - (displayIndex < VisibleColumnStatesCount ? ColumnView.Type == OptionChainType.CallsPuts ? 0 : 1 : VisibleColumnStatesCount);
        }

        public void SetupColumns()
        {
            // Opens the column picker on the current call-side set; columns are rebuilt only when
            // it returns true.
            if (ColumnSelectorExt.Execute(ColumnStatesCurrent, new OptionsContractView(ColumnView.Greeks, true), Resources.Localize("Options Chain")))
            {
                UpdateColumns();
                OnColumnWidthChanged(new ColumnWidthChangedEventArgs(0));
            }
        }

        public void UpdateColumns()
        {
            // UpdateFlag stays set while ColumnStates is cleared and refilled, and is reset
            // afterwards.
            ColumnStates.UpdateFlag = true;
            ColumnStates.Clear();
            if (_SynchronizeColumnsOrder)
            {
                // With sync on, the put set is replaced by a copy of the call-side set before it
                // is read, so both sides share one order.
                if (ColumnView.Type == OptionChainType.CallsPuts || ColumnView.Type == OptionChainType.Puts)
                    ColumnStatesCurrent.CopyTo(_columnStatesPuts);
            }
            List<ColumnState> availableStates = GetAvailableStates(false);
            ColumnState[] originalStates = availableStates.ToArray();
            var orderedList = new List<ColumnState>(ColumnView.Columns.Count);
            var indexMap = new int[ColumnView.Columns.Count];
            int offset = 0;
            // ColumnView.Columns lists columns in view order with the center between the sides;
            // indexMap records, for each position in the saved state order (offset past the first
            // side and the center), where that column sits in orderedList. After the center,
            // titles are matched against the second side's states.
            foreach (var columnView in ColumnView.Columns)
            {
                if (columnView == ColumnView.CenterColumn)
                {
                    indexMap[orderedList.Count] = orderedList.Count;
                    orderedList.Add(new ColumnState { Title = columnView.Title });
                    offset = orderedList.Count;
                    availableStates = GetAvailableStates(true);
                }
                else
                {
                    int i = 0;
                    foreach (var v in availableStates)
                    {
                        if (columnView.Title.Trim() == v.Title)
                        {
                            indexMap[i + offset] = orderedList.Count;
                            orderedList.Add(new ColumnState { Title = columnView.Title, Visible = v.Visible, Width = v.Width });
                            break;
                        }
                        i++;
                    }
                }
            }
            // Reading orderedList through indexMap puts each side in its saved order. Example:
            // views Bid, Ask, Strike, Bid, Ask with call states Ask, Bid give indexMap 1, 0, 2, 3,
            // 4 and columns Ask, Bid, Strike, Bid, Ask.
            for (int i = 0; i < orderedList.Count; i++)
            {
                ColumnStates.Add(orderedList[indexMap[i]]);
            }
            ColumnStates.UpdateFlag = false;
            ResetView();
            OnColumnWidthChanged(null);
            // Starts at one to count the center column.
            int visibleCount = 1;
            foreach (var v in originalStates)
            {
                if (v.Visible)
                    visibleCount++;
            }
            VisibleColumnStatesCount = visibleCount;
        }

        /// <summary>
        /// Returns the chosen set's states whose titles appear among the view's trimmed column
        /// titles, in the set's own order; the put set serves the second side of the calls-and-puts
        /// layout and the whole puts-only layout.
        /// </summary>
        private List<ColumnState> GetAvailableStates(bool secondSide = false)
        {
            List<string> availableColumnViewTitles = ColumnView.Columns.ConvertAll(c => c.Title.Trim());
            var from = ColumnStatesCurrent;
            if (ColumnView.Type == OptionChainType.CallsPuts && secondSide || ColumnView.Type == OptionChainType.Puts)
                from = ColumnStatesPuts;
            return new List<ColumnState>(TORLAFEN.Tools.Filter(from, cs => availableColumnViewTitles.Contains(cs.Title)));
        }
        #endregion

        /// <summary>
        /// The rows the list shows now: from the top row down to the last one the client area
        /// holds.
        /// </summary>
        public IEnumerable<ChainItem> VisibleItems
        {
            // Rows are produced lazily, and each enumeration reads the visible range again.
            get
            {
                int first, last;
                GetVisibleRange(out first, out last);
                for (int i = first; i <= last; i++)
                    yield return List[i];
            }
        }

        /// <summary>Redraws the rows on screen, as their prices change.</summary>
        public void RedrawVisibleItems(bool invalidateOnly)
        {
            int first, last;
            GetVisibleRange(out first, out last);
            if (last >= first)
                RedrawItems(first, last, invalidateOnly);
        }

        /// <summary>
        /// The last row is the top row plus the number of whole row heights in the client area,
        /// which can take in a partly shown row. Example: top row 10, client height 200 and row
        /// height 18 give 200/18 = 11, so rows 10 to 21. An empty List yields 0 and -1, no rows; a
        /// zero VirtualListSize with a non-empty List leaves the whole list as the range.
        /// </summary>
        private void GetVisibleRange(out int first, out int last)
        {
            first = 0;
            last = List.Count - 1;
            if (List.Count == 0 || VirtualListSize == 0)
                return;
            ListViewItem top = TopItem;
            first = top != null ? Math.Max(0, top.Index) : 0;
            int rowHeight = GetItemRect(first).Height;
            if (rowHeight > 0)
                last = Math.Min(List.Count - 1, first + ClientSize.Height / rowHeight);
        }
    }
}
