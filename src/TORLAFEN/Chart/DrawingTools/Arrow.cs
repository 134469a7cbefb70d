/*
 * Draws an arrow-shaped polygon between the tool's two points, One and Two. Draw measures the
 * segment and picks a plain bar for short arrows, or a style-specific outline from GetFigure.
 * DrawFigure then moves and rotates the graphics so the outline runs along the x axis from One,
 * fills and outlines it, and writes the text along it. The border properties all write into
 * BorderLineStyle, and every setter triggers RaiseRefresh. Tooltip adds each corner's timestamp
 * and Y value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.DrawingTools
{
	public class Arrow : CAText
	{
		/// <summary>
		/// This is the backing store for BorderWidth, BorderDashStyle and BorderColor. Its Pen
		/// draws the polygon outline in DrawFigure.
		/// </summary>
		public LineProperties BorderLineStyle = new LineProperties();
		private ArrowStyle _ArrowStyle = ArrowStyle.Tailed;
		private StoredColor _BodyColor = System.Drawing.Color.Yellow;
		private float _Size = 5;

		/// <summary>Default constructor </summary>
		public Arrow()
		{
			Text = string.Empty;
		}

		/// <summary>
		/// Gets or sets the width of the border line.
		/// </summary>
		/// <value>The width of the border.</value>
		[Editor(typeof (LineWidthEditor), typeof (UITypeEditor))]
		[DisplayName("Width")]
		[TypeConverter(typeof(LineWidthConverter))]
		[Category("Border Line")]
		public int BorderWidth
		{
			get { return BorderLineStyle.Width; }
			set
			{
				BorderLineStyle.Width = value;
				// The border setters refresh on every assignment, while ArrowStyle, BackColor and
				// ArrowSize refresh only when the value changes.
				RaiseRefresh();
			}
		}

		/// <summary>
		/// Gets or sets the DashStyle of BorderLineStyle
		/// </summary>
		/// <value>The border dash style.</value>
		[DisplayName("Style")]
		[Editor(typeof (LineStyleEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(DashStyleConverter))]
		[Category("Border Line")]
		public System.Drawing.Drawing2D.DashStyle BorderDashStyle
		{
			get { return BorderLineStyle.Style; }
			set
			{
				BorderLineStyle.Style = value;
				RaiseRefresh();
			}
		}

		/// <summary>
		/// Gets or sets the color of BorderLineStyle
		/// </summary>
		/// <value>The color of the border.</value>
		[Category("Border Line")]
		public Color BorderColor
		{
			get { return BorderLineStyle.Color; }
			set
			{
				BorderLineStyle.Color = value;
				RaiseRefresh();
			}
		}

		/// <summary>
		/// Gets or sets the arrow style.
		/// </summary>
		/// <value>The arrow style.</value>
		[DisplayName("Style")]
		[XmlSerializable]
		[Category("Appearance")]
		public ArrowStyle ArrowStyle
		{
			get { return _ArrowStyle; }
			set
			{
				if (_ArrowStyle != value)
				{
					_ArrowStyle = value;
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the interior.
		/// </summary>
		/// <value>The color of the body.</value>
		[DisplayName("Backgound")]
		[XmlSerializable]
		[Browsable(true)]
		[Category("Appearance")]
		public override StoredColor BackColor
		{
			// This color fills the polygon. The text is drawn with Color instead.
			get { return _BodyColor; }
			set
			{
				if (_BodyColor != value)
				{
					_BodyColor = value;
					RaiseRefresh();
				}
			}
		}

		public override bool Edit()
		{
			return false;
		}


		/// <summary>
		/// Gets or set the Arrow size.
		/// </summary>
		/// <value>The Arrow size.</value>
		[Category("Appearance")]
		[DisplayName("Size")]
		[XmlSerializable]
		public float ArrowSize
		{
			get { return _Size; }
			set
			{
				if (_Size != value)
				{
					_Size = value;
					RaiseRefresh();
				}
			}
		}

		protected internal override string Tooltip
		{
			get
			{
				var str = base.Tooltip;
				// Each corner gets its own line: the formatted timestamp, then Y with four
				// decimals, such as 1.23456 printed as 1.2346.
				str += string.Format("\n{0}: {1:f4}\n{2}: {3:f4}\n",
								 FormatTimestamp(Corner1.IndexPoint.Timestamp),
								 Corner1.Y,
								 FormatTimestamp(Corner2.IndexPoint.Timestamp),
								 Corner2.Y);
				return str;
			}
			set
			{
				base.Tooltip = value;
			}
		}

		/// <summary>Gets the type of the corners. </summary>
		/// <value>The type of the corners. </value>
		protected override CornerType Corners
		{
			get { return CornerType.Line; }
		}

		protected internal override bool OnScreen
		{
			// The arrow counts as on screen only if it has an Owner and its Bounds meet the
			// owner's client bounds.
			get { return Owner != null && Owner.ClientBounds.IntersectsWith(Bounds); }
		}

		protected internal override void Draw(Graphics g)
		{
			var P1 = One;
			var P2 = Two;
			var Pnts = new PointF[0];
			// The figure's head size is twice ArrowSize, so the default of 5 gives 10 pixels.
			var size = 2*ArrowSize;
			var len = (float) Math.Sqrt((P2.X - P1.X)*(P2.X - P1.X) + (P2.Y - P1.Y)*(P2.Y - P1.Y));
			// When both points coincide, no figure is drawn, but the corners still are.
			if (len > 0)
			{
				// If the segment is shorter than two head sizes, a headless bar of height size is
				// drawn. With the default size of 10, a length of 15 gives a rectangle from x 0 to
				// 15 and y -5 to 5.
				if (len < 2*size)
				{
					Pnts = new[]
					       	{
					       		new PointF(0, -size/2),
					       		new PointF(0, size/2),
					       		new PointF(len, size/2),
					       		new PointF(len, -size/2)
					       	};
				}
				else
				{
					Pnts = GetFigure(size, len);
				}
				// This is the direction from One to Two in degrees, between -180 and 180, as
				// RotateTransform expects.
				var angle = Math.Atan2(P2.Y - P1.Y, P2.X - P1.X) * 180 / Math.PI;
				DrawFigure(g, P1, Pnts, angle, Text, Font);
			}
			DrawCorners(g);
		}

		protected PointF DrawFigure(Graphics g, PointF one, PointF[] pnts, double angle, string text, Font font)
		{
			// The transform is saved so the translate, rotate and any flip are undone in finally.
			// Any error while drawing is swallowed, and the original transform is still restored.
			var transform = g.Transform;

			try
			{
				g.TranslateTransform(one.X, one.Y);
				g.RotateTransform((float) angle);

				using (var brush = new SolidBrush(BackColor))
				{
					g.FillPolygon(brush, pnts);
				}

				g.DrawPolygon(BorderLineStyle.Pen, pnts);

				if (!string.IsNullOrEmpty(text))
				{
					float AddSize = 0;
					// For non-Simple styles the text starts 2*ArrowSize further along the shaft,
					// which matches the figure's size.
					if (ArrowStyle!=ArrowStyle.Simple)
					     AddSize = 2*ArrowSize;

					var strSize = g.MeasureString(text, font);
					using (var brush = new SolidBrush(Color))
					{
						// Past ±90 degrees the drawing is flipped by -1,-1 so the text is not
						// upside down. The x position is then negated, so the text's end sits 2 +
						// AddSize from One, the same stretch of arrow as in the unflipped case.
						if (Math.Abs(angle) > 90)
						{
							g.ScaleTransform(-1, -1);
							g.DrawString(text, font, brush, -2 - AddSize - strSize.Width, -strSize.Height/2);
						}
						else
						{
							g.DrawString(text, font, brush, new RectangleF(2 + AddSize, -strSize.Height/2, strSize.Width + 4, strSize.Height), new StringFormat(StringFormatFlags.NoClip));
						}
					}
				}
			}
			catch
			{
			   //Ignore any errors
			}
			finally
			{
				g.Transform = transform;
			}
			return one;
		}

		/// <summary>
		/// The returned points are in local coordinates: the tail is at the origin and the tip at
		/// (len, 0). The shaft is Size/2 either side of the axis, and the head fills the last Size
		/// units with a half-width of Size. An unrecognised style gives an empty array.
		/// </summary>
		protected PointF[] GetFigure(float Size, float len)
		{
			PointF[] Pnts;
			switch (ArrowStyle)
			{
				case ArrowStyle.Simple:
					Pnts = new[]
					       	{
					       		new PointF(0, -Size/2),
					       		new PointF(0, Size/2),
					       		new PointF(len - Size, Size/2),
					       		new PointF(len - Size, Size),
					       		new PointF(len, 0),
					       		new PointF(len - Size, -Size),
					       		new PointF(len - Size, -Size/2),
					       	};
					break;
				// A second head mirrors the first, pointing back to the origin and taking up x
				// from 0 to Size.
				case ArrowStyle.DoubleArrow:
					Pnts = new[]
					       	{
					       		new PointF(0, 0),
					       		new PointF(Size, Size),
					       		new PointF(Size, Size/2),
					       		new PointF(len - Size, Size/2),
					       		new PointF(len - Size, Size),
					       		new PointF(len, 0),
					       		new PointF(len - Size, -Size),
					       		new PointF(len - Size, -Size/2),
					       		new PointF(Size, -Size/2),
					       		new PointF(Size, -Size),
					       	};
					break;
				// This tail is notched: its outer corners sit at (0, ±2*Size/3), with the notch at
				// (Size, 0). With Size 10 and len 50, the corners are near ±6.67, the notch is at
				// x = 10, and the head base is at x = 40.
				case ArrowStyle.Tailed:
					Pnts = new[]
					       	{
					       		new PointF(Size, 0),
					       		new PointF(0, 2*Size/3),
					       		new PointF(len - Size, Size/2),
					       		new PointF(len - Size, Size),
					       		new PointF(len, 0),
					       		new PointF(len - Size, -Size),
					       		new PointF(len - Size, -Size/2),
					       		new PointF(0, -2*Size/3),
					       	};
					break;
				default:
					Pnts = new PointF[0];
					break;
			}
			return Pnts;
		}
	}
}
