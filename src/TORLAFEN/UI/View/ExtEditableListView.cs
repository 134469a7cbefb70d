/*
 * Makes the editable list owner-drawn and hands editing, painting and mouse handling to the
 * columns. Columns implementing IEditableColumn get an editor from CreateColumns, fill it through
 * the OnShowEditor handler and write it back through the OnHideEditor handler. IExtColumn<T>
 * columns paint their cells with a hover flag and receive MouseEnter, MouseLeave, MouseDown,
 * MouseUp and MouseClick as CellActivityInfo. The _lastHovered fields hold the cell under the
 * pointer; OnMouseMove sets them and EditorMouseLeave clears them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TORLAFEN.UI.View
{
    public class ExtEditableListView<T, ListT, ViewT> : EditableListView<T, ListT, ViewT>
        where T : class
        where ListT : BaseExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        #region Fields
        private T _lastHoveredItem;
        private IExtColumn<T> _lastHoveredCol;
        private ListViewItem _lastHoveredListItem;
        private ListViewItem.ListViewSubItem _lastHoveredListSubItem;
        /// <summary>
        /// True only while the base control handles a WM_PAINT message; OnDrawSubItem checks it.
        /// </summary>
        protected bool _isInWmPaintMsg;
        #endregion

        #region .Ctors
        public ExtEditableListView()
            : base()
        {
            // Owner drawing is needed for OnDrawColumnHeader and OnDrawSubItem to run.
            OwnerDraw = true;
            this.OnShowEditor += new OnShowEditorEvent(ExtEditableListView_OnShowEditor);
            this.OnHideEditor += new OnHideEditorEvent(ExtEditableListView_OnHideEditor);
        }
        #endregion

        #region OnEditor events

        /// <summary>
        /// ColumnIndex is a view column index, as TryShowEditor passes it. The column's
        /// InitializeEditor fills the editor and decides whether it shows, and the cell text is not
        /// copied over it.
        /// </summary>
        private void ExtEditableListView_OnShowEditor(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            IEditableColumn col = this.ColumnView.Columns[ColumnIndex] as IEditableColumn;
            if (col != null)
            {
                ShowEditor = col.InitializeEditor(ListItem, Editor);
                UseTextFromSubItem = false;
            }
        }

        /// <summary>
        /// Not raised for suppressed hides, so ApplyChanges writes nothing back for edits closed by
        /// a list change or a column rebuild.
        /// </summary>
        private void ExtEditableListView_OnHideEditor(ListViewItem ListItem, int ColumnIndex, Control Editor)
        {
            IEditableColumn col = this.ColumnView.Columns[ColumnIndex] as IEditableColumn;
            if (col != null)
            {
                col.ApplyChanges(ListItem, Editor);
            }
        }

        #endregion

        #region Creation
        /// <summary>
        /// Creates the columns and assigns editors of editable columns.
        /// </summary>
        protected override void CreateColumns()
        {
            if (IsDisposed)
            {
                return;
            }
            // The open editor closes without applying its changes before the columns are rebuilt.
            HideEditor(true);
            base.CreateColumns();
            //assign columns
            foreach (ColumnHeader hdr in this.Columns)
            {
                IColumn<T> col = hdr.Tag as IColumn<T>;
                if (col != null)
                {
                    IEditableColumn ecol = col as IEditableColumn;
                    if (ecol != null)
                    {
                        Control control = ecol.CreateControl(this);
                        if (control != null)
                        {
                            // Editors are keyed by view column index, which matches the lookup in
                            // TryShowEditor. A null control leaves the column without an editor.
                            this.AssignEditor(this.ColumnView.Columns.IndexOf(col), control);
                        }
                    }
                }
            }
        }
        #endregion

        #region WndProc

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0xF)//WM_PAINT
            {
                _isInWmPaintMsg = true;
                base.WndProc(ref m);
                _isInWmPaintMsg = false;
                return;
            }
            base.WndProc(ref m);
        }

        #endregion

        #region OnDraw

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Headers always use the system drawing.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // Draw calls that arrive outside WM_PAINT are skipped (Mono draws only while painting,
            // from the list's inner item control, so none of its draw calls come within WM_PAINT).
            if (!_isInWmPaintMsg && !DrawsOnlyInPaint)
                return;
            IExtColumn<T> col = e.SubItem.Tag as IExtColumn<T>;
            if (col != null)
            {
                // The last argument tells the column whether this cell is the hovered one.
                col.PaintCell(e, this.List[e.ItemIndex], e.SubItem == _lastHoveredListSubItem);
            }
            else
            {
                // Cells whose tag is not an IExtColumn<T> are drawn by the system.
                e.DrawDefault = true;
            }
            base.OnDrawSubItem(e);
        }

        #endregion

        #region Mouse Tracking By Cells

        /// <summary>
        /// Handles mouse leave event with comparing to current hovered cell
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Control.MousePosition is in screen coordinates and is converted to client
            // coordinates here.
            Point p = this.PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));

            ListViewItem it = GetItemAt(p.X, p.Y);

            if (it != null)
            {
                ListViewItem.ListViewSubItem sit = it.GetSubItemAt(p.X, p.Y);
                if (sit != null)
                {
                    // The list can get MouseLeave while the pointer is still over the same cell,
                    // for example when it moves onto an editor shown above it. In that case no
                    // leave is raised.
                    if (sit.Bounds.Contains(p))
                    {
                        //do not close editor because we didn't exited the subitem
                        return;
                    }
                }
            }

            this.EditorMouseLeave();
        }

        /// <summary>
        /// Gets the cellinfo if the cell is clicked
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Handlers run only for a hovered cell whose column is an IExtColumn<T>.
            if (_lastHoveredItem != null && _lastHoveredCol != null)
            {
                this.OnMouseEvent(GetCellInfo(e, _lastHoveredItem),
                    new Action<CellActivityInfo<T>>(_lastHoveredCol.MouseClick));
            }
        }

        private CellActivityInfo<T> GetCellInfo(MouseEventArgs args, T item)
        {
            ListViewHitTestInfo info;
            try
            {
                // HitTest can throw once the control is disposed. Returning null makes
                // OnMouseEvent skip the handler.
                info = this.HitTest(args.X, args.Y);
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
            return GetCellInfo(args, item, info.Item, info.SubItem);
        }

        private CellActivityInfo<T> GetCellInfo(MouseEventArgs args, T item, ListViewItem listViewItem,
            ListViewItem.ListViewSubItem listViewSubItem)
        {
            // The item's current index in List is looked up; an item no longer in the list gives
            // null, and no event is raised.
            int index = List.IndexOf(item);
            if (index < 0)
            {
                return null;
            }

            // Update reports the row at the index found here as changed.
            return new CellActivityInfo<T>
            {
                MouseArgs = args,
                Item = item,
                Index = index,
                ListItem = listViewItem,
                ListSubItem = listViewSubItem,
                Update = () => List.ChangedAt(index)
            };
        }

        /// <summary>
        /// Gets the cellinfo if the cell is mouse down
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Base handling runs first, which closes an open editor before the column sees the
            // press.
            base.OnMouseDown(e);
            if (_lastHoveredItem != null && _lastHoveredCol != null)
            {
                this.OnMouseEvent(GetCellInfo(e, _lastHoveredItem),
                    new Action<CellActivityInfo<T>>(_lastHoveredCol.MouseDown));
            }
        }

        /// <summary>
        /// Gets the cellinfo if the cell is mouse up
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_lastHoveredItem != null && _lastHoveredCol != null)
            {
                this.OnMouseEvent(GetCellInfo(e, _lastHoveredItem),
                    new Action<CellActivityInfo<T>>(_lastHoveredCol.MouseUp));
            }
        }

        /// <summary>
        /// Calls a handler of custom mouse event based on cell info.
        /// </summary>
        /// <param name="cellInfo"></param>
        /// <param name="handler"></param>
        private void OnMouseEvent(CellActivityInfo<T> cellInfo, Action<CellActivityInfo<T>> handler)
        {
            if (cellInfo == null)
            {
                return;
            }

            handler.Invoke(cellInfo);
            // After the handler runs, ItemChanged reports the item to the list, and NeedRedraw
            // redraws its row if the index is still within ItemsCount.
            if (cellInfo.ItemChanged)
            {
                this.List.Changed(cellInfo.Item);
            }
            if (cellInfo.NeedRedraw && this.ItemsCount > cellInfo.Index)
            {
                this.RedrawItems(cellInfo.Index, cellInfo.Index, false);
            }
        }

        /// <summary>
        /// Fires mouse leave event to columns
        /// </summary>
        private void EditorMouseLeave()
        {
            if (_lastHoveredItem == null || _lastHoveredCol == null)
            {
                return;
            }

            // Built before the fields are cleared, and with null mouse arguments.
            var info = GetCellInfo(null, _lastHoveredItem,
                _lastHoveredListItem,
                _lastHoveredListSubItem);

            IExtColumn<T> exCol = _lastHoveredCol;
            // The hover fields are cleared before the handler runs, so a mouse event raised inside
            // the handler does not fire the leave again.
            this._lastHoveredCol = null;
            this._lastHoveredItem = null;
            this._lastHoveredListItem = null;
            this._lastHoveredListSubItem = null;

            OnMouseEvent(info, exCol.MouseLeave);
        }

        /// <summary>
        /// Tracks mouse movings to calls mouse enter event
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ListViewItem it = this.GetItemAt(e.X, e.Y);
            ListViewItem.ListViewSubItem sit = it != null ? it.GetSubItemAt(e.X, e.Y) : null;
            // Off every cell, the hovered cell is left.
            if (it == null || sit == null)
            {
                EditorMouseLeave();
                return;
            }
            T item = this.List[it.Index];
            IExtColumn<T> iex = sit.Tag as IExtColumn<T>;
            // A new item or a new column counts as a new cell: the old cell gets MouseLeave, then
            // the new one gets MouseEnter. The cell is recorded even when it has no IExtColumn<T>,
            // so moves within it raise nothing.
            if (item != _lastHoveredItem || iex != _lastHoveredCol)
            {
                if (_lastHoveredItem != null && _lastHoveredCol != null)
                {
                    EditorMouseLeave();
                }
                _lastHoveredCol = iex;
                _lastHoveredItem = item;
                _lastHoveredListItem = it;
                _lastHoveredListSubItem = sit;
                if (item != null && iex != null)
                {
                    OnMouseEvent(GetCellInfo(e, item, it, sit), iex.MouseEnter);
                }
            }
        }
        #endregion
    }
}
