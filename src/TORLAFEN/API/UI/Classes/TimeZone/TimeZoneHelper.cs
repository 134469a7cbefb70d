/*
 * Turns registry time zone data into date arithmetic. Raw bytes are copied into a structure,
 * transition rules are resolved to concrete dates for a year, and a time on this machine's clock
 * is shifted into the zone those rules describe.
 */
using System;
using System.Runtime.InteropServices;

namespace TORLAFEN.API.UI.Classes.TimeZone
{
    public class TimeZoneHelper
    {
        public static T? ByteArrayToStructure<T>(byte[] bytes) where T : struct
        {
            // Pinning keeps the array from moving while its bytes are copied; the array must hold
            // at least the size of T.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            var o = Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof (T));
            handle.Free();
            if (o == null)
                return null;
            return (T?) o;
        }

        public static DateTime SystemTimeToDateTime(SystemTime systemTime, int year)
        {
            int day;
            // wDay 1 to 4 means the nth given weekday of the month. For a month whose 1st is a
            // Friday (5), wDay 2 and wDayOfWeek 0 give delta -5, dayCount 2 and day -5+1+14 = 10,
            // its second Sunday.
            if (systemTime.wDay <= 4)
            {
                var firstDateInMonth = new DateTime(year, systemTime.wMonth, 1);
                var deltaDayOfWeek = systemTime.wDayOfWeek - (int) firstDateInMonth.DayOfWeek;

                var dayCount = deltaDayOfWeek < 0
                               ? systemTime.wDay
                               : systemTime.wDay - 1;

                day = deltaDayOfWeek + 1 + dayCount*7;
            }
            else
            {
                // Larger wDay values mean the last given weekday: with a 31st that is a Thursday
                // (4) and wDayOfWeek 0, the delta is 4 and the day is 27.
                var maxDay = DateTime.DaysInMonth(year, systemTime.wMonth);
                var lastDateInMonth = new DateTime(year, systemTime.wMonth, maxDay);
                var deltaDayOfWeek = lastDateInMonth.DayOfWeek - systemTime.wDayOfWeek;
                // When the last day is already the target weekday, the delta is 0 and the last
                // day itself is used.
                var dayDelta = ((int) deltaDayOfWeek >= 0
                                ? (int) deltaDayOfWeek
                                : 7 + (int) deltaDayOfWeek);
                day = maxDay - dayDelta;
            }

            return new DateTime(year, systemTime.wMonth, day,
                                systemTime.wHour, systemTime.wMinute, systemTime.wSecond,
                                systemTime.wMilliseconds);
        }

        internal static DateTime ConvertFromLocalTime(DateTime dateTime, REGTZI tzi)
        {
            var bias = tzi.Bias;
            var year = dateTime.Year;
            // A zero month in either rule means no daylight saving, and only the base Bias
            // applies.
            if (tzi.DaylightDate.wMonth != 0 && tzi.StandardDate.wMonth != 0)
            {
                var daylight = SystemTimeToDateTime(tzi.DaylightDate, year);
                var standard = SystemTimeToDateTime(tzi.StandardDate, year);
                DateTime start;
                int startBias;
                DateTime finish;
                int finishBias;
                // Ordering the two transitions handles zones whose daylight period spans the new
                // year, where the daylight date comes after the standard one.
                if (daylight > standard)
                {
                    start = standard;
                    startBias = tzi.StandardBias;
                    finish = daylight;
                    finishBias = tzi.DaylightBias;
                }
                else
                {
                    start = daylight;
                    startBias = tzi.DaylightBias;
                    finish = standard;
                    finishBias = tzi.StandardBias;
                }

                // Times strictly between the transitions take the first transition's bias, and
                // times outside take the other. A time exactly on a transition gets no extra bias.
                if (dateTime > start && dateTime < finish)
                    bias += startBias;
                else if (dateTime > finish || dateTime < start)
                    bias += finishBias;
            }
            // Converts from machine local time to UTC and then applies the bias. On a UTC+2
            // machine with bias 300, 12:00 becomes 12:00 minus 420 minutes, which is 05:00.
            return dateTime.AddMinutes(-(System.TimeZone.CurrentTimeZone.GetUtcOffset(dateTime).TotalMinutes + bias));
        }
    }
}
