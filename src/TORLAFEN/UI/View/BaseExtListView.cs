using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// Virtual list view that shows the items of an ExtList through the columns of an ExtView; the
    /// rows follow the list's change notices.
    /// </summary>
    public class BaseExtListView<T, ListT> : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport
        where T : class
        where ListT : BaseExtList<T>, new()
    {
        protected ExtView<T> _columnView;
        protected bool _changed;
        protected ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
        private ListT _list;
        protected ColumnStatesT<T, ColumnState> _ColumnStates;
        /// <summary>
        /// Rows built for OnRetrieveVirtualItem, keyed by row index; ClearCache drops them from a
        /// given index on when rows may have shifted.
        /// </summary>
        private readonly Dictionary<int, ListViewItem> _cache = new Dictionary<int, ListViewItem>();
        /// <summary>
        /// Nesting depth of BeginUpdateList, so nested pairs refresh only at the outermost
        /// EndUpdateList.
        /// </summary>
        private int _updating;
        private readonly ICollection<T> _selectedObjects;

        public BaseExtListView(ExtView<T> view)
            : this(new ListT(), view)
        {
        }

        public BaseExtListView(IContainer container, ExtView<T> view)
            : this(view)
        {
        }

        public BaseExtListView(ListT list, ExtView<T> view)
        {
            View = System.Windows.Forms.View.Details;
            // In virtual mode rows come only from OnRetrieveVirtualItem, and VirtualListSize must
            // follow the list's count (see RefreshList).
            VirtualMode = true;
            FullRowSelect = true;
            HideSelection = false;
            ContextMenuStrip = contextMenuStrip;
            _columnView = view;
            // The states must exist before CreateColumns reads them, and List must be set before
            // the selection collection reads it.
            _ColumnStates = new ColumnStatesT<T, ColumnState>(view, MigrateColumnState);
            List = list;
            CreateColumns();
            _selectedObjects = CreateSelectedObjectsCollection();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListT List
        {
            get { return _list; }
            set
            {
                // Unhook from the old list so its later changes no longer touch this view.
                if (_list != null)
                    _list.ListChanged -= ViewListChanged;
                _list = value;
                if (_list != null)
                    _list.ListChanged += ViewListChanged;
                // A null list is allowed: ItemsCount then gives 0 rows.
                RefreshList();
            }
        }

        /// <summary>
        /// The list the rows are drawn from.
        /// </summary>
        public ListT RenderList
        {
            get { return _list; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExtView<T> ColumnView
        {
            get { return _columnView; }
            set
            {
                _columnView = value;
                // States are rebuilt for the new view, so widths and visibility kept for the old
                // one are dropped.
                _ColumnStates = new ColumnStatesT<T, ColumnState>(value, MigrateColumnState);
                ResetColumns();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnStatesT<T, ColumnState> ColumnStates
        {
            get { return _ColumnStates; }
            set
            {
                _ColumnStates = value;
                ResetColumns();
            }
        }

        public ColumnStates ColumnStatesBase
        {
            // The same object as ColumnStates, typed as the base class.
            get { return _ColumnStates; }
        }

        [DefaultValue(typeof(CustomColor), "None")]
        public CustomColor CustomColor { get; set; }

        /// <summary>The colouring as the derived lists set it in their constructors.</summary>
        protected CustomColor m_CustomColor
        {
            get { return CustomColor; }
            set { CustomColor = value; }
        }

        /// <summary>The column set as the derived lists read it.</summary>
        protected ExtView<T> m_ColumnView
        {
            get { return ColumnView; }
        }

        /// <summary>
        /// Mends a column state read from a saved layout before it is used (e.g. a renamed
        /// column's old title); states of the current columns need none.
        /// </summary>
        protected virtual void MigrateColumnState(ColumnState state)
        {
        }

        [Browsable(false)]
        public bool AutoColumnWidth { get; set; }

        /// <summary>
        /// With AutoColumnWidth, a full refresh lets the columns shrink to the texts drawn after it.
        /// </summary>
        [Browsable(false)]
        public bool AllowColumnAutoShrink { get; set; }

        public bool ChangeAutoColumnWidthSupported
        {
            get { return true; }
        }

        public virtual string SortColumn
        {
            get { return _columnView.DefaultColumn.Title; }
            // This class keeps no sort order: it always reports the default column and ignores an
            // assigned value; derived views override both.
            set { }
        }

        public virtual bool SortReverse
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// True between BeginUpdateList and EndUpdateList: changes of the list only mark the view
        /// as changed and are shown at the end.
        /// </summary>
        protected bool Updating
        {
            get { return _updating > 0; }
        }

        public void BeginUpdateList()
        {
            _updating++;
        }

        public void EndUpdateList()
        {
            // Only the outermost end refreshes, and only when a list change came in during the
            // batch.
            if (--_updating == 0 && _changed)
            {
                _changed = false;
                RefreshList();
            }
        }

        protected Font CachedFont
        {
            get { return Font; }
        }

        protected virtual int ItemsCount
        {
            get { return _list == null ? 0 : _list.Count; }
        }

        protected virtual void CreateColumns()
        {
            Columns.Clear();
            foreach (ColumnState state in _ColumnStates)
            {
                // A state whose title the view lacks, or whose column is inaccessible or hidden,
                // gets no header; headers follow the states' order.
                IColumn<T> column = _columnView[state.Title];
                if (column == null || !column.Accessible || !state.Visible)
                    continue;
                ColumnHeader header = new ColumnHeader();
                header.Name = column.Title;
                header.Text = column.LocalizedTitle;
                header.TextAlign = column.Align;
                // A width of 0 or less falls back to 80 pixels.
                header.Width = state.Width > 0 ? state.Width : 80;
                // CreateItem and ExportToCSV read the column back from the tag.
                header.Tag = column;
                Columns.Add(header);
            }
        }

        protected virtual void ResetColumns()
        {
            // Painting is held while the headers are rebuilt; the finally resumes it even if
            // rebuilding throws.
            BeginUpdate();
            try
            {
                CreateColumns();
                RefreshList();
            }
            finally
            {
                EndUpdate();
            }
        }

        public void ResetView()
        {
            ResetColumns();
        }

        public virtual void RefreshList()
        {
            RefreshList(0);
        }

        /// <summary>
        /// Rows from index from on are made again when next drawn.
        /// </summary>
        public virtual void RefreshList(int from)
        {
            ClearCache(from);
            // Shrinking happens only on a full refresh: widths go to 0 and CheckColumnWidth widens
            // them again as rows are drawn. A partial refresh keeps the rows before from, whose
            // texts would not be measured again.
            if (from <= 0 && AllowColumnAutoShrink && AutoColumnWidth)
                foreach (ColumnHeader header in Columns)
                    header.Width = 0;
            int count = ItemsCount;
            // The size must match the item count; otherwise the control asks for indices that
            // CreateItem answers with empty rows.
            if (VirtualListSize != count)
                VirtualListSize = count;
            Invalidate();
        }

        protected void ClearCache(int from)
        {
            if (from <= 0)
            {
                _cache.Clear();
                return;
            }
            // The keys are copied first, because removing from a Dictionary while enumerating its
            // Keys throws.
            foreach (int index in new List<int>(_cache.Keys))
                if (index >= from)
                    _cache.Remove(index);
        }

        protected virtual void ViewListChanged(BaseExtList<T> sender, ListEventAction<T> action)
        {
            // During a batch the change is only marked; EndUpdateList refreshes once at the end.
            if (Updating)
            {
                _changed = true;
                return;
            }
            // A changed item in range rebuilds only its own row. Anything else may shift later
            // rows, so rows from the index on are rebuilt; removing at 5 keeps cached rows 0–4,
            // and a negative index refreshes all.
            if (action.Type == ListActionType.Change && action.Index >= 0 && action.Index < VirtualListSize)
            {
                _cache.Remove(action.Index);
                RedrawItems(action.Index, action.Index, true);
            }
            else
                RefreshList(Math.Max(0, action.Index));
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            ListViewItem item;
            if (!_cache.TryGetValue(e.ItemIndex, out item))
            {
                // A null from an overriding CreateItem becomes an empty row, and each row is
                // padded to one subitem per column.
                item = CreateItem(e.ItemIndex) ?? new ListViewItem();
                while (item.SubItems.Count < Columns.Count)
                    item.SubItems.Add(string.Empty);
                _cache[e.ItemIndex] = item;
            }
            e.Item = item;
            base.OnRetrieveVirtualItem(e);
        }

        protected virtual ListViewItem CreateItem(int index)
        {
            ListViewItem item = new ListViewItem();
            // Lets each cell keep its own colours and font; otherwise the item's style would apply
            // to every cell.
            item.UseItemStyleForSubItems = false;
            if (index < 0 || index >= _list.Count)
                return item;
            T obj = _list[index];
            item.Tag = obj;
            foreach (ColumnHeader header in Columns)
            {
                IColumn<T> column = header.Tag as IColumn<T>;
                string text = column == null ? string.Empty : column.GetString(obj);
                // The first column writes into the item's own subitem 0 and later columns append,
                // so subitem i matches header i only while headers are walked in index order.
                ListViewItem.ListViewSubItem sub = header.Index == 0 ? item.SubItems[0] : item.SubItems.Add(string.Empty);
                sub.Text = text;
                sub.Tag = column;
                if (column != null)
                {
                    if (CustomColor == CustomColor.Fore)
                        sub.ForeColor = column.GetColor(obj);
                    else if (CustomColor == CustomColor.Back)
                        sub.BackColor = column.GetBackColor(obj);
                    FontStyle style = column.GetFontSyle(obj);
                    if (style != FontStyle.Default)
                        sub.Font = new Font(Font, FontStyler<T>.Convert(style));
                }
                // Only rows that actually get drawn are measured, so widths grow as the user
                // scrolls.
                if (AutoColumnWidth)
                    CheckColumnWidth(header, text, CachedFont);
            }
            return item;
        }

        /// <summary>
        /// Widens the column when the text does not fit.
        /// </summary>
        protected void CheckColumnWidth(ColumnHeader header, string text, Font font)
        {
            int width = MeasureColumnWidth(header, text, font);
            if (header.Width < width)
                header.Width = width;
        }

        protected virtual int MeasureColumnWidth(ColumnHeader header, string text, Font font)
        {
            // Adds 8 pixels of padding: a text measuring 52 gives 60.
            return TextRenderer.MeasureText(text ?? string.Empty, font).Width + 8;
        }

        public virtual int FocusedIndex
        {
            get { return FocusedItem == null ? -1 : FocusedItem.Index; }
            set
            {
                if (value >= 0 && value < VirtualListSize)
                    Items[value].Focused = true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual T SelectedObject
        {
            get
            {
                // SelectedIndices can still point past the end of a list that just shrank; such an
                // index gives null.
                if (SelectedIndices.Count > 0 && SelectedIndices[0] < _list.Count)
                    return _list[SelectedIndices[0]];
                return null;
            }
            set
            {
                SelectedIndices.Clear();
                // A value that is not in the list leaves nothing selected.
                int index = _list.IndexOf(value);
                if (index > -1)
                    SelectedIndices.Add(index);
            }
        }

        /// <summary>
        /// Raised when the selected items change.
        /// </summary>
        public event EventHandler OnSelectedObjectsChanged;

        protected internal void RaiseOnSelectedObjectsChanged()
        {
            OnSelectedObjectsChanged?.Invoke(this, EventArgs.Empty);
        }

        public delegate void OnSelectedObjectChangedEvent(T value);

        /// <summary>
        /// Raised when the (first) selected object becomes another one, with the new one (null
        /// when nothing is selected).
        /// </summary>
        public event OnSelectedObjectChangedEvent OnSelectedObjectChanged;

        private T _lastSelectedObject;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // The collection event fires on every index change; OnSelectedObjectChanged fires only
            // when the first selected object differs by reference.
            RaiseOnSelectedObjectsChanged();
            T selected = SelectedObject;
            if (!ReferenceEquals(selected, _lastSelectedObject))
            {
                _lastSelectedObject = selected;
                OnSelectedObjectChanged?.Invoke(selected);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICollection<T> SelectedObjects
        {
            get { return _selectedObjects; }
        }

        protected virtual ICollection<T> CreateSelectedObjectsCollection()
        {
            return new SelectedObjectsCollection(this);
        }

        /// <summary>
        /// The selected items of a list view, read when enumerated; adding selects an item's row,
        /// removing deselects it.
        /// </summary>
        protected class SelectedObjectsCollection : ICollection<T>
        {
            private readonly BaseExtListView<T, ListT> _owner;

            public SelectedObjectsCollection(BaseExtListView<T, ListT> owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Built anew on each read, so Count, Contains and enumeration each see the current
            /// selection; indices past the list's end are skipped.
            /// </summary>
            private List<T> Items
            {
                get
                {
                    List<T> items = new List<T>();
                    foreach (int index in _owner.SelectedIndices)
                        if (index < _owner.List.Count)
                            items.Add(_owner.List[index]);
                    return items;
                }
            }

            public int Count { get { return Items.Count; } }
            public bool IsReadOnly { get { return false; } }

            /// <summary>
            /// An object not in the list is ignored.
            /// </summary>
            public void Add(T item)
            {
                int index = _owner.List.IndexOf(item);
                if (index >= 0)
                    _owner.SelectedIndices.Add(index);
            }

            public void Clear() { _owner.SelectedIndices.Clear(); }

            public bool Remove(T item)
            {
                int index = _owner.List.IndexOf(item);
                if (index < 0 || !_owner.SelectedIndices.Contains(index))
                    return false;
                _owner.SelectedIndices.Remove(index);
                return true;
            }
            public bool Contains(T item) { return Items.Contains(item); }
            public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
            public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }

        public bool Execute(string title, bool showSaveAll, out bool saveAll)
        {
            // The view is rebuilt only when the dialog returns true.
            if (ColumnSelectorExt.Execute(_ColumnStates, _columnView, title, showSaveAll, out saveAll))
            {
                ResetView();
                return true;
            }
            return false;
        }

        private static string Quote(string text)
        {
            // Every cell goes in double quotes with inner quotes doubled: a"b becomes "a""b", and
            // null becomes "".
            return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Writes the shown columns of every row as CSV to a file the user picks, or to the
        /// clipboard.
        /// </summary>
        public void ExportToCSV(bool toFile)
        {
            StringWriter writer = new StringWriter();
            List<IColumn<T>> columns = new List<IColumn<T>>();
            List<string> cells = new List<string>();
            // Headers without an IColumn tag are skipped for both the title line and the rows, so
            // the cells stay aligned.
            foreach (ColumnHeader header in Columns)
            {
                IColumn<T> column = header.Tag as IColumn<T>;
                if (column == null)
                    continue;
                columns.Add(column);
                cells.Add(Quote(column.LocalizedTitle));
            }
            writer.WriteLine(string.Join(",", cells.ToArray()));
            // Every item of the list is exported, not only the selected ones, with texts taken
            // fresh from GetString.
            foreach (T item in _list)
            {
                cells.Clear();
                foreach (IColumn<T> column in columns)
                    cells.Add(Quote(column.GetString(item)));
                writer.WriteLine(string.Join(",", cells.ToArray()));
            }
            if (!toFile)
            {
                Clipboard.SetText(writer.ToString());
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The localised filter must keep the description|pattern pairs, or the dialog
                // rejects it.
                dialog.Filter = Resources.Localize("CSV files|*.csv|All files|*.*");
                if (dialog.ShowDialog() == DialogResult.OK)
                    File.WriteAllText(dialog.FileName, writer.ToString());
            }
        }

        /// <summary>
        /// Raised when the left mouse button clicks an item, with the item's object.
        /// </summary>
        public event Action<T> ItemClicked;

        protected virtual void OnItemClicked(T item)
        {
            ItemClicked?.Invoke(item);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            ListViewItem hit = GetItemAt(e.X, e.Y);
            // A click on empty space gives no hit.
            if (hit != null && hit.Index >= 0 && hit.Index < _list.Count)
                OnItemClicked(_list[hit.Index]);
        }
    }
}
