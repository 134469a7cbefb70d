/*
 * Describes a one-time or recurring trigger and works out when it next fires. The settings live in
 * plain fields and two bit masks, and the masks also have int forms for XML storage.
 * GetInvalidPart gates GetNextFireTime, which picks period, daily, weekly or monthly arithmetic by
 * ScheduleKind; the weekly and monthly searches use the private date helpers further down. In that
 * calculation only StartTime's time of day and the date of StartDate or OnceDate matter. CompareTo
 * orders schedules by next fire time, ToString renders a localized summary, and Clone copies the
 * masks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    [XmlSerializable]
    public class Schedule : ICloneable, IComparable<Schedule>
    {
        /// <summary>
        /// Index 0 is January and index 11 is December, since GetMonthNames and
        /// GetNextActiveMonthday map index i to month i+1; all months start active.
        /// </summary>
        private BitArray _activeMonths = new BitArray(12, true);
        /// <summary>
        /// Indexed by (int)DayOfWeek, so 0 is Sunday; all seven days start active.
        /// </summary>
        private BitArray _activeWeekDays = new BitArray(7, true);
        /// <summary>
        /// Which occurrence of MonthConcreteWeekDay a monthly schedule targets; 0 means the last
        /// one in the month.
        /// </summary>
        private int _monthConcreteWeekNumber;
        private bool _isConcreteMonthDaySchedule = true;
        private bool _isOnceRunSchedule = true;
        private DayOfWeek _monthConcreteWeekDay = DayOfWeek.Friday;
        private int _monthDay = 1;
        /// <summary>
        /// Like the start and stop times below, this defaults to a moment relative to construction;
        /// only its date is used, combined with StartTime's time of day.
        /// </summary>
        private DateTime _onceDate = DateTime.Now + TimeSpan.FromHours(1);
        /// <summary>
        /// The unit depends on ScheduleKind: hours for Period, days for Daily and weeks for Weekly;
        /// Monthly ignores it.
        /// </summary>
        private int _periodItems = 1;
        private ScheduleKind _scheduleKind = ScheduleKind.Daily;
        /// <summary>
        /// Only the date part is used; StartTime supplies the time of day.
        /// </summary>
        private DateTime _startDate = DateTime.Now;
        private DateTime _startTime = DateTime.Now + TimeSpan.FromHours(1);
        private DateTime _stopTime = DateTime.Now + TimeSpan.FromHours(2);

        public Schedule()
        {
            PeriodMinutes = 0;
            UseStopTime = false;
        }

        public bool IsOnceRunSchedule
        {
            get { return _isOnceRunSchedule; }
            set { _isOnceRunSchedule = value; }
        }

        public DateTime OnceDate
        {
            get { return _onceDate; }
            set { _onceDate = value; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public bool UseStopTime { get; set; }

        /// <summary>
        /// GetNextFireTime ignores it; ToString appends it when UseStopTime is set.
        /// </summary>
        public DateTime StopTime
        {
            get { return _stopTime; }
            set { _stopTime = value; }
        }

        public ScheduleKind ScheduleKind
        {
            get { return _scheduleKind; }
            set { _scheduleKind = value; }
        }

        public int PeriodItems
        {
            get { return _periodItems; }
            set { _periodItems = value; }
        }

        /// <summary>
        /// Extra minutes added to the PeriodItems hours of a Period schedule.
        /// </summary>
        public int PeriodMinutes { get; set; }

        public bool IsConcreteMonthDaySchedule
        {
            get { return _isConcreteMonthDaySchedule; }
            set { _isConcreteMonthDaySchedule = value; }
        }

        public int MonthDay
        {
            get { return _monthDay; }
            set { _monthDay = value; }
        }

        public int MonthConcreteWeekNumber
        {
            get { return _monthConcreteWeekNumber; }
            set { _monthConcreteWeekNumber = value; }
        }

        public DayOfWeek MonthConcreteWeekDay
        {
            get { return _monthConcreteWeekDay; }
            set { _monthConcreteWeekDay = value; }
        }

        [XmlIgnore]
        public BitArray ActiveMonths
        {
            get { return _activeMonths; }
            set { _activeMonths = value; }
        }

        /// <summary>
        /// XML form of ActiveMonths where bit i holds month i+1, so 5 means January and March. The
        /// setter writes into the existing array instead of replacing it, so the length stays 12
        /// and higher bits are ignored.
        /// </summary>
        public int ActiveMonthsStore
        {
            get { return GetIntFromBitArray(ActiveMonths); }
            set { SetIntToBitArray(ActiveMonths, value); }
        }

        [XmlIgnore]
        public BitArray ActiveWeekDays
        {
            get { return _activeWeekDays; }
            set { _activeWeekDays = value; }
        }

        /// <summary>
        /// XML form of ActiveWeekDays where bit i holds DayOfWeek i, so 127 selects all seven days
        /// and 65 selects Sunday and Saturday.
        /// </summary>
        public int ActiveWeekDaysStore
        {
            get { return GetIntFromBitArray(ActiveWeekDays); }
            set { SetIntToBitArray(ActiveWeekDays, value); }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        [XmlIgnore]
        public bool IsValid
        {
            get { return GetInvalidPart() == string.Empty; }
        }

        /// <summary>
        /// Invalid or expired schedules yield DateTime.MinValue from GetNextFireTime and therefore
        /// sort first.
        /// </summary>
        public int CompareTo(Schedule other)
        {
            return GetNextFireTime().CompareTo(other.GetNextFireTime());
        }

        /// <summary>
        /// Returns DateTime.MinValue when the schedule is invalid, when a once-run time is not more
        /// than one second ahead, or when no matching time is found.
        /// </summary>
        public DateTime GetNextFireTime()
        {
            if (!IsValid)
                return DateTime.MinValue;

            var now = DateTime.Now;
            if (IsOnceRunSchedule)
            {
                var startTime = OnceDate.Date + StartTime.TimeOfDay;
                return startTime > now + TimeSpan.FromSeconds(1) ? startTime : DateTime.MinValue;
            }

            // Every recurring kind is anchored at the start date combined with StartTime's time of
            // day.
            var scheduleStartTime = StartDate.Date + StartTime.TimeOfDay;
            switch (ScheduleKind)
            {
                case ScheduleKind.Period:
                    // Before the anchor is reached, the anchor itself is the next fire time.
                    if (scheduleStartTime > now)
                        return scheduleStartTime;
                    var periodSpan = new TimeSpan(PeriodItems, PeriodMinutes, 0);
                    // Steps to the next multiple of the period after the anchor. With anchor
                    // 08:00, period 1h30 and now 10:00, the elapsed 2h leaves 30m, so the result
                    // is 1h later at 11:00. When now falls exactly on a multiple, the result is
                    // one full period later, not now.
                    return now + TimeSpan.FromTicks(periodSpan.Ticks - (now.Ticks - scheduleStartTime.Ticks) % periodSpan.Ticks);

                case ScheduleKind.Daily:
                    if (scheduleStartTime > now)
                        return scheduleStartTime;
                    // The span cannot be zero here, because GetInvalidPart rejects PeriodItems
                    // below 1 for Daily.
                    var span = TimeSpan.FromDays(PeriodItems);
                    // The same alignment in whole days: with anchor Monday 09:00, every 2 days,
                    // and now Tuesday 12:00, 27h of 48h have passed, so 21h later gives Wednesday
                    // 09:00.
                    return now + TimeSpan.FromTicks(span.Ticks - (now.Ticks - scheduleStartTime.Ticks) % span.Ticks);

                case ScheduleKind.Weekly:
                    return GetNextActiveWeekday(scheduleStartTime, now);

                case ScheduleKind.Monthly:
                    return GetNextActiveMonthday(scheduleStartTime, now);
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns the localized name of the first setting that makes a recurring schedule
        /// unusable, or an empty string when it is valid; once-run schedules always pass. Each
        /// check applies only to its own kind.
        /// </summary>
        public string GetInvalidPart()
        {
            if (IsOnceRunSchedule)
                return string.Empty;

            // Period fails only when both hours and minutes are below 1, so 0 hours and 15 minutes
            // is valid.
            if (ScheduleKind == ScheduleKind.Period && PeriodItems < 1 && PeriodMinutes < 1)
                return Resources.Localize("Hours, Minutes");

            if (ScheduleKind == ScheduleKind.Daily && PeriodItems < 1)
                return Resources.Localize("Days");

            if (ScheduleKind == ScheduleKind.Monthly && !IsContainAtLeastOne(ActiveMonths, true))
                return Resources.Localize("Months");

            // Weekly needs a week count of at least 1, which keeps GetNextActiveWeekday from
            // dividing by a zero span, and at least one active day.
            if (ScheduleKind == ScheduleKind.Weekly && (_periodItems < 1 || !IsContainAtLeastOne(ActiveWeekDays, true)))
                return Resources.Localize("Weeks");

            return string.Empty;
        }

        public override string ToString()
        {
            if (!IsValid)
                return Resources.Localize("Schedule is not valid");

            string res;
            if (IsOnceRunSchedule)
            {
                res = string.Format(Resources.Localize("Once at {0}"), (OnceDate.Date + StartTime.TimeOfDay).ToString(CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern));
                if (UseStopTime)
                    res += string.Format(" - {0}", StopTime.ToLongTimeString());

                return res;
            }

            var sb = new StringBuilder();
            sb.Append("Every ");
            if (ScheduleKind == ScheduleKind.Daily)
            {
                if (PeriodItems > 1)
                    sb.Append(PeriodItems).Append(Resources.Localize(" days"));
                else
                    sb.Append(Resources.Localize("day"));
            }

            if (ScheduleKind == ScheduleKind.Monthly)
            {
                // Month names are listed only when some month is off; with all twelve on, the text
                // says month.
                sb.Append(IsContainAtLeastOne(ActiveMonths, false) ? GetMonthNames(ActiveMonths) : Resources.Localize("month"));
                if (IsConcreteMonthDaySchedule)
                    sb.Append(Resources.Localize(" on day ")).Append(MonthDay);
                else
                    sb.AppendFormat(Resources.Localize(" on the {0} {1}"), GetOrdinal(MonthConcreteWeekNumber), MonthConcreteWeekDay);
            }

            if (ScheduleKind == ScheduleKind.Weekly)
            {
                // Likewise, weekdays are named only when some day is off.
                sb.Append(!IsContainAtLeastOne(ActiveWeekDays, false) ? Resources.Localize("day") : GetWeekDays(ActiveWeekDays));
                sb.Append(Resources.Localize(" of every "));

                if (PeriodItems > 1)
                    sb.Append(PeriodItems).Append(Resources.Localize(" weeks"));
                else
                    sb.Append(Resources.Localize("week"));
            }

            if (ScheduleKind == ScheduleKind.Period)
            {
                // Hours are omitted when PeriodItems is 0, so such a schedule reads as minutes
                // alone.
                if (PeriodItems > 1)
                    sb.AppendFormat(Resources.Localize("{0} hours"), PeriodItems);
                else if (PeriodItems == 1)
                    sb.AppendFormat(Resources.Localize("{0} hour"), PeriodItems);

                if (PeriodMinutes > 0)
                {
                    sb.Append(" ").Append(PeriodMinutes);
                    sb.Append(PeriodMinutes > 1 ? Resources.Localize(" minutes") : Resources.Localize(" minute"));
                }

                sb.AppendFormat(Resources.Localize(". Start at {0} on {1}"), StartTime.ToShortTimeString(), StartDate.ToShortDateString());
            }

            // Stop time and start date are appended for every kind except Period, whose start was
            // already written above.
            if (ScheduleKind != ScheduleKind.Period)
            {
                sb.AppendFormat(Resources.Localize(" at {0}"), StartTime.ToLongTimeString());

                if (UseStopTime)
                    sb.AppendFormat(" - {0}", StopTime.ToLongTimeString());

                sb.AppendFormat(Resources.Localize(". Starting on {0}"), StartDate.ToShortDateString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Searches from the later of the schedule start and today (at StartTime's time of day)
        /// through the current month and the next twelve. That way a target already passed this
        /// month can still be found in the same month next year. Months that are off, or that yield
        /// no time after now, are skipped.
        /// </summary>
        private DateTime GetNextActiveMonthday(DateTime scheduleStartTime, DateTime now)
        {
            var startTime = GetRealStartTime(scheduleStartTime, now);
            for (var i = 0; i <= 12; i++)
            {
                if (ActiveMonths[startTime.Month - 1])
                {
                    var dt = GetDestTimeThisMonth(startTime);
                    if (dt > now)
                        return dt;
                }

                startTime = GetNextMonthDate(startTime);
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Moves to the first of the following month and keeps the time of day; from the 20th of a
        /// 31-day month it adds 12 days.
        /// </summary>
        private DateTime GetNextMonthDate(DateTime time)
        {
            return time.AddDays(DateTime.DaysInMonth(time.Year, time.Month) - time.Day + 1);
        }

        /// <summary>
        /// Returns the target day in startTime's month at startTime's time of day, or MinValue when
        /// the month has none on or after startTime.
        /// </summary>
        private DateTime GetDestTimeThisMonth(DateTime startTime)
        {
            if (IsConcreteMonthDaySchedule)
            {
                // Skips the month when its day has already passed or the month is too short, so
                // MonthDay 31 never fires in April.
                if (startTime.Day > MonthDay || DateTime.DaysInMonth(startTime.Year, startTime.Month) < MonthDay)
                    return DateTime.MinValue;

                return startTime.AddDays(MonthDay - startTime.Day);
            }

            var dest = DateTime.MinValue;
            var currentWeekNum = 0;
            // Walks from the first of the month, counting occurrences of MonthConcreteWeekDay;
            // dest keeps the latest one seen.
            for (var i = startTime.AddDays(-(startTime.Date.Day - 1)); i.Month == startTime.Month; i += TimeSpan.FromDays(1))
            {
                if (i.DayOfWeek == MonthConcreteWeekDay)
                {
                    currentWeekNum++;
                    dest = i;
                    // A matching occurrence before startTime means this month's slot has already
                    // passed.
                    if (currentWeekNum == MonthConcreteWeekNumber)
                        return dest < startTime ? DateTime.MinValue : dest;
                }
            }

            // Week number 0 selects the last occurrence. A number beyond the month's count, such
            // as a fifth Friday in a month with four, gives MinValue.
            return _monthConcreteWeekNumber == 0 && dest >= startTime ? dest : DateTime.MinValue;
        }

        /// <summary>
        /// When the start date is already behind, the search starts today at the scheduled time of
        /// day; otherwise it starts at the schedule start itself.
        /// </summary>
        private DateTime GetRealStartTime(DateTime scheduleStartTime, DateTime now)
        {
            return now.Date > scheduleStartTime.Date ? now.Date + scheduleStartTime.TimeOfDay : scheduleStartTime;
        }

        private DateTime GetNextActiveWeekday(DateTime scheduleStartTime, DateTime now)
        {
            // One cycle spans PeriodItems weeks, and the schedule fires only in the first week of
            // each cycle.
            var periodSpan = TimeSpan.FromTicks(TimeSpan.FromDays(7).Ticks * _periodItems);

            // A start that is still ahead is used as is, so the first scan begins on the start day
            // rather than on the week's first day.
            var weekBegin = scheduleStartTime;
            if (scheduleStartTime < now)
            {
                // Aligns to the current culture's first day of the week that contains the start,
                // keeping the time of day.
                var startTime = GetWeekBegin(scheduleStartTime);
                // Counts whole cycles elapsed and moves to the next cycle if now is already past
                // the first week of the current one. With two-week cycles and now 10 days in,
                // there are 0 whole cycles and 10 days left over, which is a full week, so the
                // cycle starting at day 14 is used. At 3 days in, the current cycle's week is
                // scanned.
                var periodItems = (now.Ticks - startTime.Ticks) / periodSpan.Ticks;
                if ((now.Ticks - startTime.Ticks) % periodSpan.Ticks / TimeSpan.FromDays(7).Ticks > 0)
                    periodItems++;

                weekBegin = startTime + TimeSpan.FromTicks(periodSpan.Ticks * periodItems);
            }

            // Scans the chosen week for an active weekday strictly after now, at StartTime's time
            // of day.
            for (var i = 0; i < 7; i++)
            {
                var dt = weekBegin + TimeSpan.FromDays(i);
                if (ActiveWeekDays[(int)dt.DayOfWeek] && dt > now)
                    return dt;
            }

            // If every active day of that week has passed, tries the first week of the following
            // cycle.
            weekBegin += periodSpan;
            for (var i = 0; i < 7; i++)
            {
                var dt = weekBegin + TimeSpan.FromDays(i);
                if (ActiveWeekDays[(int)dt.DayOfWeek] && dt > now)
                    return dt;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Sets element i from bit i of value; bits at or above Count are ignored.
        /// </summary>
        private static void SetIntToBitArray(BitArray t, int value)
        {
            for (byte i = 0; i < t.Count; i++)
                t[i] = ((value >> i) & 1) == 1;
        }

        /// <summary>
        /// Reverse of SetIntToBitArray: elements true, false, true give 5.
        /// </summary>
        private static int GetIntFromBitArray(BitArray t)
        {
            var val = 0;
            for (byte i = 0; i < t.Count; i++)
                val |= t[i] ? 1 << i : 0;

            return val;
        }

        /// <summary>
        /// 0 maps to last, matching the monthly week-number rule; 4 and above get th, as in 4th.
        /// </summary>
        private static string GetOrdinal(int num)
        {
            if (num == 0)
                return Resources.Localize("last");

            if (num == 1)
                return Resources.Localize("1st");

            if (num == 2)
                return Resources.Localize("2nd");

            if (num == 3)
                return Resources.Localize("3rd");

            return num + Resources.Localize("th");
        }

        /// <summary>
        /// Joins abbreviated day names in DayOfWeek order starting from Sunday; TrimEnd removes the
        /// trailing separator.
        /// </summary>
        private static string GetWeekDays(BitArray activeWeekDays)
        {
            var sb = new StringBuilder();
            for (var j = 0; j < 7; j++)
                if (activeWeekDays[j])
                    sb.Append(CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)j)).Append(", ");

            return sb.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// Joins months the same way, with index j naming month j+1.
        /// </summary>
        private static string GetMonthNames(BitArray activeMonths)
        {
            var sb = new StringBuilder();
            for (var j = 0; j < 12; j++)
                if (activeMonths[j])
                    sb.Append(CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(j + 1)).Append(", ");

            return sb.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// With val true it reports whether anything is set; with false, whether something is
        /// unset.
        /// </summary>
        private static bool IsContainAtLeastOne(IEnumerable arr, bool val)
        {
            foreach (var elem in arr)
                if ((bool)elem == val)
                    return true;

            return false;
        }

        /// <summary>
        /// Steps back whole days to the current culture's first day of the week, at most six steps,
        /// keeping the time of day.
        /// </summary>
        private static DateTime GetWeekBegin(DateTime time)
        {
            var temp = time;
            for (; temp.DayOfWeek != CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek; temp = temp.AddDays(-1))
            { }

            return temp;
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone would share the two BitArray objects, so they are cloned to keep the
        /// copy's month and weekday selections independent.
        /// </summary>
        public object Clone()
        {
            var result = (Schedule)MemberwiseClone();
            result.ActiveMonths = (BitArray)ActiveMonths.Clone();
            result.ActiveWeekDays = (BitArray)ActiveWeekDays.Clone();
            return result;
        }

        #endregion
    }
}
