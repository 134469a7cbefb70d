/*
 * Builds the column sets for equity account summaries. The full view lays out labelled sections,
 * each an empty heading column followed by money columns read from an EquityBalance. The header
 * view reuses two of those column objects. The two shared static columns also supply the default
 * header titles in AccountSummaryViewDefaults, so their titles stay the same in every place that
 * uses them.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryEquitiesView : ExtView<EquityBalance>
    {
        /// <summary>
        /// Shared static instance, so the header view and the default header title set refer to
        /// this exact column.
        /// </summary>
        public static IColumn<EquityBalance> OpenPnLColumn = new AccountSummaryColumn<EquityBalance>("Gain/Loss (unrealized)", (EquityBalance bal) => bal.OpenPnL);
        /// <summary>
        /// Adds unrealized P/L to net liquidating value, e.g. 10000 + (-250) gives 9750.
        /// </summary>
        public static IColumn<EquityBalance> NetLiqColumn = new AccountSummaryColumn<EquityBalance>("Total Account Value", (EquityBalance bal) => bal.NetLiquidatingValue + bal.OpenPnL);

        /// <summary>
        /// Empty subclass, so Singleton can keep one instance of this closed generic type.
        /// </summary>
        private class EquityBalanceHeaderColumn : AccountSummaryHeaderColumn<EquityBalance> { }
        /// <summary>
        /// Quoting '%' makes it a literal character, so .NET does not multiply by 100: 12.5 shows
        /// as "12.5%" and 40 as "40%". Up to two decimals are kept, and the value is colored by the
        /// money colorer.
        /// </summary>
        private class PercentStyle : ColumnStyle<double>
        {
            public PercentStyle() : base("0.##'%'", DefaultAlign, Singleton<MoneyColorer<double>>.Instance, DefaultComparer) { }
        }

        /// <summary>
        /// Column order is the display order. Each EmptyColumn is a section heading with no value,
        /// and GetSummaryHeaderControls skips it because it is string-typed.
        /// </summary>
        public AccountSummaryEquitiesView()
            : base
                (
                Singleton<EquityBalanceHeaderColumn>.Instance,
                new EmptyColumn<EquityBalance>("Account Balances "),
                NetLiqColumn,
                new EmptyColumn<EquityBalance>("Profit/Loss"),
                OpenPnLColumn,
                new AccountSummaryColumn<EquityBalance>("Gain/Loss (realized)", (EquityBalance bal) => bal.RealizedPnL),
                new AccountSummaryColumn<EquityBalance>("Total Gain/Loss", (EquityBalance bal) => bal.OpenPnL + bal.RealizedPnL),
                new EmptyColumn<EquityBalance>("Securities"),
                new AccountSummaryColumn<EquityBalance>("Stocks, Bonds & Funds", (EquityBalance bal) => bal.OtherSecurityBalance),
                new AccountSummaryColumn<EquityBalance>("Options", (EquityBalance bal) => bal.OptionsBalance),
                new AccountSummaryColumn<EquityBalance>("Total Securities", (EquityBalance bal) => bal.TotalSecuritiesBalance),
                new EmptyColumn<EquityBalance>("Money Markets and Cash"),
                new AccountSummaryColumn<EquityBalance>("Money Markets Funds", (EquityBalance bal) => bal.MoneyMarketBalance),
                new AccountSummaryColumn<EquityBalance>("Cash", (EquityBalance bal) => bal.Cash),
                new AccountSummaryColumn<EquityBalance>("Total Money Markets and Cash", (EquityBalance bal) => bal.MoneyMarketBalance + bal.Cash),
                new EmptyColumn<EquityBalance>("Requirements"),
                new Column<double>("Margin Equity %", Singleton<PercentStyle>.Instance, (EquityBalance bal) => bal.MarginEquityPercentage),
                new AccountSummaryColumn<EquityBalance>("Pending Purchases", (EquityBalance bal) => bal.PendingPurchases),
                new AccountSummaryColumn<EquityBalance>("Option Requirements", (EquityBalance bal) => bal.OptionsRequirements),
                new EmptyColumn<EquityBalance>("Buying Power"),
                new AccountSummaryColumn<EquityBalance>("Cash Available to Withdraw", (EquityBalance bal) => bal.CashAvalaible),
                new AccountSummaryColumn<EquityBalance>("Stock", (EquityBalance bal) => bal.BuyingPower),
                new AccountSummaryColumn<EquityBalance>("Option", (EquityBalance bal) => bal.MarginAvailable)
                )
        { }
    }

    /// <summary>
    /// Has only unrealized P/L and total account value, which are the columns offered for the
    /// summary header strip.
    /// </summary>
    public class AccountSummaryEquitiesHeaderView : ExtView<EquityBalance>
    {
        public AccountSummaryEquitiesHeaderView()
        {
            AddColumns(new[] { AccountSummaryEquitiesView.OpenPnLColumn, AccountSummaryEquitiesView.NetLiqColumn });
        }
    }
}
