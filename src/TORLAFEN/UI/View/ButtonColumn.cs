/*
 * Adds a small "..." button that floats over whichever cell of this column the mouse is in, and
 * passes a click on it to a caller-supplied callback. One button instance is shared by every row:
 * MouseEnter attaches it to the list view on first use, remembers the hovered cell and moves the
 * button there, MouseLeave hides it, and the click handler acts on the remembered cell.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using System.Drawing;

namespace TORLAFEN.UI.View
{
  public class ButtonColumn<T, ColT> : ExtColumn<T, ColT>
  {
    public delegate void EditorButtonCallback(T item, ListViewItem listItem, ListViewItem.ListViewSubItem subItem);
    protected EditorButtonCallback _editorCallback;

    public ButtonColumn(string title, Field<T, ColT> field, EditorButtonCallback editorCallback)
      : this(title, Column<T, ColT>.DefaultStyle, field, editorCallback) { }

    public ButtonColumn(string title, ColumnStyle<ColT> style, Field<T, ColT> field, EditorButtonCallback editorCallback) : 
      base(title, style, field)
    {
      _editorCallback = editorCallback;
      _editorButton.Visible = false;
      _editorButton.Click += new EventHandler(EditorButtonClick);
      _editorButton.Size = new Size(16, 14);
      _editorButton.Font = new Font(_editorButton.Font.FontFamily, 4, _editorButton.Font.Style);
      _editorButton.Text = "...";
    }

    private CellActivityInfo<T> _cellInfo;



    protected readonly Button _editorButton = new Button();
    private void EditorButtonClick(object sender, EventArgs e)
    {
      // Acts on the cell stored by the latest MouseEnter, so a click before any MouseEnter has no
      // cell to work on; Update runs only after the callback returns.
      _editorCallback(_cellInfo.Item, _cellInfo.ListItem, _cellInfo.ListSubItem);
      _cellInfo.Update();
    }

    public override void MouseEnter(CellActivityInfo<T> info)
    {
      if (_editorButton.Parent == null)
      {
        _editorButton.Parent = info.ListItem.ListView;
      }

      _cellInfo = info;
      Rectangle rect = info.ListSubItem.Bounds;
      // Right-aligns the button in the sub-item and centres it vertically, e.g. Top 20 and Height
      // 18 give 20 + 9 - 7 = 22.
      _editorButton.Location = new Point(rect.Right - _editorButton.Width, rect.Top + rect.Height / 2 - _editorButton.Height / 2);
      _editorButton.Tag = _cellInfo.Item;
      _editorButton.Show();
    }

    public override void MouseLeave(CellActivityInfo<T> info)
    {
      _editorButton.Hide();
    }
  }
}
