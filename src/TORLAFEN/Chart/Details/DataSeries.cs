/*
 * Holds an ordered list of DataPoint values for one chart series and paints them with GDI+ in the
 * form chosen by its ChartStyle. Every drawing routine gets its coordinates from GetPoints, which
 * binary-searches the points by X, keeps the non-empty ones in the requested index range plus
 * neighbours at the edges, and passes them through the assigned Area and Y axis. Changes to style,
 * visibility, offset and selection redraw the chart through InvalidateAll once an area is
 * assigned. The same points are also exposed as indexed value, style and timestamp arrays, can be
 * looked up by timestamp or index, and are written out as XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Xml;
using TORLAFEN.UI;
using TORLAFEN.Chart;
using TORLAFEN.Chart.BaseSeries;
using System.Collections;

namespace TORLAFEN.Chart.Details
{
	
	/// <summary>Contains a collection of DataPoint objects</summary>
	public class DataSeries : Series, IEnumerable<DataPoint>, IDisposable, ITimeArr, IPointStyles {

		/// <summary>
		/// Shared by every series: one red pen and one red brush are created on first use and
		/// reused for all selected series.
		/// </summary>
		private static Pen _SelectedPen = null;
		private static Brush _SelectedBrush = null;

		private const float PointScale = 1.5f;

		public readonly TimeSeriesBase TimeSeries;

		private ChartStyle _Style;
		/// <summary>
		/// The series owns the style it holds. Replacing it, or setting null from Dispose, unhooks
		/// the old style's Changed event and disposes it, so a style must not be shared with
		/// another series.
		/// </summary>
		public ChartStyle Style {
			get { return _Style; }
			set {
				if (_Style != value) {
					if (_Style != null) {
						_Style.Changed -= Style_Changed;
						_Style.Dispose();
						_Style = null;
					}
					_Style = value;
					if (_Style != null) {
						_Style.Changed += Style_Changed;
					}
				}
			}
		}

		/// <summary>
		/// True only when the time series has an attribute whose ResultScale is AreaScale.None.
		/// </summary>
		public bool IsColorer { get { return TimeSeries.Attribute != null && TimeSeries.Attribute.ResultScale == AreaScale.None; } }

		/// <summary>
		/// Redraws the chart, then lets the time series react to the style change.
		/// </summary>
		private void Style_Changed(object sender, EventArgs e)
		{
			InvalidateAll();
			if (TimeSeries != null) TimeSeries.OnStyleChanged();
		}

		protected void InvalidateAll()
		{
			if (AssignedArea != null) 
				AssignedArea.Chart.InvalidateAll();
		}

		public string Name = string.Empty;

		private bool _Visible = true;
		public bool Visible {
			get { return this._Visible; }
			set {
				if ( this._Visible != value)
				{
					this._Visible = value;
					InvalidateAll();
				}
			}
		}

		private int _Offset;
		/// <summary>
		/// A change also sets the current profile's _MaxOffset to -1 before the redraw, but only
		/// when the series is assigned to an area.
		/// </summary>
		public int Offset {
			get { return _Offset; }
			set {
				if ( _Offset != value )
				{
					_Offset = value;
					if ( AssignedArea != null ) AssignedArea.Chart.CurrentProfile._MaxOffset = -1;
					InvalidateAll();
				}
			}
		}

		/// <summary>
		/// Adds the offsets along an indicator's chain of source series. For example, an indicator
		/// with Offset 2 built on a series whose SummaryOffset is 3 gives 5.
		/// </summary>
		internal int SummaryOffset {
			get {
				int offset = Offset;
				if ( TimeSeries != null && TimeSeries is Indicator && (TimeSeries as Indicator).SourceSeriesRef != null )
					offset += (TimeSeries as Indicator).SourceSeriesRef.DataSeries.SummaryOffset;
				return offset;
			}
		}

		/// <summary>
		/// A series without a time series is placed on the right axis.
		/// </summary>
		public AxisType AxisType { get { return TimeSeries == null ? AxisType.Right : TimeSeries.AxisType; } }


		/// <summary>
		/// GetPoints and Find(DateTime) binary-search this list, so the points are expected to stay
		/// in ascending X and timestamp order.
		/// </summary>
		protected readonly List<DataPoint> Points = new List<DataPoint>();

		/// <summary>
		/// Creates a placeholder point that keeps the X position but is skipped by every drawing
		/// routine.
		/// </summary>
		protected internal virtual DataPoint CreateEmptyPoint(IndexPoint X, int LocalX) { return new DataPoint(this, X, LocalX) { Empty = true }; }

		private class DataPointXComparer : IComparer<DataPoint> {
			public int Compare(DataPoint x, DataPoint y) { return x.X.CompareTo(y.X); }
		}

		public DataSeries(TimeSeriesBase TimeSeries, string Name) : this(TimeSeries, Name, new ChartStyle()) { }
		public DataSeries(TimeSeriesBase TimeSeries, string Name, ChartStyle Style) { this.TimeSeries = TimeSeries; this.Name = Name; this.Style = Style; }

		/// <summary>
		/// Out-of-range indexes return null instead of throwing, and several callers rely on this.
		/// </summary>
		public DataPoint this[int index] { get { return 0 <= index && index < Points.Count ? Points[index] : null; } }

		public int Count { get { return Points.Count; } }

		/// <summary>
		/// Walks back from the end to the last non-empty point. Returns null when the list is empty
		/// or all points are empty.
		/// </summary>
		public DataPoint LastVisible
		{
			get {
				for ( int i = Points.Count - 1; i >= 0; i-- )
				{
					DataPoint pnt = Points[i];
					if ( !pnt.Empty ) return pnt;
				}

				return null;
			}
		}

		/// <summary>
		/// Both return 0 for an empty series, so a caller cannot tell an empty series from one
		/// whose point has X 0.
		/// </summary>
		public int FirstX { get { return Count > 0 ? this[0].X : 0; } }
		public int LastX { get { return Count > 0 ? this[Count - 1].X : 0; } }

		protected void Add(DataPoint dp, bool raise_event)
		{
			Points.Add(dp);
			// Reported as one point added at the end.
			if (raise_event) RaiseSeriesChanged(DataChangedMode.AddTrail, 1);
		}

		private Area _AssignedArea;
		public Area AssignedArea { get { return _AssignedArea; } internal set { _AssignedArea = value; } }

		#region LocalAlign
		/// <summary>Aligns this series to master series using the master series LocalX and IndexX</summary>
		public void LocalAlign(DataSeries MasterSeries)
		{
			// Points already in this series are not compared with the master's. Only master
			// positions beyond this series' current count are appended as empty points, each
			// copying the master's IndexX and LocalX. No SeriesChanged event is raised.
			if ( Count == 0 )
				for ( int i = 0; i < MasterSeries.Count; i++ )
				{
					DataPoint dp = CreateEmptyPoint(MasterSeries[i].IndexX, MasterSeries[i].LocalX);
					this.Points.Add(dp);
				}
			else
				for ( int i = Count; i < MasterSeries.Count; i++ )
				{
					DataPoint dp = CreateEmptyPoint(MasterSeries[i].IndexX, MasterSeries[i].LocalX);
					this.Points.Add(dp);
				}
		}
		#endregion

		#region LastVisible
		internal void UpdateLastVisible() 
		{
		}
		#endregion

		public void Clear()
		{
			Points.Clear();
			// Clearing is reported as Insert with a count of 0.
			RaiseSeriesChanged(DataChangedMode.Insert, 0);
		}

		public void ResetExternalColors(bool UpdateLastOnly)
		{
			if (Points.Count == 0) return;
			// With UpdateLastOnly the loop starts at the last index and resets just that point.
			// Otherwise it resets every point.
			for ( int i = UpdateLastOnly ? Points.Count - 1 : 0; i < Points.Count; i++ )
			{
				Points[i].Style.ExternalColor = (ExternalColoring)Color.Empty;
				Points[i].Style.Width = 0;
			}
		}

		private bool _Selected;
		public bool Selected 
		{
			get { return _Selected; }
			set 
			{
				// The equality check ends the recursion when the value is passed down to the
				// sub-series, and it skips the redraw when nothing changes.
				if ( _Selected != value )
				{
					_Selected = value;

					if ( TimeSeries != null )
						foreach ( DataSeries ds in TimeSeries.SubSeries ) ds.Selected = value;

					if ( AssignedArea != null ) AssignedArea.Chart.InvalidateAll();
				}
			}
		}

		/// <summary>
		/// While selected, the shared red pen is one pixel wider than Style.Width, for example
		/// width 3 for a style width of 2.
		/// </summary>
		protected Pen CurrentPen { get { if ( Selected ) {if ( _SelectedPen == null ) _SelectedPen = new Pen(Color.Red); _SelectedPen.Width = (Style.Width+1); return _SelectedPen; } else return Style.Pen; } }
		protected Brush CurrentBrush { get { if ( Selected ) { if ( _SelectedBrush == null ) _SelectedBrush = new SolidBrush(Color.Red); return _SelectedBrush; } else return Style.Brush; } }

		/// <summary>
		/// -1 means every Y value is drawn. A subclass that returns an index draws only that value
		/// in the line, step, spline and point routines.
		/// </summary>
		protected virtual int KeyYIndex { get { return -1; } }

		/// <summary>
		/// Chart types with no case here draw nothing in this method. Draw is virtual, so a
		/// subclass can handle them.
		/// </summary>
		public virtual void Draw(Graphics g, int fromIndex, int toIndex)
		{
			switch ( Style.ChartType )
			{
				case SeriesChartType.Line:
					DrawLines(g, fromIndex, toIndex);
					break;
				case SeriesChartType.Point:
					DrawPoints(g, fromIndex, toIndex);
					break;
				case SeriesChartType.Range:
					DrawRange(g, fromIndex, toIndex);
					break;
				case SeriesChartType.Column:
					DrawColumns(g, fromIndex, toIndex);
					break;
				case SeriesChartType.Area:
				case SeriesChartType.SplineArea:
					DrawArea(g, fromIndex, toIndex);
					break;
				case SeriesChartType.StepLine:
					DrawStepLines(g, fromIndex, toIndex);
					break;
				case SeriesChartType.Spline:
					DrawSplines(g, fromIndex, toIndex);
					break;
			}

			if ( Style.ChartType != SeriesChartType.None ) DrawMarkers(g, fromIndex, toIndex);
		}

		internal static void DrawLine(Graphics g, Pen pen, PointF p1, PointF p2) { DrawLine(g, pen, p1.X, p1.Y, p2.X, p2.Y); }
		/// <summary>
		/// Segments with a NaN or infinite coordinate are skipped, and any exception thrown by GDI+
		/// is caught, so one bad segment does not stop the rest of the series from drawing.
		/// </summary>
		internal static void DrawLine(Graphics g, Pen pen, float x0, float y0, float x1, float y1)
		{
			try
			{
				if ( IsValidDouble(x0) && IsValidDouble(x1) && IsValidDouble(y0) && IsValidDouble(y1) )
					g.DrawLine(pen, x0, y0, x1, y1);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The float is widened to double for the checks, so NaN and infinity keep their meaning.
		/// </summary>
		internal static bool IsValidDouble(float x) { return !double.IsNaN(x) && !double.IsInfinity(x); }
		internal static bool IsValidPoint(PointF pnt) { return IsValidDouble(pnt.X) && IsValidDouble(pnt.Y); }

		private void DrawSplines(Graphics g, int fromIndex, int toIndex)
		{
			if ( KeyYIndex != -1 ) DrawSpline(g, fromIndex, toIndex, KeyYIndex);
			else for ( int i = 0; i < CountY; i++ ) DrawSpline(g, fromIndex, toIndex, i);
		}

		private void DrawSpline(Graphics g, int fromIndex, int toIndex, int i)
		{
			PointF[] points = GetPoints(fromIndex, toIndex, i);
			// DrawCurve needs at least two points, so a single visible point draws no spline.
			if ( points.Length > 1 ) g.DrawCurve(CurrentPen, points);
		}

		/// <summary>
		/// Polygon vertices on a unit circle, starting straight up at -π/2 because GDI+ y grows
		/// downward. With Double, every odd vertex has radius 0.5 and the step is halved. For
		/// example, Star5 has 10 vertices 36° apart that alternate between radius 1 and 0.5.
		/// DrawStar scales the shape to the marker size.
		/// </summary>
		private class Star
		{
			public readonly int Count;
			public readonly PointF[] Points;
			public readonly bool Double;

			public Star(int Count, bool Double)
			{
				this.Count = Count;
				this.Double = Double;
				Points = new PointF[Count * (Double ? 2 : 1)];

				double delta = 2 * Math.PI / Count;
				if ( Double ) delta /= 2;

				double alpha = -Math.PI / 2;
				for ( int i = 0; i < Points.Length; i++ )
				{
					double len = 1;
					if ( Double && i % 2 == 1 ) len = 0.5;

					Points[i] = new PointF((float)(len * Math.Cos(alpha)), (float)(len * Math.Sin(alpha)));
					alpha += delta;
				}
			}
		}

		private static Star Diamond = new Star(4, false),
			Triangle = new Star(3, false),
			Star4 = new Star(4, true),
			Star5 = new Star(5, true),
			Star6 = new Star(6, true),
			Star10 = new Star(10, true);


		private void DrawStepLines(Graphics g, int fromIndex, int toIndex)
		{
			if ( KeyYIndex != -1 ) DrawStepLine(g, fromIndex, toIndex, KeyYIndex);
			else for ( int i = 0; i < CountY; i++ ) DrawStepLine(g, fromIndex, toIndex, i);
		}

		private void DrawStepLine(Graphics g, int fromIndex, int toIndex, int i_series)
		{
			List<DataPointStyle> styles = new List<DataPointStyle>();
			PointF[] points = GetPoints(fromIndex, toIndex, i_series, styles);
			if ( points.Length > 1 )
			{
				PointF[] new_points = new PointF[points.Length * 2 - 1];

				for ( int i = 1; i < points.Length; i++ )
				{
					new_points[i * 2 - 1] = new PointF(points[i].X, points[i - 1].Y);
					new_points[i * 2] = points[i];
				}

				new_points[0] = points[0];

				// A clone is used so that per-point colour and width changes never alter the
				// shared or style pen.
				using ( Pen _stepPen = CurrentPen.Clone() as Pen )
					for ( int i = 0; i < points.Length - 1; i++ )
					{
						float x1 = points[i].X;
						float y1 = points[i].Y;
						float x2 = points[i + 1].X;
						float y2 = points[i + 1].Y;

						if ( !Selected )
						{
							DataPointStyle style = styles[i];

							_stepPen.Color = (style.Color != Color.Empty ? style.Color : CurrentPen.Color);
							_stepPen.Width = (style.Width > 0 ? (float)style.Width : CurrentPen.Width);
						}

						DrawLine(g, _stepPen, x1, y1, x2, y1);
						DrawLine(g, _stepPen, x2, y1, x2, y2);
					}
			}
		}

		private void DrawArea(Graphics g, int fromIndex, int toIndex)
		{
			// Uses the key Y value, or the first Y value when KeyYIndex is -1.
			int i = Math.Max(KeyYIndex, 0);
			PointF[] points = GetPoints(fromIndex, toIndex, i);
			float zero_y = AxisY.ValueToPixels(0);
			if ( points.Length > 1 )
			{
				// Closes the polygon down to the zero line. For example, A, B, C becomes A, B, C,
				// (C.x, zero), (A.x, zero).
				Array.Resize(ref points, points.Length + 2);
				points[points.Length - 1] = new PointF(points[0].X, zero_y);
				points[points.Length - 2] = new PointF(points[points.Length - 3].X, zero_y);
				try { g.FillPolygon(CurrentBrush, points); }
				catch { }
			}
		}

		private void DrawColumns(Graphics g, int fromIndex, int toIndex)
		{
			float xScale = AssignedArea.Chart.XScale;

			// The width is half the pixel width of one bar, rounded up. For example, an XScale of
			// 7 gives 4.
			float columnWidth = (float)Math.Ceiling(xScale * 0.5F);
			if ( double.IsInfinity(columnWidth) ) columnWidth = 1;

			using ( Pen pen = CurrentPen.Clone() as Pen )
			{
				pen.Width = columnWidth;

				int i = Math.Max(KeyYIndex, 0);
				List<DataPointStyle> styles = new List<DataPointStyle>(toIndex - fromIndex + 1);
				PointF[] points = GetPoints(fromIndex, toIndex, i, styles);

				float zero_y = AxisY.ValueToPixels(0);
				// The zero line is clamped into the area's height, so columns for values beyond
				// the visible range start at the area's edge.
				zero_y = Math.Min(AssignedArea.PhisicalHeight, Math.Max(0, zero_y));

				for ( int j = 0; j < points.Length; j++ )
				{
					PointF p2 = points[j];
					if ( !double.IsInfinity(points[j].Y) && !double.IsNaN(points[j].Y) )
					{
						// Each column runs from the zero line to the point. When EqualDouble, with
						// tolerance argument 1, reports the point at the zero line, the start is
						// moved one pixel up so the segment is not zero-length.
						if ( TORLAFEN.UI.Tools.EqualDouble(p2.Y, zero_y, 1) ) p2.Y = zero_y - 1; else p2.Y = zero_y;

						if ( !Selected )
						{
							pen.Color = (styles[j].Color != Color.Empty ? styles[j].Color : CurrentPen.Color);
							// A point style's width is added to the column width rather than
							// replacing it.
							pen.Width = (styles[j].Width > 0 ? columnWidth + styles[j].Width : columnWidth);
						}

						DrawLine(g, pen, p2, points[j]);
					}
				}
			}
		}

		private void DrawRange(Graphics g, int fromIndex, int toIndex)
		{
			// A range is the band between Y value 0 and Y value 1. The second edge is reversed so
			// the polygon outline runs out along one edge and back along the other.
			PointF[] points1 = GetPoints(fromIndex, toIndex, 0);
			PointF[] points2 = GetPoints(fromIndex, toIndex, 1);
			if ( points1.Length + points2.Length > 2 )
			{
				PointF[] points = new PointF[points1.Length + points2.Length];
				points1.CopyTo(points, 0);

				Array.Reverse(points2, 0, points2.Length);
				points2.CopyTo(points, points1.Length);

				try { g.FillPolygon(CurrentBrush, points); }
				catch { }
			}
		}

		protected void DrawLines(Graphics g, int fromIndex, int toIndex) 
		{
			// Anti-aliasing is switched on only for solid pens. The graphics state is restored in
			// finally, so the setting does not outlast the call.
			GraphicsState state = g.Save();
			try
			{
				if ( CurrentPen.DashStyle == DashStyle.Solid) 
					ChartControl.SetAntiAlias(g, true);

				if ( KeyYIndex == -1 ) for ( int i = 0; i < CountY; i++ ) DrawLines(g, fromIndex, toIndex, i);
				else DrawLines(g, fromIndex, toIndex, KeyYIndex);
			}
			finally
			{
				g.Restore(state);
			}
		}
		
		protected void DrawLines(Graphics g, int fromIndex, int toIndex, int i_subseries)
		{
			List<DataPointStyle> styles = new List<DataPointStyle>();
			PointF[] points = GetPoints(fromIndex, toIndex, i_subseries, styles);
			if ( points.Length > 1 )
			{
				// Drops points whose Y is not finite or whose absolute value exceeds 10000, and
				// moves later points and their styles left in place. For example, Y values 10,
				// NaN, 20, 30 become 10, 20, 30 after one resize, keeping points and styles at
				// matching indexes.
				int empties = 0;
				for ( int i = 0; i < points.Length; i++ ) 
				{
					float y = points[i].Y;
					if ( double.IsInfinity(y) || double.IsNaN(y) || Math.Abs(y) > 10000 ) empties++;
					else if ( empties > 0 ) 
					{
						points[i - empties] = points[i];
						styles[i - empties] = styles[i];
					}
				}

				if ( empties > 0 ) 
				{
					Array.Resize(ref points, points.Length - empties);
					styles.RemoveRange(styles.Count - empties, empties);
				}

				// The check repeats because dropping points can leave fewer than two.
				if ( points.Length > 1 ) 
				{
						using ( Pen lines = CurrentPen.Clone() as Pen )
						{
							int Count = points.Length - 1;

							bool selected = Selected;

							// Segment i takes its colour and width from the style of its starting
							// point and falls back to the series pen for unset values. The clone
							// is not recoloured while the series is selected, so it stays red.
							for ( int i = 0; i < Count; i++ )
							{
								if ( !selected )
								{
									if ( styles[i].Color != Color.Empty ) lines.Color = styles[i].Color; else lines.Color = CurrentPen.Color;
									if ( styles[i].Width > 0 ) lines.Width = (float)styles[i].Width; else lines.Width = CurrentPen.Width;
								}

								DrawLine(g, lines, points[i], points[i+1]);
							}
						}

				}
			}
		}

		protected PointF[] GetPoints(int fromIndex, int toIndex, int subseries) { return GetPoints(fromIndex, toIndex, subseries, null); }
		/// <summary>
		/// Throws when no area is assigned, as does GetPoints, which uses it.
		/// </summary>
		public AxisY AxisY { get { return AxisType == AxisType.Right ? AssignedArea.AxisY : AssignedArea.AxisY2; } }

		protected PointF[] GetPoints(int fromIndex, int toIndex, int subseries, List<DataPointStyle> styles)
		{
			// The probe point carries fromIndex as its X, so the binary search finds the first
			// point at or after fromIndex. The complement of a negative result is that insertion
			// index.
			List<PointF> points = new List<PointF>(toIndex - fromIndex + 1);

			DataPoint sm = new DataPoint(null, new IndexPoint(DateTime.MinValue, fromIndex), 0);

			int start = Points.BinarySearch(sm, Singleton<DataPointXComparer>.Instance);
			if ( start < 0 ) start = ~start;

			// When the range spans more than two indexes, one earlier point is also taken so that
			// the segment entering from the left edge is drawn.
			if ( fromIndex < toIndex - 1 ) start = Math.Max(start - 1, 0);

			// Unless toIndex is near the last visible point, one point past toIndex is also taken
			// so the last segment reaches the right edge. A series with no non-empty point takes
			// no extra point.
			DataPoint lastVisible = LastVisible;
			bool withRight = lastVisible != null && toIndex < lastVisible.X - 1;

			int k;
			for ( k = start; k < Count; k++ )
			{
				DataPoint p = this[k];
				// With withRight, the first point beyond toIndex is kept and the flag cleared. The
				// next point beyond toIndex then ends the loop.
				if ( p.X > toIndex ) 
				{
					if (!withRight) break;
					withRight = false;
				}

				if ( !p.Empty )
				{
					// Empty points add nothing to either list, so styles stays the same length as
					// the returned points and parallel to them.
					points.Add(p.ToPointF(subseries));
					if ( styles != null ) styles.Add(p.Style);
				}
			}

			PointF[] res = points.ToArray();

			// Callers treat the result as pixel positions, comparing it with values such as
			// AxisY.ValueToPixels(0).
			AssignedArea.TransformPoints(res, AxisY);

			return res;
		}

		private void DrawPoints(Graphics g, int fromIndex, int toIndex) 
		{
			GraphicsState state = g.Save();
			ChartControl.SetAntiAlias(g, true);

			if ( KeyYIndex != -1 ) DrawPoints(g, fromIndex, toIndex, KeyYIndex);
			else for ( int i = 0; i < CountY; i++ ) DrawPoints(g, fromIndex, toIndex, i);
			
			g.Restore(state);
		}

		private void DrawPoints(Graphics g, int fromIndex, int toIndex, int i) 
		{
			List<DataPointStyle> styles = new List<DataPointStyle>(toIndex - fromIndex + 1);
			PointF[] points = GetPoints(fromIndex, toIndex, i, styles);

			Color lastColor = Color.Empty;
			bool toDispose = false;
			Brush brush = CurrentBrush;
			for ( int j = 0; j < points.Length; j++ ) 
			{
				// The marker size comes from the pen width unless the point's own style sets a
				// positive width. For example, a width of 2 gives a 3-pixel marker through
				// PointScale.
				int width = (int)(CurrentPen.Width);
				if ( styles[j].Color != Color.Empty && !Selected ) 
				{
					// A brush is created only when the colour changes, and the previous one is
					// disposed.
					if (styles[j].Color != lastColor) 
					{
						if ( toDispose ) brush.Dispose();
						brush = new SolidBrush(styles[j].Color);
						toDispose = true;
						lastColor = styles[j].Color;
					}
				}
				else 
				{
					// Points without their own colour, and every point while the series is
					// selected, use the series brush, which must never be disposed here.
					if ( toDispose ) brush.Dispose();
					brush = CurrentBrush;
					toDispose = false;
					lastColor = CurrentPen.Color;
				}

				if ( styles[j].Width > 0 && !Selected ) width = styles[j].Width; 

				PointF pnt = points[j];

				switch ( Style.MarkerStyle ) 
				{
					case MarkerStyle.None: break;
					case MarkerStyle.Square: DrawSquare(g, brush, pnt, width); break;
					case MarkerStyle.Circle: DrawCircle(g, brush, pnt, width); break;
					// The cross is drawn with lastColor, the colour of the current brush.
					case MarkerStyle.Cross: DrawCross(g, lastColor, pnt, width); break;
					case MarkerStyle.Diamond:
					case MarkerStyle.Triangle:
					case MarkerStyle.Star4: 
					case MarkerStyle.Star5: 
					case MarkerStyle.Star6:
					case MarkerStyle.Star10:
						DrawStar(g, brush, pnt, GetStar(Style.MarkerStyle), width); break;
					default: DrawSquare(g, brush, pnt, width); break;
				}
			}

			// Only a brush created in this method is disposed. The series or selection brush is
			// left alone.
			if ( toDispose ) brush.Dispose();
		}

		private void DrawStar(Graphics g, Brush brush, PointF pnt, Star star, int width)
		{
			GraphicsState state = g.Save();

			// The unit star is scaled so that its outer vertices lie width × 1.5 pixels from the
			// point.
			float starSize = width * PointScale;

			if ( IsValidDouble(starSize) && IsValidPoint(pnt) )
				try
				{
					g.TranslateTransform(pnt.X, pnt.Y);
					g.ScaleTransform(starSize, starSize);
					g.FillPolygon(brush, star.Points, FillMode.Alternate);
				}
				catch
				{
				}

			g.Restore(state);
		}

		private Star GetStar(MarkerStyle markerStyle)
		{
			switch ( markerStyle )
			{
				case MarkerStyle.Diamond: return Diamond;
				case MarkerStyle.Triangle: return Triangle;
				case MarkerStyle.Star4: return Star4;
				case MarkerStyle.Star5: return Star5;
				case MarkerStyle.Star6: return Star6;
				// Any other marker style maps to the ten-pointed star.
				default: return Star10;
			}
		}

		private void DrawCross(Graphics g, Color lastColor, PointF pointF, int width)
		{
			using ( Pen pen = new Pen(lastColor) )
			{
				// Draws a plus sign whose arms are each width × 1.5 pixels long, centred on the
				// point.
				float crossSize = width * PointScale;

				DrawLine(g, pen, pointF.X, pointF.Y - crossSize / 2, pointF.X, pointF.Y + crossSize / 2);
				DrawLine(g, pen, pointF.X - crossSize / 2, pointF.Y, pointF.X + crossSize / 2, pointF.Y);
			}
		}

		private void DrawCircle(Graphics g, Brush brush, PointF pointF, int width)
		{
			// The marker is centred on the point and is width × 1.5 pixels across, as in
			// DrawSquare.
			float markerSize = width * PointScale;
			if ( IsValidDouble(markerSize) && IsValidPoint(pointF) ) 
				g.FillEllipse(brush, pointF.X - markerSize / 2, pointF.Y - markerSize / 2, markerSize, markerSize);
		}

		private void DrawSquare(Graphics g, Brush brush, PointF pointF, int width)
		{
			float markerSize = width * PointScale;
			if ( IsValidDouble(markerSize) && IsValidPoint(pointF) )
				g.FillRectangle(brush, pointF.X - markerSize / 2, pointF.Y - markerSize / 2, markerSize, markerSize);
		}

		private void DrawMarkers(Graphics g, int fromIndex, int toIndex) 
		{ 
		}

		#region SeriesChanged event
		private SeriesChangedDelegate myEvents = null;

		/// <summary>
		/// Subscribing and unsubscribing are synchronized on this instance, so handlers can be
		/// added from several threads.
		/// </summary>
		public event SeriesChangedDelegate SeriesChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { myEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { myEvents -= value; }
		}

		/// <summary>
		/// Handlers receive this series, the kind of change and the number of points involved.
		/// </summary>
		internal void RaiseSeriesChanged(DataChangedMode Mode, int Count) { if ( myEvents != null ) myEvents(this, Mode, Count); }
		#endregion

		public virtual int CountY { get { return 1; } }
		public virtual int AllCountY { get { return CountY; } }

		private string[] _YValueNames;

		public virtual string[] YValueNames 
		{
			get
			{
				if (_YValueNames == null) return new string[] {Name};
			    return _YValueNames;
			}
		}

		/// <summary>
		/// Range is offered only when the series has more than one Y value, because DrawRange reads
		/// Y values 0 and 1.
		/// </summary>
		public virtual IEnumerable<SeriesChartType> AvailableSeriesTypes 
		{
			get 
			{
				if ( CountY == 1 )
					return new SeriesChartType[] {SeriesChartType.None, SeriesChartType.Line, SeriesChartType.Column, SeriesChartType.Area, SeriesChartType.Spline, SeriesChartType.StepLine };
				else
					return new SeriesChartType[] {SeriesChartType.None, SeriesChartType.Line, SeriesChartType.Column, SeriesChartType.Area, SeriesChartType.Spline, SeriesChartType.StepLine, SeriesChartType.Range};
			} 
		}

		#region IEnumerable<DataPoint> Members
		public IEnumerator<DataPoint> GetEnumerator()
		{
			return Points.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion


		public void Dispose()
		{
			// Setting null through the Style setter unhooks and disposes the owned style. The
			// points are left as they are.
			Style = null;		}

		internal void RemoveRange(int start, int count)
		{
			// A count of zero or less does nothing. No SeriesChanged event is raised.
			if (count > 0) Points.RemoveRange(start, count);
		}

		/// <summary>
		/// BinarySearch is called with null as the item, and this comparer substitutes the searched
		/// timestamp for the null argument, so no probe point has to be built.
		/// </summary>
		private class SearchComparer : IComparer<DataPoint>
		{
			private readonly DateTime Timestamp;

			public SearchComparer(DateTime Timestamp) { this.Timestamp = Timestamp; } 

			#region IComparer<DataPoint> Members

			public int Compare(DataPoint x, DataPoint y)
			{
				DateTime leftTimestamp = x != null ? x.Timestamp : Timestamp;
				DateTime rightTimestamp = y != null ? y.Timestamp : Timestamp;

				return leftTimestamp.CompareTo(rightTimestamp);
			}

			#endregion
		}

		public DataPoint Find(DateTime Timestamp, bool OrNearest)
		{
			if ( Count == 0 ) return null;

			int k = Points.BinarySearch(null, new SearchComparer(Timestamp));
			if ( k < 0 ) 
			{
				if (!OrNearest) return null;

				// Without an exact match, the nearest point is the first one later than the
				// timestamp, or the last point when the timestamp is past the end. It is not
				// necessarily the closest point in time.
				k = Math.Min(~k, Count - 1);
			}

			return Points[k];
		}

		/// <summary>
		/// Возвращает точку по отсчету индекса.
		/// </summary>
		public DataPoint Find(int IndexX, bool OrNearest)
		{
			if ( Count == 0 ) return null;

			// A first point without IndexX makes the lookup return null regardless of OrNearest.
			if ( this[0].IndexX == null ) return null;
			if ( IndexX < FirstX ) return OrNearest ? this[0] : null;
			if ( this[Count - 1].IndexX != null && IndexX > LastX ) return OrNearest ? this[Count - 1] :null;

			// The search starts where the point would be if every index had exactly one point,
			// then steps toward IndexX until it finds a match or overshoots. For example, with X
			// values 10, 11, 13, 14, searching 12 starts at X 13, steps back to X 11, sees the
			// direction flip, and returns X 11 when OrNearest is set.
			int i = Math.Min(IndexX - FirstX, Count - 1);
			int prevSign = 0;

			do 
			{
				DataPoint pnt = this[i];
				int sign = -1;
				// A point without IndexX counts as too far right, so the walk moves left past it.
				if ( pnt.IndexX != null ) sign = Math.Sign(IndexX - pnt.X);
				if ( sign == 0 ) return pnt;

				if ( prevSign != 0 && sign != prevSign )
				{
					if (OrNearest) return pnt;
					return null;
				}

				prevSign = sign;
				i += prevSign;
				if ( i < 0 ) 
				{
					if ( OrNearest ) return this[0];
					return null;
				}
			} while ( i <= Count );

			if ( OrNearest ) return this[Count - 1];

			return null;
		}

		internal virtual void GetDataBoxData(int position, NamedDataPairs output)
		{
			// Adds one data-box entry per visible Y value. Nothing is added unless the time series
			// shows a data box and the style colour is neither Transparent nor Empty.
			int[] ys = VisibleYs;

			for ( int i = 0; i < ys.Length; i++ )
				if ( TimeSeries.ShowDataBox && Style.Color != Color.Transparent && Style.Color != Color.Empty )
					output.Add(new SeriesNamedDataPair(this, ys[i], position));
		}

		public int[] VisibleYs 
		{
			get {
				// Multi-value chart types, and series without a key index, show every Y index from
				// 0 to CountY-1. Otherwise only the key index is shown, with 0 used for a negative
				// value.
				if ( Style.ChartType == SeriesChartType.CandleStick ||
					Style.ChartType == SeriesChartType.HLC ||
					Style.ChartType == SeriesChartType.OHLC ||
					Style.ChartType == SeriesChartType.Stock ||
					Style.ChartType == SeriesChartType.Range ||
					KeyYIndex == -1)
				{
					int[] ys = new int[CountY];
					for ( int k = 0; k < CountY; k++ ) ys[k] = k;
					return ys;
				}

				return new int[] { Math.Max(KeyYIndex, 0) };
			}
		}

		internal void WriteXml(XmlWriter xtw)
		{
			// The element is named after the runtime type. The finally blocks close the elements
			// even when a write throws, so the writer's nesting stays balanced.
			xtw.WriteStartElement(this.GetType().Name);

			try
			{
				xtw.WriteAttributeString("Name", Name);
				if ( TimeSeries != null )
				{
					xtw.WriteAttributeString("TimeSeries", TimeSeries.Title);
					xtw.WriteAttributeString("TimeSeriesID", TimeSeries.ID.ToString());
				}
				xtw.WriteAttributeString("Offset", Offset.ToString());
				xtw.WriteAttributeString("Selected", Selected.ToString());
				xtw.WriteAttributeString("CountY", CountY.ToString());
				xtw.WriteAttributeString("Visible", Visible.ToString());

				
				xtw.WriteAttributeString("ChartType", Style.ChartType.ToString());

				xtw.WriteStartElement("points");

				try
				{
					xtw.WriteAttributeString("Count", Count.ToString());
					foreach ( DataPoint pnt in Points )
						pnt.WriteXml(xtw);
				}
				finally
				{
					xtw.WriteEndElement();
				}
			}
			finally
			{
				xtw.WriteEndElement();
			}
		}

		#region IClosePriceArray Members

		DataPoint GetPoint(int Bar, SeriesOrder SeriesOrder)
		{
			// Bar is converted to a direct index in the order given, and the out-of-range-safe
			// indexer then returns null for a bar past the ends.
			Bar = this.ToDirectIndex(Bar, SeriesOrder);
			return this[Bar];
		}

		public override bool IsEmpty(int BarDirectIndex)
		{
			DataPoint pnt = GetPoint(BarDirectIndex, SeriesOrder.Direct);
			return pnt == null || pnt.Empty;
		}

		public override double this[int Bar, SeriesOrder SeriesOrder]
		{
			get
			{
				DataPoint pnt = GetPoint(Bar, SeriesOrder);
				// Missing and empty points both read as NaN.
				if (pnt == null || pnt.Empty) return double.NaN;
				return pnt.Y;
			}
			set 
			{
				DataPoint pnt = GetPoint(Bar, SeriesOrder);
				if ( pnt != null ) 
				{
					// Writing NaN marks the point empty and leaves its old Y unchanged. A bar with
					// no point ignores the write.
					pnt.Empty = double.IsNaN(value);
					if ( !pnt.Empty ) pnt.Y = value;
				}
			}
		}


		public override int Length { get { return Count; } }
		public override PointStyles PointStyles
		{
			get
			{
				// Created on the first request and reused afterwards.
				if ( _ColorArr == null ) _ColorArr = new PointStyles(this);
				return this._ColorArr;
			}
		}

		DataPointStyle IPointStyles.this[int Bar, SeriesOrder SeriesOrder] 
		{
			get 
			{
				// There is no null check here, so a bar with no point throws instead of returning
				// a style.
				return GetPoint(Bar, SeriesOrder).Style;
			}
		}

		#endregion

		#region ITimeArr Members

		DateTime ITimeArr.this[int Bar]
		{
			get 
			{
				DateTime res = DateTime.MinValue;
				// Bars count back from the end, and negative bars are clamped to 0. Stock points
				// report their close time, and a point with no point at the bar gives
				// DateTime.MinValue.
				DataPoint pnt = GetPoint(Math.Max(0, Bar), SeriesOrder.Back);
				if ( pnt != null ) 
				{
					if (pnt is StockPoint) res = (pnt as StockPoint).CloseTimestamp; else res = pnt.Timestamp;
					if (res == DateTime.MaxValue) res = DateTime.Now; //for Indicators and constant series
				}
				return res;
			}
		}

		private PointStyles _ColorArr;

		#endregion

		public override ITimeArr Timestamps { get { return this; } }

		public override string Text { get { return TimeSeries.Title; } }

		internal void AxisTypeChanged()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
