/*
 * Draws a horizontal line at Corner1's value, with an optional label of custom text and/or the
 * formatted value. Drawing, hit testing and the GetLine rectangle all use Corner1's Y, so the line
 * stays level whatever Corner2 holds. Setting Value writes both corners' Y. Dragging a single
 * corner can only move it sideways. Each text property raises a refresh only when its value
 * changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.DrawingTools
{
	public class HorizontalLine : Line
	{
		private LineTextMode _TextMode;
		/// <summary>
		/// With Lower, the label is lifted by its measured height so its bottom sits on the line.
		/// </summary>
		private LineTextAlignment _VTextAlignment = LineTextAlignment.Lower;
		private StringAlignment _HTextAlignment;
		private string _Text = string.Empty;
		private StoredFont _Font = new StoredFont();
		
		public HorizontalLine() : base()
		{
		}
		
		[DisplayName("Text Option"), Category("Text"), XmlSerializable]
		public LineTextMode TextMode
		{
			get {return _TextMode;}
			set
			{
				if(_TextMode != value)
				{
					_TextMode = value;
					RaiseRefresh();
				}
			}
		}
		
		[DisplayName("Alignment"), Category("Text"), XmlSerializable]
		public LineTextAlignment VTextAlignment
		{
			get {return _VTextAlignment;}
			set
			{
				if(_VTextAlignment != value)
				{
					_VTextAlignment = value;
					RaiseRefresh();
				}
			}
		}
		
		[DisplayName("H. Alignment"), Category("Text"), XmlSerializable]
		public StringAlignment HTextAlignment
		{
			get {return _HTextAlignment;}
			set
			{
				if(_HTextAlignment != value)
				{
					_HTextAlignment = value;
					RaiseRefresh();
				}
			}
		}
		
		[DisplayName("Custom Text"), Category("Text"), XmlSerializable]
		public string Text
		{
			get {return _Text;}
			set
			{
				if(_Text != value)
				{
					_Text = value;
					RaiseRefresh();
				}
			}
		}
		
		[DisplayName("Font"), Category("Text"), XmlSerializable]
		public StoredFont Font
		{
			get {return _Font;}
			set
			{
				if(_Font != (Font)value)
				{
					_Font = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Data"), Browsable(true)]
		public double Value
		{
			// The setter writes both corners so the two ends stay at the same value.
			get { return Corner1.Y; }
			set
			{
				if(this.Value != value)
				{
					this.Corner1.Y = value;
					this.Corner2.Y = value;
					this.RaiseRefresh();
				}
			}
		}

		protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
		{
			// A corner of -1 means the whole line is dragged, so it may move vertically. Dragging
			// one corner zeroes deltaY, so that corner only slides along the line.
			base.Drag(deltaX, _TouchedObjectCorner == -1 ? deltaY : 0, _TouchedObjectCorner);
		}

		protected internal override void Draw(Graphics g)
		{
			PointF pt1 = One;
			PointF pt2 = Two;

			// A finite line ends at pt2.X but keeps pt1.Y, so it is drawn level.
			if(LineMode == LineMode.Finite)
				Draw(g, LineStyle.Pen, pt1, new PointF(pt2.X, pt1.Y), LineMode);
			else
			{
				// For the other modes, a point one pixel from pt1 sets only the direction, toward
				// Corner2's index.
				int moveX = Corner1.IndexX < Corner2.IndexX ? 1 : -1;
				Draw(g, LineStyle.Pen, pt1, new PointF(pt1.X + moveX, pt1.Y), LineMode);
			}

			if(TextMode != LineTextMode.Hidden)
			{
				float ptStart = 0;
				// The label span defaults to the full working width.
				float ptEnd = Owner.Chart.WorkingArea.Width;

				if(LineMode == LineMode.Finite)
				{
					ptStart = pt1.X + 2;
					ptEnd = pt2.X - 2;
				}
				else
				{
					if(LineMode == LineMode.Ray)
					{
						// A ray pointing right labels from pt1 to the right edge. A ray pointing
						// left labels from the left edge to pt1.
						if(Corner1.IndexX < Corner2.IndexX)
							ptStart = pt1.X + 2;
						else
						{
							ptStart = 0;
							ptEnd = pt1.X - 2;
						}
					}
				}
				
				// This swap covers a finite line whose second corner lies left of the first.
				if(ptStart > ptEnd)
				{
					float t = ptStart; ptStart = ptEnd; ptEnd = t;
				}
				
				// Clamping keeps a 2-pixel margin. For example, a left ray at pt1.X = 8 gives
				// ptEnd 6 and ptStart 2, a span of 4, so no label is drawn.
				ptStart = Math.Max(2, ptStart);
				ptEnd = Math.Min(Owner.Chart.WorkingArea.Width - 2, ptEnd);
				
				if(ptEnd - ptStart > 10)
				{
					string label ;
					string value = this.AxisY.Format(Corner1.Y, false);
					if(TextMode == LineTextMode.CurrentValue)
						label = value;
					else
					{
						if(TextMode == LineTextMode.CustomTextAndCurrentValue)
							label = String.Format("{0} {1}", Text, value);
						else
							label = Text;
					}

					using (SolidBrush brText = new SolidBrush(Color))
					{
						float textStart = One.Y;

						// Vertical text alignment
						SizeF lm = new SizeF();
						// The label is measured only when its size is used. Upper with Near
						// alignment keeps a zero size.
						if(VTextAlignment == LineTextAlignment.Lower || HTextAlignment != StringAlignment.Near)
							lm = g.MeasureString(label, Font);
						
						if(VTextAlignment == LineTextAlignment.Lower)
							textStart -= lm.Height;

						// Horizontal
						float left = ptStart;
						switch(HTextAlignment)
						{
							case StringAlignment.Near:
								left = ptStart;
								break;
							case StringAlignment.Far:
								left = ptEnd - lm.Width;
								break;
							case StringAlignment.Center:
								// Centering uses the span's midpoint. A span of 100..300 with a
								// 60-wide label gives left = 170.
								left = (ptStart + ptEnd) / 2 - lm.Width / 2;
								break;
						}

						g.DrawString(label, Font, brText, left, textStart);
					}
				}
			}

			DrawCorners(g);
		}

		public override bool IsTouched(System.Drawing.Point Location)
		{
			if(LineMode == LineMode.Finite)
				return base.IsTouched(Location);
			else
			{
				int moveX = Corner1.IndexX < Corner2.IndexX ? 1 : -1;
				return DrawingObject.IsLineTouched(Location, One, new PointF(One.X + moveX, One.Y), LineMode);
			}
		}
		
		public override RectangleF GetLine(int indx)
		{
			// The rectangle is in index and value units, with width 1 and height 0 marking the
			// horizontal direction.
			return new RectangleF(Corner1.IndexX, (float)Corner1.Y, 1, 0);
		}
	}
}
