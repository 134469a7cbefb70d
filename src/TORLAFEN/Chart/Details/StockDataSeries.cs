/*
 * Holds price bars (high, low, open, close, volume) sorted by timestamp as they arrive singly or
 * in batches, and raises change events that report how many trailing points changed. On intraday
 * timeframes an insertion also closes the bar before it by setting that bar's close time to the
 * new bar's timestamp. Draw picks candlestick or bar (HLC/OHLC) rendering from the style, using
 * coordinates and per-point styles from GetPoints. Align maps each bar onto an index of a given
 * master series, using the bar's open or close time as the history series' ShowOpenTimes setting
 * selects.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

using TORLAFEN.UI;

using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Details
{
	class StockDataSeries : DataSeriesT<StockPoint> , IMasterSeries, IDependedSeries
	{
		public StockDataSeries(TimeSeriesBase TimeSeries, string Name)
			: base(TimeSeries, Name)
		{
		}

		public StockDataSeries(TimeSeriesBase TimeSeries, string Name, ChartStyle Style) 
			: base(TimeSeries, Name, Style)
		{
		}

		/// <summary>
		/// The flag is inverted because AddInternal takes a silent flag instead.
		/// </summary>
		protected internal override void Add(StockPoint dp, bool raise_event)
		{
			AddInternal(dp, !raise_event);
		}


		public StockPoint LastVisible
		{
			get
			{
				return base.LastVisible as StockPoint;
			}
		}

		public override int AllCountY
		{
			get
			{
				return 5;
			}
		}

		/// <summary>
		/// Returns the index where the point ended up. A point newer than the last one is appended,
		/// an unmatched timestamp is inserted at its sorted position, and a matched one has its
		/// values copied into the existing point.
		/// </summary>
		private int AddInternal(StockPoint dp, bool silent)
		{
			int result = Points.BinarySearch(dp);
			if (this.Count == 0 || dp.Timestamp > this[this.Count-1].Timestamp)
			{
				Timeframe t = TimeSeries.CurrentTimeframe;
				// Only intraday bars get close times here. A previous bar whose close time is
				// still DateTime.MaxValue counts as open and is closed at the new bar's timestamp.
				if (!t.IsDaily && this.Points.Count > 0)
				{
					StockPoint p = this.Points[this.Points.Count - 1] as StockPoint;
					if (p.CloseTimestamp == DateTime.MaxValue)
						p.CloseTimestamp = dp.Timestamp;
				}
				Points.Add(dp);
				// Complementing the negative search result gives the insertion index, which here
				// is the appended point's position.
				result = ~result;
			}
			else
				if (result < 0)
				{
					result = ~result;
					Insert(result, dp);

					// Unlike the append path, this overwrites the previous bar's close time even
					// if it was already set, because the inserted bar now follows it.
					if (!TimeSeries.CurrentTimeframe.IsDaily)
						if (result > 0)
							(Points[result - 1] as StockPoint).CloseTimestamp = dp.Timestamp;

				}
				else
				{
					dp.CopyTo(this[result]);
					dp = this[result];
				}
				
			// The count covers every point from the changed index to the end. For example, a point
			// inserted at index 7 of a series that now holds 10 points reports 3.
			if (!silent)
				this.RaiseSeriesChanged(DataChangedMode.AddTrail, this.Count - result);

			return result;
		}

		public int AddRangeInternal(IEnumerable<StockPoint> dps)
		{
			// int.MaxValue stays the result for an empty sequence, and AddRange treats that as
			// nothing added.
			int index = int.MaxValue;

			// Each point is added silently and the lowest touched index is kept, so one event can
			// cover the whole batch.
			foreach (StockPoint dp in dps)
				index = Math.Min(index, AddInternal(dp, true));

			return index;
		}

		protected internal override void AddRange(IEnumerable<StockPoint> dps)
		{
			bool first = Count == 0;
		
			int n = AddRangeInternal(dps);

			if (n != int.MaxValue)
			{
				// A series that was empty before the batch reports an Insert. Otherwise it reports
				// an AddTrail over the points from the lowest touched index onward.
				if (first)
					this.RaiseSeriesChanged(DataChangedMode.Insert, this.Count - n);
				else
					this.RaiseSeriesChanged(DataChangedMode.AddTrail, this.Count - n);
			}

		}

		public void Insert(int pos, StockPoint dp)
		{
			this.Points.Insert(pos, dp);
		}

		/// <summary>
		/// Each value is compared with the point returned by LastVisible before it is written, so
		/// an event is raised only when at least one value actually changed.
		/// </summary>
		public void UpdateLast(double Open, double High, double Low, double Close, int Volume)
		{
			if (this.Count > 0)
			{
				bool updated = false;
				StockPoint last = LastVisible;
				if (last.Volume != Volume)
				{
					updated = true;
					last.Volume = Volume;
				}
				if (last.Open != Open)
				{
					updated = true;
					last.Open = Open;
				}
				if (last.High != High)
				{
					updated = true;
					last.High = High;
				}
				if (last.Low != Low)
				{
					updated = true;
					last.Low = Low;
				}
				if (last.Close != Close)
				{
					updated = true;
					last.Close = Close;
				}
				if (updated)
					RaiseSeriesChanged(DataChangedMode.UpdateLast, 0);
			}
		}
		
		public override void Draw(Graphics g, int fromIndex, int toIndex)
		{
			// OHLC and HLC return without the base drawing. Candlesticks are drawn and then the
			// base drawing still runs, which is all that happens for every other chart type.
			switch(this.Style.ChartType)
			{
				case SeriesChartType.OHLC:
				case SeriesChartType.HLC:
					this.DrawHLC(g, fromIndex, toIndex, this.Style.ChartType == SeriesChartType.OHLC);
					return;

				case SeriesChartType.CandleStick:
					this.DrawCandlestick(g, fromIndex, toIndex);
					break;
			}

			base.Draw(g, fromIndex, toIndex);
		}
		
		/// <summary>
		/// Index 3 is Close in the High, Low, Open, Close order that YValueNames and the GetPoints
		/// calls use.
		/// </summary>
		protected override int KeyYIndex
		{
			get
			{
				return 3;
			}
		}

		private void DrawCandlestick(Graphics g, int fromIndex, int toIndex)
		{
			using (Pen pen = CurrentPen.Clone() as Pen)
			{
				float pixelXScale = AssignedArea.Chart.XScale;
				// The body width is an even pixel count near half the bar spacing. For example, an
				// XScale of 10 gives ceil(2.5) * 2 = 6, and an XScale of 7 gives 4.
				float candleWidth = (float)Math.Ceiling(0.5F * pixelXScale / 2) * 2;
				// Below 3 pixels per bar the body is a single line, below 6 it is a narrow
				// outlined strip, and otherwise it is a filled rectangle.
				bool compact = pixelXScale < 3;
				bool thin = pixelXScale < 6;
				pen.Width = (float)Math.Min(Math.Ceiling(0.25 * pixelXScale), pen.Width);

				List<DataPointStyle> styles = new List<DataPointStyle>(toIndex - fromIndex + 1);
				PointF[] pts = GetPoints(fromIndex, toIndex, 0, styles);
				PointF[] pts_low = GetPoints(fromIndex, toIndex, 1);
				PointF[] pts_close = GetPoints(fromIndex, toIndex, 3);
				PointF[] pts_open = GetPoints(fromIndex, toIndex, 2);

				// The four coordinate arrays are paired by index, so if their lengths differ no
				// candles are drawn.
				if (pts.Length != pts_low.Length || pts_low.Length != pts_close.Length || pts_close.Length != pts_open.Length)
					return;
				
				Color bullCandle = AssignedArea.Chart.BackColor,
					bearCandle = Style.Color;

				// The candle colors come from the history series and replace the values assigned
				// just above.
				HistoryTimeSeries hts = TimeSeries as HistoryTimeSeries;
				bullCandle = hts.BullishCandle;
				bearCandle = hts.BearishCandle;

				Brush bullishCandle = new SolidBrush(bullCandle), bearishCandle = new SolidBrush(bearCandle);

				Pen pen1 = null, pen2 = null;
				try
				{
			
					// The body pens exist only in compact and thin mode, and the finally block
					// disposes them under the same condition.
					if (compact || thin)
					{
						if (compact)
						{
							bullCandle = UI.Tools.MixColor(bullCandle, Style.Color, 1);
							bearCandle = UI.Tools.MixColor(bearCandle, Style.Color, 1);
						}

						pen1 = new Pen(bullCandle);
						pen2 = new Pen(bearCandle);
					}
					
					for (int i = 0; i < pts.Length; i++)
					{
						PointF pt = pts_open[i], pt_close = pts_close[i];
						Color clr = styles[i].Color;
						int width = styles[i].Width;
					
						// A selected series ignores per-point colors and widths and draws with the
						// current pen.
						if (clr == Color.Empty || Selected)
							clr = this.CurrentPen.Color;
						if (width == 0 || Selected)
							width = (int)this.CurrentPen.Width;

						if (compact || thin)
						{
							if (compact)
							{
								pen1.Color = bullCandle;
								pen2.Color = bearCandle;
							}
							else
							{
								pen1.Color = bullCandle;
								pen2.Color = bearCandle;
							}
						}

						pen.Color = clr;
						pen.Width = width;

						// The wick runs from the low point to the high point.
						g.DrawLine(pen, pts_low[i], pts[i]);

						// In screen coordinates a smaller Y is higher, so an open drawn above the
						// close marks a falling bar and gets the bearish pen.
						Pen p = pt.Y < pt_close.Y ? pen2 : pen1;

						// When the point's external color includes the body, the body uses the
						// wick pen.
						if (styles[i].ExternalColor.IncludeBody)
							p = pen;
						
						if (compact)
						{
							g.DrawLine(p, pt, pt_close);
						}
						else
							if (thin)
							{
								// A thin body is two outline lines, one pixel to each side of
								// center, followed by a colored center line shortened by a pixel
								// at each end so it stays inside the outline.
								pt.X--;
								pt_close.X--;
								g.DrawLine(pen, pt, pt_close);
								pt.X += 2;
								pt_close.X += 2;
								g.DrawLine(pen, pt, pt_close);
								pt.X--;
								pt_close.X--;
								if (pt.Y < pt_close.Y)
								{
									pt.Y++;
									pt_close.Y--;
								}
								else
								{
									pt.Y--;
									pt_close.Y++;
								}
								g.DrawLine(p, pt, pt_close);
							}
							else
								if (TORLAFEN.UI.Tools.EqualDouble(pt_close.Y, pt.Y))
								{
									g.DrawLine(pen, (float)Math.Round(pt.X - candleWidth / 2), pt.Y, (float)Math.Round(pt.X + candleWidth / 2), pt.Y);
								}
								else
								{
									
									Brush p1;
									RectangleF rc;
									if (pt.Y < pt_close.Y)
									{
										rc = new RectangleF((float)Math.Round(pt.X - candleWidth / 2), pt.Y, candleWidth, pt_close.Y - pt.Y);
										p1 = bearishCandle;
									}
									else
									{
										rc = new RectangleF((float)Math.Round(pt_close.X - candleWidth / 2), pt_close.Y, candleWidth, pt.Y - pt_close.Y);
										p1 = bullishCandle;
									}

									// A brush made for the external color is disposed right after
									// the fill. The shared bullish and bearish brushes live until
									// the finally block.
									if (styles[i].ExternalColor.IncludeBody)
									{
										p1 = new SolidBrush(styles[i].ExternalColor);
									}

									g.FillRectangle(p1, rc);

									if (styles[i].ExternalColor.IncludeBody)
									{
										p1.Dispose();
									}

									// The outline is drawn after the fill so the fill does not
									// cover it.
									g.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);
								}
					}
				}
				finally
				{
					bullishCandle.Dispose();
					bearishCandle.Dispose();
				
					if (compact || thin)
					{
						pen1.Dispose();
						pen2.Dispose();
					}
				}
			}
		}


		private void DrawHLC(Graphics g, int fromIndex, int toIndex, bool showOpen)
		{
				
			using (Pen pen = CurrentPen.Clone() as Pen)
			{
				float pixelXScale = AssignedArea.Chart.XScale;
				// Open and close ticks reach 40 percent of the bar spacing, for example 4 pixels
				// at an XScale of 10.
				float shift = pixelXScale * 0.4f;
				// Below 1.1 pixels per bar only the high-low lines are drawn, so open and close
				// coordinates are not fetched at all.
				bool compact = pixelXScale < 1.1;
				pen.Width = (float)Math.Min(Math.Ceiling(pixelXScale), pen.Width);

				List<DataPointStyle> styles = new List<DataPointStyle>(toIndex - fromIndex + 1);

				PointF[] pts = GetPoints(fromIndex, toIndex, 0, styles);
				PointF[] pts_low = GetPoints(fromIndex, toIndex, 1);
				PointF[] pts_close = compact ? new PointF[0] : GetPoints(fromIndex, toIndex, 3);
				PointF[] pts_open = compact ? new PointF[0] : GetPoints(fromIndex, toIndex, 2);

				for (int i = 0; i < pts.Length; i++)
				{
					if (styles[i].Color != Color.Empty && !Selected)
						pen.Color = styles[i].Color;
					else
						pen.Color = CurrentPen.Color;
					
					if (styles[i].Width > 0 && !Selected)
						pen.Width = styles[i].Width;
					else
						pen.Width = CurrentPen.Width;

					PointF pt_low = pts_low[i];
					PointF pt_high = pts[i];

					// Pushing both ends out by half the pen width makes the line extend that far
					// beyond the high and low prices.
					pt_low.Y += pen.Width / 2;
					pt_high.Y -= pen.Width / 2;

					g.DrawLine(pen, pt_low, pt_high);

					if (!compact)
					{
						// The close tick points right. The open tick points left and is drawn only
						// for OHLC.
						g.DrawLine(pen, new PointF(pts_close[i].X + shift, pts_close[i].Y), pts_close[i]);
						if (showOpen) g.DrawLine(pen, new PointF(pts_open[i].X - shift, pts_open[i].Y), pts_open[i]);
					}
				}
			}
		}

		public override int CountY
		{
			get
			{
				return 4;
			}
		}

		public override string[] YValueNames
		{
			get
			{
				return new string[] { "High", "Low", "Open", "Close" };
			}
		}
		
		protected internal override DataPoint CreateEmptyPoint(TORLAFEN.Chart.Details.IndexPoint X, int LocalX)
		{
			return new StockPoint(this, X, LocalX);
		}

		public StockPoint CreateEmptyPoint(DateTime Timestamp, DateTime CloseTimestamp, int LocalX)
		{
			return new StockPoint(this, Timestamp, CloseTimestamp, LocalX);
		}

		public override IEnumerable<SeriesChartType> AvailableSeriesTypes
		{
			get
			{
				return
					new SeriesChartType[] {
						SeriesChartType.CandleStick,
						SeriesChartType.HLC, 
						SeriesChartType.OHLC, 
						default(SeriesChartType),
						SeriesChartType.Line, 
						SeriesChartType.Column,
						SeriesChartType.Area,
						SeriesChartType.Spline,
						SeriesChartType.StepLine,
						SeriesChartType.Range,
					};
			}
		}

		public DateTime GetTimestamp(int index)
		{
			// ShowOpenTimes selects whether a bar is identified by its open time or its close
			// time.
			return (TimeSeries as HistoryTimeSeries).ShowOpenTimes ? this[index].Timestamp : this[index].CloseTimestamp;
		}

		#region IMasterSeries Members


		public IndexPoint GetIndex(int index)
		{
			throw new Exception("GetIndex is not implemented");
		}

		public IndexPoint GetIndex(DateTime dt, bool exact, bool open_time)
		{
			throw new Exception("GetIndex is not implemented");
		}

		#endregion


		#region IMasterSeries Members

		/// <summary>
		/// Gives the X index of the last visible point, or -1 when there is none.
		/// </summary>
		int IMasterSeries.LastVisible
		{
			get {
				return base.LastVisible == null ? -1 : base.LastVisible.X;
			}
		}

		#endregion

		#region IMasterSeries Members

		/// <summary>
		/// A bar's index is looked up again on the master series when it has none, when its time
		/// differs from the index's raw timestamp, when an open-ended bar (close time
		/// DateTime.MaxValue) is no longer last, or whenever replace_index is set. Each new index
		/// is reported to TimeSeries.
		/// </summary>
		public void Align(IMasterSeries MasterSeries, int from, int count, bool replace_index)
		{
			DataPoint p = Find(from, true);
			int pos = 0;
			if (p != null)
				pos = Math.Max(0, p.LocalX - 1);
			// The scan starts two below the found point's LocalX, clamped to 0. When no point is
			// found it starts from the first point.
			for (int i = Math.Max(0, pos - 1); i < Count; i++)
			{
				StockPoint sp = this[i];
				DateTime dt = (TimeSeries as HistoryTimeSeries).ShowOpenTimes ? sp.Timestamp : sp.CloseTimestamp;
				if (sp.IndexX == null || (dt != DateTime.MaxValue && sp.IndexX.RawTimestamp != dt || dt == DateTime.MaxValue && i < Count - 1 || replace_index))
				{
					sp.IndexX = MasterSeries.GetIndex(dt, true, false);
					TimeSeries.OnIndexPointChanged(sp);
				}
			}
		}

		#endregion

	}
}
