/*
 * Builds a fixed per-position grid by passing column instances to the base constructor in display
 * order. The first column shows the position wrapper itself. It is left-aligned, colored by the
 * shared net colorer and sorted with DetailPositionComparer. The other columns read fields of the
 * wrapper through delegates.
 */
using System.Windows.Forms;

using TORLAFEN.UI.View;




namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// Amount shows net volume, or long volume when net is zero: net 0 with 5 bought shows 5.
    /// Realized, open and total P/L each appear twice, as a currency column and as a dollar
    /// MoneyColumn.
    /// </summary>
    public class DetailedPositionView : BasePositionView
    {
        // ============================================================================
        public DetailedPositionView()
            : base(
                new ThisColumn<IPositionWrapper>(
                    new ColumnStyle<IPositionWrapper>(new Formatter<IPositionWrapper>(),
                        HorizontalAlignment.Left, //TextAlign
                        Singleton<PositionWrapperNetColorer>.Instance,//colorer
                        new DetailPositionComparer()//comparator
                        )),
                new ContractColumn(),
                new PriceColumn("Avg. Buy Price",
                    delegate(IPositionWrapper pos) { return pos.Long.Price; }),
                new PriceColumn("Avg. Sell Price",
                    delegate(IPositionWrapper pos) { return pos.Short.Price; }),
                new Column<int>("Amount",
                    delegate(IPositionWrapper pos)
                        { return pos.Net.Volume != 0 ? pos.Net.Volume : pos.Long.Volume; }),
                new CurrencyColumn("Realized P/L",
                    delegate(IPositionWrapper pos) { return pos.CurrencyNetGain; }),
                new MoneyColumn("$ Realized P/L",
                    delegate(IPositionWrapper pos) { return pos.NetGain; }),
                new CurrencyColumn("Open P/L",
                    delegate(IPositionWrapper pos) { return pos.CurrencyOTE; }),
                new MoneyColumn("$ Open P/L",
                    delegate(IPositionWrapper pos) { return pos.OTE; }),
                new CurrencyColumn("Total P/L",
                    delegate(IPositionWrapper pos) { return pos.CurrencyGain; }),
                new MoneyColumn("$ Total P/L",
                    delegate(IPositionWrapper pos) { return pos.Gain; }),
                new Column<PositionTime>("Time",
                    Singleton<TORLAFEN.API.UI.Classes.PositionTimeFormatter>.Instance))
        {
        }
    }
}
