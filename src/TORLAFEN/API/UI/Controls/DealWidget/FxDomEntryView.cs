/*
 * Defines the ladder's five columns: bid size, bid price, a blank middle column, offer size and
 * offer price. Size and price columns paint their cell wheat when the row's matching highlight
 * flag is set, and show NaN prices and zero sizes as empty text.
 */
using System.Drawing;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls.DealWidget
{
  internal class FxDomEntryView : ExtView<FxDomEntry>
  {
    public FxDomEntryView()
    {
      // The order matters: the hover and click code treats column index 2, the middle column, as
      // the divider between the bid and offer sides.
      this.AddColumns(
          new SizeColumn(
            "Bid Size", x => x.BidHighlighted,
            fxDom => fxDom.BidSize
          ),
          new PriceColumn(
            "Bid Price",
            x => x.BidHighlighted,
            fxDom => fxDom.BidPrice
          ),
          new MidColumn(),
          new SizeColumn(
            "Offer Size",
            x => x.AskHighlighted,
            fxDom => fxDom.AskSize
          ),
          new PriceColumn(
            "Offer Price", x => x.AskHighlighted,
            fxDom => fxDom.AskPrice
          )
      );
    }

    private class BackgroundColorer : Colorer<string>
    {
      public override Color GetBackColor(string item)
      {
        return SystemColors.Window;
      }
    }

    private class MidColumn : ExtView<FxDomEntry>.Column<string>
    {
      /// <summary>
      /// Empty header and empty cells; it only separates the two sides.
      /// </summary>
      public MidColumn()
        : base(string.Empty, x => string.Empty, 100)
      {
      }
    }

    private class PriceColumn : ExtView<FxDomEntry>.Column<float>
    {
      private readonly Func<FxDomEntry, bool> IsHighlighted;

      public PriceColumn(string title, Func<FxDomEntry, bool> isHighlighted, ReadCallback field)
        : base(title, field)
      {
        this.IsHighlighted = isHighlighted;
      }

      public override Color GetColor(FxDomEntry item)
      {
        if (this.IsHighlighted(item))
          return Color.Wheat;

        return Color.Empty;
      }

      public override string GetString(FxDomEntry item)
      {
        float px = Get(item);

        if (float.IsNaN(px))
          return string.Empty;

        string cpx = item.Contract.PriceToString(px);

        // Sets the final digit apart with a space, e.g. 1.23456 becomes 1.2345 6.
        cpx = cpx.Substring(0, cpx.Length - 1) + " " + cpx.Substring(cpx.Length - 1);

        return cpx;
      }
    }

    private class SizeColumn : ExtView<FxDomEntry>.Column<uint>
    {
      private readonly Func<FxDomEntry, bool> IsHighlighted;

      public SizeColumn(string title, Func<FxDomEntry, bool> isHighlighted, ReadCallback field)
        : base(title, field)
      {
        this.IsHighlighted = isHighlighted;
      }

      public override Color GetColor(FxDomEntry item)
      {
        if (this.IsHighlighted(item))
          return Color.Wheat;

        return Color.Empty;
      }

      public override string GetString(FxDomEntry item)
      {
        uint size = this.Get(item);

        // Zero marks an absent level or a filler row, so it is left blank.
        if (size == 0)
          return string.Empty;

        // Metal sizes are scaled: with the contract's Metal property "1", 2,500 shows as 2.5k;
        // other metals show millions with one decimal, so 5,000,000 shows as 5.0. Other contract
        // kinds show the plain integer.
        if (item.Contract.BaseContract.ContractKind == TORLAFEN.Data.ContractKind.Metal)
        {
          if (item.Contract.BaseContract.Properties["Metal"] == "1")
          {
            double amt = (double)size / 1000.0;

            return amt.ToString("f1") + "k";
          }
          else
          {
            return (size / 1000.0 / 1000.0).ToString("f1");
          }
        }
        else
        {
          return size.ToString();
        }
      }
    }
  }
}
