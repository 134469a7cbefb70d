/*
 * Defines the balance columns that DailyLossManager registers for the filter view, several of them
 * derived from Balance fields. Net liq is computed as NetLiquidatingValue − SettlePnL + OpenPnL.
 * Daily losses are the begin-day net liq minus the current net liq, floored at zero, and the
 * percent column divides that by the begin-day value, showing 0 when that base is 0. For example,
 * a begin value of 10000 and a current value of 9200 give 800 and 8.00%, while a current value of
 * 10500 gives 0. The begin-day value is one static number shared by every balance row.
 */
using System;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI
{
    public class TotalBalanceView : ExtView<Balance>
    {
        /// <summary>
        /// Static, so every view and every account row reads the same begin-day value.
        /// </summary>
        private static double _beginDayNetLiq;

        public static double BeginDayNetLiq
        {
            get { return TotalBalanceView._beginDayNetLiq; }
            set { TotalBalanceView._beginDayNetLiq = value; }
        }

        public TotalBalanceView() : base(ThisColumn,
            new Column<double>("Daily Losses", 
                new Field<Balance, double>.ReadCallback(delegate(Balance bal) { return Math.Max(0, BeginDayNetLiq - GetNetLiq(bal)); })),
            new Column<double>("Daily Losses, %", 
                new StringFormatter<double>("#0.00'%'"),
                new Field<Balance, double>.ReadCallback(delegate(Balance bal) { return BeginDayNetLiq != 0 ? Math.Max(0, BeginDayNetLiq - GetNetLiq(bal))/BeginDayNetLiq*100 : 0; })),
            new AccountSummaryColumn("Realized P/L", "RealizedPnL"),
            new AccountSummaryColumn("Open P/L", "OpenPnL"),
            new AccountSummaryColumn("Fut P/L", "FutPnL"),
            new AccountSummaryColumn("Opt P/L", "OptPnL"),
            new AccountSummaryColumn("Settle P/L", "SettlePnL"),
            new AccountSummaryColumn("OTE", "NetLiquidatingValue"),
            new AccountSummaryColumn("Cash", 
                new Field<Balance, double>.ReadCallback(delegate(Balance bal) { return bal.NetLiquidatingValue - bal.SettlePnL; })),
            new AccountSummaryColumn("Net Liq", 
                new Field<Balance, double>.ReadCallback(delegate(Balance bal) { return bal.NetLiquidatingValue - bal.SettlePnL + bal.OpenPnL; })),
            new AccountSummaryColumn("Begin Day Net Liq", 
                new Field<Balance, double>.ReadCallback(delegate(Balance bal) { return BeginDayNetLiq; })),
            new AccountSummaryColumn("Maintenance Margin", "MaintenanceMargin"),
            new AccountSummaryColumn("Initial Margin", "InitialMargin"),
            new AccountSummaryColumn("Total P/L",
                new Field<Balance, double>.ReadCallback(delegate(Balance bal) { return bal.OpenPnL + bal.RealizedPnL; })),
            new Column<double>("Total Overnight Margin, %",
                new StringFormatter<double>("#0.00'%'"),
                new Field<Balance, double>.ReadCallback(delegate(Balance bal)
                {
                    // With an initial margin of 2000 and a net liq of 8000, the result is 25.00%.
                    // A zero net liq yields 0 instead of a division by zero.
                    double netLiq = bal.NetLiquidatingValue - bal.SettlePnL + bal.OpenPnL;
                    return netLiq != 0 ? 100 * bal.InitialMargin / netLiq : 0;
                }))
        ){ }

        /// <summary>
        /// Same formula as the Net Liq column, reused by both daily loss columns.
        /// </summary>
        private static double GetNetLiq(Balance bal)
        {
            return bal.NetLiquidatingValue - bal.SettlePnL + bal.OpenPnL;
        }
    }
}
