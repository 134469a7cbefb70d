/*
 * Describes a window of time and tests whether a moment falls inside it, in one of two modes
 * chosen by IsSingleRange. Single-range mode runs from a start weekday and time to an end weekday
 * and time and may wrap past the week's end. The other mode combines a set of weekdays with a
 * daily time window. Type initialization captures today's midnight, the day's last millisecond and
 * the culture's first and last weekdays; these serve as constructor defaults, as full-range checks
 * for IsAny and as values the ShouldSerialize methods leave out of XML.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    [XmlSerializable]
    public class TimeRange
    {
        /// <summary>
        /// Only the time of day of these two is compared: 00:00 and 23:59:59.999.
        /// </summary>
        private static readonly DateTime BeginOfDay;
        private static readonly DateTime EndOfDay;
        private static readonly DayOfWeek FirstDayOfWeek;
        private static readonly DayOfWeek LastDayOfWeek;

        private bool _isSingleRange = true;
        private BitArray _weekDays = new BitArray(7, true);

        /// <summary>
        /// These are captured once, at type initialization, so later changes to the current culture
        /// do not affect them.
        /// </summary>
        static TimeRange()
        {
            BeginOfDay = DateTime.Now.Date;
            EndOfDay = BeginOfDay.Date.AddDays(1).AddMilliseconds(-1);
            FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            LastDayOfWeek = GetPrevDayOfWeek(FirstDayOfWeek);
        }

        /// <summary>
        /// Defaults to the whole culture week in single-range mode and the whole day in the daily
        /// window.
        /// </summary>
        public TimeRange()
        {
            WeekStartDay = FirstDayOfWeek;
            WeekEndDay = LastDayOfWeek;
            WeeklyStartTime = DailyStartTime = BeginOfDay;
            WeeklyEndTime = DailyEndTime = EndOfDay;
        }

        [DefaultValue(true)]
        public bool IsSingleRange
        {
            get { return _isSingleRange; }
            set { _isSingleRange = value; }
        }

        public DateTime DailyStartTime { get; set; }

        /// <summary>
        /// XmlSerializer calls this and leaves out the value when it equals the start of day; on
        /// load the constructor default then supplies it.
        /// </summary>
        public bool ShouldSerializeDailyStartTime()
        {
            return DailyStartTime.TimeOfDay != BeginOfDay.TimeOfDay;
        }

        public DateTime DailyEndTime { get; set; }

        public bool ShouldSerializeDailyEndTime()
        {
            return DailyEndTime.TimeOfDay != EndOfDay.TimeOfDay;
        }

        public DateTime WeeklyStartTime { get; set; }

        public bool ShouldSerializeWeeklyStartTime()
        {
            return WeeklyStartTime.TimeOfDay != BeginOfDay.TimeOfDay;
        }

        public DateTime WeeklyEndTime { get; set; }

        public bool ShouldSerializeWeeklyEndTime()
        {
            return WeeklyEndTime.TimeOfDay != EndOfDay.TimeOfDay;
        }

        [DefaultValue(DayOfWeek.Sunday)]
        public DayOfWeek WeekStartDay { get; set; }

        [DefaultValue(DayOfWeek.Saturday)]
        public DayOfWeek WeekEndDay { get; set; }

        [XmlIgnore]
        public BitArray WeekDays
        {
            get { return _weekDays; }
            set { _weekDays = value; }
        }

        /// <summary>
        /// Through DefaultValue, XmlSerializer omits the value when it equals 127.
        /// </summary>
        [DefaultValue(127)]
        public int WeekDaysStore
        {
            get { return BitOperations.GetIntFromBitArray(WeekDays); }
            set { BitOperations.SetIntToBitArray(WeekDays, value); }
        }
        
        /// <summary>
        /// True when the range sets no limit: in single-range mode the full culture week, otherwise
        /// every weekday selected and a daily window covering the whole day.
        /// </summary>
        public bool IsAny
        {
            get { return IsSingleRange ? IsAnySingleRange : !IsContainAtLeastOne(WeekDays, false) && IsAnyDailyTimeOfDay; }
        }

        private bool IsAnyDailyTimeOfDay
        {
            // The one-millisecond tolerance also accepts an end of 23:59:59.998.
            get { return DailyStartTime.TimeOfDay <= BeginOfDay.TimeOfDay && DailyEndTime.TimeOfDay >= EndOfDay.TimeOfDay - TimeSpan.FromMilliseconds(1); }
        }

        private bool IsAnyWeeklyTimeOfDay
        {
            get { return WeeklyStartTime.TimeOfDay <= BeginOfDay.TimeOfDay && WeeklyEndTime.TimeOfDay >= EndOfDay.TimeOfDay - TimeSpan.FromMilliseconds(1); }
        }

        private bool IsAnySingleRange
        {
            // Requires exactly the culture's first and last weekdays; the same span with other
            // boundary days does not count as unlimited.
            get { return IsAnyWeeklyTimeOfDay && WeekStartDay == FirstDayOfWeek && WeekEndDay == LastDayOfWeek; }
        }

        public bool IsInRange(DateTime time)
        {
            return IsSingleRange ? IsInSingleRange(time) : IsInWeeklyRange(time);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            if (IsSingleRange)
            {
                // An unlimited range appends nothing, so the method returns Any.
                if (!IsAnySingleRange)
                    sb.AppendFormat(Resources.Localize("From {0} {1} to {2} {3}"), WeeklyStartTime.ToShortTimeString(),
                        CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)WeekStartDay], WeeklyEndTime.ToShortTimeString(),
                        CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)WeekEndDay]);
            }
            else
            {
                if (!IsAnyDailyTimeOfDay)
                    sb.Append(DailyStartTime.ToShortTimeString()).Append("-").Append(DailyEndTime.ToShortTimeString()).Append(" ");

                if (IsContainAtLeastOne(WeekDays, false))
                {
                    for (var i = 0; i < 7; i++)
                        if (WeekDays[i])
                        {
                            sb.Append(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[i]);
                            // A comma follows each day except index 6, Saturday; the check below
                            // trims the one left after the last listed day.
                            if (i < 6)
                                sb.Append(",");
                        }

                    if (sb.Length > 0 && sb[sb.Length - 1] == ',')
                        sb.Length--;
                }
            }

            return sb.Length == 0 ? Resources.Localize("Any") : sb.ToString();
        }
        
        private bool IsInSingleRange(DateTime time)
        {
            // The start and end days check only their own boundary time. If both are the same day,
            // a range within that day checks both times.
            if (WeekStartDay == WeekEndDay && WeeklyStartTime.TimeOfDay <= WeeklyEndTime.TimeOfDay)
                return time.DayOfWeek == WeekStartDay && time.TimeOfDay >= WeeklyStartTime.TimeOfDay && time.TimeOfDay <= WeeklyEndTime.TimeOfDay;

            // On the start day, times from the start time onward match. If start and end days are
            // equal here, the start time is after the end time, so the range wraps round the whole
            // week and times up to the end also match.
            if (time.DayOfWeek == WeekStartDay)
                return time.TimeOfDay >= WeeklyStartTime.TimeOfDay || (WeekStartDay == WeekEndDay && time.TimeOfDay <= WeeklyEndTime.TimeOfDay);

            if (time.DayOfWeek == WeekEndDay)
                return time.TimeOfDay <= WeeklyEndTime.TimeOfDay;

            // For any other day, walks forward; reaching the end day before the start day means
            // the day lies between them. For Monday 09:00 to Friday 17:00, Wednesday reaches
            // Friday first and matches, while Saturday reaches Monday first and does not.
            do
            {
                time = time.AddDays(1);
                if (time.DayOfWeek == WeekEndDay)
                    return true;
            } while (time.DayOfWeek != WeekStartDay);

            return false;
        }

        private bool IsInWeeklyRange(DateTime time)
        {
            return (WeekDays[(int)time.DayOfWeek] && IsInTimeRange(time));
        }

        private bool IsInTimeRange(DateTime time)
        {
            // Both bounds are inclusive; a window whose start is later than its end matches no
            // time.
            return time.TimeOfDay >= DailyStartTime.TimeOfDay && time.TimeOfDay <= DailyEndTime.TimeOfDay;
        }

        private static bool IsContainAtLeastOne(IEnumerable arr, bool val)
        {
            foreach (var elem in arr)
                if ((bool)elem == val)
                    return true;

            return false;
        }

        /// <summary>
        /// Finds the day before day by walking forward from today until day is reached, then
        /// stepping back one day; the walk takes at most six steps.
        /// </summary>
        private static DayOfWeek GetPrevDayOfWeek(DayOfWeek day)
        {
            var t = DateTime.Today;
            for (; t.DayOfWeek != day; t = t.AddDays(1))
            { }

            return t.AddDays(-1).DayOfWeek;
        }
    }
}
