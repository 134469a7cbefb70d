/*
 * Formats account statistics as a vertical report. The column classes render doubles as money,
 * dollar or percent text. StatisticsExtView lists the report lines in order, with blank spacer
 * columns between groups. The inverse list view turns each column state into one list item. Items
 * for columns of a non-string type become indented labels, the remaining columns get a bold font
 * so they read as headings, and a null state gives an empty item.
 */
using System;
using TORLAFEN.API.UI.Classes.PerformanceAnalyze;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI;
using System.Windows.Forms;
using System.Drawing;
using TORLAFEN.API.UI.Panels.AccountSummary;

namespace TORLAFEN.API.UI.Views
{
    class MoneyColumn<T> : Column<T, double>
    {
        /// <summary>
        /// Static in a generic class, so the field is initialised once for each T. It is passed to
        /// every constructor as the column style.
        /// </summary>
        static MoneyStyle MoneyStyle = Singleton<MoneyStyle>.Instance;

        public MoneyColumn(string Title, Field<T, double> field)
            : base(Title, MoneyStyle, field)
        {
        }

        public MoneyColumn(string Title, Field<T, double>.ReadCallback field)
            : base(Title, MoneyStyle, field)
        {
        }

        public override string GetString(T item)
        {
            // "#,0.00" groups thousands and keeps two decimals, so 1234.5 shows as "1,234.50".
            return this[item].ToString("#,0.00");
        }
    }

    class DollarColumn<T> : MoneyColumn<T>
    {
        public DollarColumn(string Title, Field<T, double> field)
            : base(Title, field)
        {
        }

        public DollarColumn(string Title, Field<T, double>.ReadCallback field)
            : base(Title, field)
        {
        }

        public override string GetString(T item)
        {
            // 1234.5 shows as "$ 1,234.50", and -1234.5 as "-$ 1,234.50", because the minus sign
            // goes in front of the whole pattern.
            return this[item].ToString("$ #,0.00");
        }
    }

    class PercentColumn<T> : Column<T, double>
    {
        public PercentColumn(string Title, Field<T, double> field)
            : base(Title, DefaultStyle, field)
        {
        }

        public PercentColumn(string Title, Field<T, double>.ReadCallback field)
            : base(Title, DefaultStyle, field)
        {
        }

        public override string GetString(T item)
        {
            // The percent sign is appended as text, so the value is not multiplied by 100:
            // 12.34567 shows as "12.346%".
            return this[item].ToString("#,0.000") + "%";
        }
    }

    class StatisticsExtListViewT<T, ExtListT, ExtViewT> : InverseListView<T, ExtListT, ExtViewT>
        where T : class
        where ExtListT : BaseExtList<T>, new()
        where ExtViewT : ExtView<T>, new()
    {
        protected override ListViewItem GetListViewItem(InverseColumnState state)
        {
            ListViewItem result;
            // A null state yields a blank item with no text.
            if (state == null)
                result = new ListViewItem();
            else if (m_ColumnView[state.Title] is IColumn<T> column && column.Type != typeof(string))
            {
                result = base.GetListViewItem(state);
                result.Text = "   " + column.LocalizedTitle;
            }
            else
            {
                result = base.GetListViewItem(state);
                // Other states, such as string-typed columns, get a bold copy of the view's
                // current font and act as section headings.
                result.Font = TORLAFEN.UI.Tools.CreateNewFont(Font, System.Drawing.FontStyle.Bold);
            }
            return result;
        }
    }

    class StatisticsExtList : ExtList<Statistics>
    {
    }

    class StatisticsExtView : ExtView<Statistics>
    {

