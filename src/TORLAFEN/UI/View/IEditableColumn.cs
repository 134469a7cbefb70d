using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// A column whose cells are edited in place.
    /// </summary>
    public interface IEditableColumn
    {
        Control CreateControl(Control parent);
        void ApplyChanges(ListViewItem item, Control editor);
        bool InitializeEditor(ListViewItem item, Control editor);
    }

    /// <summary>
    /// A column that paints its own cells and handles the mouse in them.
    /// </summary>
    public interface IExtColumn<T>
    {
        void MouseClick(CellActivityInfo<T> info);
        void MouseLeave(CellActivityInfo<T> info);
        void MouseEnter(CellActivityInfo<T> info);
        void MouseDown(CellActivityInfo<T> info);
        void MouseUp(CellActivityInfo<T> info);
        void PaintCell(DrawListViewSubItemEventArgs e, T item, bool isMouseHovered);
    }

    /// <summary>
    /// Check box of a CheckBoxColumn cell; the first four index the drawing states.
    /// </summary>
    public enum CheckBoxCellState
    {
        Checked,
        Unchecked,
        DisabledChecked,
        Disabled,
        NotVisible,
        UnChecked = Unchecked,
        SemiChecked = DisabledChecked,
    }
}
