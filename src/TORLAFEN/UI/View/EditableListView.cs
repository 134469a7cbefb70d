/*
 * Puts in-place editor controls over the cells of a list view. Each editor is stored against a
 * column's index in ColumnView.Columns, mouse moves record the cell under the pointer, and a click
 * or double-click shows that cell's editor over it. OnShowEditor lets subscribers veto showing or
 * fill the editor themselves, and OnHideEditor runs as the editor closes. Editors close on mouse
 * down, focus loss, scrolling, Escape, Enter when enabled, or list changes. Tab and Shift+Tab move
 * between editable cells across rows, and the open editor and its cell are kept in fields that
 * HideEditor clears.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// Carries a cell's mouse event to a column's handler. The handler sets ItemChanged or
    /// NeedRedraw to ask the caller to report the row changed or to redraw it, or it can call
    /// Update itself.
    /// </summary>
    public class CellActivityInfo<T>
    {
        public MouseEventArgs MouseArgs { get; set; }
        public ListViewItem ListItem { get; set; }
        public ListViewItem.ListViewSubItem ListSubItem { get; set; }
        public T Item { get; set; }
        public int Index { get; set; }
        public bool ItemChanged { get; set; }
        public bool NeedRedraw { get; set; }

        public SimpleDelegate Update;
    }

    /// <summary>
    /// Adds a third type parameter so ColumnView is typed as ViewT. The parameterless and list
    /// constructors create a new ViewT.
    /// </summary>
    public class EditableListView<T, ListT, ViewT> : EditableListView<T, ListT>
        where T : class
        where ListT : BaseExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        public EditableListView()
            : this(new ViewT())
        {
        }

        public EditableListView(ListT list)
            : base(list, new ViewT())
        {
        }

        public EditableListView(ViewT view)
            : base(view)
        {
        }

        /// <summary>
        /// Casts with as, so a base view that is not a ViewT reads back as null.
        /// </summary>
        public new ViewT ColumnView
        {
            get { return base.ColumnView as ViewT; }
            set { base.ColumnView = value; }
        }
    }

    public class EditableListView<T, ListT> : ExtListView<T, ListT> where T : class
                                                                    where ListT : BaseExtList<T>, new()
    {
        #region Private Members

        /// <summary>
        /// Keyed by an index in ColumnView.Columns, not by a displayed column position.
        /// </summary>
        private SortedList<int, Control> m_Editors = new SortedList<int, Control>();
        
        /// <summary>
        /// Shows editor for item at which mouse pointer is located
        /// </summary>
        protected bool _showEditorOnMouseClick = true;
        
        /// <summary>
        /// Shows editor for item at which mouse pointer is located
        /// </summary>
        protected bool _showEditorOnDoubleClick;
        
        /// <summary>
        /// Hides editor also when the list item is changed
        /// </summary>
        protected bool _hideEditorOnListItemChanged = true;

        /// <summary>
        /// Accepts editor changes when Enter is pressed
        /// </summary>
        protected bool _acceptChangesOnEnter;

        //current item
        public ListViewItem EditItem;
        /// <summary>
        /// The row under the pointer from the last mouse move. It is null over an item's icon or
        /// over empty space.
        /// </summary>
        protected ListViewItem CursorItem;
        //this must be saved during event HideEditor()
        private ListViewItem OldItem;

        //current hovered subitem
        protected ListViewItem.ListViewSubItem CursorSubItem;

        //index of cell where editor has shown
        public int EditSubItemIndex;

        //index of column that has shown editor
        public int OldColumnIndex;

        //current editor
        public Control CurrentEditor;

        /// <summary>
        /// Set when a check box toggle really changes state, and consumed by the next click so that
        /// click opens no editor.
        /// </summary>
        protected bool ItemCheckChanged;

        /// <summary>
        /// Blocks reentry into HideEditor. Hiding can move focus and raise the editor's Leave, and
        /// a hide handler can change the list; both paths call HideEditor again.
        /// </summary>
        private bool stopevents;

        #endregion

        #region Public Members

        [Browsable(false)]
        public SortedList<int, Control> Editors
        {
            get { return m_Editors; }
        }

        #endregion

        #region .Ctors

        /// <summary>
        /// Allows to create virtual ListView with specified View
        /// </summary>
        /// <param name="view"></param>
        public EditableListView(ExtView<T> view)
            : base(view)
        {
        }

        /// <summary>
        /// Allows to create virtual ListView with specified List and View
        /// </summary>
        /// <param name="list"></param>
        /// <param name="view"></param>
        public EditableListView(ListT list, ExtView<T> view)
            : base(list, view)
        {
        }

        #endregion

        #region Overriden Event Methods

        //mouse events
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (_showEditorOnMouseClick)
            {
                // A click already opens the editor, so double-click mode is switched off to avoid
                // a second show on the same gesture.
                _showEditorOnDoubleClick = false;
                InternalShowEditor();
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (_showEditorOnDoubleClick)
            {
                InternalShowEditor();
            }
        }

        /// <summary>
        /// Shows editor on condition if list item is not checked
        /// </summary>
        private void InternalShowEditor()
        {
            if (ItemCheckChanged)
            {
                ItemCheckChanged = false;
                return;
            }
            ShowEditor(this.CursorItem, this.CursorSubItem);
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            // Only a real state change counts; a check event that keeps the same value leaves the
            // flag false.
            this.ItemCheckChanged = ice.CurrentValue != ice.NewValue;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            CursorItem = this.GetItemAt(e.X, e.Y);
            CursorSubItem = null;
            if (CursorItem != null)
            {
                if (SmallImageList != null)
                {
                    // With an image list, the pointer over the item's icon clears both cursor
                    // fields, so a click there shows no editor.
                    if (CursorItem.GetBounds(ItemBoundsPortion.Icon).Contains(e.X, e.Y))
                    {
                        CursorItem = null;
                        return;
                    }
                }
                CursorSubItem = CursorItem.GetSubItemAt(e.X, e.Y);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The open editor closes with its changes applied before the click that follows can
            // open another one.
            if (CurrentEditor != null)
            {
                HideEditor(false);
            }
        }

        #region Editors manipulation

        /// <summary>
        /// Places new editor on the page
        /// </summary>
        /// <param name="ColumnIndex"></param>
        /// <param name="Editor"></param>
        public void AssignEditor(int ColumnIndex, Control Editor)
        {
            // A null editor removes the column's entry. Otherwise the control is hidden, made a
            // child of the list and stored, replacing any earlier editor for that index.
            if (Editor != null)
            {
                Editor.Visible = false;
                if (Editor.Parent != this)
                {
                    Editor.Parent = this;
                    Editor.AutoSize = true;
                }
                // Losing focus closes the editor through Editor_LostFocus, which ignores any
                // control that is not the current editor.
                Editor.Leave += new EventHandler(Editor_LostFocus);
                m_Editors[ColumnIndex] = Editor;
            }
            else
            {
                m_Editors.Remove(ColumnIndex);
            }
        }

        /// <summary>
        /// Release all editors
        /// </summary>
        public void ClearEditors()
        {
            // Only the index-to-editor map is emptied; the controls keep this list as their
            // parent.
            m_Editors.Clear();
        }

        #endregion

        #endregion

        #region Editor events

        /// <summary>
        /// Handlers receive the view column index. Setting ShowEditor false cancels showing, and
        /// setting UseTextFromSubItem false stops the cell text being copied into the editor.
        /// </summary>
        public delegate void OnShowEditorEvent(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem);

        /// <summary>
        /// Raised while the editor is still set, with the row and the view column index it was
        /// shown for.
        /// </summary>
        public delegate void OnHideEditorEvent(ListViewItem ListItem, int ColumnIndex, Control Editor);

        /// <summary>
        /// Raised by Tab past the last editable cell of the last row, in place of wrapping to the
        /// first row.
        /// </summary>
        public delegate void OnAddNewRowEvent();

        #region Fields

        public event OnShowEditorEvent OnShowEditor;

        public event OnHideEditorEvent OnHideEditor;

        public event OnAddNewRowEvent OnAddNewRow;

        #endregion

        #endregion

        #region Show and Hide Editor

        /// <summary>
        /// Closes the editor and clears CurrentEditor, OldItem and OldColumnIndex. With
        /// SupressOnHideEvent true, or while disposing, no drop-down is closed, OnHideEditor is not
        /// raised and the row is not reported changed.
        /// </summary>
        public void HideEditor(bool SupressOnHideEvent)
        {
            if (stopevents || OldItem == null || CurrentEditor == null)
                return;
            stopevents = true;
            try
            {
                if (!(Disposing || SupressOnHideEvent))
                {
                    if (CurrentEditor is ComboBox) (CurrentEditor as ComboBox).DroppedDown = false;
                    if (OnHideEditor != null) OnHideEditor(OldItem, OldColumnIndex, CurrentEditor);
                    // The row may have been removed since the editor opened, so its index is
                    // checked against the list count before List.Changed.
                    if (List.Count > OldItem.Index)
                        List.Changed(List[OldItem.Index]);
                }
                if (CurrentEditor != null)
                {
                    CurrentEditor.Visible = false;
                    CurrentEditor = null;
                    OldItem = null;
                    OldColumnIndex = -1;
                }
            }
            finally
            {
                // Cleared in finally, so a throwing hide handler does not leave HideEditor
                // blocked.
                stopevents = false;
            }
        }

        public bool ShowEditor(int SubItemIndex)
        {
            // Edits a cell of EditItem when it is set, otherwise of the row under the pointer.
            // SubItemIndex is a displayed position, as Tab navigation passes it.
            ListViewItem item = (EditItem != null) ? EditItem : CursorItem;
            return ShowEditor(item, item.SubItems[SubItemIndex]);
        }

        public bool ShowEditor(ListViewItem Item, ListViewItem.ListViewSubItem SubItem)
        {
            return TryShowEditor(Item, SubItem).Success;
        }

        /// <summary>
        /// Fail(true) means the list was disposed during the wait below. Fail() means the cell has
        /// no column or no editor, or a handler vetoed showing.
        /// </summary>
        public ShowResult TryShowEditor(ListViewItem Item, ListViewItem.ListViewSubItem SubItem)
        {
            // The cancel flag is reset, so only an Escape during this edit marks the edit
            // cancelled.
            IsLastChangesCancelled = false;

            // Any open editor is closed with its changes applied, even if the new one then fails
            // to show.
            if (CurrentEditor != null)
            {
                HideEditor(false);
            }

            // Pending messages, such as focus changes caused by the hide, run now. One of them can
            // dispose the list, hence the check that follows.
            Application.DoEvents();

            if (Disposing || IsDisposed)
            {
                return ShowResult.Fail(true);
            }

            if (SubItem == null)
            {
                return ShowResult.Fail();
            }

            EditItem = Item;
            EditSubItemIndex = EditItem.SubItems.IndexOf(SubItem);
            if (EditSubItemIndex < 0 || EditSubItemIndex >= Columns.Count)
            {
                return ShowResult.Fail();
            }
            // Maps the displayed column to the view column. The header's Tag holds the IColumn<T>,
            // and that column's position in ColumnView.Columns is the key into m_Editors.
            var col = Columns[EditSubItemIndex].Tag as IColumn<T>;
            int index = ColumnView.Columns.IndexOf(col);
            if (index == -1 || !m_Editors.ContainsKey(index))
            {
                return ShowResult.Fail();
            }
            Control editor = m_Editors[index];

            bool ShowEditor = true;
            bool UseTextFromSubItem = true;
            if (OnShowEditor != null)
            {
                OnShowEditor(EditItem, index, editor, ref ShowEditor, ref UseTextFromSubItem);
            }
            if (ShowEditor)
            {
                // These fields are set before MoveEditor, which does nothing while CurrentEditor
                // is null.
                CurrentEditor = editor;
                OldItem = EditItem;
                OldColumnIndex = index;
                MoveEditor();

                // The width is the column width plus the vertical scroll bar width, except for the
                // last column. For example, a 100-pixel column with a 17-pixel scroll bar gives
                // 117.
                editor.Width = Columns[EditSubItemIndex].Width +
                           ((EditSubItemIndex == Columns.Count - 1) ? 0 : SystemInformation.VerticalScrollBarWidth);

                // An editor sticking out on the right scrolls the list by the overflow: a right
                // edge of 520 against a client right of 500 scrolls 20. One sticking out on the
                // left scrolls by a negative amount.
                if (editor.Right > ClientRectangle.Right)
                {
                    MoveHScroll(editor.Right - ClientRectangle.Right);
                }
                else if (editor.Left < ClientRectangle.Left)
                {
                    MoveHScroll(editor.Left - ClientRectangle.Left);
                }

                // With check boxes, the first column's editor starts at the label so the check box
                // stays clickable, and its width shrinks by that Left value.
                if (CheckBoxes && EditSubItemIndex == 0)
                {
                    editor.Left = EditItem.GetBounds(ItemBoundsPortion.Label).Left;
                    editor.Width -= editor.Left;
                }

                if (UseTextFromSubItem)
                {
                    editor.Text = EditItem.SubItems[EditSubItemIndex].Text;
                }
                editor.Visible = true;
                // Added again while shown, the editor stands above the list's own child controls
                // (under Mono the rows are one; BringToFront leaves it below them there). One that
                // still has the focus stands there already, and would close on leaving.
                if (!editor.ContainsFocus)
                {
                    Controls.Remove(editor);
                    Controls.Add(editor);
                }
                editor.Focus();
                editor.Select();
            }
            else
            {
                return ShowResult.Fail();
            }

            return ShowResult.OK();
        }

        #endregion

        /// <summary>
        /// Set by Escape before focus returns to the list, so it is already true when the editor's
        /// Leave hides it and OnHideEditor runs. The next show resets it.
        /// </summary>
        public bool IsLastChangesCancelled { get; private set; }

        #region processform

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Focusing the list makes the editor lose focus, which closes it through
            // Editor_LostFocus.
            if (keyData == Keys.Escape && CurrentEditor != null)
            {
                IsLastChangesCancelled = true;
                Focus();
                return true;
            }
            if (_acceptChangesOnEnter && keyData == Keys.Enter && CurrentEditor != null)
            {
                Focus();
                return true;
            }
            // LButton | Back | Shift equals Shift+Tab, so this branch handles both Tab and
            // Shift+Tab.
            if ((keyData == Keys.Tab || keyData == (Keys.LButton | Keys.Back | Keys.Shift)) && CurrentEditor != null)
            {
                if (keyData == Keys.Tab)
                {
                    int i;
                    // Each ShowEditor call first closes the open editor, so after a failed try
                    // none is open. The loop stops at the first column that accepts.
                    for (i = EditSubItemIndex + 1; i < Columns.Count; i++)
                    {
                        if (ShowEditor(i))
                            break;
                    }
                    if (i >= Columns.Count)
                    {
                        // Past the last editable cell of the last row, OnAddNewRow is raised if it
                        // has subscribers, and the key ends there. Otherwise the next row, or row
                        // 0 after the last row, is tried from its first column.
                        if (EditItem.Index >= Items.Count - 1 && OnAddNewRow != null)
                        {
                            OnAddNewRow();
                            return true;
                        }
                        if (EditItem.Index >= Items.Count - 1)
                            EditItem = Items[0];
                        else
                            EditItem = Items[EditItem.Index + 1];
                        EditItem.EnsureVisible();
                        for (i = 0; i < Columns.Count; i++)
                        {
                            if (ShowEditor(i))
                                break;
                        }
                    }
                }
                else
                {
                    int i;
                    // Mirrors Tab: earlier columns of the row are tried first, then the previous
                    // row (or the last row when on the first), from its last column back.
                    for (i = EditSubItemIndex - 1; i >= 0; i--)
                    {
                        if (ShowEditor(i))
                            break;
                    }
                    if (i < 0)
                    {
                        if (EditItem.Index > 0)
                            EditItem = Items[EditItem.Index - 1];
                        else
                            EditItem = Items[Items.Count - 1];
                        EditItem.EnsureVisible();
                        for (i = Columns.Count - 1; i >= 0; i--)
                        {
                            if (ShowEditor(i))
                                break;
                        }

                    }
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Editor_Control Events Handlers

        private void Editor_LostFocus(object sender, EventArgs e)
        {
            // Only the editor currently shown closes; a Leave from any other assigned editor is
            // ignored.
            if (sender == CurrentEditor)
            {
                HideEditor(false);
            }
        }

        #endregion

        #region Control Events

        protected override void ViewListChanged(BaseExtList<T> sender, ListEventAction<T> action)
        {
            if (CurrentEditor != null)
            {
                // Any action other than Change closes the open editor, and Change closes it only
                // when _hideEditorOnListItemChanged is set. The close skips OnHideEditor, so
                // nothing is written back.
                if (action.Type != ListActionType.Change || _hideEditorOnListItemChanged)
                {
                    HideEditor(true);
                }
            }
            base.ViewListChanged(sender, action);
        }

        /// <summary>
        /// Processes the windows messages to handle horizontal scroll
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // The message is processed first. Then a scroll message, or a mouse wheel while
            // Tools.IsVerticalScroll or IsHorizontalScroll is true, closes the editor with its
            // changes, since it would no longer sit over its cell.
            base.WndProc(ref m);
            if (m.Msg == Tools.WM_HSCROLL || m.Msg == Tools.WM_VSCROLL ||
                    (m.Msg == Tools.WM_MOUSEWHEEL && (Tools.IsVerticalScroll(this) || Tools.IsHorizontalScroll(this))))
            {
                HideEditor(false);
            }
        }

        /// <summary>
        /// Relocate the editor
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            base.OnColumnWidthChanging(e);
            // Keeps the open editor at its cell while the column is dragged. MoveEditor changes
            // the editor's position only, not its width.
            MoveEditor();
        }

        /// <summary>
        /// Resize the editor
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            MoveEditor();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            MoveEditor();
        }

        #endregion

        #region Orientators

        /// <summary>
        /// Centres the editor vertically on the row: a row at Y 40 with height 17 and an editor of
        /// height 21 give Top 40 - 2 = 38. Left is the subitem's left edge, or the item's X minus 4
        /// for the first column, less the border width. Both values are kept at 0 or more.
        /// </summary>
        protected virtual void MoveEditor()
        {
            if (CurrentEditor == null || EditItem == null || EditItem.Index >= Items.Count)
                return;
            ListViewItem.ListViewSubItem subitem = EditItem.SubItems[EditSubItemIndex];
            CurrentEditor.Top = Math.Max(0, EditItem.Bounds.Y - (CurrentEditor.Height - EditItem.Bounds.Height)/2);
            CurrentEditor.Left = Math.Max(0,
                                          ((EditSubItemIndex == 0) ? EditItem.Position.X - 4 : subitem.Bounds.Left) -
                                          SystemInformation.BorderSize.Width);
        }

        /// <summary>
        /// Scroll and Move editor
        /// </summary>
        private void MoveHScroll(int delta)
    {
        // LVM_SCROLL scrolls horizontally by delta pixels.
        Tools.SendMessage(new System.Runtime.InteropServices.HandleRef(this, Handle), Tools.LVM_SCROLL, delta, 0);
        // Cell positions change with the scroll, so the editor is placed again.
        MoveEditor();
    }
    #endregion

        #region Nested Class: Show Result

        /// <summary>
        /// Describes result of showing the editor.
        /// </summary>
        public class ShowResult
        {
            public bool Success { get; private set; }

            /// <summary>
            /// True only for the failure returned when the list was disposed during TryShowEditor.
            /// </summary>
            public bool IsDisposed { get; private set; }

            /// <summary>
            /// Private, so results are created only through OK and Fail.
            /// </summary>
            private ShowResult()
            {
            }

            public static ShowResult OK()
            {
                return new ShowResult()
                {
                    Success = true
                };
            }

            public static ShowResult Fail(bool isDisposed = false)
            {
                return new ShowResult()
                {
                    Success = false,
                    IsDisposed = isDisposed
                };
            }
        }

        #endregion
    }
}
