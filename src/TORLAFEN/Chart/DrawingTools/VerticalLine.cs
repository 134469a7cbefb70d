/*
 * Draws a vertical line at Corner1's index. Dragging a single corner can only move it up or down,
 * while a whole-line drag moves it freely.
 */
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.DrawingTools
{
	public class VerticalLine : Line
	{
		public VerticalLine() : base()
		{
		}
		
		protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
		{
			// Only a whole-object drag (corner -1) keeps deltaX, so a single corner stays in its
			// column.
			base.Drag(_TouchedObjectCorner == -1 ? deltaX : 0, deltaY, _TouchedObjectCorner);
		}
		
		protected internal override void Draw(Graphics g)
		{
			PointF pt1 = One;
			PointF pt2 = Two;

			if(LineMode == LineMode.Finite)
				Draw(g, LineStyle.Pen, pt1, new PointF(pt1.X, pt2.Y), LineMode);
			else
			{
				// Outside finite mode, a point one pixel from One gives the direction. Its sign
				// depends on which corner has the larger value.
				int moveY = Corner1.Y < Corner2.Y ? -1 : 1;
				Draw(g, LineStyle.Pen, One, new PointF(One.X, One.Y + moveY), LineMode);
			}
			
			DrawCorners(g);
		}
		
		public override bool IsTouched(Point Location)
		{
			if(LineMode == LineMode.Finite)
				return base.IsTouched(Location);
			else
			{
				int moveY = Corner1.Y < Corner2.Y ? -1 : 1;
				return DrawingObject.IsLineTouched(Location, One, new PointF(One.X, One.Y + moveY), LineMode);
			}
		}
		
		public override RectangleF GetLine(int indx)
		{
			return new RectangleF(Corner1.IndexX, (float)Corner1.Y, 0, 1);
		}
	}
}
