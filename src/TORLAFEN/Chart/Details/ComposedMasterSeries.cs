/*
 * Merges several master series into one ascending timeline of IndexPoints, one per distinct
 * timestamp, so bars from different inputs share X indices. Add subscribes to an input and merges
 * its timestamps through FillSeries. Input changes of type Insert or Replace rebuild through
 * Reinitialize, which refills, realigns the dependent series and drops unused points; AddTrail
 * merges only the new tail and realigns that part. Afterwards the event is raised again with a
 * null series and the adjusted count. Lookups binary-search RawTimestamp, so _Points must stay
 * sorted, and each point's X must equal its list index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;

namespace TORLAFEN.Chart.Details
{
    internal class ComposedMasterSeries : IMasterSeries
    {
        readonly List<IMasterSeries> _List;
        /// <summary>
        /// Sorted ascending by RawTimestamp, with no duplicate timestamps and X equal to the list
        /// index.
        /// </summary>
        readonly List<IndexPoint> _Points = new List<IndexPoint>();
        readonly ChartControl _ChartControl;

        public ComposedMasterSeries(ChartControl control, IEnumerable<IMasterSeries> list)
        {
            // Inputs added here are merged, but their dependents are not aligned.
            _ChartControl = control;
            _List = new List<IMasterSeries>();
            foreach (IMasterSeries ms in list)
                Add(ms);
        }

        private void Reinitialize()
        {
            // Refilling every input fully finds the timestamps already present and inserts only
            // the missing ones; alignment then covers all points, and Cleanup drops points that no
            // remaining input uses, which Remove relies on.
            foreach (IMasterSeries ms in _List)
                FillSeries(ms, ms.Count);

            AlignIndecies(Count, false);

            Cleanup();
        }

        public void Add(IMasterSeries ms)
        {
            _List.Add(ms);
            ms.SeriesChanged += new SeriesChangedDelegate(ms_SeriesChanged);
            FillSeries(ms, ms.Count);
        }

        public void Remove(IMasterSeries ms)
        {
            _List.Remove(ms);
            // A new delegate for the same target and method compares equal, so this removes the
            // subscription made in Add.
            ms.SeriesChanged -= new SeriesChangedDelegate(ms_SeriesChanged);
            Reinitialize();
        }

        /// <summary>
        /// Merges the last Count + 1 timestamps of ms into _Points. Example: points 10:00, 10:05,
        /// 10:15 with inputs 10:05, 10:10, 10:20: 10:05 is found, 10:10 waits as a pending insert
        /// at 2, then 10:20 flushes it and is appended, which returns 5 - 2 = 3.
        /// </summary>
        private int FillSeries(IMasterSeries ms, int Count)
        {
            if (ms.Count == 0) return 0;
            int min_index = int.MaxValue;
            int start_index = -1;
            List<IndexPoint> new_points = new List<IndexPoint>();
            int index_shift = int.MinValue;
            for (int i = Math.Max(0, ms.Count - Count - 1); i < ms.Count; i++)
            {
                DateTime ts = ms.GetTimestamp(i);
                int index = -1;

                // After a hit, scans forward at most 10 points from the last position instead of
                // searching; a miss within that range gives an insertion point encoded as a
                // complement, like BinarySearch, and a longer scan falls back to a binary search.
                if (start_index > -1)
                {
                    int new_start = start_index;
                    int cnt = 0;
                    for (; new_start < _Points.Count && ts >= _Points[new_start].RawTimestamp && cnt < 10; new_start++, cnt++)
                    {
                        if (ts == _Points[new_start].RawTimestamp)
                        {
                            index = new_start;
                            start_index = index;
                            break;
                        }
                    }
                    if (index < 0)
                    {
                        if (cnt < 10)
                        {
                            index = ~new_start;
                            start_index = new_start;
                        }
                        else
                            start_index = -1;
                    }
                }

                if (start_index < 0)
                {
                    start_index = BinarySearch(ts);
                    index = start_index;
                }
                if (index < 0)
                {
                    index = ~index;

                    start_index = index + 1;
                    IndexPoint ip = new IndexPoint(ts, 0);
                    // Consecutive missing timestamps for the same insertion point are collected
                    // into one pending run; start_index stays on the existing point, because the
                    // run is not inserted yet.
                    if (index_shift == index)
                    {
                        new_points.Add(ip);
                        start_index--;
                    }
                    else
                    {
                        // A different insertion point flushes the pending run first and shifts the
                        // indices by its length.
                        if (new_points.Count > 0)
                        {
                            _Points.InsertRange(index_shift, new_points);
                            start_index += new_points.Count;
                            index += new_points.Count;
                            new_points.Clear();
                        }
                        // Timestamps past the end are appended at once rather than pended.
                        if (index == _Points.Count)
                        {
                            _Points.Add(ip);
                            index_shift = int.MinValue;
                        }
                        else
                        {
                            new_points.Add(ip);
                            index_shift = index;
                            start_index--;
                        }
                    }
                    min_index = Math.Min(min_index, index);
                }
                else
                {
                    // A timestamp that already exists also flushes any pending run.
                    if (new_points.Count > 0)
                    {
                        _Points.InsertRange(index_shift, new_points);
                        start_index += new_points.Count;
                        new_points.Clear();
                        index_shift = int.MinValue;
                    }
                    start_index++;
                }
            }
            if (index_shift != int.MinValue && new_points.Count > 0)
                _Points.InsertRange(index_shift, new_points);

            // Renumbers X from the lowest inserted index; returns how many points from there to
            // the end, or 0 if nothing was inserted.
            for (int i = min_index; i < this.Count; i++)
                _Points[i].X = i;

            if (min_index == int.MaxValue) return 0;
            return Math.Max(0, this.Count - min_index);
        }

        private void ms_SeriesChanged(DataSeries Series, DataChangedMode Mode, int Count)
        {
            // Insert and Replace rebuild everything and report the full count; AddTrail merges and
            // realigns only the affected tail; UpdateLast is passed through with its count
            // unchanged.
            if (Mode != DataChangedMode.UpdateLast)
            {
                if ((Mode == DataChangedMode.Insert) || (Mode == DataChangedMode.Replace))
                {
                    Reinitialize();
                    Count = _Points.Count;
                }

                if (Mode == DataChangedMode.AddTrail)
                {
                    Count = FillSeries(Series as IMasterSeries, Count);
                    AlignIndecies(Count, false);
                }
            }
            if (_SeriesChanged != null)
            {
                _SeriesChanged(null, Mode, Count);
            }
        }

        private void AlignIndecies(int Count, bool replace_index)
        {
            foreach (IMasterSeries ms in _List)
            {
                IDependedSeries des = ms as IDependedSeries;
                // Every input must implement IDependedSeries; the aligned range starts at
                // _Points.Count - Count.
                des.Align(this, _Points.Count - Count, Count, replace_index);
            }
        }

        private void Cleanup()
        {
            List<int> remove_list = new List<int>();
            for (int p = 0; p < _Points.Count; p++)
            {
                bool used = false;
                foreach (IMasterSeries ms in _List)
                {
                    // Every input must also be a DataSeries; a point is kept if any input finds a
                    // bar at it.
                    if ((ms as DataSeries).Find(p, false) != null)
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                    remove_list.Add(p);
            }
            // Removing from the highest index down keeps the remaining indices in the list valid;
            // X is renumbered afterwards.
            for (int i = remove_list.Count - 1; i >= 0; i--)
            {
                _Points.RemoveAt(remove_list[i]);
            }
            for (int i = 0; i < _Points.Count; i++)
                _Points[i].X = i;
        }

        /// <summary>
        /// Количество элементов в мастер-серии.
        /// </summary>
        public int Count
        {
            get
            {
                return _Points.Count;
            }
        }

        private SeriesChangedDelegate _SeriesChanged;
        public event SeriesChangedDelegate SeriesChanged
        {
            // Synchronized accessors lock on this instance while changing the handler list.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _SeriesChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _SeriesChanged -= value; }
        }
        /// <summary>
        /// Получить TimeStamp по индексу.
        /// </summary>
        /// <param name="index">Индекс.</param>
        /// <returns>TimeStamp.</returns>
        public DateTime GetTimestamp(int index)
        {
            IndexPoint ip = GetIndex(index);
            return ip.RawTimestamp;
        }
        /// <summary>
        /// Получить индекс <see cref="IndexPoint"/> по позиции.
        /// </summary>
        /// <param name="index"> Позиция.</param>
        /// <returns><see cref="IndexPoint"/> на указанной позиции.</returns>
        public IndexPoint GetIndex(int index)
        {
            // Returns null outside [0, Count).
            if ((index < 0) || (index >= _Points.Count))
                return null;
            return _Points[index];
        }
        /// <summary>
        /// Получить индекс <see cref="IndexPoint"/> по таймштампу.
        /// </summary>
        /// <param name="dt"> Таймштамп.</param>
        /// <param name="exact">Признак точного поиска.</param>
        /// <returns><see cref="IndexPoint"/> c указанным таймштампом.</returns>
        public IndexPoint GetIndex(DateTime dt, bool exact, bool open_time)
        {
            if (_Points.Count == 0)
                return null;
            // DateTime.MaxValue selects the last point.
            int res = dt == DateTime.MaxValue ? _Points.Count - 1 : BinarySearch(dt);
            if (res < 0)
            {
                // If not found, exact returns null; otherwise it uses the next later point,
                // stepped back one when open_time is false and the profile shows open times.
                if (exact)
                    return null;
                res = ~res;
                if (!open_time && _ChartControl.CurrentProfile.ShowOpenTimes)
                    res--;
            }
            else
            {
                // If found, open_time steps forward one when the profile does not show open times;
                // the result is clamped to the list.
                if (open_time && !_ChartControl.CurrentProfile.ShowOpenTimes)
                    res++;
            }

            res = Math.Max(0, Math.Min(res, _Points.Count - 1));
            return _Points[res];
        }
        #region BinarySearch
        /// <summary>
        /// Returns the index of an exact match, or the complement of the insertion point: searching
        /// 10:02 in 10:00, 10:05 gives ~1.
        /// </summary>
        private int BinarySearch(DateTime value)
        {
            int startIndex = 0;
            int length = _Points.Count;
            int low = startIndex;
            int high = (startIndex + length) - 1;
            while (low <= high)
            {
                int comparison;
                int middle = low + ((high - low) >> 1);
                comparison = _Points[middle].RawTimestamp.CompareTo(value);
                if (comparison == 0)
                {
                    return middle;
                }
                if (comparison < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }
            return ~low;
        }
        #endregion

        public int LastVisible
        {
            get
            {
                // The highest LastVisible among the inputs, or -1 when there are none.
                int max_last = -1;
                foreach (IMasterSeries ms in _List)
                    max_last = Math.Max(ms.LastVisible, max_last);
                return max_last;
            }
        }

        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("master_series");
            try
            {
                xtw.WriteAttributeString("Count", this.Count.ToString());

                xtw.WriteStartElement("inputs");
                foreach (IMasterSeries ms in _List)
                {
                    xtw.WriteStartElement("input");
                    // Each input is written by the ID of its DataSeries' TimeSeries.
                    xtw.WriteAttributeString("ID", (ms as DataSeries).TimeSeries.ID.ToString());
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement();

                xtw.WriteStartElement("points");
                foreach (IndexPoint ip in _Points)
                    ip.WriteXml(xtw);
                xtw.WriteEndElement();
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }
    }
}
