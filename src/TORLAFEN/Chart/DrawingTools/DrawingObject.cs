/*
 * Base class for chart annotations defined by two corners, each an index along X plus a Y value,
 * which map to screen positions through their Physical points. The Corners kind (line, rectangle,
 * point or none) drives the handle squares, the hit-test bounds, the range test and the Y extents;
 * subclasses override Corners, One, Two, Draw and similar members. PlaceTo sets Owner, which links
 * both corners back to the object, adds the object to the area's list and activates it. Most
 * members then go through Owner and its Chart, so they need an owner. Dragging moves corners by
 * index and value and can snap Y to the axis step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.UI;
using TORLAFEN.Chart.Details;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TORLAFEN.Chart.DrawingTools
{
    public class DrawingObject
    {
        /// <summary>
        /// Side of each square corner handle; GetCorner shifts by 3, half of this, to centre the
        /// square on its point.
        /// </summary>
        private const int CornerSize = 6;
        /// <summary>
        /// Free-form attachment; when it implements IAutoAnnotation, AutoAnnotation reports true.
        /// </summary>
        public object Tag;

        private bool _Active;

        /// <summary>
        /// Assigned from the global annotation counter in the constructor; Title appends it only
        /// when it is above 0.
        /// </summary>
        [XmlSerializable]
        [Browsable(false)]
        public int ID;
        /// <summary>
        /// Together with FeedValue, names the series this object anchors to; AnchoredSeries looks
        /// the series up only when SourceID is above 0.
        /// </summary>
        [XmlSerializable]
        public int SourceID;

        private DrawingObjectPoint _P1=new DrawingObjectPoint();
        private DrawingObjectPoint _P2 = new DrawingObjectPoint();

        [XmlSerializable]
        public string FeedValue=string.Empty;
        private SeriesReference _AnchoredSeries;

        private bool _Locked;
        private string _Tooltip;
        private Area _Owner;

        [XmlSerializable]
        [Browsable(false)]
        public DrawingObjectPoint Corner1
        {
            get
            {
                return _P1;
            }
            set
            {
                _P1 = value;
            }
        }

        [XmlSerializable]
        [Browsable(false)]
        public DrawingObjectPoint Corner2
        {
            get
            {
                return _P2;
            }
            set
            {
                _P2 = value;
            }
        }

        [Browsable(false)]
        public bool AutoAnnotation { get { return Tag is IAutoAnnotation; } }

        [Browsable(false)]
        public bool Active
        {
            get
            {
                return _Active;
            }
            set
            {
                // Acts only on a real change: it repaints the chart and, when activating, makes
                // this the chart's selected drawing tool.
                if (_Active != value)
                {
                    _Active = value;
                    if (Owner != null)
                    {
                        Owner.Chart.InvalidateAll();
                        if (Active)
                            Owner.Chart.SelectedDrawingTool = this;
                    }
                }
            }
        }

        [Browsable(false)]
        protected internal virtual bool AnchorsRequired
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        public SeriesReference AnchoredSeries
        {
            get
            {
                // Drops the cached reference when its series ID or Y value name no longer matches
                // SourceID or FeedValue, for example after those fields were assigned directly.
                if (_AnchoredSeries != null)
                    if ((_AnchoredSeries.TimeSeries.ID != SourceID) || (_AnchoredSeries.DataSeries.YValueNames[_AnchoredSeries.YIndex] != FeedValue))
                        _AnchoredSeries = null;
                // Re-resolves from the current profile by ID and feed name; this dereferences
                // Owner, so the object must have one.
                if ((_AnchoredSeries == null) && Owner.Chart.CurrentProfile != null && SourceID > 0)
                {
                    TimeSeriesBase TS = Owner.Chart.CurrentProfile.FindID(SourceID);
                    if (TS != null)
                        _AnchoredSeries = TS.GetReference(FeedValue);
                }
                return _AnchoredSeries;
            }
            set
            {
                // Copies the series identity into the serializable SourceID and FeedValue. Setting
                // null leaves those fields as they were, so a later get may resolve the same
                // series again.
                _AnchoredSeries = value;
                if (_AnchoredSeries != null)
                {

                    SourceID = _AnchoredSeries.TimeSeries.ID;
                    FeedValue = _AnchoredSeries.DataSeries.YValueNames[_AnchoredSeries.YIndex];
                }

            }
        }

        [Browsable(false)]
        public AxisY AxisY
        {
            get
            {
                // Reads the cached field rather than the property, so no lookup happens here;
                // unanchored objects use the owner area's axis.
                if (_AnchoredSeries == null)
                    return Owner.AxisY;
                return _AnchoredSeries.DataSeries.AxisY;
            }
        }

        [XmlSerializable]
        [DisplayName("Locked")]
        public bool Locked
        {
            get
            {
                return _Locked;
            }
            set
            {
                if (_Locked!=value)
                {
                    // The change repaints, and DrawCorners then draws the handle outlines dotted.
                    _Locked=value;
                    RaiseRefresh();
                }
            }
        }

        [Browsable(false)]
        public virtual string Title
        {
            get
            {
                // The type name goes through ExpandCamelCasing, and " #7" is appended when ID is
                // 7; an ID of 0 or less adds nothing.
                string S = UI.Tools.ExpandCamelCasing(GetType().Name);
                if (ID > 0)
                    S = S + " #" + ID.ToString();
                return S;
            }
        }

        [Browsable(false)]
        protected internal virtual string Tooltip
        {
            get
            {
                // With no tooltip set, the title serves as the tooltip.
                if (_Tooltip == null)
                    return Title;
                return _Tooltip;
            }
            set
            {
                _Tooltip = value;
            }
        }

        public string FormatTimestamp(DateTime dt)
        {
            // Daily timeframes show the date only, other timeframes add hours and minutes; the
            // time is first shifted through the profile's time zone.
            string S = "yyyy/MM/dd";

            if (!Owner.Chart.State.Timeframe.IsDaily)
                S = S + " HH:mm";

            return Owner.Chart.CurrentProfile.ApplyTimeZone(dt).ToString(S);
        }

        [Browsable(false)]
        public virtual StoredColor BackColor
        {
            // The base object has no background: the get returns Color.Empty and the set ignores
            // its value, leaving subclasses to override both.
            get
            {
                return Color.Empty;
            }
            set { }
        }

        [Browsable(false)]
        public virtual Area Owner
        {
            get
            {
                return _Owner;
            }
            set
            {
                // Also points both corners at this object; corners assigned later through Corner1
                // or Corner2 are not linked until Owner is set again.
                _Owner = value;
                Corner1.DrawingObject = this;
                Corner2.DrawingObject = this;
            }
        }

        protected void RaiseRefresh()
        {
            // Without an owner there is no chart to repaint, so this does nothing.
            if (Owner != null)
            {
                Owner.Chart.InvalidateAll();
            }
        }

        protected virtual CornerType Corners
        {
            get
            {
                return CornerType.Line;
            }
        }

        private bool _AutoZoom = true;

        protected DrawingObject()
        {
            // Post-increment gives each new object the counter's current value and advances it;
            // with no config instance, ID stays 0 and Title shows no number.
            if (ChartConfig.Instance!=null)
                ID = ChartConfig.Instance.AnnotationCounter++;
        }

        /// <summary>
        /// Screen position of the first corner; subclasses may supply a different point.
        /// </summary>
        protected virtual PointF One
        {
            get
            {
                return Corner1.Physical;
            }
        }

        protected virtual PointF Two
        {
            get
            {
                return Corner2.Physical;
            }
        }

        /// <summary>
        /// Signed: negative when Two lies left of One.
        /// </summary>
        protected float ObjectWidth
        {
            get
            {
                PointF P = Two;
                return P.X - One.X;
            }
        }

        /// <summary>
        /// Signed: negative when Two lies above One.
        /// </summary>
        protected float Height
        {
            get
            {
                PointF p = Two;
                return p.Y - One.Y;
            }
        }


        protected RectangleF GetCorner(PointF pnt)
        {
            // Centres the handle on the point; for example (100,50) gives a square spanning
            // (97,47) to (103,53).
            pnt.X = pnt.X - 3;
            pnt.Y = pnt.Y - 3;
            return new RectangleF(pnt, new SizeF(CornerSize, CornerSize));
        }

        [Browsable(false)]
        public virtual RectangleF[] CornerList
        {
            get
            {
                CornerType ct = Corners;
                switch (ct)
                {
                    case CornerType.Line:
                        return new RectangleF[] { GetCorner(One), GetCorner(Two) };
                    case CornerType.Rectangle:
                        // Order matters to FindTouchedCorner and Drag: 0 is One, 1 is Two, 2 is
                        // (Two.X, One.Y) and 3 is (One.X, Two.Y), both derived by shifting by
                        // ObjectWidth.
                        return new RectangleF[] { GetCorner(One), GetCorner(Two), GetCorner(OffsetPoint(One, ObjectWidth, 0)), GetCorner(OffsetPoint(Two, -ObjectWidth, 0)) };
                    case CornerType.Point:
                        return new RectangleF[] { GetCorner(One) };
                    default:
                        return new RectangleF[0];
                }
            }
        }

        protected static PointF OffsetPoint(PointF pnt, float deltaX, float deltaY)
        {
            return new PointF(pnt.X + deltaX, pnt.Y + deltaY);
        }


        /// <summary>
        /// The base object draws only its corner handles.
        /// </summary>
        protected internal virtual void Draw(Graphics g)
        {
            DrawCorners(g);
        }

        protected internal virtual bool OnScreen
        {
            get
            {
                return true;
            }
        }

        protected void DrawCorners(Graphics g)
        {
            // Handles appear only while the object is active; each is filled with the chart
            // background and outlined in the grid axis colour.
            if (Active)
            {
                RectangleF[] rfa = CornerList;
                if (rfa != null)
                    using (Brush br = new SolidBrush(Owner.Chart.BackColor))
                        using (Pen P = new Pen(Owner.Chart.CurrentProfile.GridAxisColor))
                        {
                            if (Locked)
                                P.DashStyle=DashStyle.Dot;
                            for (int i = 0; i < rfa.Length; i++)
                            {
                                RectangleF r = rfa[i];
                                // Skips any handle with a NaN coordinate or size instead of
                                // passing it to GDI+.
                                if (!(double.IsNaN(r.X) || double.IsNaN(r.Y) || double.IsNaN(r.Width) || double.IsNaN(r.Height)))
                                {
                                    g.FillRectangle(br, r);
                                    g.DrawRectangle(P, r.X, r.Y, r.Width, r.Height);
                                }
                            }
                        }
            }

        }

        [Browsable(false)]
        public virtual RectangleF Bounds
        {
            get
            {
                PointF P1 = One;
                // Point and None kinds get a 12 by 12 box centred on One; other kinds get the span
                // of both points padded by 3 on each side.
                if (Corners == CornerType.Point || Corners == CornerType.None)
                    return new RectangleF(P1.X - CornerSize, P1.Y - CornerSize, CornerSize * 2, CornerSize * 2);
                PointF P2 = Two;
                // For example One (10,20) and Two (40,5) give X 7, Y 2, width 36 and height 21.
                return new RectangleF(Math.Min(P1.X, P2.X) - CornerSize / 2, Math.Min(P1.Y, P2.Y) - CornerSize / 2, Math.Abs(P2.X - P1.X) + CornerSize, Math.Abs(P2.Y - P1.Y) + CornerSize);
            }
        }

        [Browsable(false)]
        public virtual bool IsTouched(Point Location)
        {
            // Rectangles and points count as touched anywhere inside Bounds; lines also need the
            // distance test, while Bounds confines the hit to the segment's extent.
            if (Bounds.Contains(Location))
                switch (Corners)
                {
                    case CornerType.None:
                    case CornerType.Point:
                    case CornerType.Rectangle:
                        return true;
                    case CornerType.Line:
                        return IsLineTouched(Location, One, Two, LineMode.Finite);
                }
            return false;
        }

        /// <summary>
        /// Returns the index of the first handle containing the point, in CornerList order, or -1
        /// when the object is inactive or no handle is hit.
        /// </summary>
        public int FindTouchedCorner(Point Location)
        {
            if (Active)
            {
                RectangleF[] rfa = CornerList;
                if (rfa != null)
                {
                    for (int i = 0; i < rfa.Length; i++)
                    {
                        RectangleF r = rfa[i];
                        if (r.Contains(Location.X, Location.Y))
                            return i;
                    }
                }
            }
            return -1;
        }

        public static bool IsLineTouched(Point Location, PointF pnt1, PointF pnt2, LineMode lineMode)
        {
            double dist = double.MaxValue;
            // Both branches measure the distance to the infinite line through the two points;
            // vertical and horizontal lines are handled directly, and the vertical case would
            // otherwise divide by zero.
            if (lineMode == LineMode.Finite)
            {
                if (pnt1.X == pnt2.X)
                    dist = Math.Abs(Location.X - pnt1.X);
                else if (pnt1.Y == pnt2.Y)
                    dist = Math.Abs(Location.Y - pnt1.Y);
                else
                {
                    // Writes the line as A*x + y + C = 0. For (0,0) to (10,10), A is -1 and C is
                    // 0, so the point (5,0) lies 5/sqrt(2), about 3.54, away and is not touched.
                    float A = (pnt2.Y - pnt1.Y) / (pnt1.X - pnt2.X);
                    float B = 1;
                    float C = -(A * pnt1.X + pnt1.Y);
                    dist = Math.Abs((A * Location.X + B * Location.Y + C) / Math.Sqrt(A * A + B * B));
                }
            }
            else if (pnt1.X == pnt2.X)
                dist = Math.Abs(Location.X - pnt1.X);
            else if (pnt1.Y == pnt2.Y)
                dist = Math.Abs(Location.Y - pnt1.Y);
            else
            {
                float A = (pnt2.Y - pnt1.Y) / (pnt1.X - pnt2.X);
                float B = 1;
                float C = -(A * pnt1.X + pnt1.Y);
                dist = Math.Abs((A * Location.X + B * Location.Y + C) / Math.Sqrt(A * A + B * B));
            }
            // A point within 3 units of the line counts as a touch.
            if (dist < 3)
            {
                if (lineMode == LineMode.Ray)
                {
                    // For a ray, points beyond pnt1 on the side away from pnt2 along X are
                    // rejected, so the ray extends only from pnt1 through pnt2.
                    if ((pnt1.X < pnt2.X) && (Location.X < pnt1.X) || (pnt1.X > pnt2.X) && (Location.X > pnt1.X))
                        return false;
                }
                return true;
            }
            return false;
        }


        protected internal virtual void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
        {
            // Corner -1 moves the whole object and 0 or 1 move a single corner; deltaX is
            // truncated, so 2.7 moves 2 index steps, and deltaY is subtracted from Y.
            if ((_TouchedObjectCorner == -1) || (_TouchedObjectCorner == 0))
            {
                Corner1.IndexX += (int)deltaX;
                Corner1.Y -= deltaY;
            }
            if ((_TouchedObjectCorner == -1) || (_TouchedObjectCorner == 1))
            {
                Corner2.IndexX += (int)deltaX;
                Corner2.Y -= deltaY;
            }
            // Corners 2 and 3 are the derived rectangle corners, so each moves one corner's X and
            // the other corner's Y.
            if (_TouchedObjectCorner == 3)
            {
                Corner1.IndexX += (int)deltaX;
                Corner2.Y -= deltaY;
            }
            if (_TouchedObjectCorner == 2)
            {
                Corner2.IndexX += (int)deltaX;
                Corner1.Y -= deltaY;
            }
            if (Owner.Chart.CurrentProfile.SnapLines)
                SnapLines();
            Owner.Chart.Invalidate();
        }

        private void SnapLines()
        {
            if (AxisY.MinStep > 0)
            {
                // Rounds to the nearest multiple of MinStep: with a step of 0.25, Y 1.37 gives
                // 5.48, rounded to 5, giving 1.25. Corner2 is skipped when NaN because
                // Convert.ToInt32 throws on NaN.
                Corner1.Y = Convert.ToInt32(Math.Round(Corner1.Y / AxisY.MinStep)) * AxisY.MinStep;
                if (!double.IsNaN(Corner2.Y))
                    Corner2.Y = Convert.ToInt32(Math.Round(Corner2.Y / AxisY.MinStep)) * AxisY.MinStep;
            }
        }

        public virtual void PlaceTo(Area area, int position, double value)
        {

            // Owner is set before Active, so the Active setter can repaint the chart and select
            // this object.
            Owner = area;
            area.DrawingObjects.Add(this);
            Active = true;
            // Both corners start at the same index and value.
            Corner2.IndexX = Corner1.IndexX = position;
            Corner2.Y = Corner1.Y = value;

            if (Owner.Chart.CurrentProfile.SnapLines)
                SnapLines();
        }

        protected internal virtual DrawingObject Clone()
        {
            return Tools.Clone<DrawingObject>(this);
        }

        public void BringToFront()
        {
            // Removing and re-adding moves the object to the end of the owner's list; SendToBack
            // below inserts it at index 0 instead.
            Owner.DrawingObjects.Remove(this);
            Owner.DrawingObjects.Add(this);
            Owner.Chart.InvalidateAll();
        }

        public void SendToBack()
        {
            Owner.DrawingObjects.Remove(this);
            Owner.DrawingObjects.Insert(0, this);
            Owner.Chart.InvalidateAll();
        }

        public virtual bool Inside(int from, int to)
        {
            switch (Corners)
            {
                case CornerType.Point:
                    return (from <= Corner1.IndexX) && (Corner1.IndexX <= to);
                case CornerType.Line:
                case CornerType.Rectangle:
                    // Also true when the range starts between the two corners, which covers an
                    // object spanning the whole range: corners at 10 and 50 with range 20 to 30
                    // give true, because 10 <= 20 <= 50.
                    return (((from <= Corner1.IndexX) && (Corner1.IndexX <= to))
                        || ((from <= Corner2.IndexX) && (Corner2.IndexX <= to))
                        || (((Corner1.IndexX <= from) && (from <= Corner2.IndexX))));
            }
            // Objects of kind None are never inside a range.
            return false;
        }

        [Browsable(false)]
        public virtual double MinY
        {
            get
            {
                switch (this.Corners)
                {
                    case CornerType.Point:
                        return Corner1.Y;
                    case CornerType.Line:
                    case CornerType.Rectangle:
                        return Math.Min(Corner1.Y, Corner2.Y);
                    default:
                        // Objects of kind None have no Y extent.
                        return double.NaN;
                }
            }

        }
        [Browsable(false)]
        public virtual double MaxY
        {
            get
            {
                switch (this.Corners)
                {
                    case CornerType.Point:
                        return Corner1.Y;
                    case CornerType.Line:
                    case CornerType.Rectangle:
                        return Math.Max(Corner1.Y, Corner2.Y);
                    default:
                        return double.NaN;
                }
            }
        }

        [DisplayName("Auto-Zoom"), Category("Appearance"), Description("Check visibility in auto-zoom mode"), XmlSerializable]
        [TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
        public bool AutoZoom
        {
            get
            {
                return _AutoZoom;
            }
            set
            {
                // Repaints only on a real change.
                if (_AutoZoom != value)
                {
                    _AutoZoom = value;
                    RaiseRefresh();
                }
            }
        }

        public void Delete()
        {
            // Removes the object from its area's list and repaints; Owner itself stays set.
            Owner.DrawingObjects.Remove(this);
            Owner.Chart.InvalidateAll();
        }

        public virtual bool Edit()
        {
            return false;
        }

        protected internal virtual void DetachPoints()
        {
            Corner1.DetachIndexPoint();
            Corner2.DetachIndexPoint();
        }


    }
}
