/*
 * Shows the ladder in a list view, highlights on hover the rows from the top of book down to the
 * pointer on the side under it, and on click raises SendOrder with that row's price and size. Row
 * selection is suppressed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls.DealWidget
{
  internal class FxDomExtListView : BaseExtListView<FxDomEntry, FxDomEntryExtList>
  {
    public FxDomExtListView()
      : base(new FxDomEntryView())
    {
      MultiSelect = false;
    }

    private KeyValuePair<int, int> GetItem(int x, int y)
    {
      // Defaults to the middle column and row -1 when the pointer is off a cell, which clears all
      // highlighting.
      int columnIndex = 2;
      int rowIndex = -1;

      var lvi = GetItemAt(x, y);
      if (lvi != null)
      {
        var lvsi = lvi.GetSubItemAt(x, y);
        if (lvsi != null)
        {
          columnIndex = lvi.SubItems.IndexOf(lvsi);
          rowIndex = lvi.Index;
        }
      }

      return new KeyValuePair<int, int>(rowIndex, columnIndex);
    }

    protected override void OnMouseLeave(System.EventArgs e)
    {
      base.OnMouseLeave(e);

      this.SetHighlighting(2, -1);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      var pair = this.GetItem(e.X, e.Y);
      int colIdx = pair.Value;
      int rowIdx = pair.Key;

      this.SetHighlighting(colIdx, rowIdx);
    }

    private void SetHighlighting(int column, int row)
    {
      for (int i = 0; i < this.List.Count; i++)
      {
        // Rows 0 through row on the hovered side are lit, skipping rows without a price; the
        // middle column or row -1 lights nothing.
        bool bidHl = column < 2 && i <= row && !float.IsNaN(this.List[i].BidPrice);
        bool askHl = column > 2 && i <= row && !float.IsNaN(this.List[i].AskPrice);

        var entry = this.List[i];
        bool changed = false;

        if (entry.BidHighlighted != bidHl)
        {
          entry.BidHighlighted = bidHl;
          changed = true;
        }

        if (entry.AskHighlighted != askHl)
        {
          entry.AskHighlighted = askHl;
          changed = true;
        }

        // Only rows whose flags changed are reported to the list.
        if (changed)
          this.List.ChangedAt(i);
      }
    }

    public delegate void SendOrderDelegate(bool isBid, float price, uint size);
    public event SendOrderDelegate SendOrder;

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      var pair = this.GetItem(e.X, e.Y);
      int colIdx = pair.Value;
      int rowIdx = pair.Key;

      // Clicks on the middle column or off the rows do nothing; in VWAP mode the size sent is the
      // row's cumulative size.
      if (colIdx != 2 && rowIdx >= 0)
      {
        var entry = this.List[rowIdx];

        if (colIdx < 2)
        {
          // Bid selected: the order sells at it
          if (float.IsNaN(entry.BidPrice))
            return;

          this.RaiseSendOrder(false, entry.BidPrice, entry.BidSize);
        }
        else
        {
          // Ask selected
          if (float.IsNaN(entry.AskPrice))
            return;

          // An offer click raises isBid true, the reverse of the bid side.
          this.RaiseSendOrder(true, entry.AskPrice, entry.AskSize);
        }
      }
    }

    private void RaiseSendOrder(bool isBid, float price, uint size)
    {
      if (this.SendOrder != null)
        this.SendOrder(isBid, price, size);
    }

    protected override void OnSelectedIndexChanged(System.EventArgs e)
    {
      // Clears any selection at once and skips the base call, so SelectedIndexChanged is not
      // raised from here.
      this.SelectedIndices.Clear();
    }
  }
}
