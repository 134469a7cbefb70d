/*
 * Draws fan rays from the first point to the vertical through the second point, one per active
 * level, and hit-tests the pointer against the same rays.
 */
using System.Drawing;
using TORLAFEN.UI;
using System.Drawing.Drawing2D;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart;

namespace TORLAFEN.Chart.DrawingTools
{
	public class FibonacciFans : Fibonacci
	{
		protected internal override void Draw(System.Drawing.Graphics g)
		{
			PointF p1 = One;
			PointF p2 = Two;
			float L = p1.Y - p2.Y;
			using (Pen pen = LineStyle.Pen.Clone() as Pen)
			{
				for (int i = FirstLevel; i <= LastLevel; i++)
				{
					if (Multicolor) pen.Color = GetColor(i);
					if (pen.Color != System.Drawing.Color.Transparent)
					{
						float R = (float)(L * Levels[i]);
						PointF Start = p1;
						// Level 0 ends at Two and level 1 at Two.X with One's height; L = 80 with
						// 0.5 ends at Two.Y + 40.
						PointF End = new PointF(p2.X, p2.Y + R);
						Draw(g, pen, Start, End, LineMode);
					}
				}
			}
			DrawCorners(g);
		}

		public override bool IsTouched(System.Drawing.Point Location)
		{
			PointF p1 = One;
			PointF p2 = Two;
			float L = p1.Y - p2.Y;
			for (int i = FirstLevel; i <= LastLevel; i++)
			{
				float R = (float)(L * Levels[i]);
				PointF Start = p1;
				PointF End = new PointF(p2.X, p2.Y + R);
				if(DrawingTools.DrawingObject.IsLineTouched(Location, Start, End, LineMode)) return true;
			}
			return false;
		}
		public override RectangleF GetLine(int indx)
		{
			// Works in chart values, not pixels: origin at Corner1, width is the index span,
			// height is the level share of Corner2.Y − Corner1.Y.
			double L = Corner2.Y - Corner1.Y;
			return new RectangleF((float)Corner1.IndexX, (float)Corner1.Y, (float)(Corner2.IndexX - Corner1.IndexX), (float)(L * Levels[indx]));
		}
	}
}
