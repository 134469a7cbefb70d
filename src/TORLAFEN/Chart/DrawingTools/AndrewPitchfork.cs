/*
 * Three-point pitchfork made of the line's two corners plus P3. The median ray runs from corner
 * one through the midpoint of corner two and P3, and two parallel rays start at corner two and at
 * P3 with the same direction. Draw and IsTouched work in screen points, while GetLine gives the
 * same three lines in bar index and price for the names in LineNames. Until P3 is set on its own,
 * dragging the first two corners keeps P3 placed from them, and _Defined records whether that has
 * happened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using TORLAFEN.Chart.Expressions;
using TORLAFEN.UI.Expressions;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.DrawingTools
{
	public class AndrewPitchfork : Line
	{
		/// <summary>
		/// False until P3 is assigned or dragged by its own handle; while false, corner drags
		/// reposition P3.
		/// </summary>
		bool _Defined = false;
		DrawingObjectPoint _P3 = new DrawingObjectPoint();

		[Browsable(false), XmlSerializable]
		public DrawingObjectPoint P3
		{
			get
			{
				return _P3;
			}
			set
			{
				_P3 = value;
				_Defined = true;
			}
		}

		public override RectangleF[] CornerList
		{
			get
			{
				return new RectangleF[] { GetCorner(One), GetCorner(Two), GetCorner(P3.Physical) };
			}
		}

		public override Chart.Details.Area Owner
		{
			get
			{
				return base.Owner;
			}
			set
			{
				base.Owner = value;
				P3.DrawingObject = this;
			}
		}

		protected internal override string Tooltip
		{
			get
			{
				string tt = base.Tooltip;
				if (!P3.IsUndefined)
				{
					tt += string.Format("\n{0}: {1:f4}", FormatTimestamp(P3.IndexPoint.Timestamp), P3.Y);
				}

				return tt;
			}
			set
			{
				base.Tooltip = value;
			}
		}

		protected internal override void Draw(Graphics g)
		{
			// Until P3 has a position only the corner handles are drawn.
			if (!P3.IsUndefined)
			{
				PointF m_P1 = One;
				PointF m_P2 = Two;
				PointF m_P3 = P3.Physical;
				// With One (0,100), Two (50,40) and P3 (50,80): PM is (50,60) and Delta (50,-40),
				// so the tines run from (50,40) toward (100,0) and from (50,80) toward (100,40).
				PointF m_PM = new PointF((m_P2.X + m_P3.X) / 2, (m_P2.Y + m_P3.Y) / 2); 
				PointF m_Delta = new PointF(m_PM.X - m_P1.X, m_PM.Y - m_P1.Y);
				Draw(g, LineStyle.Pen, m_P1, m_PM, LineMode.Ray);
				Draw(g, LineStyle.Pen, m_P2, new PointF(m_P2.X + m_Delta.X, m_P2.Y + m_Delta.Y), LineMode.Ray);
				Draw(g, LineStyle.Pen, m_P3, new PointF(m_P3.X + m_Delta.X, m_P3.Y + m_Delta.Y), LineMode.Ray);
			}

			DrawCorners(g);
		}

		public override bool IsTouched(Point Location)
		{
			PointF m_P1 = One;
			PointF m_P2 = Two;
			PointF m_P3 = P3.Physical;
			PointF m_PM = new PointF((m_P2.X + m_P3.X) / 2, (m_P2.Y + m_P3.Y) / 2); 
			PointF m_Delta = new PointF(m_PM.X - m_P1.X, m_PM.Y - m_P1.Y); 

			if (IsLineTouched(Location, m_P1, m_PM, LineMode.Ray)) return true;
			if (IsLineTouched(Location, m_P2, new PointF(m_P2.X + m_Delta.X, m_P2.Y + m_Delta.Y), LineMode.Ray)) return true;
			if (IsLineTouched(Location, m_P3, new PointF(m_P3.X + m_Delta.X, m_P3.Y + m_Delta.Y), LineMode.Ray)) return true;

			return false;
		}

		/// <summary>
		/// Each result holds a start point in Location and the direction to follow in Size, in bar
		/// index and price; index 0 is the median ray.
		/// </summary>
		public override RectangleF GetLine(int indx)
		{
			PointF m_P1 = new PointF(Corner1.IndexX, (float)Corner1.Y);
			PointF m_P2 = new PointF(Corner2.IndexX, (float)Corner2.Y);
			PointF m_P3 = new PointF(P3.IndexX, (float)P3.Y);
			PointF m_PM = new PointF((m_P2.X + m_P3.X) / 2, (m_P2.Y + m_P3.Y) / 2); 
			SizeF m_Delta = new SizeF(m_PM.X - m_P1.X, m_PM.Y - m_P1.Y);

			if (indx == 0)
				return new RectangleF(m_P1, m_Delta);
			else
			{
				// Index 1 picks the tine starting at the lower price and index 2 the higher one;
				// with equal prices both give P3's tine.
				if ((m_P2.Y < m_P3.Y && indx == 1) || (m_P2.Y > m_P3.Y && indx == 2))
					return new RectangleF(m_P2, m_Delta);
				else
					return new RectangleF(m_P3, m_Delta);
			}
		}

		public override IEnumerable<ExpressionName> LineNames
		{
			get
			{
				// Listed in GetLine's index order: centre 0, lower tine 1, upper tine 2.
				yield return new ExpressionName("PitchforkCenter(" + ID + ")", Color, this);
				yield return new ExpressionName("PitchforkDown(" + ID + ")", Color, this);
				yield return new ExpressionName("PitchforkUp(" + ID + ")", Color, this);
			}
		}

		/// <summary>
		/// Handle 2 is P3 and -1 moves the whole object, which then also reaches the base drag
		/// below. A P3 without a position starts on corner two's bar at Corner2.Y + (Corner1.Y -
		/// Corner2.Y) * 2, e.g. corners at 100 and 90 give 110.
		/// </summary>
		protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
		{
			if (_TouchedObjectCorner == 2 || _TouchedObjectCorner == -1)
			{
				if (P3.IsUndefined)
				{
					P3.IndexX = Corner2.IndexX;
					P3.Y = Corner2.Y + (Corner1.Y - Corner2.Y) * 2;
				}
					
				P3.IndexX += (int)deltaX;
				P3.Y -= deltaY;

				if (_TouchedObjectCorner == 2)
				{
					// Only a drag of P3's own handle marks it defined; moving the whole object
					// does not.
					_Defined = !P3.IsUndefined;
					Owner.Chart.Invalidate();
				}
			}
			if (_TouchedObjectCorner < 2)
			{
				base.Drag(deltaX, deltaY, _TouchedObjectCorner);
				if (!_Defined)
				{
					P3.IndexX = Corner2.IndexX;
					P3.Y = Corner2.Y + (Corner1.Y - Corner2.Y) * 2;
				}
			}
		}

		/// <summary>
		/// A P3 bar inside the range is enough, even when both corners lie outside it.
		/// </summary>
		public override bool Inside(int from, int to)
		{
			return base.Inside(from, to) || (from <= P3.IndexX && P3.IndexX <= to);
		}

		/// <summary>
		/// MinY and MaxY widen the base range to include P3's price.
		/// </summary>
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

		/// <summary>
		/// P3 is not a base corner, so it is detached here as well.
		/// </summary>
		protected internal override void DetachPoints()
		{
			base.DetachPoints();
			P3.DetachIndexPoint();
		}
	}
}
