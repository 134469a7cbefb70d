/*
 * Draws concentric circles centred on the second point, with radii equal to each active level
 * value times the distance between the two points, and hit-tests the pointer against those
 * circles. Line-end options inherited from the base are hidden from the property grid, and no
 * expression names are offered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using TORLAFEN.UI;
using System.Drawing.Drawing2D;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart;

namespace TORLAFEN.Chart.DrawingTools
{
	public class FibonacciArcs : Fibonacci
	{
	    /// <summary>
	    /// Hidden from the property grid but still serialized; the two cap properties below work
	    /// the same way.
	    /// </summary>
	    [Browsable(false)]
		[XmlSerializable]
		public new LineMode LineMode
		{
			get { return base.LineMode; }
			set { base.LineMode = value; }
		}

		[Browsable(false), XmlSerializable]
		public new LineCap StartCap
		{
			get
			{
				return base.StartCap;
			}
			set
			{
				base.StartCap = value;
			}
		}

		[Browsable(false), XmlSerializable]
		public new LineCap EndCap
		{
			get
			{
				return base.EndCap;
			}
			set
			{
				base.EndCap = value;
			}
		}


		protected internal override void Draw(System.Drawing.Graphics g)
		{
			PointF p1 = One;
			PointF p2 = Two;
			float L = (float)Math.Sqrt(sqr(p1.X - p2.X) + sqr(p1.Y - p2.Y));
			// Coincident points leave no radius to scale, so only the corner handles are drawn.
			if (double.IsNaN(L) || (L == 0.0f))
			{
				DrawCorners(g);
				return;
			}

			using (Pen pen = LineStyle.Pen.Clone() as Pen)
			{
				// Starts at index 1 or later, skipping the first slot. Example: L = 100 and level
				// 0.618 give R = 61.8, drawn in a 123.6-wide square around Two.
				for (int i = Math.Max(1, FirstLevel); i <= LastLevel; i++)
				{
					if (Multicolor) pen.Color = GetColor(i);
					if (pen.Color != System.Drawing.Color.Transparent)
					{
						float R = (float)(L * Levels[i]);
						g.DrawArc(pen, (float)(p2.X - R), (float)(p2.Y - R), (float)(2 * R), (float)(2 * R), 0.0f, 360.0f);
					}
				}
			}
			DrawCorners(g);
		}

		public override bool IsTouched(System.Drawing.Point Location)
		{
			PointF p1 = One;
			PointF p2 = Two;
			float L = (float)Math.Sqrt(sqr(p1.X - p2.X) + sqr(p1.Y - p2.Y));
			float T = (float)Math.Sqrt(sqr(p2.X - Location.X) + sqr(p2.Y - Location.Y));
			if (float.IsNaN(L)) return base.IsTouched(Location);
			for (int i = FirstLevel; i <= LastLevel; i++)
			{
				float R = (float)(L * Levels[i]);
				// A hit is any point within 5 pixels of an active circle's radius.
				if (Math.Abs(R - T) < 5.0f) return true;
			}
			return false;
		}

		private double sqr(float p)
		{
			return p * p;
		}

		public override IEnumerable<ExpressionName> LineNames
		{
			get { return new List<ExpressionName>(); }
		}
	}
}
