using System;
using System.Collections.Generic;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// Bars in ascending time order.
    /// </summary>
    public class BarList : List<Bar>
    {
        public DateTime First
        {
            get { return this[0].Time; }
        }

        public DateTime Last
        {
            get { return this[Count - 1].Time; }
        }

        /// <summary>
        /// Index of the first bar later than Time, or -1 when none is.
        /// </summary>
        public int IndexOfGreater(DateTime Time)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Time > Time)
                    return i;
            return -1;
        }

        /// <summary>
        /// Merges sorted bars in: a bar with a stored time replaces it, later bars are appended,
        /// earlier ones inserted. Returns the kind of change.
        /// </summary>
        public DataChangedMode Add(BarList Bars)
        {
            if (Bars.Count == 0)
                return DataChangedMode.None;
            if (Count == 0)
            {
                AddRange(Bars);
                return DataChangedMode.Insert;
            }
            // One bar at the time of the last one updates it in place.
            if (Bars.Count == 1 && Bars[0].Time == Last)
            {
                this[Count - 1].Assign(Bars[0]);
                return DataChangedMode.UpdateLast;
            }
            if (Bars[0].Time > Last)
            {
                AddRange(Bars);
                return DataChangedMode.AddTrail;
            }
            DataChangedMode Mode = DataChangedMode.AddTrail;
            foreach (Bar bar in Bars)
            {
                int i = BinarySearch(bar);
                if (i >= 0)
                    this[i].Assign(bar);
                else
                {
                    i = ~i;
                    // Anything but an append changes the indices of the bars after it.
                    if (i < Count)
                        Mode = DataChangedMode.Insert;
                    Insert(i, bar);
                }
            }
            return Mode;
        }
    }
}
