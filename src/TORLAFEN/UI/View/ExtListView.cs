/*
 * Provides virtual list views that sort, track checked objects and can show data transposed, with
 * each object as a column and each visible column as a row. ExtListView keeps the sort column and
 * direction, re-sorts RenderList on header clicks or property sets, and draws the header sort
 * arrow through native header messages. It also keeps its own set of checked objects, toggled from
 * clicks, double clicks or the space key. InversedExtListView adds the transposed mode, where its
 * own SelectedIndices list holds object indices and is mirrored to the native selection only in
 * normal mode. Its RefreshList is throttled by a one-second timer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;


namespace TORLAFEN.UI.View
{
    /// <summary>
    /// List view that sorts by a clicked column and keeps checked state in its own list rather than
    /// in the native items, so checks survive items being recreated.
    /// </summary>
    public class ExtListView<T, ListT> : BaseExtListView<T, ListT>
        where T : class
        where ListT : BaseExtList<T>, new()
    {
        /// <summary>
        /// Column the list is sorted by; starts as the view's default column.
        /// </summary>
        private IColumn<T> _sortColumn;
        private bool _sortReverse;
        protected IColumn<T> m_ClickedColumn;
        protected T m_ClickedItem;
        /// <summary>
        /// Last seen value of RenderList.IsSorted, used to redraw the sort arrow only when that
        /// flag flips.
        /// </summary>
        private bool _isSorted;
        /// <summary>
        /// Objects the user has checked; may hold objects no longer in RenderList, which
        /// CheckedObjects filters out.
        /// </summary>
        private List<T> checkedObjects = new List<T>();

        public event EventHandler SortingUpdated;

        public ExtListView(ExtView<T> view) : base(view)
        {
            Initialize();
        }

        public ExtListView(ListT list, ExtView<T> view) : base(list, view)
        {
            Initialize();
        }

        /// <summary>
        /// Registers the control with the given container before the shared initialization runs.
        /// </summary>
        public ExtListView(IContainer container, ExtView<T> view) : base (container, view)
        {
            container.Add(this);
            Initialize();
        }

        /// <summary>
        /// When the default column can't be sorted, header clicks are turned off entirely. The
        /// ListChanged handler added here is removed again in Dispose.
        /// </summary>
        private void Initialize()
        {
            _sortColumn = _columnView.DefaultColumn;
            if (!_columnView.DefaultColumn.IsSortable)
                HeaderStyle = ColumnHeaderStyle.Nonclickable;
            RenderList.ListChanged += RenderListOnListChanged;
        }

        /// <summary>
        /// Only a change in the sorted flag matters here, for example when the list loses its order
        /// after an insert, so the arrow is cleared or restored.
        /// </summary>
        private void RenderListOnListChanged(BaseExtList<T> sender, ListEventAction<T> args)
        {
            if (_isSorted != RenderList.IsSorted)
            {
                AdjustSortIcon();
                _isSorted = RenderList.IsSorted;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (RenderList != null)
                RenderList.ListChanged -= RenderListOnListChanged;
            base.Dispose (disposing);
        }

        /// <summary>
        /// A click on the current sort column flips the direction; a click on any other sortable
        /// column sorts it ascending. Clicks on columns without an IColumn tag or with IsSortable
        /// false only reach the base handler.
        /// </summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            IColumn<T> c = Columns[e.Column].Tag as IColumn<T>;
            if (c != null && c.IsSortable)
            {
                if (c != _sortColumn) 
                    _sortReverse = false;
                else
                    _sortReverse = !_sortReverse;
                _sortColumn = c;
                UpdateSorting();
            }
            base.OnColumnClick(e);
        }

        /// <summary>
        /// Keeps the selection across a re-sort: the selected object is remembered, found again by
        /// its new index after sorting, scrolled into view and reselected.
        /// </summary>
        private void UpdateSorting()
        {
            if (_sortColumn != null)
            {
                T selobj = SelectedObject;
                Sort(_sortColumn, _sortReverse);
                AdjustSortIcon();
                if (selobj != null)
                {
                    int ix = RenderList.IndexOf(selobj);
                    // If the selected object is no longer in RenderList, the method returns here
                    // and SortingUpdated is not raised.
                    if (ix < 0) return;
                    Items[ix].EnsureVisible();
                    SelectedObject = selobj;
                }
                if (SortingUpdated != null)
                    SortingUpdated(this, EventArgs.Empty);
            }
        }

        protected override void CreateColumns()
        {
            // Columns are rebuilt by the base class, so the sort arrow has to be set again on the
            // new headers.
            base.CreateColumns ();
            AdjustSortIcon();
        }

        protected virtual void Sort(IColumn<T> SortColumn, bool Reverse)
        {
            // The clicked column is chained with the default column, and the result is wrapped so
            // Reverse can invert it.
            RenderList.Sort(new Tools.InverseComparer<T>(new Tools.ChainComparer<T>(SortColumn, _columnView.DefaultColumn), Reverse));
        }

        /// <summary>
        /// Gets or sets the sort column by its title; falls back to the base value when no column
        /// is set.
        /// </summary>
        public override string SortColumn
        {
            get
            {
                if (_sortColumn == null)
                    return base.SortColumn;
                return _sortColumn.Title;
            }
            set
            {
                // A title with no matching column leaves the current sort unchanged.
                IColumn<T> Col = ColumnView[value];
                if (Col != null)
                {
                    _sortColumn = Col;
                    UpdateSorting();
                }
            }
        }

        public override bool SortReverse
        {
            get { return _sortReverse; }
            // Setting the direction always re-sorts, even when the value is the same.
            set
            {
                _sortReverse = value;
                UpdateSorting();
            }
        }

        /// <summary>
        /// On a right click, works out the object and column under the pointer for the context
        /// menu. The item's tag gives the object, the subitem's tag gives the column, and a subitem
        /// without a tag on a hit item maps to the first column.
        /// </summary>
        protected void ExtListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListViewHitTestInfo ht = HitTest(e.Location);
                T t = default(T);
                IColumn<T> c = null;
                if (ht.Item != null)
                    t = ht.Item.Tag as T;
                if (ht.SubItem != null)
                {
                    if (ht.SubItem.Tag != null)
                    {
                        c = ht.SubItem.Tag as IColumn<T>;
                    }
                    else if (ht.Item != null)
                    {
                        c = _columnView.Columns[0];
                    }
                }
                // Fallback when the hit test gave no column: adds up header widths from the left.
                // With widths 100 and 80, a click at x = 130 misses the range 0 to 99, then falls
                // in 100 to 179, so the second column is chosen.
                if (c == null)
                {
                    int x = 0;
                    foreach (ColumnHeader cl in this.Columns)
                    {
                        if (e.X >= x && e.X < x + cl.Width)
                        {
                            c = cl.Tag as IColumn<T>;
                            break;
                        }
                        else x += cl.Width;
                    }
                }
                ShowContextMenu(e.Location, ht.Location, t, c);
            }
        }

        /// <summary>
        /// Stores the clicked object and column in fields so menu handlers can read them while the
        /// menu is open; contextMenuStrip_Closed clears them.
        /// </summary>
        protected virtual void ShowContextMenu(Point location, ListViewHitTestLocations hittest, T item, IColumn<T> column)
        {
            m_ClickedItem = item;
            m_ClickedColumn = column;
            contextMenuStrip.Show(this, location);
        }

        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            m_ClickedColumn = null;
            m_ClickedItem = null;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Gets the list's native tooltip window and sets its automatic delay to 1 ms and its
        /// display time to 5000 ms.
        /// </summary>
        private void SetTooltipDelays()
        {
            IntPtr hWndToolTip = Tools.SendMessage(new HandleRef(this, this.Handle), Tools.LVM_GETTOOLTIPS, 0, 0);
            HandleRef toolTip = new HandleRef(this, hWndToolTip);
            Tools.SendMessage(toolTip, Tools.TTM_SETDELAYTIME, Tools.TTDT_AUTOMATIC, 1);
            Tools.SendMessage(toolTip, Tools.TTM_SETDELAYTIME, Tools.TTDT_AUTOPOP, 5000);
        }

        /// <summary>
        /// Sets the sort arrow on each native header item. It needs a window handle and a list, so
        /// it does nothing before the handle exists and runs again from CreateColumns.
        /// </summary>
        private void AdjustSortIcon()
        {
            if (!this.IsHandleCreated || this.List == null)
                return;
            IntPtr wParam = IntPtr.Zero;
            IntPtr lParam = IntPtr.Zero;
            IntPtr handle = Tools.SendMessage(this.Handle, Tools.LVM_GETHEADER, wParam, lParam);
            foreach (ColumnHeader column in this.Columns)
            {
                HITEM hitem = new HITEM();
                hitem.mask = Tools.HDI_FORMAT;
                if (Tools.SendMessage(handle, Tools.HDM_GETITEM, new IntPtr(column.Index), hitem) > 0 && hitem != null)
                {
                    // The current format is masked with the constant and then gets HDF_SORTDOWN or
                    // HDF_SORTUP, but only for the column tagged with the sort column and only
                    // while the list is sorted; every other header gets neither flag.
                    hitem.fmt = hitem.fmt & -1537 | (this.List.IsSorted && column.Tag == (object)this._sortColumn ? (this._sortReverse ? Tools.HDF_SORTDOWN : Tools.HDF_SORTUP) : 0);
                    Tools.SendMessage(handle, Tools.HDM_SETITEM, new IntPtr(column.Index), hitem);
                }
            }
        }

        /// <summary>
        /// Yields checked objects still present in RenderList, in the order they were checked, and
        /// yields nothing while CheckBoxes is off.
        /// </summary>
        public IEnumerable<T> CheckedObjects
        {
            get
            {
                if (this.CheckBoxes)
                    foreach (T item in this.checkedObjects)
                        if (this.RenderList.Contains(item))
                            yield return item;
            }
        }

        /// <summary>
        /// Item check state is set from checkedObjects each time an item is created, since virtual
        /// items don't keep it themselves.
        /// </summary>
        protected override ListViewItem CreateItem(int index)
        {
            ListViewItem item = base.CreateItem(index);
            if (this.CheckBoxes)
            {
                if (index < 0 || index >= this.RenderList.Count)
                    return item;
                bool check = this.checkedObjects.Contains(this.RenderList[index]);
                // The opposite value is set first so the next assignment is always a real change
                // of state.
                item.Checked = !check;
                item.Checked = check;
            }
            return item;
        }

        /// <summary>
        /// Toggles the object at a RenderList index: it raises ItemCheck with the new and old
        /// state, updates checkedObjects, raises ItemChecked and reports the object as changed to
        /// RenderList.
        /// </summary>
        private void CheckCheck(int Index)
        {
            if (this.CheckBoxes)
            {
                T item = RenderList[Index];
                if (this.checkedObjects.Contains(item))
                {
                    this.OnItemCheck(new ItemCheckEventArgs(Index, CheckState.Unchecked, CheckState.Checked));
                    this.checkedObjects.Remove(item);
                }
                else
                {
                    this.OnItemCheck(new ItemCheckEventArgs(Index, CheckState.Checked, CheckState.Unchecked));
                    this.checkedObjects.Add(item);
                }
                this.OnItemChecked(new ItemCheckedEventArgs(null));
                RenderList.Changed(item);
            }
        }

        /// <summary>
        /// Toggles the first selected item for the space key; returns false when nothing is
        /// selected so the key goes on to the base handler.
        /// </summary>
        private bool CheckCheck()
        {
            if (this.SelectedIndices.Count > 0)
            {
                CheckCheck(this.SelectedIndices[0]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats a click as a check toggle only inside the strip left of both the icon and the
        /// label. With a label starting at x = 40 and an icon at x = 20, the strip is x 0 to 19
        /// over the item's height.
        /// </summary>
        private bool CheckCheck(MouseEventArgs e)
        {
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null)
            {
                int index = item.Index;
                Rectangle Ri = item.GetBounds(ItemBoundsPortion.Label);
                Rectangle Rl = item.GetBounds(ItemBoundsPortion.Icon);
                Rectangle r = new Rectangle(0, Ri.Top, Math.Min(Ri.Left, Rl.Left), Ri.Height);
                if (r.Contains(e.Location))
                {
                    CheckCheck(index);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A click that toggles a check is swallowed so it doesn't also change the selection.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.CheckBoxes)
            {
                if (!CheckCheck(e))
                    base.OnMouseDown(e);
            }
            else
                base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (this.CheckBoxes)
            {
                if (!CheckCheck(e))
                    base.OnMouseDoubleClick(e);
            }
            else
                base.OnMouseDoubleClick(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ' && CheckCheck())
                return;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Adds or removes one object from the checked set and reports it as changed only when the
        /// set actually changes, so duplicate calls do nothing.
        /// </summary>
        public void CheckObject(T item, bool check)
        {
            if (check)
            {
                if (!this.checkedObjects.Contains(item))
                {
                    this.checkedObjects.Add(item);
                    RenderList.Changed(item);
                }
            }
            else if (this.checkedObjects.Contains(item))
            {
                this.checkedObjects.Remove(item);
                RenderList.Changed(item);
            }
        }

        /// <summary>
        /// Replaces the checked set with every object in RenderList and rebuilds the items so their
        /// boxes show it.
        /// </summary>
        public void CheckAll()
        {
            this.checkedObjects.Clear();
            this.checkedObjects.AddRange(RenderList);
            this.RefreshList();
        }

        public void UncheckAll()
        {
            this.checkedObjects.Clear();
            this.RefreshList();
        }

        /// <summary>
        /// Mono draws a list's items only while painting, from the list's inner item control, so
        /// none of its draw calls come within the list's own WM_PAINT.
        /// </summary>
        protected static readonly bool DrawsOnlyInPaint = Type.GetType("Mono.Runtime") != null;
    }

    /// <summary>
    /// Variant that builds its own column view of type ViewT, so the list can be created without
    /// passing a view.
    /// </summary>
    public class ExtListView<T, ListT, ViewT> : ExtListView<T, ListT>
        where T : class
        where ListT : BaseExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        public ExtListView() : base(new ViewT())
        {
        }

        public ExtListView(ListT list) : base(list, new ViewT()) {}

        public ExtListView(IContainer container) : base(container, new ViewT()) {}

        /// <summary>
        /// Exposes the base column view as its concrete ViewT type; the cast fails if a view of
        /// another type is assigned.
        /// </summary>
        public new ViewT ColumnView 
        {
            get { return (ViewT)base.ColumnView; }
            set { base.ColumnView = value; }
        }

    }

    /// <summary>
    /// Editable list that can transpose its data: with ColumnsAsRows on, header column 0 holds row
    /// titles, column i + 1 shows List[i], and each virtual row shows one visible column after the
    /// first.
    /// </summary>
    public class InversedExtListView<T, ListT, ViewT> : EditableListView<T, ListT, ViewT> 
        where T : class
        where ListT : BaseExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        /// <summary>
        /// True only while WM_PAINT is being handled; subitem drawing is skipped outside it.
        /// </summary>
        protected bool _isInWmPaintMsg = false;
        protected bool _columnsAsRows;
        /// <summary>
        /// Accessible, visible columns in ColumnStates order; entry 0 supplies the header texts and
        /// entries from 1 on become rows.
        /// </summary>
        private List<IColumn<T>> _visibleColumns = new List<IColumn<T>>();
        protected bool HeaderRedrawing;
        private Brush _selItemBrush;
        /// <summary>
        /// Throttles transposed refreshes to one per second; _needRefresh records calls that
        /// arrived while it was running.
        /// </summary>
        private Timer _refreshListTimer;
        private bool _needRefresh;
        /// <summary>
        /// Selected object indices, kept separately from the native selection because in transposed
        /// mode objects are columns, which the native list can't select.
        /// </summary>
        public SelectionList<int> SelectedIndices = new SelectionList<int>();
        /// <summary>
        /// Set while SyncIndices copies the native selection in, so the ListChanged handler doesn't
        /// send the same changes back.
        /// </summary>
        private bool _isSyncIndices;

        public InversedExtListView()
        {
            _selItemBrush = new SolidBrush(SystemColors.MenuHighlight);
            SelectedIndices.ListChanged += SelectedIndices_ListChanged;
            _refreshListTimer = new Timer();
            _refreshListTimer.Interval = 1000;
            _refreshListTimer.Tick += _refreshListTimer_Tick;
            DoubleBuffered = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                _refreshListTimer?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// In transposed mode a click on an object column selects only that object. The title
        /// column's subitem has no tag, so clicking it leaves the selection as it is.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (ColumnsAsRows)
            {
                ListViewItem.ListViewSubItem subItem = HitTest(e.X, e.Y).SubItem;
                if (subItem?.Tag is ColumnHeader column)
                {
                    SelectedIndices.Clear();
                    SelectedIndices.Add(column.Index - 1);
                }
            }
            base.OnMouseDown(e);
        }

        protected override ICollection<T> CreateSelectedObjectsCollection()
        {
            return new SelectedObjectsCollection(this);
        }

        /// <summary>
        /// Hides the base SelectedItems; any read throws, so callers must use SelectedObjects.
        /// </summary>
        public new ListBox.SelectedObjectCollection SelectedItems
        {
            get { throw new NotImplementedException("Does not supported, use SelectedObjects instead"); }
        }

        /// <summary>
        /// Left and Right move the focus one object; the setter ignores indices outside the list,
        /// so Right on the last object changes nothing. Other keys are left unhandled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (List.Count > 0)
            {
                e.Handled = true;
                if (e.KeyData == Keys.Right)
                {
                    FocusedIndex = FocusedIndex + 1;
                }
                else if (e.KeyData == Keys.Left)
                {
                    FocusedIndex = FocusedIndex - 1;
                }
                else
                {
                    e.Handled = false;
                }
            }
            base.OnKeyDown(e);
        }

        public override int FocusedIndex
        {
            get
            {
                if (ColumnsAsRows)
                {
                    // The most recently added selected index counts as focused; -1 when nothing is
                    // selected.
                    if (SelectedIndices.Count > 0) return SelectedIndices[SelectedIndices.Count - 1];
                    return -1;
                }
                else return base.FocusedIndex;
            }
            set
            {
                if (ColumnsAsRows)
                {
                    // Setting the focus replaces the whole selection with that one index.
                    if (value >= 0 && value < RenderList.Count)
                    {
                        SelectedIndices.Clear();
                        SelectedIndices.Add(value);
                    }
                }
                else base.FocusedIndex = value;
            }
        }

        /// <summary>
        /// Draws transposed cells by hand: a selected object's column is filled with the highlight
        /// brush and drawn in white text, and other cells use their own fore color or the
        /// control's.
        /// </summary>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // Drawing happens only inside WM_PAINT, or on Mono, where DrawsOnlyInPaint is true;
            // otherwise the event is ignored.
            if (!_isInWmPaintMsg && !DrawsOnlyInPaint)
                return;
            if (ColumnsAsRows)
            {
                IColumn<T> column = e.Item.Tag as IColumn<T>;
                // The title column always aligns left; value cells use the alignment of the column
                // the row shows.
                HorizontalAlignment align = e.Header.Index > 0 && column != null 
                    ? column.Align : HorizontalAlignment.Left;
                TextFormatFlags format = 
                    (align == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter :
                        (align == HorizontalAlignment.Left ? TextFormatFlags.Left : TextFormatFlags.Right));
                format |= TextFormatFlags.WordEllipsis;
                format |= TextFormatFlags.NoPrefix;
                format |= TextFormatFlags.VerticalCenter;
                Color forecolor;
                // Column index 0 is the title column; from index 1 on, header index minus one
                // gives the object index checked against the selection.
                if (e.ColumnIndex > 0 && SelectedIndices.Contains(e.Header.Index - 1))
                {
                    e.Graphics.FillRectangle(_selItemBrush, e.Bounds);
                    forecolor = Color.White;
                }
                else
                {
                    e.DrawBackground();
                    forecolor = e.SubItem.ForeColor == Color.Empty
                        ? ForeColor : e.SubItem.ForeColor;
                }
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, forecolor, format);
            }
            else 
            {
                e.DrawDefault = true;
                base.OnDrawSubItem(e);
            }
        }

        /// <summary>
        /// Brackets base handling of WM_PAINT with _isInWmPaintMsg so OnDrawSubItem can tell real
        /// painting from other draw requests.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0xF) // WM_PAINT
            {
                _isInWmPaintMsg = true;
                base.WndProc(ref m);
                _isInWmPaintMsg = false;
            }
            else 
                base.WndProc(ref m);
        }

        /// <summary>
        /// In transposed mode the object comes from the tag of the hit subitem's header: header
        /// index 3 gives List[2]. It returns null for the title column, for a miss, or for a header
        /// past the end of the list.
        /// </summary>
        public T GetObjectAt(int x, int y)
        {
            if (ColumnsAsRows)
            {
                var pt = HitTest(x, y);
                ListViewItem.ListViewSubItem item = pt.SubItem;
                var col = item?.Tag as ColumnHeader;
                var ix = col?.Index;
                if (!ix.HasValue)
                {
                    return null;
                }

                if (ix.Value - 1 >= this.List.Count)
                {
                    return default(T);
                }

                return this.List[ix.Value -1];
            }
            else
            {
                ListViewItem item = GetItemAt(x, y);
                return (T)item?.Tag;
            }
        }

        public void EnsureVisible(T item)
        {
            EnsureVisible(this.List.IndexOf(item));
        }

        /// <summary>
        /// In transposed mode nothing is scrolled, since objects are columns rather than rows.
        /// </summary>
        public void EnsureVisible(int index)
        {
            if (!ColumnsAsRows)
            {
                base.EnsureVisible(index);
            }
        }

        /// <summary>
        /// In transposed mode the visible columns, title header and object columns are rebuilt
        /// instead of the base column reset.
        /// </summary>
        protected override void ResetColumns()
        {
            if (this.ColumnsAsRows)
            {
                UpdateVisibleColumns();
                UpdateColumnHeader(-1);
                RefreshList();
            }
            else
            {
                base.ResetColumns();
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// In transposed mode a change to one object only rewrites that object's header and redraws
        /// the rows. During an update it just sets _changed, and changes past the current object
        /// columns are left to the base handler, which always runs afterwards.
        /// </summary>
        protected override void ViewListChanged(BaseExtList<T> sender, ListEventAction<T> action)
        {
            if (action.Type == ListActionType.Change && ColumnsAsRows)
            {
                if (!this.Updating)
                {
                    if (action.Index < Columns.Count - 1)
                    {
                        ClearCache(-1);
                        UpdateColumnHeader(action.Index);
                        RedrawItems();
                    }
                }
                else _changed = true;
            }
            base.ViewListChanged(sender, action);
        }

        /// <summary>
        /// Redraws every virtual row. With 3 rows it redraws rows 0 to 2.
        /// </summary>
        private void RedrawItems()
        {
            // This redraws every virtual row. With 3 rows it redraws rows 0
            // to 2.
            if (VirtualListSize > 0)
                RedrawItems(0, VirtualListSize - 1, true);
        }

        /// <summary>
        /// In transposed mode only the title column is created here; RefreshList adds one column
        /// per object later.
        /// </summary>
        protected override void CreateColumns()
        {
            if (this.ColumnsAsRows)
            {
                UpdateVisibleColumns();
                Columns.Clear();
                Columns.Add("");
                UpdateColumnHeader(-1);
            }
            else
                base.CreateColumns();
        }

        private void UpdateVisibleColumns()
        {
            this._visibleColumns.Clear();
            foreach (ColumnState cl in ColumnStates)
            {
                IColumn<T> column = this._columnView[cl.Title];
                if (column != null && column.Accessible && cl.Visible)
                {
                    this._visibleColumns.Add(column);
                }
            }
            // The first visible column goes to the headers, so rows number one fewer: 4 visible
            // columns give 3 rows, and none gives 0.
            VirtualListSize = Math.Max(0, this._visibleColumns.Count - 1);
        }

        private ColumnHeader GetTextColumnHeader(string title)
        {
            return new ColumnHeader()
            {
                Text = title,
                TextAlign = HorizontalAlignment.Center,
                Width = 18
            };
        }

        /// <summary>
        /// Switching modes turns owner drawing on only for transposed mode and rebuilds the whole
        /// view.
        /// </summary>
        public virtual bool ColumnsAsRows
        {
            get { return _columnsAsRows; }
            set
            {
                _columnsAsRows = value;
                OwnerDraw = ColumnsAsRows;
                ResetView();
            }
        }

        /// <summary>
        /// Runs a refresh that was put off while the timer ran; RefreshList then starts the timer
        /// again.
        /// </summary>
        private void _refreshListTimer_Tick(object sender, EventArgs e)
        {
            _refreshListTimer.Stop();
            if (_needRefresh)
                RefreshList();
        }

        /// <summary>
        /// In transposed mode the object columns are matched to List.Count. With 5 objects and 3
        /// header columns (title plus 2), delta is 3 and three empty columns are added; with 1
        /// object, delta is -1 and the last column is removed.
        /// </summary>
        public override void RefreshList()
        {
            if (ColumnsAsRows)
            {
                // Selection is pruned before the throttle check, so indices past the list's end
                // are dropped even when the refresh itself is put off.
                RemoveUnneededSelection();
                if (_refreshListTimer.Enabled)
                {
                    _needRefresh = true;
                    return;
                }

                _needRefresh = false;
                _refreshListTimer.Start();
                int delta = List.Count - (Columns.Count - 1);
                if (delta > 0)
                {
                    for (int i = 0; i < delta; i++)
                    {
                        Columns.Add(GetTextColumnHeader(""));
                    }
                }
                else if (delta < 0)
                {
                    for (int i = 0; i < -delta; i++)
                    {
                        Columns.RemoveAt(Columns.Count - 1);
                    }
                }
                for (int i = 0; i < List.Count; i++)
                {
                    UpdateColumnHeader(i);
                }
                ClearCache(-1);
                RedrawItems();
            }
            else
                base.RefreshList();
        }

        /// <summary>
        /// Walks backwards so removals don't shift entries that are still to be checked.
        /// </summary>
        private void RemoveUnneededSelection()
        {
            for (int i = SelectedIndices.Count - 1; i >= 0; i--)
            {
                if (SelectedIndices[i] >= List.Count) 
                    SelectedIndices.Remove(SelectedIndices[i]);
            }
        }

        /// <summary>
        /// Index -1 updates the title header with the first visible column's title; index i updates
        /// header i + 1 with that column's text for List[i] and tags it with the object.
        /// </summary>
        private void UpdateColumnHeader(int index)
        {
            ColumnHeader columnHeader = Columns[index + 1];
            string s;
            T t;
            if (this._visibleColumns.Count > 0)
            {
                IColumn<T> column = this._visibleColumns[0];
                if (index > -1)
                {
                    t = this.List[index];
                    s = column.GetString(t);
                }
                else
                {
                    s = column.LocalizedTitle;
                    t = null;
                }
            }
            else
            {
                s = "";
                t = null;
            }
            // Text is rewritten only when it changed, unless HeaderRedrawing forces it.
            if (columnHeader.Text != s || this.HeaderRedrawing)
                columnHeader.Text = s;
            columnHeader.Tag = t;
            // Minimize size if header to small
            if (string.IsNullOrEmpty(s) && columnHeader.Width > 18)
                columnHeader.Width = 18;
        }

        public int GetVisibleCount()
        {
            uint LVM_GETCOUNTPERPAGE = 0x1000 + 40;
            return (int)Tools.SendMessage(Handle, LVM_GETCOUNTPERPAGE, 0u, 0u);
        }

        protected override int ItemsCount
        {
            get
            {
                if (ColumnsAsRows)
                    return this.VirtualListSize;
                else
                    return base.ItemsCount;
            }
        }

        protected override ListViewItem CreateItem(int index)
        {
            if (ColumnsAsRows)
            {
                return CreateReversedItem(index);
            }
            else
                return base.CreateItem(index);
        }

        /// <summary>
        /// Builds virtual row index from visible column index + 1: cell 0 holds its title and cell
        /// j holds its text and color for List[j - 1], blank when no object is there. Each cell is
        /// also passed to CheckColumnWidth with its header.
        /// </summary>
        private ListViewItem CreateReversedItem(int index)
        {
            ListViewItem item = new ListViewItem();
            item.UseItemStyleForSubItems = true;
            // A row past the visible columns means the cached list is stale: it is rebuilt and
            // null is returned for this row.
            if (index + 1 >= this._visibleColumns.Count)
            {
                UpdateVisibleColumns();
                return null;
            }
            IColumn<T> column = this._visibleColumns[index +1];
            foreach (ColumnHeader colHeader in this.Columns)
            {
                string s;
                ListViewItem.ListViewSubItem sub;
                if (colHeader.Index == 0)
                {
                    sub = item.SubItems[0];
                    s = column.LocalizedTitle;
                }
                else
                {
                    T t = null;
                    try
                    {
                        if (colHeader.Index - 1 < List.Count)
                            t = List[colHeader.Index - 1];
                    }
                    catch(Exception e)
                    {
                        Log.WriteLine(Severity.Err, $"{e}{Environment.NewLine}ArgEx: {nameof(colHeader)}.Index={colHeader.Index}; {nameof(List)}.Count={List.Count}");
                    }
                    s = t != null ? column.GetString(t) : string.Empty;
                    sub = item.SubItems.Add(s);
                    // Value cells are tagged with their header, which OnMouseDown and GetObjectAt
                    // use to find the object.
                    sub.Tag = colHeader;
                    sub.ForeColor = column.GetColor(t);
                }
                sub.Text = s;
                CheckColumnWidth(colHeader, s, CachedFont);
            }
            item.Tag = column;
            return item;
        }

        /// <summary>
        /// Uses the first selected index, or null when none is selected or it points past the list.
        /// </summary>
        public override T SelectedObject
        {
            get
            {
                if (SelectedIndices.Count > 0 && SelectedIndices[0] < List.Count)
                    return List[SelectedIndices[0]];
                else return null;
            }
            set
            {
                // Setting the selected object always clears the selection; an object not in the
                // list, or null, leaves it empty.
                int ix = List.IndexOf(value);
                SelectedIndices.Clear();
                if (ix > -1)
                {
                    SelectedIndices.Add(ix);
                    EnsureVisible(ix);
                }
            }
        }

        /// <summary>
        /// Keeps the native view in step with SelectedIndices. In transposed mode it repaints and
        /// raises the selection events through base methods, because the overrides below return
        /// early in that mode. In normal mode each add, clear or remove is copied to the native
        /// selection.
        /// </summary>
        private void SelectedIndices_ListChanged(object sender, SelectionList<int>.SelectionListChangedEventArgs e)
        {
            if (_isSyncIndices)
                return;
            if (List.Count != Items.Count) RefreshList();
            if (ColumnsAsRows)
            {
                Invalidate();
                base.OnItemSelectionChanged(null);
                base.OnSelectedIndexChanged(EventArgs.Empty);
            }
            else
            {
                if (e.Parameter > -1)
                {
                    if (e.Action == SelectionList<int>.SelectionListChangedEventArgs.ListChangeAction.Add)
                        base.SelectedIndices.Add(e.Parameter);
                    if (e.Action == SelectionList<int>.SelectionListChangedEventArgs.ListChangeAction.Clear)
                        base.SelectedIndices.Clear();
                    if (e.Action == SelectionList<int>.SelectionListChangedEventArgs.ListChangeAction.Remove)
                        base.SelectedIndices.Remove(e.Parameter);
                }
            }
        }

        /// <summary>
        /// In normal mode the native selection is the source, so SelectedIndices is refilled from
        /// it before the event goes out.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (ColumnsAsRows)
                return;
            SyncIndices();
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
        {
            if (ColumnsAsRows)
                return;
            SyncIndices();
            base.OnItemSelectionChanged(e);
        }

        protected override void OnVirtualItemsSelectionRangeChanged(ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            if (ColumnsAsRows)
                return;
            SyncIndices();
            base.OnVirtualItemsSelectionRangeChanged(e);
        }

        /// <summary>
        /// _isSyncIndices stops each Clear and Add here from being sent back to the native
        /// selection.
        /// </summary>
        private void SyncIndices()
        {
            this._isSyncIndices = true;
            SelectedIndices.Clear();
            foreach (int index in base.SelectedIndices)
                SelectedIndices.Add(index);
            this._isSyncIndices = false;
        }

        /// <summary>
        /// In transposed mode, dragging object columns reorders List itself and cancels the native
        /// reorder. Moving display index 3 to 1 removes List[2] and inserts it at 0. Moves to or
        /// from the title column are ignored.
        /// </summary>
        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            if (ColumnsAsRows)
            {
                e.Cancel = true;
                if (e.NewDisplayIndex == 0 || e.OldDisplayIndex == 0)
                    return;
                T obj = List[e.OldDisplayIndex - 1];
                BeginUpdate();
                try
                {
                    List.RemoveAt(e.OldDisplayIndex - 1);
                    List.Insert(e.NewDisplayIndex - 1, obj);
                }
                finally
                {
                    EndUpdate();
                }
            }
            else
                base.OnColumnReordered(e);
        }

        /// <summary>
        /// SelectedObjects collection: keeps a map from each selected object to its index, reloaded
        /// from the view's SelectedIndices after selection events.
        /// </summary>
        private class SelectedObjectsCollection : ICollection<T>
        {
            private InversedExtListView<T, ListT, ViewT> m_ListView;
            private ListT m_List;
            private SortedList<T, int> m_Objects;
            /// <summary>
            /// True while Add or Clear changes the selection, so Reload doesn't rebuild the map
            /// halfway through.
            /// </summary>
            private bool m_Changing;

            public SelectedObjectsCollection(InversedExtListView<T, ListT, ViewT> listview)
            {
                m_ListView = listview;
                m_ListView.SelectedIndexChanged += m_ListView_SelectedIndexChanged;
                m_ListView.VirtualItemsSelectionRangeChanged += m_ListView_VirtualItemsSelectionRangeChanged;
                m_List = listview.List;
                m_Objects = new SortedList<T, int>();
            }

            void m_ListView_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
            {
                Reload();
            }

            void m_ListView_SelectedIndexChanged(object sender, EventArgs e)
            {
                Reload();
            }

            /// <summary>
            /// Rebuilds the map from the current indices, skipping indices past the list's end and
            /// null entries, then raises the selected-objects change on the view.
            /// </summary>
            private void Reload()
            {
                if (!m_Changing)
                {
                    m_Objects.Clear();
                    foreach (int number in m_ListView.SelectedIndices)
                    {
                        if (number < m_List.Count && m_List[number] != null)
                            m_Objects[m_List[number]] = number;
                    }
                    m_ListView.RaiseOnSelectedObjectsChanged();
                }
            }

            /// <summary>
            /// Objects not in the list, or null, are ignored; otherwise their index is added to the
            /// view's selection and recorded in the map.
            /// </summary>
            public void Add(T item)
            {
                if (item != null)
                {
                    int ix = m_List.IndexOf(item);
                    if (ix > -1)
                    {
                        m_Changing = true;
                        try
                        {
                            m_ListView.SelectedIndices.Add(ix);
                            m_Objects[item] = ix;
                        }
                        finally
                        {
                            m_Changing = false;
                        }
                    }
                }
            }

            public void Clear()
            {
                m_Changing = true;
                try
                {
                    if (m_ListView.SelectedIndices.Count > 0)
                        m_ListView.SelectedIndices.Clear();
                    m_Objects.Clear();
                }
                finally
                {
                    m_Changing = false;
                }
            }

            public bool Contains(T item)
            {
                return m_Objects.ContainsKey(item);
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                m_Objects.Keys.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get { return m_Objects.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// Drops the object from the map and returns true only if its stored index was still in
            /// the view's selection and got removed there.
            /// </summary>
            public bool Remove(T item)
            {
                if (m_Objects.ContainsKey(item))
                {
                    int ix = m_Objects[item];
                    m_Objects.Remove(item);
                    if (m_ListView.SelectedIndices.Contains(ix))
                    {
                        m_ListView.SelectedIndices.Remove(ix);
                        return true;
                    }
                    return false;
                }
                
                return false;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return m_Objects.Keys.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }
    }
}
