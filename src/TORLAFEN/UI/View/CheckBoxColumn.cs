/*
 * Owner-draws a themed check box in each cell of this column, with an optional caption, and
 * forwards clicks to a caller-supplied handler. A resolver delegate gives each item's check state
 * on every paint and click, so the column holds no per-row state. The mouse handlers only record
 * whether the button is down and request a redraw, and PaintCell combines that flag with the hover
 * flag to pick the normal, hot or pressed look.
 */
using System.Windows.Forms;
using System.Drawing;
using BRIRETO.Filtering.Fields;
using System.Windows.Forms.VisualStyles;

namespace TORLAFEN.UI.View
{
  public class CheckBoxColumn<T, ColT> : ExtColumn<T, ColT>
  {
    public delegate CheckBoxCellState CheckedStateResolver(T item);
    public delegate void CheckBoxClick(T item);

    protected CheckedStateResolver _resolver;
    protected CheckBoxClick _clickHandler;
    /// <summary>
    /// Shared by all rows of the column; PaintCell uses it only for the hovered cell.
    /// </summary>
    private bool _mouseDown;


    public bool RenderText { get; set; }


    public CheckBoxColumn(string title, Field<T, ColT> field, CheckedStateResolver resolver, CheckBoxClick clickHandler)
      : this(title, Column<T, ColT>.DefaultStyle, field, resolver, clickHandler) { }


    public CheckBoxColumn(string title, ColumnStyle<ColT> style, Field<T, ColT> field, CheckedStateResolver resolver, CheckBoxClick clickHandler)
      : base(title, style, field)
    {
      _resolver = resolver;
      _clickHandler = clickHandler;
    }

    public override void MouseDown(CellActivityInfo<T> info)
    {
      _mouseDown = true;
      info.NeedRedraw = true;
    }

    public override void MouseUp(CellActivityInfo<T> info)
    {
      _mouseDown = false;
      info.NeedRedraw = true;
    }

    public override void MouseEnter(CellActivityInfo<T> info)
    {
      info.NeedRedraw = true;
    }
    public override void MouseLeave(CellActivityInfo<T> info)
    {
      info.NeedRedraw = true;
    }


    /// <summary>
    /// Rows are normal, hot and pressed; columns are indexed by the integer value of
    /// CheckBoxCellState, so the enum's order must match the column order checked, unchecked,
    /// disabled checked, disabled unchecked.
    /// </summary>
    private static readonly CheckBoxState[,] CheckedStates = new CheckBoxState[,]
    {
      {CheckBoxState.CheckedNormal, CheckBoxState.UncheckedNormal, CheckBoxState.CheckedDisabled, CheckBoxState.UncheckedDisabled},
      {CheckBoxState.CheckedHot,    CheckBoxState.UncheckedHot,    CheckBoxState.CheckedDisabled, CheckBoxState.UncheckedDisabled},
      {CheckBoxState.CheckedPressed,CheckBoxState.UncheckedPressed,CheckBoxState.CheckedDisabled, CheckBoxState.UncheckedDisabled}
    };

    public override void PaintCell(DrawListViewSubItemEventArgs e, T item, bool isMouseHovered)
    {
      CheckBoxCellState state = _resolver(item);

      // DRAWING BACKGROUND
      if ((e.ItemState & ListViewItemStates.Selected) == ListViewItemStates.Selected)
      {
        e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), e.Bounds);
      }
      else if (e.Item.ListView.Enabled)
      {
        e.DrawBackground();
      }

      // The background is still painted, so a hidden box leaves an ordinary blank cell.
      if (state == CheckBoxCellState.NotVisible)
        return;

      // DRAWING CHECKBOX
      if (!e.Item.ListView.Enabled)
        state = state == CheckBoxCellState.Checked ? CheckBoxCellState.DisabledChecked : CheckBoxCellState.Disabled;

      // A hovered cell with the button held picks row 2, hovered without it row 1, and any cell
      // that is not hovered row 0.
      CheckBoxState v = CheckedStates[isMouseHovered ? _mouseDown ? 2 : 1 : 0, (int)state];
      Size size = CheckBoxRenderer.GetGlyphSize(e.Graphics, v);

      // DRAWING TEXT
      if (RenderText)
      {
        // Text goes in the part of the cell to the right of the glyph, e.g. a 13-pixel glyph in a
        // 100-wide cell leaves 87 pixels.
        Rectangle checkBounds = new Rectangle(e.Bounds.X + size.Width, e.Bounds.Y, e.Bounds.Width - size.Width, e.Bounds.Height);
        CheckBoxRenderer.DrawCheckBox(e.Graphics, e.Bounds.Location, checkBounds, e.SubItem.Text, e.Item.ListView.Font, TextFormatFlags.Default, false, v);
      }
      // DRAWING NO TEXT
      else
      {
        // Centres the glyph, e.g. X 100, width 60 and glyph width 13 give 100 + 23 = 123.
        Point point = new Point(e.Bounds.X + (e.Bounds.Width - size.Width) / 2, e.Bounds.Y + (e.Bounds.Height - size.Height) / 2);
        CheckBoxRenderer.DrawCheckBox(e.Graphics, point, v);

      }
    }

    public override void MouseClick(CellActivityInfo<T> info)
    {
      CheckBoxCellState state = _resolver(info.Item);
      // Disabled and hidden boxes ignore clicks, so the handler runs only for the enabled states.
      if (state == CheckBoxCellState.Disabled || state == CheckBoxCellState.DisabledChecked || state == CheckBoxCellState.NotVisible)
        return;


      _clickHandler(info.Item);

      // In that case there is no need to do update. It will be done in other place
      info.ItemChanged = true;      
    }

    /// <summary>
    /// Turns a read callback into a Field through the explicit conversion and reuses the
    /// default-style constructor.
    /// </summary>
    public CheckBoxColumn(string title, Field<T, ColT>.ReadCallback field, CheckedStateResolver resolver, CheckBoxClick clickHandler)
      : this(title, (Field<T, ColT>)field, resolver, clickHandler) { }
  }
}
