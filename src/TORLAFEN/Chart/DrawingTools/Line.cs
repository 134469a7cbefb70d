/*
 * Straight-line drawing between two corners, shown as a segment, a ray from corner one through
 * corner two, or an infinite line, according to LineMode. The appearance properties are views on
 * the serialized LineStyle. The public Draw overload, also used by subclasses such as
 * AndrewPitchfork, first checks whether the line in its mode can reach the drawing area and then
 * pushes open ends past the edges before drawing. GetLine and LineNames describe the line in bar
 * index and price for expressions.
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
	public class Line : DrawingObject, ILineProvider
	{
		/// <summary>
		/// Width, Style, Color and both caps all read and write this one object.
		/// </summary>
		[XmlSerializable]
		public Details.LineProperties LineStyle = new Details.LineProperties(System.Drawing.Color.Gray);

		private LineMode _LineMode = LineMode.Ray;

		public Line()
		{
		}

		protected internal override string Tooltip
		{
			get
			{
				string tt = base.Tooltip + "\n";
				tt += string.Format("{0}: {1:f4}\n{2}: {3:f4}", FormatTimestamp(Corner1.IndexPoint.Timestamp), Corner1.Y, FormatTimestamp(Corner2.IndexPoint.Timestamp), Corner2.Y);
				return tt;
			}
			set
			{
				base.Tooltip = value;
			}
		}

		#region Properties

		[Category("Appearance"), DisplayName("Width"),
		Editor(typeof(Controls.LineWidthEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(Chart.Controls.LineWidthConverter)),
		XmlSerializable()]
		public int Width
		{
			get
			{
				return LineStyle.Width;
			}
			set
			{
				LineStyle.Width = value;
				RaiseRefresh();
			}
		}

		[DisplayName("Style"), Category("Appearance"), XmlSerializable,
		Editor(typeof(Chart.Controls.LineStyleEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(TORLAFEN.Chart.Controls.DashStyleConverter))]

		public DashStyle Style
		{
			get
			{
				return LineStyle.Style;
			}
			set
			{
				LineStyle.Style = value;
				RaiseRefresh();
			}
		}

		[Category("Appearance"),
		RefreshProperties(RefreshProperties.All),
		XmlSerializable]
		public StoredColor Color
		{
			get
			{
				return LineStyle.Color;
			}
			set
			{
				LineStyle.Color = value;
				RaiseRefresh();
			}
		}

		[Category("Appearance"),
		DisplayName("Start Cap"),
		TypeConverter(typeof(Chart.Controls.LineCapConverter))]
		public LineCap StartCap
		{
			get
			{
				return LineStyle.StartCap;
			}
			set
			{
				LineStyle.StartCap = value;
			}
		}

		[Category("Appearance"),
		DisplayName("End Cap"),
		TypeConverter(typeof(Chart.Controls.LineCapConverter))]
		public LineCap EndCap
		{
			get
			{
				return LineStyle.EndCap;
			}
			set
			{
				LineStyle.EndCap = value;
			}
		}

		[Category("Appearance"), XmlSerializable, DisplayName("Mode")]
		public LineMode LineMode
		{
			get
			{
				return _LineMode;
			}
			set
			{
				if (_LineMode != value)
				{
					_LineMode = value;
					RaiseRefresh();
				}
			}
		}

		#endregion Properties

		/// <summary>
		/// A segment is on screen only if its bounds meet the owner's client bounds; rays and
		/// infinite lines reach beyond their corners, so the base rule decides.
		/// </summary>
		protected internal override bool OnScreen
		{
			get 
			{
				if (LineMode == LineMode.Finite)
				{
					if (Owner != null)
						return Owner.ClientBounds.IntersectsWith(Bounds);
					else
						return false;
				}
				else
					return base.OnScreen;
			}
		}

		/// <summary>
		/// The area spans from (0,0) to the working area width and the area's height; if either end
		/// lies inside, the line is drawn without further tests.
		/// </summary>
		public void Draw(Graphics g, Pen Pen, PointF One, PointF Two, LineMode LineMode)
		{
			PointF left = One;
			PointF right = Two;

			RectangleF bounds = new RectangleF(0, 0, Owner.Chart.WorkingArea.Width, Owner.PhisicalHeight);
			bool valid = (bounds.Contains(left) || bounds.Contains(right));
			if (!valid)
			{
				if (left.Y != right.Y)
				{
					// Equal X values mean a vertical line, handled in the else branch: it is drawn
					// when its X lies between the left and right edges, whatever the mode.
					if (left.X != right.X)
					{
						// k is dx/dy, so f is the x where the line crosses the top edge; for left
						// (-10,-10) and right (10,10), k is 1 and f is 0, inside the edges and
						// between the ends, so even a segment passes.
						double k = (right.X - left.X) / (right.Y - left.Y);
						double f = k * (bounds.Top - left.Y) + left.X;
						// For a ray, the crossing must lie on the side of left that right points
						// to; for a segment, between the two X values.
						valid = (bounds.Left <= f && f <= bounds.Right &&
							(LineMode == LineMode.Infinite ||
							((left.X <= f) == (left.X <= right.X) && LineMode == LineMode.Ray) ||
							(left.X <= f && f <= right.X && LineMode == LineMode.Finite)));
						if (!valid)
						{
							f = k * (bounds.Bottom - left.Y) + left.X;
							valid = (bounds.Left <= f && f <= bounds.Right &&
								(LineMode == LineMode.Infinite ||
								((left.X <= f) == (left.X <= right.X) && LineMode == LineMode.Ray) ||
								(left.X <= f && f <= right.X && LineMode == LineMode.Finite)));
							if (!valid)
							{
								// The slope is now dy/dx, and f is the y where the line crosses
								// the left edge, then the right edge.
								k = (right.Y - left.Y) / (right.X - left.X);
								f = k * (bounds.Left - left.X) + left.Y;
								valid = (bounds.Top <= f && f <= bounds.Bottom);
								if (!valid)
								{
									f = k * (bounds.Right - left.X) + left.Y;
									valid = (bounds.Top <= f && f <= bounds.Bottom);
								}
							}
						}
					}
					else
						valid = (bounds.Left <= left.X && left.X <= bounds.Right);
				}
				else
					if (bounds.Top <= left.Y && left.Y <= bounds.Bottom)
				{
					// A horizontal line off both ends is visible only if it spans the left edge, is a
					// ray pointing at the area, or is infinite.
					valid = (LineMode == LineMode.Infinite ||
							((left.X < bounds.Left) == (left.X < right.X) && LineMode == LineMode.Ray) ||
							(left.X <= bounds.Left && bounds.Left <= right.X &&
								LineMode == LineMode.Finite));
				}
			}

			if (valid)
			{
				// With an 800 by 400 area and both ends inside it, d is max(800, 400) = 800, so
				// the ray's end moves 800 pixels further along its direction.
				if (LineMode != LineMode.Finite)
				{
					// Extension length at least covers the whole area plus any offset of the ends past
					// either side, so the extended end always leaves the screen.
					float d = Math.Max(Math.Max(Owner.Chart.WorkingArea.Width, Math.Max(left.X, right.X)) - Math.Min(0, Math.Min(left.X, right.X)),
										Math.Max(Owner.PhisicalHeight, Math.Max(left.Y, right.Y)) - Math.Min(0, Math.Min(left.Y, right.Y)));

					float dx = right.X - left.X;
					float dy = right.Y - left.Y;
					float norm = (float)Math.Sqrt(dx * dx + dy * dy);
					// Coincident ends give no direction, so nothing is extended and the line is
					// drawn between the same points.
					if (norm > 0)
					{
						right.X += d * dx / norm;
						right.Y += d * dy / norm;
						if (LineMode == LineMode.Infinite)
						{
							left.X -= d * dx / norm;
							left.Y -= d * dy / norm;
						}
					}
				}

				g.DrawLine(Pen, left, right);
			}
		}

		/// <summary>
		/// Segments use the base hit test; rays and infinite lines are tested along their whole
		/// length through IsLineTouched.
		/// </summary>
		public override bool IsTouched(Point Location)
		{
			if (LineMode == LineMode.Finite)
				return base.IsTouched(Location);
			else
				return IsLineTouched(Location, One, Two, LineMode);
		}

		/// <summary>
		/// The base drawing comes second so it is painted over the line.
		/// </summary>
		protected internal override void Draw(Graphics g)
		{
			Draw(g, LineStyle.Pen, One, Two, LineMode);

			base.Draw(g);
		}

		/// <summary>
		/// Start at corner one with the delta to corner two as Size, in bar index and price; indx
		/// does not matter for a single line.
		/// </summary>
		public virtual RectangleF GetLine(int indx)
		{
			return new RectangleF(Corner1.IndexX, (float)Corner1.Y, Corner2.IndexX - Corner1.IndexX, (float)(Corner2.Y - Corner1.Y));
		}

		[Browsable(false)]
		public virtual IEnumerable<ExpressionName> LineNames
		{
			get
			{
				// One name per line, made unique by the object's ID.
				yield return new ExpressionName("Line(" + ID + ")", LineStyle.Color, this);
			}
		}
	}
}
