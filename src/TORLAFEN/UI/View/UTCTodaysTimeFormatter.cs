using System;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// Shows a UTC time in local time: only the time when it falls today, else the date too.
    /// </summary>
    public class UTCTodaysTimeFormatter : Formatter<DateTime>
    {
        public override string Format(DateTime value)
        {
            value = value.ToLocalTime();
            return value.ToString(value.Date == DateTime.Today ? Tools.TodayTimeFormat : Tools.FullTimeFormat);
        }
    }
}
