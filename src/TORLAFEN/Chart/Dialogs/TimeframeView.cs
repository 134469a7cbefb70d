/*
 * Defines the columns of the timeframe table: the item itself, a Time column, and price and
 * indicator columns added later. DateTimeColumn leaves out zero time parts. PriceColumn formats
 * through the item list's contract. IndicatorColumn reads Indicators[Index] and formats it with
 * the Formats entry at the same index. Transform keeps indicator titles unique.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI.View;

namespace TORLAFEN.Chart.Dialogs
{
    internal partial class TimeframeView : ExtView<TimeframeItem>
    {
        public TimeframeView()
            : base(ThisColumn, new DateTimeColumn("Time"))
        {
        }

        #region added columns

        public class DateTimeColumn : Column<DateTime>
        {
            public DateTimeColumn(string Title)
                : base(Title, DefaultStyle, Title)
            {
            }

            /// <summary>
            /// Midnight gives date only, 09:30 adds HH:mm, and 09:30:15 adds :ss as well.
            /// </summary>
            public override string GetString(TimeframeItem item)
            {
                DateTime value = this[item];
                string format = "yyyy/MM/dd";
                if (value.TimeOfDay.TotalMinutes > 0)
                {
                    format += " HH:mm";
                }
                if (value.TimeOfDay.Seconds > 0)
                {
                    format += ":ss";
                }
                return value.ToString(format);
            }
        }

        public class PriceColumn : Column<double>
        {
            public PriceColumn(string Title)
                : base(Title, DefaultStyle, Title)
            {
            }

            public override string GetString(TimeframeItem item)
            {
                double value = this[item];
                if (double.IsNaN(value))
                {
                    return string.Empty;
                }
                // Relies on item.List, which Load sets for every item.
                return item.List.Contract.Format(value);
            }
        }

        public partial class IndicatorColumn : Column<double>
        {
            public readonly int Index;
            public readonly TimeframeItems _TimeframeItems;

            /// <summary>
            /// Index must be less than the length of each item's Indicators array, which is
            /// Names.Count at the time of Load.
            /// </summary>
            public IndicatorColumn(string Title, TimeframeItems TimeframeItems, int Index)
                : base(Title, DefaultStyle, item => item.Indicators[Index])
            {
                this._TimeframeItems = TimeframeItems;
                this.Index = Index;
            }

            /// <summary>
            /// Looked up on each call, so the columns use the formatters that the latest Load
            /// built.
            /// </summary>
            public FormatDelegate Formatter
            {
                get
                {
                    return _TimeframeItems.Formats[Index];
                }
            }

            public override string GetString(TimeframeItem item)
            {
                double value = this[item];
                if (double.IsNaN(value))
                {
                    return string.Empty;
                }
                return Formatter(value);
            }
        }

        #endregion

        /// <summary>
        /// Appends spaces until no existing column has the title, so two "Close" indicators become
        /// "Close" and "Close ". The new column keeps the same list and index.
        /// </summary>
        protected override IColumn<TimeframeItem> Transform(IColumn<TimeframeItem> col)
        {
            if (col is IndicatorColumn)
            {
                IndicatorColumn subCol = col as IndicatorColumn;
                while (base[col.Title] != null)
                {
                    col = new IndicatorColumn(col.Title + " ", subCol._TimeframeItems, subCol.Index);
                }
            }
            return col;
        }
    }
}
