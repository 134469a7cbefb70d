using System;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
    [XmlSerializable]
    public class SimpleTimeRange
    {
        /// <summary>
        /// With the defaults, CheckDateTimeRange accepts every DateTime.
        /// </summary>
        private DateTime _end = DateTime.MaxValue;
        private DateTime _start = DateTime.MinValue;

        public SimpleTimeRange()
        { }

        public SimpleTimeRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        public bool CheckDateTimeRange(DateTime dateTime)
        {
            // Both bounds are inclusive.
            return dateTime >= Start && dateTime <= End;
        }

        // should be used when only year, month and day in Start and End are the same
        // also both Start.TimeOfDay and End.TimeOfDay should not be TimeSpan.Zero
        public bool CheckTimeRange(TimeSpan time)
        {
            // Only times of day are compared, so a range that crosses midnight, where End is
            // earlier than Start, never matches.
            return time >= Start.TimeOfDay && time <= End.TimeOfDay;

        }
    }
}
