/*
 * Shows a column's cells as clickable links for the items a predicate accepts, drawn in blue with
 * a hand cursor and a tinted background while hovered. A left click on such a cell calls the
 * supplied handler. Built from an existing column, it takes its text from that column, and built
 * from a title and field, it uses the base formatting.
 */
using System.Windows.Forms;
using System.Drawing;
using BRIRETO.Filtering.Fields;
using System;

namespace TORLAFEN.UI.View
{
  public class LinkColumn<T, ColT> : ExtColumn<T, ColT>
  {
    private Predicate<T> _isLink;
    private Action<T> _clickHandler;


    /// <summary>
    /// Set only by the copy constructor; otherwise it stays null and GetString uses the base
    /// formatting.
    /// </summary>
    private Column<T, ColT> _copy;
    public LinkColumn(Column<T, ColT> copy, Predicate<T> isLink, Action<T> clickHandler)
      : base(copy)
    {
      _copy = copy;
      Init(isLink, clickHandler);
    }

    public LinkColumn(string title, Field<T, ColT> field, Predicate<T> isLink, Action<T> clickHandler)
      : base(title, Column<T, ColT>.DefaultStyle, field)
    {
      Init(isLink, clickHandler);
    }

    public LinkColumn(string title, Field<T, ColT>.ReadCallback field, Predicate<T> isLink, Action<T> clickHandler)
      : base(title, Column<T, ColT>.DefaultStyle, (Field<T, ColT>)field)
    {
      Init(isLink, clickHandler);
    }

    private void Init(Predicate<T> isLink, Action<T> clickHandler)
    {
      _isLink = isLink;
      _clickHandler = clickHandler;
    }

    public override Color GetColor(T item)
    {
      // Only link items are blue; all other items keep the base color.
      if (_isLink(item)) 
        return Color.Blue;
      return base.GetColor(item);
    }

    public override string GetString(T item)
    {

      if (_copy != null)
        return _copy.GetString(item);
      return base.GetString(item);
    }

    public override void MouseClick(CellActivityInfo<T> info)
    {
      base.MouseClick(info);
      // Right and middle clicks, and clicks on items that are not links, do nothing.
      if (info.MouseArgs.Button != MouseButtons.Left) return;
      if (!_isLink(info.Item)) return;
      _clickHandler(info.Item);

    }

    public override void MouseEnter(CellActivityInfo<T> info)
    {
      if (!_isLink(info.Item)) return;

      info.ListItem.ListView.Cursor = Cursors.Hand;
      // Tints only the hovered sub-item; MouseLeave sets it back to the list view's background.
      info.ListSubItem.BackColor = Tools.MixColor(info.ListItem.ListView.BackColor, Color.Gray, 5);
      info.NeedRedraw = true;
    }

    public override void MouseLeave(CellActivityInfo<T> info)
    {
      if (!_isLink(info.Item)) return;

      // The cursor is set on the whole list view, so it must be reset here or the hand cursor
      // would stay after the mouse leaves the link.
      info.ListItem.ListView.Cursor = Cursors.Default;
      info.ListSubItem.BackColor = info.ListItem.ListView.BackColor;
      info.NeedRedraw = true;
    }
  }
}
