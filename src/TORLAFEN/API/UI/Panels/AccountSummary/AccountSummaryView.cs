/*
 * Defines the column types shared by summary views and the default visible-title sets. Columns are
 * matched to saved states by title, so these titles must equal the column titles exactly.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    /// <summary>Universal empty column for views.</summary>
    public class EmptyColumn<T> : Column<T, string>
    {
        /// <summary>
        /// Every row shows an empty string. Because its type is string, the header strip skips it.
        /// </summary>
        public EmptyColumn(string title) : base(title, DefaultStyle, new ConstantField<T, string>("")) { }
    }

    /// <summary>Universal standart column for views.</summary>
    public class AccountSummaryColumn<T> : Column<T, double> where T : Balance
    {
        /// <summary>
        /// One style instance is shared by every money column.
        /// </summary>
        static readonly MoneyStyle MoneyStyle = Singleton<MoneyStyle>.Instance;
        public AccountSummaryColumn(string title, Field<T, double> field) : base(title, MoneyStyle, field) { }
        public AccountSummaryColumn(string title, Field<T, double>.ReadCallback field) : base(title, MoneyStyle, field) { }
        public AccountSummaryColumn(string title, ColumnStyle<double> style, Field<T, double> field) : base(title, style, field) { }

        /// <summary>
        /// A balance without a currency is formatted by the balance's own MoneyToString. Otherwise
        /// the money style formats it.
        /// </summary>
        public override string GetString(T item)
        {
            if (item.Currency == null) return item.MoneyToString(this[item]);
            return base.GetString(item);
        }
    }

    internal static class AccountSummaryViewDefaults
    {
        /// <summary>
        /// Literal titles. The equities set below is taken from the static columns' titles instead.
        /// </summary>
        public static readonly Set<string> FuturesHeaders = new Set<string>(new[] { "Open P/L", "Net Liq" });
        public static readonly Set<string> EquitiesHeaders = new Set<string>(new[] { AccountSummaryEquitiesView.OpenPnLColumn.Title, AccountSummaryEquitiesView.NetLiqColumn.Title });

        /// <summary>
        /// The futures list columns that are visible by default. Any column whose title is missing
        /// here starts hidden.
        /// </summary>
        public static readonly Set<string> Futures = new Set<string>
            (new[]
            {
                "Profit/Loss",
                "Open P/L",
                "Realized P/L",
                "Total P/L",
                "Balance",
                "Net Liq",
                "Options Values",
                "Net Options Value",
                "Long Options Value",
                "Short Options Value",
                "Portfolio Margining",
                "Initial Req.",
                "Maintenance Req.",
                "Risk Value"
            });
    }
}
