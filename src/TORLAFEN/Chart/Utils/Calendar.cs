/*
 * Moves a range start that lands on a weekend, or after Friday's session close, back to that
 * Friday close minus the range's length.
 */
using System;

namespace TORLAFEN.Chart.Utils
{
	internal static class Calendar
	{
		public static DateTime SkippedTime(DateTime StartRange, DateTime StopRange, TimeSpan StartSession, TimeSpan StopSession)
        {
            // An end more than a year ahead or two years back becomes the current UTC time before
            // the length is taken.
            if (StopRange > DateTime.UtcNow.AddYears(1) || StopRange < DateTime.UtcNow.AddYears(-2))    // failsafe
            {
                StopRange = DateTime.UtcNow;
            }

            TimeSpan range = StopRange - StartRange;
            if (StartRange.DayOfWeek == DayOfWeek.Sunday)
            {
                StartRange = StartRange.Date.AddDays(-2) + StopSession - range;                                 // prev day close
            }
            else if (StartRange.DayOfWeek == DayOfWeek.Saturday)
            {
                // Saturday 10:00 to 12:00 with a 17:00 close gives a 2-hour range, so the start
                // becomes Friday 15:00.
                StartRange = StartRange.Date.AddDays(-1) + StopSession - range;                                 // prev day close
            }
            if (StartRange.DayOfWeek == DayOfWeek.Friday && StopSession < StartRange.TimeOfDay)
            {
                StartRange = StartRange.Date + StopSession - range;                                             // same day close
            }

            return StartRange;
        }
	}
}
