using System;
using System.Collections.Generic;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// <para>Represents a data series of values associated with X values and stored with the indicated DataPoint</para>
    /// </summary>
    public class DataSeriesT<DP> : DataSeries where DP : DataPoint
    {
        /// <summary>
        /// <para>Constructor registers the series with the TimeSeries object</para>
        /// <para>The series is initially added with default style</para>
        /// </summary>
        protected DataSeriesT(TimeSeriesBase TimeSeries, string Name) : base(TimeSeries, Name)
        {}
        /// <summary>
        /// <para>Constructor registers the series with the TimeSeries object</para>
        /// <para>The series is initially added with a copy of the indicated style object</para>
        /// </summary>
        protected DataSeriesT(TimeSeriesBase TimeSeries, string Name, ChartStyle Style) : base(TimeSeries, Name, Style)
        {}
        protected internal override DataPoint CreateEmptyPoint(IndexPoint X, int LocalX)
        {
            throw new Exception("CreateEmptyPoint is not implemented");
        }
        /// <summary>
        /// Index accessor to the underlying DataPoint collection
        /// </summary>
        new public DP this[int index] {
            // The cast fails if a point of another DataPoint type was stored in Points.
            get { return (DP)Points[index]; }
            protected set { Points[index] = value; }
        }
        /// <summary>
        /// Appends a new DataPoint to the end of the series
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="raise_event">Indicates whether to raise series changed event</param>
        protected internal virtual void Add(DP dp, bool raise_event)
        {
            base.Add(dp, raise_event);
        }
        /// <summary>
        /// Appends a range of DataPoints to the end of the series
        /// </summary>
        protected internal virtual void AddRange(IEnumerable<DP> dps)
        {
            // Captured before the loop, because appending changes Count; an empty series reports
            // Insert, not AddTrail.
            bool new_series = Count == 0;
            // Snapshot of the last visible point, compared after the append to decide whether the
            // chart needs an AddTrail notice.
            DataPoint last_visible = LastVisible;
            IndexPoint last_x = Count > 0 ? this[Count - 1].IndexX : null;
            int changes = 0;
            // The sequence is walked once, and changes counts its items; an empty sequence on an
            // empty series still raises Insert with zero changes.
            foreach (DP dp in dps)
            {
                ++changes;
                Points.Add(dp);
            }

            // Must run after every point is appended and before the comparison below.
            UpdateLastVisible();

            if (new_series)
            {
                RaiseSeriesChanged(DataChangedMode.Insert, changes);
            }
            else if (last_visible != LastVisible)
            {
                RaiseSeriesChanged(DataChangedMode.AddTrail, changes);
            }
        }
    }
}
