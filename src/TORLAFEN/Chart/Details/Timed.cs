using System;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// An item stamped with its open time; items compare by that time.
    /// </summary>
    public class Timed : IComparable<Timed>
    {
        public DateTime Time;

        public Timed()
        {
        }

        public Timed(DateTime Time)
        {
            this.Time = Time;
        }

        public int CompareTo(Timed other)
        {
            return Time.CompareTo(other.Time);
        }
    }
}
