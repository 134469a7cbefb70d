/*
 * Projects Fibonacci levels from a third anchor point: the first two points set the size of a move
 * and P3 is where the projected levels start. It reuses the retracement drawing by overriding
 * Point0, Point100, StartY and EndY, so the same level loop measures from P3 by the span between
 * the first two points. P3 stays undefined until it is assigned or dragged; until then only the
 * legs and corner handles are drawn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using TORLAFEN.UI;
using System.Drawing.Drawing2D;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart;

namespace TORLAFEN.Chart.DrawingTools
{
	public class FibonacciExtension : FibonacciRetracements
	{
		private bool _Defined;
		private DrawingObjectPoint _P3 = new DrawingObjectPoint();

		public FibonacciExtension()
		{
			Multicolor = true;
		}
		[Browsable(false)]
		[XmlSerializable]
		public new bool HighLowAssignment
		{
			get
			{
				return base.HighLowAssignment;
			}
			set
			{
				// Always stores false, so the base class's high/low snapping stays off.
				base.HighLowAssignment = false;
			}
		}

		protected override double StartY
		{
			get
			{
				return P3.Y;
			}
		}

		protected override double EndY
		{
			get
			{
				// Example: Corner1.Y 100, Corner2.Y 120 and P3.Y 150 give 170, so runners read 150
				// + 20 × level.
				return P3.Y + Corner2.Y - Corner1.Y;
			}
		}

		
		protected override PointF Point0
		{
			get
			{
				return P3.Physical;
			}
		}

		protected override PointF Point100
		{
			get
			{
				// The one-pixel x offset points towards One; when both points share an x it leans
				// left.
				int Direction = Math.Sign(One.X - Two.X);
				if (Direction == 0) Direction = -1;
				PointF pt = Point0;
				// This y makes the base loop's pixel span Two.Y − One.Y, measured from P3's screen
				// position.
				return new PointF(pt.X + Direction, P3.Physical.Y - (One.Y - Two.Y));
			}
		}

		[Browsable(false), XmlSerializable]
		public DrawingObjectPoint P3
		{
			get { return _P3; }
			set { _P3 = value; _Defined = true; }
		}

		public override RectangleF[] CornerList
		{
			get
			{
				return new RectangleF[] { GetCorner(One), GetCorner(Two), GetCorner(P3.Physical) };
			}
		}

		public override TORLAFEN.Chart.Details.Area Owner
		{
			get { return base.Owner; }
			set
			{
				base.Owner = value;
				// Re-links P3 to this object each time the owner is set.
				P3.DrawingObject = this;
			}
		}


		protected internal override void Draw(System.Drawing.Graphics g)
		{
			Draw(g, LineStyle.Pen, One, Two, LineMode.Finite);
			if(!P3.IsUndefined) Draw(g, LineStyle.Pen, Two, P3.Physical, LineMode.Finite);
			// Level lines appear only once P3 has been defined.
			if (_Defined) base.Draw(g); else DrawCorners(g);
		}

		public override bool IsTouched(System.Drawing.Point Location)
		{
			if (DrawingTools.DrawingObject.IsLineTouched(Location, One, Two, LineMode.Finite)) return true;
			if (P3.IsUndefined) return false;
			return DrawingTools.DrawingObject.IsLineTouched(Location, Two, P3.Physical, LineMode.Finite) || base.IsTouched(Location);
		}

		protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
		{
			// Corner 2 is P3's handle in CornerList; -1 runs both branches, moving P3 and then the
			// first two points.
			if (_TouchedObjectCorner == 2 || _TouchedObjectCorner == -1)
			{
				// The first grab of P3 places it at Corner2's index, halfway between the two
				// corner values.
				if (P3.IsUndefined)
				{
					P3.IndexX = Corner2.IndexX;
					P3.Y = (Corner1.Y + Corner2.Y) / 2.0;
				}
				// The x delta is truncated to whole indexes; a positive deltaY lowers P3.Y.
				P3.IndexX += (int)deltaX;
				P3.Y -= deltaY;
				if (_TouchedObjectCorner == 2) Owner.Chart.Invalidate();
				_Defined = !P3.IsUndefined;
			}
			if (_TouchedObjectCorner < 2)
			{
				base.Drag(deltaX, deltaY, _TouchedObjectCorner);
				// Until P3 is defined, it keeps following the first two points at that default
				// spot.
				if (!_Defined)
				{
					P3.IndexX = Corner2.IndexX;
					P3.Y = (Corner1.Y + Corner2.Y) / 2.0;
				}
			}
		}

		public override bool Inside(int from, int to)
		{
			// Also counts as inside when P3's index lies within from..to inclusive.
			return base.Inside(from, to) || ((from <= P3.IndexX) && !(P3.IndexX > to));
		}

		public override double MinY
		{
			get
			{
				return Math.Min(base.MinY, P3.Y);
			}
		}

		public override double MaxY
		{
			get
			{
				return Math.Max(base.MaxY, P3.Y);
			}
		}

		protected internal override void DetachPoints()
		{
			base.DetachPoints();
			P3.DetachIndexPoint();
		}
	}
}
