/*
 * Draws a text callout: a shaped body with a leader arrow pointing to an anchor point. When the
 * callout is tied to a data series, the anchor snaps to that series' value. The border, background
 * and shape properties feed Draw. Draw fills the body, then draws the arrow clipped to the outside
 * of the body, then draws the text clipped to its inside. The anchor is added as an extra drag
 * handle, so hit testing and dragging cover it too.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using TORLAFEN.Chart.Controls;

namespace TORLAFEN.Chart.DrawingTools
{
    public class Callout : CAText
    {
        [Category("Border Line")]
        [TypeConverter(typeof(LineWidthConverter))]
        [Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
        [DisplayName("Width")]
        public int LineWidth
        {
            // LineWidth, DashStyle and BorderColor pass straight through to the BorderStyle line
            // settings. Unlike CAText's properties, they refresh on every set, even when the value
            // is unchanged.
            get { return BorderStyle.Width; }
            set
            {
                BorderStyle.Width = value;
                RaiseRefresh();
            }
        }
        [Category("Border Line")]
        [Editor(typeof(LineStyleEditor), typeof(UITypeEditor))]
        [DisplayName("Style")]
        [TypeConverter(typeof(DashStyleConverter))]
        public DashStyle DashStyle
        {
            get { return BorderStyle.Style; }
            set
            {
                BorderStyle.Style = value;
                RaiseRefresh();
            }
        }
        [Category("Border Line")]
        public Color BorderColor
        {
            get { return BorderStyle.Color; }
            set
            {
                BorderStyle.Color = value;
                RaiseRefresh();
            }
        }

        [DisplayName("Style")]
        [TypeConverter(typeof(CalloutStyleConverter))]
        [Category("Appearance")]
        [XmlSerializable()]
        public CalloutStyle CalloutStyle
        {
            get { return _CalloutStyle; }
            set
            {
                // Some styles are replaced on assignment: BorderLine and Perspective become
                // Rectangle, and Cloud becomes Ellipse. Only the substituted style is stored.
                if (value == CalloutStyle.BorderLine)
                    value = CalloutStyle.Rectangle;
                if (value == CalloutStyle.Cloud)
                    value = CalloutStyle.Ellipse;
                if (value == CalloutStyle.Perspective)
                    value = CalloutStyle.Rectangle;

                _CalloutStyle = value;
                RaiseRefresh();

            }
        }

        [Browsable(false)]
        [XmlSerializable()]
        public DrawingObjectPoint AnchorPoint
        {
            // The getter changes the stored point. When the callout is attached and has an
            // anchored series, an undefined anchor is first placed midway between the two corners'
            // IndexX. The anchor's Y is then reset from the series value found at IndexX, so it
            // follows the data and not where it was dragged.
            get
            {
                if (Corner1.DrawingObject != null && Owner != null)
                {
                    if (_AnchorPoint.IsUndefined && AnchoredSeries != null)
                    {
                        if (_AnchorPoint.X == DateTime.MaxValue || _AnchorPoint.IndexPoint == null)
                            _AnchorPoint.IndexX = (Corner1.IndexX + Corner2.IndexX) / 2;
                    }

                    if (AnchoredSeries != null)
                    {
                        Details.DataPoint pt = AnchoredSeries.DataSeries.Find(_AnchorPoint.IndexX, true);
                        if (pt != null)
                            _AnchorPoint.Y = (float)AnchoredSeries.DataSeries[pt.LocalX][AnchoredSeries.YIndex];
                    }
                }
                return _AnchorPoint;
            }
            set
            {
                if (_AnchorPoint != value)
                {
                    _AnchorPoint = value;
                    RaiseRefresh();
                }
            }
        }
        private DrawingObjectPoint _AnchorPoint = new DrawingObjectPoint();

        public override Details.Area Owner
        {
            get { return base.Owner; }
            set
            {
                base.Owner = value;
                // The anchor point is linked back to this callout whenever the owner is set.
                _AnchorPoint.DrawingObject = this;
            }
        }
        private PointF PhysicalAnchorPoint
        {
            get { return AnchorPoint.Physical; }
        }

        [XmlSerializable()]
        [Category("Appearance")]
        [Browsable(true)]
        [DisplayName("Background")]
        public override StoredColor BackColor
        {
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
        /// <summary>
        /// Defaults to yellow through an implicit conversion from Color to StoredColor.
        /// </summary>
        private StoredColor _BodyColor = System.Drawing.Color.Yellow;

        protected internal override void Draw(Graphics g)
        {
            PointF drawTo = One;
            // By default the leader line ends at the centre of the two corners. The SimpleLine
            // style moves this end to the underline.
            drawTo = new PointF((One.X + Two.X) / 2, (One.Y + Two.Y) / 2);

            Region savedClip = g.Clip;
            try
            {
                Region BorderClip = g.Clip.Clone();
                Region BorderlessClip = null;
                // The body rectangle starts at the upper-left of the two corners and uses absolute
                // sizes, so corners dragged past each other still give a valid rectangle.
                RectangleF Rect = new RectangleF(Math.Min(One.X, Two.X), Math.Min(One.Y, Two.Y), Math.Abs(ObjectWidth), Math.Abs(Height));
                // NaN or infinite sizes end the drawing here. The finally block still restores the
                // clip, but DrawCorners is skipped.
                if (double.IsNaN(Rect.Width) || double.IsNaN(Rect.Height))
                    return;
                if (double.IsInfinity(Rect.Width) || double.IsInfinity(Rect.Height))
                    return;
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    switch (CalloutStyle)
                    {
                        case CalloutStyle.RoundedRectangle:
                            {
                                PointF[] pts = GetRoundedRectange(Rect);
                                g.FillClosedCurve(brush, pts, FillMode.Alternate, 0.1f);
                                g.DrawClosedCurve(BorderStyle.Pen, pts, 0.1f, FillMode.Alternate);
                                // Each shape case records two clips: the inside of the body, used
                                // for the text, and the original clip minus the body, used for the
                                // arrow.
                                BorderlessClip = new Region(Rect);
                                BorderClip.Exclude(Rect);
                                break;
                            }
                        case CalloutStyle.BorderLine:
                        case CalloutStyle.Rectangle:
                            {
                                g.FillRectangle(brush, Rect);
                                g.DrawRectangle(BorderStyle.Pen, Rect.X, Rect.Y, Rect.Width, Rect.Height);
                                BorderlessClip = new Region(Rect);
                                BorderClip.Exclude(Rect);
                                break;
                            }
                        case CalloutStyle.Cloud:
                        case CalloutStyle.Ellipse:
                            {
                                g.FillEllipse(brush, Rect);
                                g.DrawEllipse(BorderStyle.Pen, Rect);
                                GraphicsPath gp = new GraphicsPath();
                                gp.AddEllipse(Rect);
                                BorderlessClip = new Region(gp);
                                BorderClip.Exclude(gp);
                                break;
                            }
                        case CalloutStyle.SimpleLine:
                            {
                                // underline the text
                                RectangleF TextBounds = TextRect(g);
                                PointF BottomLeft = new PointF(TextBounds.Left, TextBounds.Bottom);
                                PointF BottomRight = new PointF(TextBounds.Right, TextBounds.Bottom);
                                // The leader attaches to the underline end nearer the anchor side.
                                // For example, with an underline from x=100 to 180 and the anchor
                                // at x=250, it goes to the right end. With the anchor at x=150,
                                // the right end is not left of it, so it goes to the left end. No
                                // clips are set for this style.
                                if (BottomRight.X < PhysicalAnchorPoint.X)
                                    drawTo = BottomRight;
                                else
                                    drawTo = BottomLeft;
                                g.DrawLine(BorderStyle.Pen, BottomLeft, BottomRight);
                            }
                            break;
                    }
                }
                // Clipping to the outside of the body stops the arrow from crossing the filled
                // shape. The ArrowAnchor cap goes at the anchor end.
                g.Clip = BorderClip;
                using (Pen p = BorderStyle.Pen.Clone() as Pen)
                {
                    p.StartCap = LineCap.ArrowAnchor;
                    g.DrawLine(p, PhysicalAnchorPoint, drawTo);
                }
                if (BorderlessClip != null)
                    g.Clip = BorderlessClip;
                // The text is drawn inside the body clip so it cannot spill past an ellipse or
                // rounded edge.
                base.Draw(g);
            }
            finally
            {
                g.Clip = savedClip;
            }

            // Corner handles are drawn after the clip is restored, so they are never cut off.
            DrawCorners(g);
        }

        private PointF[] GetRoundedRectange(RectangleF Bounds)
        {
            PointF[] pts = new PointF[8];


            // The radius is a quarter of the longer side, capped at 10. For example, 100×40 gives
            // 10 and 20×12 gives 5. Two points per side are inset by it, and the low curve tension
            // (0.1) keeps the sides nearly straight with softened corners.
            float radius = (float)Math.Min(10, Math.Max(Bounds.Width, Bounds.Height)/4);
            pts[0] = new PointF(Bounds.Left + radius, Bounds.Top);
            pts[1] = new PointF(Bounds.Right - radius, Bounds.Top);
            pts[2] = new PointF(Bounds.Right, Bounds.Top + radius);
            pts[3] = new PointF(Bounds.Right, Bounds.Bottom - radius);
            pts[4] = new PointF(Bounds.Right - radius, Bounds.Bottom);
            pts[5] = new PointF(Bounds.Left + radius, Bounds.Bottom);
            pts[6] = new PointF(Bounds.Left, Bounds.Bottom - radius);
            pts[7] = new PointF(Bounds.Left, Bounds.Top + radius);

            return pts;
        }

        private CalloutStyle _CalloutStyle = CalloutStyle.Ellipse;

        public override RectangleF[] CornerList
        {
            get
            {
                RectangleF[] corners = base.CornerList;
                Array.Resize<RectangleF>(ref corners, corners.Length + 1);
                // The anchor handle is appended after the base corners, so it is always the last
                // entry.
                corners[corners.Length - 1] = GetCorner(PhysicalAnchorPoint);
                return corners;
            }
        }
        public override bool IsTouched(Point Location)
        {
            if (base.IsTouched(Location))
                return true;

            return GetCorner(PhysicalAnchorPoint).Contains(Location);
        }
        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
        {
            // Index 4 is treated as the anchor handle. Only its IndexX moves, by whole positions.
            // deltaY is ignored because the getter sets Y again from the series.
            if (_TouchedObjectCorner == 4)
            {
                _AnchorPoint.IndexX += (int)deltaX;
                RaiseRefresh();
            }
            else
                base.Drag(deltaX, deltaY, _TouchedObjectCorner);
        }

        protected internal override bool AnchorsRequired
        {
            get { return true; }
        }
        [XmlSerializable()]
        public LineProperties BorderStyle = new LineProperties();

        protected override Rectangle EditBounds
        {
            get
            {
                Rectangle internalbounds = base.EditBounds;
                // The edit box is shrunk to the rectangle inscribed at 45° in the body's ellipse.
                // For example, width 100 gives Dx ≈ 14.6, so the box is 14 px further right and 70
                // px wide. The same shrink is applied whatever the shape.
                double Dx = internalbounds.Width * (1 - Math.Cos(Math.PI / 4)) / 2;
                double Dy = internalbounds.Height * (1 - Math.Sin(Math.PI / 4)) / 2;
                return new Rectangle((int)(internalbounds.X + Dx), (int)(internalbounds.Y + Dy), (int)(internalbounds.Width - Dx * 2), (int)(internalbounds.Height - Dy * 2));
            }
        }

        protected internal override void DetachPoints()
        {
            base.DetachPoints();
            // The anchor's index point is detached along with the corners.
            _AnchorPoint.DetachIndexPoint();
        }
    }
}
