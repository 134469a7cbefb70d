/*
 * Formats a position's timing as text, with DateTime.MinValue marking an unset time. A position
 * with neither time shows nothing, an open one shows its local opening time, and a closed one
 * shows how long it stayed open.
 */
using System;
using System.Text;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Classes
{
    public class PositionTimeFormatter: Formatter<PositionTime>
    {
        public override string Format(PositionTime item)
        {
            if (item.UtcTimeClose == DateTime.MinValue && item.UtcTimeOpen == DateTime.MinValue)
                return string.Empty;
            if (item.UtcTimeClose == DateTime.MinValue)
                return GetTimeString(item.UtcTimeOpen);
            return GetTimeSpanString(item.UtcTimeClose - item.UtcTimeOpen);
        }

        private static string GetTimeString(DateTime time)
        {
            var localTime = time.ToLocalTime();
            // A time whose date equals today drops the month and day; others show both, and
            // milliseconds are always shown.
            return localTime.ToString(time.Date == DateTime.Today ? "HH:mm:ss.fff" : "MMM/dd HH:mm:ss.fff");
        }

        private static string GetTimeSpanString(TimeSpan timeSpan)
        {
            // Each nonzero part adds a leading space, the number and a localized unit, so the text
            // starts with a space. Milliseconds are dropped, and a span under one second, or a
            // negative one, gives an empty string.
            var sb = new StringBuilder();
            if (timeSpan.Days > 0)
                sb.Append(" ").Append(timeSpan.Days).Append(Resources.Localize(" Days"));
            if (timeSpan.Hours > 0)
                sb.Append(" ").Append(timeSpan.Hours).Append(Resources.Localize(" Hrs"));
            if (timeSpan.Minutes > 0)
                sb.Append(" ").Append(timeSpan.Minutes).Append(Resources.Localize(" Min"));
            if (timeSpan.Seconds > 0)
                sb.Append(" ").Append(timeSpan.Seconds).Append(Resources.Localize(" Sec"));
            return sb.ToString();
        }
    }
}
