using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using TORLAFEN.Chart.DrawingTools;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// One pane of a chart control, shown from an area profile: its two Y axes, its series, its
    /// drawings and automatic annotations, and its place in the working area (PhisicalY is from the
    /// control's top, PhisicalHeight in pixels; Height is its share of the panes' height).
    /// </summary>
    public partial class Area
    {
        public readonly ChartControl Chart;
        public readonly AreaProfile AreaProfile;
        public readonly AxisY AxisY;
        public readonly AxisY AxisY2;
        public readonly CursorY CursorY;
        public readonly List<DataSeries> SeriesList = new List<DataSeries>();
        public readonly DrawingObjectList Annotations = new DrawingObjectList();
        public float PhisicalY;
        public float PhisicalHeight;

        public Area(ChartControl Chart, AreaProfile AreaProfile)
        {
            this.Chart = Chart;
            this.AreaProfile = AreaProfile;
            // The primary axis, drawn at the right, is the one AxisY names Left.
            AxisY = new AxisY(this, AxisType.Left);
            AxisY2 = new AxisY(this, AxisType.Right);
            CursorY = new CursorY(this);
            AreaProfile.SeriesAdded += AddSeries;
            AreaProfile.SeriesRemoved += RemoveSeries;
        }

        public string Name
        {
            get { return AreaProfile.Title; }
        }

        public double Height
        {
            get { return AreaProfile.Height / 100; }
            set { AreaProfile.Height = value * 100; }
        }

        public DrawingObjectList DrawingObjects
        {
            get { return AreaProfile.DrawingObjects; }
        }

        /// <summary>
        /// The pane in its own pixels, from its top left corner.
        /// </summary>
        public RectangleF ClientBounds
        {
            get { return new RectangleF(0, 0, Chart.WorkingArea.Width, PhisicalHeight); }
        }

        /// <summary>
        /// Whether a shown series fills a surface, which would hide what lies under it.
        /// </summary>
        internal bool ExistsFilledSeries
        {
            get
            {
                foreach (DataSeries ds in SeriesList)
                    if (ds.Visible && (ds.Style.ChartType == SeriesChartType.Area ||
                        ds.Style.ChartType == SeriesChartType.SplineArea || ds.Style.ChartType == SeriesChartType.Range))
                        return true;
                return false;
            }
        }

        internal void AddSeries(TimeSeriesBase Series)
        {
            foreach (DataSeries ds in Series.SubSeries)
            {
                ds.AssignedArea = this;
                SeriesList.Add(ds);
                if (ds is IMasterSeries && Chart.AxisX.MasterSeries is ComposedMasterSeries)
                    Chart.AxisX.MasterSeries.Add(ds as IMasterSeries);
            }
            Series.SeriesChanged += Series_Changed;
            Chart.InvalidateAll();
        }

        internal void RemoveSeries(TimeSeriesBase Series)
        {
            Series.SeriesChanged -= Series_Changed;
            foreach (DataSeries ds in Series.SubSeries)
            {
                SeriesList.Remove(ds);
                if (Chart.SelectedSeries == ds)
                    Chart.SelectedSeries = null;
                if (ds is IMasterSeries && Chart.AxisX.MasterSeries is ComposedMasterSeries)
                    Chart.AxisX.MasterSeries.Remove(ds as IMasterSeries);
                ds.AssignedArea = null;
            }
            Chart.InvalidateAll();
        }

        void Series_Changed(TimeSeriesBase TimeSeries, DataChangedMode Mode)
        {
            Chart.PostDataChanged();
            Chart.InvalidateAll();
        }

        internal void AdjustYAxes()
        {
            AxisY.AdjustLabels();
            AxisY2.AdjustLabels();
        }

        internal void Invalidate()
        {
            Chart.Invalidate();
        }

        /// <summary>
        /// Turns (bar position, value) points into the pane's pixels on the given axis.
        /// </summary>
        internal void TransformPoints(PointF[] Points, AxisY Axis)
        {
            for (int i = 0; i < Points.Length; i++)
                Points[i] = new PointF(Chart.AxisX.PositionToPixels((int)Points[i].X), Axis.ValueToPixels(Points[i].Y));
        }

        /// <summary>
        /// Moves the origin to the pane's top left corner; the chart has moved it to the working
        /// area's.
        /// </summary>
        private GraphicsState Enter(Graphics g)
        {
            GraphicsState state = g.Save();
            g.TranslateTransform(0, PhisicalY - Chart.WorkingArea.Top);
            return state;
        }

        /// <summary>
        /// Paints the pane into the chart's buffer: grid, axes, series and drawings.
        /// </summary>
        internal void Refresh(Graphics g)
        {
            GraphicsState state = Enter(g);
            try
            {
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PreGrid);
                if (Chart.CurrentProfile.GridShowHorizontal)
                    foreach (LabelY label in AxisY.Labels)
                    {
                        float y = AxisY.ValueToPixels(label.Position);
                        g.DrawLine(Chart.CurrentProfile.Grid.Grid.Pen, 0, y, Chart.WorkingArea.Width, y);
                    }
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PostGrid);
                AxisY.Draw(g);
                AxisY2.Draw(g);

                int from = Chart.AxisX.ViewPosition, to = from + Chart.AxisX.ViewSize;
                g.SetClip(ClientBounds);
                foreach (DataSeries ds in SeriesList)
                    if (ds.Visible && ds.LastVisible != null)
                        ds.Draw(g, from, to);
                foreach (DrawingObject o in DrawingObjects.List)
                    if (o.Inside(from, to))
                        o.Draw(g);
                g.ResetClip();
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PostBuffer);
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>
        /// Paints what changes between buffer refreshes: the automatic annotations.
        /// </summary>
        internal void DrawQuick(Graphics g)
        {
            GraphicsState state = Enter(g);
            try
            {
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PreQuick);
                int from = Chart.AxisX.ViewPosition, to = from + Chart.AxisX.ViewSize;
                foreach (DrawingObject o in Annotations.List)
                    if (o.Inside(from, to))
                        o.Draw(g);
            }
            finally
            {
                g.Restore(state);
            }
        }

        internal void DrawPostQuick(Graphics g)
        {
            GraphicsState state = Enter(g);
            try
            {
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PostQuick);
            }
            finally
            {
                g.Restore(state);
            }
        }

        internal void DrawCursors(Graphics g)
        {
            GraphicsState state = Enter(g);
            try
            {
                CursorY.Draw(g);
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>
        /// Moves the horizontal cursor to the mouse's Y (in the control's pixels).
        /// </summary>
        internal void ProcessCursor(int Y, bool Clicked)
        {
            CursorY.Position = AxisY.PixelsToValue(Y);
        }

        /// <summary>
        /// The drawing under a point of the control, the topmost first.
        /// </summary>
        internal DrawingObject FindTouchedObject(Point Location)
        {
            Point actual = new Point(Location.X - Chart.WorkingArea.X, (int)(Location.Y - PhisicalY));
            for (int i = DrawingObjects.List.Count - 1; i >= 0; i--)
                if (DrawingObjects.List[i].IsTouched(actual))
                    return DrawingObjects.List[i];
            return null;
        }

        /// <summary>
        /// The shown series whose value at bar X lies nearest to Y, within 10 pixels.
        /// </summary>
        public DataSeries FindNearestSeries(int X, double Y)
        {
            double distance = 0;
            return FindNearestSeries(X, Y, Math.Abs(AxisY.PixelsToValueDelta(10)), ref distance);
        }

        /// <summary>
        /// The shown series whose value at bar X lies nearest to Y and no farther than MaxDistance;
        /// Distance gets how far it lies.
        /// </summary>
        public DataSeries FindNearestSeries(int X, double Y, double MaxDistance, ref double Distance)
        {
            DataSeries nearest = null;
            double min = MaxDistance;
            foreach (DataSeries ds in SeriesList)
            {
                if (!ds.Visible) continue;
                DataPoint dp = ds.Find(X, false);
                if (dp == null || dp.Empty) continue;
                foreach (int i in ds.VisibleYs)
                {
                    double d = Math.Abs(dp[i] - Y);
                    if (d <= min)
                    {
                        min = d;
                        nearest = ds;
                    }
                }
            }
            if (nearest != null)
                Distance = min;
            return nearest;
        }

        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("area");
            try
            {
                xtw.WriteAttributeString("Name", Name);
                xtw.WriteAttributeString("PhisicalY", PhisicalY.ToString());
                xtw.WriteAttributeString("PhisicalHeight", PhisicalHeight.ToString());
                AxisY.WriteXml(xtw);
                AxisY2.WriteXml(xtw);
                foreach (DataSeries ds in SeriesList)
                    ds.WriteXml(xtw);
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// The pane in the control's pixels: the working area's width, from PhisicalY down.
        /// </summary>
        public RectangleF Bounds
        {
            get { return new RectangleF(Chart.WorkingArea.Left, PhisicalY, Chart.WorkingArea.Width, PhisicalHeight); }
        }

        /// <summary>
        /// The horizontal grid lines at the primary axis' labels, across the given width (in the
        /// pane's own pixels, as Refresh draws them).
        /// </summary>
        public void DrawGridY(Graphics g, float width)
        {
            foreach (LabelY label in AxisY.Labels)
            {
                float y = AxisY.ValueToPixels(label.Position);
                g.DrawLine(Chart.CurrentProfile.Grid.Grid.Pen, 0, y, width, y);
            }
        }

    }
}
