using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Expressions;
using TORLAFEN.UI;
using TORLAFEN.UI.Expressions;

namespace TORLAFEN.Chart.DrawingTools
{
	/// <summary>
	/// Linear regression channel: the middle line is the least-squares line of the anchored series
	/// over the bars between the corners, the upper and lower lines lie Delta above and below it,
	/// Delta being the largest distance of a value from the middle line.
	/// </summary>
	public class Trend : DrawingObject, ILineProvider
	{
		[XmlSerializable]
		public LineProperties LineStyle = new LineProperties(Color.Gray);

		[XmlSerializable]
		[Browsable(false)]
		public double Delta;

		protected internal override bool AnchorsRequired
		{
			get { return true; }
		}

		protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
		{
			base.Drag(deltaX, deltaY, _TouchedObjectCorner);
			Calculate();
		}

		/// <summary>
		/// Puts both corners on the regression line of the anchored values between them and sets
		/// Delta.
		/// </summary>
		private void Calculate()
		{
			SeriesReference sr = AnchoredSeries;
			if (sr == null)
				return;
			int from = Math.Min(Corner1.IndexX, Corner2.IndexX);
			int to = Math.Max(Corner1.IndexX, Corner2.IndexX);
			List<PointF> pts = new List<PointF>();
			foreach (DataPoint p in sr.DataSeries)
				if (from <= p.X && p.X <= to && !double.IsNaN(p[sr.YIndex]))
					pts.Add(new PointF(p.X, (float)p[sr.YIndex]));
			if (pts.Count < 2)
				return;
			double sx = 0, sy = 0, sxx = 0, sxy = 0;
			foreach (PointF p in pts)
			{
				sx += p.X; sy += p.Y; sxx += p.X * p.X; sxy += p.X * p.Y;
			}
			int n = pts.Count;
			double d = n * sxx - sx * sx;
			if (d == 0)
				return;
			double slope = (n * sxy - sx * sy) / d;
			double offset = (sy - slope * sx) / n;
			Delta = 0;
			foreach (PointF p in pts)
				Delta = Math.Max(Delta, Math.Abs(p.Y - (slope * p.X + offset)));
			Corner1.Y = slope * Corner1.IndexX + offset;
			Corner2.Y = slope * Corner2.IndexX + offset;
		}

		protected internal override void Draw(Graphics g)
		{
			PointF one = One;
			PointF two = Two;
			float up = AxisY.ValueToPixels(Corner1.Y + Delta) - one.Y;
			float down = AxisY.ValueToPixels(Corner1.Y - Delta) - one.Y;
			g.DrawLine(LineStyle.Pen, one, two);
			g.DrawLine(LineStyle.Pen, one.X, one.Y + up, two.X, two.Y + up);
			g.DrawLine(LineStyle.Pen, one.X, one.Y + down, two.X, two.Y + down);
			base.Draw(g);
		}

		/// <summary>
		/// Line 0 is the upper line, 1 the middle, 2 the lower one, as in TrendLevel.
		/// </summary>
		public RectangleF GetLine(int indx)
		{
			double shift = indx == (int)TrendLevel.Up ? Delta : indx == (int)TrendLevel.Down ? -Delta : 0;
			return new RectangleF(Corner1.IndexX, (float)(Corner1.Y + shift), Corner2.IndexX - Corner1.IndexX, (float)(Corner2.Y - Corner1.Y));
		}

		[Browsable(false)]
		public IEnumerable<ExpressionName> LineNames
		{
			get
			{
				yield return new ExpressionName("TrendUp(" + ID + ")", LineStyle.Color, this);
				yield return new ExpressionName("Trend(" + ID + ")", LineStyle.Color, this);
				yield return new ExpressionName("TrendDown(" + ID + ")", LineStyle.Color, this);
			}
		}
	}
}
