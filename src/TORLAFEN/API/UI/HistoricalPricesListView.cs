/*
 * Builds the list view for daily bars. The list starts empty, and the view has date, open, high,
 * low, close and volume columns. Rows are ordered by a timestamp comparer. Prices go through a
 * formatter that asks for the contract each time it formats a value.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Views;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI
{
  public class HistoricalPricesListView : ExtListView<Bar, BarsList, BarsView>
  {
    public HistoricalPricesListView()
    {
    }
  }

  public sealed class BarsList : BaseExtList<Bar>
  {
    public BarsList()
    {
        Load(new List<Bar>());
    }
  }

  public class PriceFormatter : Formatter<double>
  {
    public delegate Contract GetContract();
    protected readonly GetContract _getcontract;
    public PriceFormatter(GetContract getcontract)
    {
        _getcontract = getcontract;
    }

    public override string Format(double price)
    {
      // The delegate is invoked for every value, so the contract in effect at display time
      // controls the formatting, and it must be non-null by then.
      return _getcontract().PriceToString(price);
    }
  }

  public class BarComparer : System.Collections.Generic.IComparer<Bar>
  {
    #region IComparer Members

    public int Compare(Bar x, Bar y)
    {
      // Rows are ordered by Timestamp, while the Date column shows CloseTimestamp.
      return x.Timestamp.CompareTo(y.Timestamp);
    }

    #endregion
  }

  public class BarsView : ExtView<Bar>
  {
    public Contract Contract;

    public BarsView()
        : base(new ColumnStyle<Bar>(new BarComparer()))
    {
        // The anonymous delegate reads the Contract field when called, not when created, so the
        // dialog can assign Contract after the view is constructed.
        PriceFormatter fpp = new PriceFormatter(delegate { return Contract; });
        AddColumns(
            new Column<DateTime>("Date", Singleton<ShortDateFormatter>.Instance,
                            delegate(Bar b) { return b.CloseTimestamp; }),

            new Column<double>("Open", fpp, delegate(Bar b) { return b.Open; }),
            new Column<double>("High", fpp, delegate(Bar b) { return b.High; }),
            new Column<double>("Low", fpp, delegate(Bar b) { return b.Low; }),
            new Column<double>("Close", fpp, delegate(Bar b) { return b.Close; }),
                new Column<int>("Volume", Singleton<UI.Views.PriceView.VolumeFormatter>.Instance,
                                "Volume")
        );
    }
  }
}