        class ClearHeaderColumn : ThisColumn<Statistics>
        {
            public override string GetString(Statistics item)
            {
                // The default column shows the statistics' currency as its header text.
                return item.Currency;
            }
        }
        public StatisticsExtView()
        {
            // This formatter is used only by Profit Factor, so 1.5 shows as "1.5000".
            StringFormatter<double> formatter = new StringFormatter<double>("#0.0000");
            DefaultColumn = new ClearHeaderColumn();
            // The argument order sets the order of the report lines, and each EmptyColumn is a
            // blank spacer between groups. Trading Period is rebuilt from a tick count, where one
            // tick is 100 nanoseconds, and the result is shown in days.
            AddColumns(
                new MoneyColumn<Statistics>("Initial Net Liq", "InitialNetLiq"),
                new MoneyColumn<Statistics>("Net Liq", "NetLiq"),
                new MoneyColumn<Statistics>("Total Net Profit", "TotalNetProfit"),
                new MoneyColumn<Statistics>("Gross Profit", "GrossProfit"),
                new MoneyColumn<Statistics>("Gross Loss", "GrossLoss"),
                new MoneyColumn<Statistics>("Total Commission", "TotalCommission"),
                new MoneyColumn<Statistics>("Adjusted Net Profit", "AdjustedNetProfit"),
                new MoneyColumn<Statistics>("Adjusted Gross Profit", "AdjustedGrossProfit"),
                new MoneyColumn<Statistics>("Adjusted Gross Loss", "AdjustedGrossLoss"),
                new ExtView<Statistics>.Column<double>("Profit Factor", formatter, "ProfitFactor"),
                new MoneyColumn<Statistics>("Max Equity", "MaxNetLiq"),
                new ExtView<Statistics>.Column<int>("Max. Contracts Held", "MaxContractsHeld"),
                new EmptyColumn<Statistics>(""),
                new ExtView<Statistics>.Column<int>("Total Number of Trades", "TradesCount"),
                new ExtView<Statistics>.Column<int>("Winning Trades", "WinningTrades"),
                new ExtView<Statistics>.Column<int>("Losing Trades", "LosingTrades"),
                new EmptyColumn<Statistics>(""),
                new MoneyColumn<Statistics>("Avg. Trade Net Profit", "AvgTradeNetProfit"),
                new MoneyColumn<Statistics>("Avg. Winning Trade", "AvgWinningTrade"),
                new MoneyColumn<Statistics>("Avg. Losing Trade", "AvgLosingTrade"),
                new MoneyColumn<Statistics>("Largest Winning Trade", "LargestWinningTrade"),
                new MoneyColumn<Statistics>("Largest Losing Trade", "LargestLosingTrade"),
                new MoneyColumn<Statistics>("Max. Winning Sequence", "LargestWinningSequence"),
                new MoneyColumn<Statistics>("Max. Losing Sequence", "LargestLosingSequence"),
                new ExtView<Statistics>.Column<int>("Max. Consecutive Winning Trades", "MaxConsecutiveWinningTrade"),
                new ExtView<Statistics>.Column<int>("Max. Consecutive Losing Trades", "MaxConsecutiveLosingTrade"),
                new EmptyColumn<Statistics>(""),
                new PercentColumn<Statistics>("Return On Initial Capital", "ReturnOnInitialCapital"),
                new PercentColumn<Statistics>("Annual Rate of Return", "AnnualReturnRate"),
                new PercentColumn<Statistics>(" with Capitalization", "AnnualReturnRateCapitalization"),
                new EmptyColumn<Statistics>(""),
                new ExtView<Statistics>.Column<DateTime>("From Date", Singleton<ShortDateFormatter>.Instance, "FromDate"),
                new ExtView<Statistics>.Column<TimeSpan>(
                        "Trading Period",
                        Singleton<DaysTimespanFormatter>.Instance,
                        stats => new TimeSpan(stats.TradingPeriodTicks)
                    ),
                new EmptyColumn<Statistics>(""),
                new MoneyColumn<Statistics>("Max. Drawdown", "MaxDrawdownValue"), 
                new ExtView<Statistics>.Column<DateTime>("Date", "MaxDrawdownDate"),
                new PercentColumn<Statistics>("% of Capital", "MaxDrawdownPercent")
            );

        }
    }

    class StatisticsExtListView : StatisticsExtListViewT<Statistics, StatisticsExtList, StatisticsExtView>
    {
        public StatisticsExtListView()
            : base()
        {
            // Only one report line can be selected at a time.
            MultiSelect = false;
        }
    }
}
