/*
 * Draws horizontal retracement lines between the two points at each active level, optionally
 * labels their values on the Y axis, and hit-tests against the same lines. When the high/low
 * option is set, every draw first moves the two corners onto the current contract's high and low.
 * Point0, Point100, StartY and EndY are virtual, so a subclass can change where levels are
 * measured from while keeping this loop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using TORLAFEN.UI;
using System.Drawing.Drawing2D;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Controls;
using TORLAFEN.API;

namespace TORLAFEN.Chart.DrawingTools
{
	public class FibonacciRetracements : Fibonacci
	{
		[XmlSerializable]
		[Category("Fibonacci"),DisplayName("Today High/Low")]
		public bool HighLowAssignment
		{
			get
			{
				return _HighLowAssignment;
			}
			set
			{
				if (_HighLowAssignment != value)
				{
					_HighLowAssignment = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Appearance"),DisplayName("Show Runners"), DefaultValue(false)]
		[Description("Indicates whether values should be displayed on the Y axis (in a runner)")]
		[TypeConverter(typeof(BoolOnOffConverter))]
		[XmlSerializable]
		public bool ShowRunners
		{
			get
			{
				return _ShowRunners;
			}
			set
			{
				if (_ShowRunners != value)
				{
					_ShowRunners = value;
					RaiseRefresh();
				}
			}
		}

		protected override TORLAFEN.Chart.DrawingTools.CornerType Corners
		{
			get
			{
				return CornerType.Rectangle;
			}
		}

		protected virtual PointF Point100
		{
			get { return One; }
		}

		protected virtual PointF Point0
		{
			get { return Two; }
		}

		protected internal override void Draw(System.Drawing.Graphics g)
		{
			
			// Uses the first series backed by HistoryTimeSeries; the corners change only when a
			// contract with a current price is found.
			if (HighLowAssignment)
			{
				TimeSeriesBase sers = null;
				foreach (DataSeries ser in Owner.SeriesList)
				{
				    if (ser.TimeSeries is HistoryTimeSeries)
				    {
				        sers = ser.TimeSeries;
				        break;
				    }
				}
                if (sers != null && sers.ContractInfo is ContractInfo)
                {
                    Contract c = (sers.ContractInfo as ContractInfo).Contract;
                    if ((c != null) && (c.CurrentPrice != null))
                    {
                        // The price nearer to Corner1 goes to Corner1. Example: Corner1.Y 105,
                        // high 110, low 90: 5 < 15, so Corner1 becomes 110 and Corner2 90.
                        if (Math.Abs(Corner1.Y - c.CurrentPrice.HighPrice) < Math.Abs(Corner1.Y - c.CurrentPrice.LowPrice))
                        {
                            Corner1.Y = c.CurrentPrice.HighPrice;
                            Corner2.Y = c.CurrentPrice.LowPrice;
                        }
                        else
                        {
                            Corner2.Y = c.CurrentPrice.HighPrice;
                            Corner1.Y = c.CurrentPrice.LowPrice;
                        }
                    }
                }
            }

            PointF p1 = Point100;
			PointF p2 = Point0;
			// Pixel span for line positions; LV is the same span in chart values, used for the
			// runner labels.
			float L = p1.Y - p2.Y;
			double LV = EndY - StartY;
			// A clone, so per-level colors leave the shared style pen untouched; the using block
			// disposes it.
			using (Pen pen = LineStyle.Pen.Clone() as Pen)
			{
				for (int i = FirstLevel; i <= LastLevel; i++)
				{
					if (Multicolor) pen.Color = GetColor(i);
					if (pen.Color != System.Drawing.Color.Transparent)
					{
						float R = (float)(L * Levels[i]);
						// Level 0 lies at Point0's height and level 1 at Point100's, spanning the
						// x range between the two points.
						PointF Start = new PointF(p1.X, p2.Y + R);
						PointF End = new PointF(p2.X, Start.Y);
						Draw(g, pen, Start, End, LineMode);
						if (ShowRunners && (AxisY != null))
						{
							// Example: StartY 90, EndY 110 and level 0.382 give 90 + 20 × 0.382 =
							// 97.64.
							double v = StartY + LV * Levels[i];
							DrawRunner(g, v, pen.Color, true);
						}
					}
				}
			}
			DrawCorners(g);
		}

		protected virtual double StartY
		{
			get
			{
				return Corner2.Y;
			}
		}

		protected virtual double EndY
		{
			get
			{
				return Corner1.Y;
			}
		}

		private void DrawRunner(Graphics g, double value, Color color, bool p)
		{
			// The clip is cleared for the runner, and the saved state is restored in finally even
			// if drawing throws.
			GraphicsState s = g.Save();
			try
			{
				g.ResetClip();
				AxisY.DrawRunner(g, value, color, p);
			}
			finally
			{
				g.Restore(s);
			}
		}

		public override bool IsTouched(System.Drawing.Point Location)
		{
			PointF p1 = Point100;
			PointF p2 = Point0;
			float L = p1.Y - p2.Y;
			// Tests every active level, including ones Draw skips as transparent.
			for (int i = FirstLevel; i <= LastLevel; i++)
			{
				float R = (float)(L * Levels[i]);
				PointF Start = new PointF(p1.X, p2.Y + R);
				PointF End = new PointF(p2.X, Start.Y);
				if(DrawingTools.DrawingObject.IsLineTouched(Location, Start, End, LineMode)) return true;
			}
			return false;
		}

		public override RectangleF GetLine(int indx)
		{
			double L = Corner2.Y - Corner1.Y;
			// Zero-height, one-wide rectangle in chart values at Corner1's index, with level 0 at
			// Corner1.Y.
			return new RectangleF((float)Corner1.IndexX, (float)(Corner1.Y + L * Levels[indx]), 1, 0f);
		}

		private bool _HighLowAssignment;
		private bool _ShowRunners;
	}
}
