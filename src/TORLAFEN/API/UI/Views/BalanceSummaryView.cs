/*
 * Defines the column sets for balance rows: P/L, balance and margin figures, portfolio margin and
 * option values. Each non-FX class extends its FX counterpart and adds columns after the base
 * constructor has built the shared ones, so the FX sets are the common subset. A final false
 * argument hides a column by default.
 */
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.Views
{
    public class PLViewFX : ExtView<Balance>
    {
        public PLViewFX()
            : base(ThisColumn,
                new AccountSummaryColumn("Open P/L", "OpenPnL"),
                new AccountSummaryColumn("Realized P/L", "RealizedPnL"),
                new AccountSummaryColumn("Total P/L", delegate(Balance bal) { return bal.OpenPnL + bal.RealizedPnL; }))
        { }
    }

    public class PLView : PLViewFX
    {
        public PLView() : base()
        {
            // Fut and Opt P/L are inserted at position 2 of the inherited columns rather than
            // appended after Total P/L, and both start hidden.
            this.InsertColumns(2,
                new AccountSummaryColumn("Fut P/L", "FutPnL", false),
                new AccountSummaryColumn("Opt P/L", "OptPnL", false));
        }

    }

    public class BalanceSummaryViewFX : ExtView<Balance>
    {
        public BalanceSummaryViewFX()
            : base(ThisColumn,
                new AccountSummaryColumn("Cash", delegate(Balance bal) { return bal.Cash; }, false),
                new AccountSummaryColumn("Open P/L", "OpenPnL"),
                new AccountSummaryColumn("Net Liq", delegate(Balance bal) { return bal.NetLiq; }))
        { }
    }

    public class BalanceSummaryView : BalanceSummaryViewFX
    {
        public BalanceSummaryView() : base()
        {
            // Appended after Net Liq. Buying Power subtracts the current initial risk from NetLiq,
            // e.g. 10000 - 3000 = 7000.
            this.AddColumns(
                new AccountSummaryColumn("Buying Power", delegate(Balance bal) 
                {
                    // A zero initial risk becomes null, so the subtraction also gives null. Then
                    // NetLiq minus initial margin is shown instead of NetLiq minus risk.
                    double? res = bal.NetLiq - Tools.NullifyZero(bal.PortfolioMargin.Current.InitialRisk);
                    return res == null ? bal.NetLiq - bal.InitialMargin : (double)res;
                }),
                new AccountSummaryColumn("Initial Margin", delegate(Balance bal) 
                {
                    // Uses the same fallback as Buying Power. For example, an InitialRisk of 0
                    // with an InitialMargin of 2500 gives 2500, while a nonzero InitialRisk of
                    // 3000 is used as is.
                    return (double)(Tools.NullifyZero(bal.PortfolioMargin.Current.InitialRisk) ?? bal.InitialMargin);
                }, false), 
                new Column<double>(
                    "Percentage", 
                    Singleton<PercentFormatter>.Instance, 
                    delegate(Balance bal) 
                    { 
                        double netLiq = bal.NetLiq;
                        // Divides that same margin figure by NetLiq, e.g. 2500 / 10000 = 0.25
                        // before the percent formatter. A NetLiq of exactly 0 yields 0 instead of
                        // a division by zero.
                        return netLiq == 0 ? 0 : ((double)(Tools.NullifyZero(bal.PortfolioMargin.Current.InitialRisk) ?? bal.InitialMargin) / netLiq);
                    }, false)
            );
        }
    }

    public class PortfolioMarginingView : ExtView<Balance>
    {
        /// <summary>
        /// Reads the current portfolio margin figures directly. Unlike the balance views, a zero
        /// InitialRisk is shown as zero here, not replaced by the initial margin.
        /// </summary>
        public PortfolioMarginingView()
            : base(ThisColumn,
                new AccountSummaryColumn("Initial Req.", delegate(Balance bal) { return bal.PortfolioMargin.Current.InitialReq; }),
                new AccountSummaryColumn("Maintenance Req.", delegate(Balance bal) { return bal.PortfolioMargin.Current.MaintenanceReq; }),
                new AccountSummaryColumn("Initial Risk", delegate(Balance bal) { return bal.PortfolioMargin.Current.InitialRisk; }, false),
                new AccountSummaryColumn("Maintenance Risk", delegate(Balance bal) { return bal.PortfolioMargin.Current.MaintenanceRisk; }, false),
                new AccountSummaryColumn("Risk Value", delegate(Balance bal) { return bal.PortfolioMargin.Current.RiskValue; })
            )
        { }
    }

    public class OptionsView : ExtView<Balance>
    {
        public OptionsView()
            : base(ThisColumn,
                new AccountSummaryColumn("Net Options Value", delegate(Balance bal) { return bal.LongCallOptionsValue + bal.LongPutOptionsValue + bal.ShortCallOptionsValue + bal.ShortPutOptionsValue; }),
                new AccountSummaryColumn("Long Options Value", delegate(Balance bal) { return bal.LongCallOptionsValue + bal.LongPutOptionsValue; }),
                new AccountSummaryColumn("Long Call Value", delegate(Balance bal) { return bal.LongCallOptionsValue; }, false),
                new AccountSummaryColumn("Long Put Value", delegate(Balance bal) { return bal.LongPutOptionsValue; }, false),
                new AccountSummaryColumn("Short Options Value", delegate(Balance bal) { return bal.ShortCallOptionsValue + bal.ShortPutOptionsValue; }),
                new AccountSummaryColumn("Short Call Value", delegate(Balance bal) { return bal.ShortCallOptionsValue; }, false),
                new AccountSummaryColumn("Short Put Value", delegate(Balance bal) { return bal.ShortPutOptionsValue; }, false)
            )
        { }
    }
}
