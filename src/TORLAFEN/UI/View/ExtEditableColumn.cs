/*
 * An editable column that also has the IExtColumn mouse and paint hooks, given as empty virtual
 * methods to override. It cannot derive from ExtColumn because it already derives from
 * EditableColumn, so it repeats those defaults here.
 */
using System.Windows.Forms;
using System;

namespace TORLAFEN.UI.View
{
  public class ExtEditableColumn<T, ColT> : EditableColumn<T, ColT>, IExtColumn<T>
  {
    /// <summary>
    /// Passes the always-true predicate, so every item can be edited.
    /// </summary>
    public ExtEditableColumn(Column<T, ColT> original, EditorStyle<ColT> editorStyle, ApplyAction<T, ColT> doApplyChanges)
      : base(original, editorStyle, doApplyChanges, EditableColumn<T, ColT>.True)
    {
    }

    public ExtEditableColumn(Column<T, ColT> original, EditorStyle<ColT> editorStyle, ApplyAction<T, ColT> doApplyChanges, Predicate<T> shouldShowEditor)
      : base(original, editorStyle, doApplyChanges, shouldShowEditor) { }


    #region IExtColumn Members

    public virtual void MouseClick(CellActivityInfo<T> info)
    {
    }

    public virtual void MouseLeave(CellActivityInfo<T> info)
    {
    }

    public virtual void MouseEnter(CellActivityInfo<T> info)
    {
    }

    public virtual void MouseDown(CellActivityInfo<T> info)
    {
    }

    public virtual void MouseUp(CellActivityInfo<T> info)
    {
    }

    public virtual void PaintCell(DrawListViewSubItemEventArgs e, T p, bool isMouseHovered)
    {
      // Same default as ExtColumn: the list view draws the cell itself.
      e.DrawDefault = true;
    }

    #endregion
  }
}
