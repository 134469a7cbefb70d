/*
 * Represents one choice of reporting period. The constructor stores its PeriodItemType and a
 * localized display name, and GetPeriod turns the type into a start and end date relative to
 * DateTime.Today. Both dates are passed by ref so that a type with no rule, such as Custom, leaves
 * the caller's own dates in place.
 */
using System;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Classes.Report
{
    public class PeriodItem
    {
        public PeriodItemType ID { get; set; }

        public string Name { get; private set; }

        public PeriodItem(PeriodItemType id)
        {
            ID = id;
            // A type not listed here leaves Name null.
            switch (ID)
            {
                case PeriodItemType.LastTradeDate:
                    Name = Resources.Localize("Last Trade Date");
                    break;
                case PeriodItemType.Thisweek:
                    Name = Resources.Localize("This week");
                    break;
                case PeriodItemType.Lastweek:
                    Name = Resources.Localize("Last week");
                    break;
                case PeriodItemType.Thismonth:
                    Name = Resources.Localize("This month");
                    break;
                case PeriodItemType.Lastmonth:
                    Name = Resources.Localize("Last month");
                    break;
                case PeriodItemType.Last3months:
                    Name = Resources.Localize("Last 3 months");
                    break;
                case PeriodItemType.Thisyear:
                    Name = Resources.Localize("This year");
                    break;
                case PeriodItemType.Lastyear:
                    Name = Resources.Localize("Last year");
                    break;
                case PeriodItemType.Custom:
                    Name = Resources.Localize("Custom");
                    break;
            }
        }

        /// <summary>
        /// Computed dates fall at midnight, since they come from DateTime.Today or are built from
        /// year, month and day only.
        /// </summary>
        public void GetPeriod(ref DateTime dateStart, ref DateTime dateEnd)
        {
            var today = DateTime.Today;
            var year = today.Year;
            var month = today.Month;

            switch (ID)
            {
                case PeriodItemType.LastTradeDate:
                    // Both ends are set to the same fixed constant date rather than to a range.
                    var time = new DateTime(2100, 1, 1);
                    dateStart = time;
                    dateEnd = time;
                    break;
                case PeriodItemType.Thisweek:
                    dateEnd = today;
                    // Weeks start on Sunday, so this walks back from today until a Sunday is
                    // reached. On a Wednesday the start is three days earlier, and on a Sunday it
                    // is today.
                    var d = today;
                    while (d.DayOfWeek != DayOfWeek.Sunday) d = d.AddDays(-1);
                    dateStart = d;
                    break;
                case PeriodItemType.Lastweek:
                    // Steps back seven days into the previous week, then walks back to its Sunday
                    // and, from the same point, forward to its Saturday. From a Wednesday this
                    // gives the Sunday ten days back through the Saturday four days back.
                    d = today.AddDays(-7);
                    while (d.DayOfWeek != DayOfWeek.Sunday) d = d.AddDays(-1);
                    dateStart = d;
                    d = today.AddDays(-7);
                    while (d.DayOfWeek != DayOfWeek.Saturday) d = d.AddDays(1);
                    dateEnd = d;
                    break;
                case PeriodItemType.Thismonth:
                    dateStart = new DateTime(year, month, 1);
                    dateEnd = today;
                    break;
                case PeriodItemType.Lastmonth:
                    // AddMonths clamps the day when the target month is shorter; this does not
                    // matter because only its year and month are used.
                    d = today.AddMonths(-1);
                    dateStart = new DateTime(d.Year, d.Month, 1);
                    dateEnd = new DateTime(d.Year, d.Month, DateTime.DaysInMonth(d.Year, d.Month));
                    break;
                case PeriodItemType.Last3months:
                    // Covers the three whole months before the current one: in month 5 it runs
                    // from the 1st of month 2 to the last day of month 4.
                    d = today.AddMonths(-3);
                    dateStart = new DateTime(d.Year, d.Month, 1);

                    d = today.AddMonths(-1);
                    dateEnd = new DateTime(d.Year, d.Month, DateTime.DaysInMonth(d.Year, d.Month));
                    break;
                case PeriodItemType.Thisyear:
                    dateStart = new DateTime(year, 1, 1);
                    dateEnd = today;
                    break;
                case PeriodItemType.Lastyear:
                    d = today.AddYears(-1);
                    dateStart = new DateTime(year - 1, 1, 1);
                    dateEnd = new DateTime(year - 1, 12, 31);
                    break;
            }
        }
    }
}
