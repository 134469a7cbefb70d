using System.Collections.Generic;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// The bars of one contract, a list per timeframe.
    /// </summary>
    public class BarStorage
    {
        private readonly Dictionary<Timeframe, BarList> Lists = new Dictionary<Timeframe, BarList>();

        /// <summary>
        /// The list of the timeframe, created empty when there is none.
        /// </summary>
        public BarList Get(Timeframe Timeframe)
        {
            BarList list = TryGet(Timeframe);
            if (list == null)
            {
                list = new BarList();
                // Even a read through Get adds an empty list. Use TryGet to look without adding.
                Lists.Add(Timeframe, list);
            }
            return list;
        }

        public BarList Get(int Minutes)
        {
            return Get(Timeframe.FromMinutes(Minutes));
        }

        public BarList TryGet(Timeframe Timeframe)
        {
            BarList list;
            return Lists.TryGetValue(Timeframe, out list) ? list : null;
        }

        public void Remove(Timeframe Timeframe)
        {
            // Removing a timeframe that has no list does nothing.
            Lists.Remove(Timeframe);
        }

        public void Clear()
        {
            Lists.Clear();
        }

        /// <summary>
        /// Also true when lists exist but all are empty, such as those Get leaves behind.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                foreach (BarList list in Lists.Values)
                    if (list.Count > 0)
                        return false;
                return true;
            }
        }
    }
}
