/*
 * Lays out open positions as grid rows with timestamp, trade number, market, symbol, long and
 * short quantity, description, prices, currency and open profit. The signed quantity is split by
 * sign into the Long and Short columns, and both price columns use the contract's own price
 * format.
 */
using TORLAFEN.API.UI.Classes.PerformanceAnalyze;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.Views
{
    class CurrencyNameFormatter : Formatter<string>
    {
        public override string Format(string item)
        {
            // Removes every asterisk from the base-formatted currency name, so "USD*" is shown as
            // "USD".
            return base.Format(item).Replace("*", "");
        }
    }

    class OpenPositionExtView : ExtView<OpenPosition>
    {
        class PriceColumn : Column<double>
        {
            public override string GetString(OpenPosition item)
            {
                double price = this[item];
                BaseContract bc = item.BaseContract;
                // A NaN price, or a tick size that is zero, negative or NaN, gives an empty cell.
                // The negated comparison also catches a NaN tick size, which a plain "TickSize <=
                // 0" test would let through.
                if (double.IsNaN(price) || !(item.TickSize > 0))
                    return string.Empty;
                return Strings.PriceToString(bc.PriceFormat, bc.PriceMultiplier, item.TickSize, price);
            }

            public PriceColumn(string title, Field<OpenPosition, double> field)
                : base(title, DefaultStyle, field)
            {
            }
        }

        class BlankZeroFormatter : Formatter<int>
        {
            public override string Format(int item)
            {
                // Zero is blanked so that a long position leaves its Short cell empty and a short
                // one leaves Long empty.
                if (item == 0)
                    return string.Empty;
                return base.Format(item);
            }
        }

        public OpenPositionExtView()
            : base(ThisColumn,

            new Column<System.DateTime>("Timestamp", Singleton<UTCTodaysTimeFormatter>.Instance, "Timestamp"),
            new Column<int>("Trade Number", "TransactionID"),
            new Column<string>("Market", x => x.BaseContract.Exchange.Name),
            new Column<string>("Symbol", "Symbol"),
            new Column<int>("Long", Singleton<BlankZeroFormatter>.Instance, x => x.Quantity > 0 ? x.Quantity : 0),
            new Column<int>("Short", Singleton<BlankZeroFormatter>.Instance, x => x.Quantity < 0 ? -x.Quantity : 0),
            new Column<string>("Contract Description", x => x.BaseContract.Name),
            new PriceColumn("Price", "Price"),
            new Column<string>("CCY", Singleton<CurrencyNameFormatter>.Instance, x => x.BaseContract.Currency.Name),
            new PriceColumn("Current Price", "CurrentPrice"),
            new DollarColumn<OpenPosition>("Open P/L", "PurchaseAndSale"))
        {
        }
    }
}
