/*
 * Lays out an editable list of filter conditions in a three-column table: a 16-pixel margin, one
 * ConditionRowControl per condition, and a delete button. A final row holds an "Add..." link.
 * Table row i, _deleteIcons[i] and FilterDescription.Conditions[i] belong together. Only the
 * delete button of the row under the mouse is visible. Adding appends one row, while deleting
 * rebuilds the whole table through Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using TORLAFEN.UI.FilterEditor;
using TORLAFEN.UI.Properties;
using System.Windows.Forms.Design;
using BRIRETO.Filtering.Conditions;

namespace TORLAFEN.UI.FilterEditor
{
  #region Additional controls

  class DeleteButton : Button
  {
    public DeleteButton()
    {
      Image = TORLAFEN.UI.Properties.Resources.DeleteHS;
      AutoSize = true;
      FlatStyle = FlatStyle.Standard;
      TabStop = false;
      Margin = new Padding(0);
      Visible = true;
    }
  }

  public class FilterLinkLabel : global::System.Windows.Forms.LinkLabel
  {
    public FilterLinkLabel()
    {
      AutoSize = true;
    }

    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        // Null or empty text becomes the localized "<Empty>" placeholder in red, so Text then
        // reads back the placeholder rather than an empty string.
        if (string.IsNullOrEmpty(value))
        {
          value = Resources.Localize("<Empty>");
          LinkColor = System.Drawing.Color.Red;
        }
        else
          LinkColor = System.Drawing.Color.Blue;
        base.Text = value;
      }
    }
  }

  #endregion

  public class FilterEditorControl : TableLayoutPanel
  {
    #region Row Highlighting

    int _HighlightedRow = -1;
    List<Control> _deleteIcons = new List<Control>();

    public FilterEditorControl()
    {
      BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
      DoubleBuffered = true;
      AutoScroll = true;
    }

    /// <summary>
    /// Fewer than two row styles means at most the Add row exists, so no condition is shown.
    /// </summary>
    public bool IsEmpty { get { return RowStyles.Count < 2; } }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      int h = -1;
      var rh = GetRowHeights();
      int y = 0;
      // AutoScrollPosition.Y is zero or negative, so subtracting it gives a position within the
      // scrolled content. With row heights 20, 20, 20 and pos 25, the running sum first exceeds
      // pos at 40 when h is 1, so row 1 is chosen.
      var pos = e.Y - AutoScrollPosition.Y;
      for (h = 0; h < rh.Length; h++)
      {
        y += rh[h];
        if (pos < y)
          break;
      }
      // The last row holds the Add link and has no delete button, and a pointer below every row
      // leaves h equal to the length; both cases map to -1.
      if (h >= rh.Length - 1)
        h = -1;
      HighlightedRow = h;
    }

    private int HighlightedRow
    {
      get
      {
        return _HighlightedRow;
      }
      set
      {
        if (_HighlightedRow != value)
        {
          // The value must be -1 or a valid index into _deleteIcons.
          if (HighlightedRow != -1)
            _deleteIcons[HighlightedRow].Visible = false;
          if (value != -1)
            _deleteIcons[value].Visible = true;
          _HighlightedRow = value;
        }
      }
    }
    
    #endregion

    #region Initialization

    public void Initialize<T>(FilterDescription<T> FilterDescription, T Prototype)
    {
      Dock = DockStyle.None;
      SuspendLayout();
      Size = Parent.ClientSize;
      // Resetting the highlight while _deleteIcons still holds the old buttons lets the setter
      // hide the old button before the list is cleared.
      HighlightedRow = -1;
      RowStyles.Clear();
      ColumnStyles.Clear();

      ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 16));
      ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, TORLAFEN.UI.Properties.Resources.DeleteHS.Width + 10));

      Controls.Clear();
      _deleteIcons.Clear();

      int nrow = 0;
      if (FilterDescription == null)
        FilterDescription = new FilterDescription<T>();

      foreach (object condition in FilterDescription.Conditions)
        AddCondition(FilterDescription, nrow++, condition as ICondition<T>, Prototype);

      // Shows the last condition's delete button, or none when there are no conditions.
      HighlightedRow = nrow - 1;
      AddLine(FilterDescription, Prototype);
      ResumeLayout();
      Dock = DockStyle.Fill;
    }

    private void AddLine<T>(FilterDescription<T> FilterDescription, T Prototype)
    {
			var llAdd = new FilterLinkLabel();
			llAdd.Text = Resources.Localize("Add...");
      RowStyles.Add(new RowStyle(SizeType.Absolute, llAdd.Height));
      Controls.Add(llAdd);
      SetCellPosition(llAdd, new TableLayoutPanelCellPosition(1, FilterDescription.Conditions.Count));
      ScrollControlIntoView(llAdd);
      llAdd.LinkClicked += (sender, e) =>
        {
          ConditionControl cc = new ConditionControl();
          TrackedProperty<ICondition<T>> Condition = new TrackedProperty<ICondition<T>>();
          cc.Initialize(FilterDescription, Condition, Prototype);
          if (FloatingForm.Show(cc, PointToScreen(llAdd.Location)))
          {
            this.Controls.Remove(llAdd);
            // The Add link and its row style are removed first, so the new condition takes that
            // row index and a fresh Add link is appended below it.
            RowStyles.RemoveAt(RowStyles.Count - 1);
            FilterDescription.Conditions.Add(Condition.Value);
            AddCondition(FilterDescription, FilterDescription.Conditions.Count - 1, Condition.Value, Prototype);
            AddLine(FilterDescription, Prototype);
          }
        };
    }

    private void AddCondition<T>(FilterDescription<T> FilterDescription, int nrow, ICondition<T> Condition, T Prototype)
    {
      var butDelete = new DeleteButton();
      var row = new ConditionRowControl();
      row.Margin = new Padding(0);
      RowStyles.Add(new RowStyle(SizeType.Absolute, butDelete.Height));
      row.Initialize(FilterDescription, Condition, Prototype);
      this.Controls.Add(row);
      SetCellPosition(row, new TableLayoutPanelCellPosition(1, nrow));
      this.Controls.Add(butDelete);
      _deleteIcons.Add(butDelete);
      SetCellPosition(butDelete, new TableLayoutPanelCellPosition(2, nrow));
      // currow fixes this row's index for the handlers below. A deletion shifts every later index,
      // which is why the click rebuilds the table through Initialize.
      int currow = nrow;
      row.MouseEnter += (sender, e) =>
      {
        HighlightedRow = currow;
      };
      
      nrow++;
      butDelete.Visible = false;
      butDelete.Click += (sender, e) =>
        {
          if (HighlightedRow == currow)
            HighlightedRow = -1;
          FilterDescription.Conditions.RemoveAt(currow);
          Initialize(FilterDescription, Prototype);
        };
    }
    #endregion

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      Select();
    }
  }
}
