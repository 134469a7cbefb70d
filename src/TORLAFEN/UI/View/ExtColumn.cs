/*
 * Base class for columns that react to mouse events on their cells and may draw the cells
 * themselves. Every hook does nothing by default, so a subclass overrides only the events it
 * needs.
 */
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.UI.View
{
  public abstract class ExtColumn<T, ColT> : Column<T, ColT>, IExtColumn<T>
  {

    protected ExtColumn(string title, ColumnStyle<ColT> style, Field<T, ColT> field)
      : base(title, style, field)
    {
    }

    protected ExtColumn(Column<T, ColT> copy)
      : base(copy)
    {
    }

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
      // Leaves the cell to the list view's own drawing unless a subclass overrides this.
      e.DrawDefault = true;
    }

    #endregion
  }
}
