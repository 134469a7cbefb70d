/*
 * Manages the vertical value scale of one chart area, on either the left or the right side, and
 * turns values into pixel rows and back using Minimum, Maximum and the area's physical height.
 * AdjustLabels sets that scale. It scans the data of the visible auto-zoom series and drawing
 * objects in the current X view, applies any user bounds, pads and rounds the result, picks a step
 * and rebuilds the label list. Changing a bound posts one AdjustLabels call through the chart's
 * message queue, and repeated requests are merged into that single pending call. Draw and
 * DrawRunner then render labels and value markers, while Scroll, DoScale and ResetBounds edit the
 * user bounds stored in the area profile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Windows.Forms;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.UI;
namespace TORLAFEN.Chart.Details
{
    public class AxisY : Axis
    {
        /// <summary>
        /// Left reads the primary settings and profile flags, and every other value reads the
        /// secondary ones.
        /// </summary>
        public readonly AxisType AxisType;
        /// <summary>
        /// Each Scroll call moves the bounds by this fraction of their span.
        /// </summary>
        private const double ScrollStep = 0.1;
        /// <summary>
        /// Holds the label step chosen by the last relabel; AdjustLabels on the paired axis also
        /// reads it.
        /// </summary>
        private double _Interval = 0;
        public double Interval
        {
            get
            {
                return _Interval;
            }
            set
            {
                if (_Interval != value)
                {
                    _Interval = value;
                }
            }
        }
        private double _Minimum = 0;
        /// <summary>
        /// A user-fixed lower bound, where NaN means automatic. The getter snaps the stored value
        /// to a MinStep multiple: with MinStep 0.25 and a stored 1.1, round(4.4)=4 gives 1.0. The
        /// setter stores the raw value. When axes are synchronized it copies the value to the
        /// paired axis, whose setter calls back here, and the equality check ends that loop on the
        /// second pass.
        /// </summary>
        public double LowerBound
        {
            get
            {
                if (MinStep > 0)
                    return Math.Round(Settings.LowerBound / MinStep) * MinStep;

                return Settings.LowerBound;
            }
            set
            {
                if (!TORLAFEN.UI.Tools.EqualDouble(Settings.LowerBound, value))
                {
                    Settings.LowerBound = value;
                    if (Area.AreaProfile.SynchronizedAxes)
                        PairedAxis.LowerBound = value;
                    // int.MinValue is negative, so the posted AdjustLabels does a full rescan
                    // rather than an incremental widening.
                    PostAdjustLabels(int.MinValue, int.MaxValue);
                }
            }
        }
        /// <summary>
        /// Works the same way as LowerBound for the top of the range, with the same snapping and
        /// the same mirroring to the paired axis.
        /// </summary>
        public double UpperBound
        {
            get
            {
                if (MinStep > 0)
                    return Math.Round(Settings.UpperBound / MinStep) * MinStep;

                return Settings.UpperBound;
            }
            set
            {
                if (!TORLAFEN.UI.Tools.EqualDouble(Settings.UpperBound, value))
                {
                    Settings.UpperBound = value;
                    if (Area.AreaProfile.SynchronizedAxes)
                        PairedAxis.UpperBound = value;
                    PostAdjustLabels(int.MinValue, int.MaxValue);
                }
            }
        }

        /// <summary>
        /// Selects the profile's primary or secondary AxisSettings, which hold the user bounds and
        /// the fixed Interval for this side.
        /// </summary>
        private AxisSettings Settings
        {
            get
            {
                if (AxisType == Details.AxisType.Left)
                    return Area.AreaProfile.PrimaryAxis;
                else
                    return Area.AreaProfile.SecondaryAxis;
            }
        }

        /// <summary>
        /// The displayed range defaults to 0..20 and changes only when AdjustLabels rebuilds the
        /// labels.
        /// </summary>
        private double _Maximum = 20;
        public double Minimum
        {
            get { return _Minimum; }
            private set { _Minimum = value; }
        }
        public double Maximum
        {
            get { return _Maximum; }
            private set { _Maximum = value; }
        }

        /// <summary>
        /// Sets the value quantum for bound snapping, padding, Snap, Scroll and DoScale; 0 turns
        /// all of that off.
        /// </summary>
        public double MinStep = 0;
        internal readonly Area Area;
        /// <summary>
        /// When set, it replaces both format strings. AdjustLabels may copy it from the paired
        /// axis.
        /// </summary>
        internal FormatDelegate Formatter;
        /// <summary>
        /// Uses the precise format, which has more decimals, when morePrecise is true, for example
        /// for runner values drawn by DrawRunner.
        /// </summary>
        public string Format(double value, bool morePrecise)
        {
            if (Formatter != null)
                return Formatter(value);

            if (morePrecise)
                return value.ToString(_PreciseFormatString);

            return value.ToString(FormatString);
        }

        private string _FormatString = "f1";

        public string FormatString
        {
            get { return _FormatString; }
            // Also recomputes the precise format through Tools.MorePreciseFormat, so the two
            // formats stay in step.
            protected set 
            { 
                _FormatString = value;
                _PreciseFormatString = Tools.MorePreciseFormat(FormatString);
            }
        }
        private string _PreciseFormatString = "f2";

        internal AxisY(Area Owner, AxisType AxisType)
        {
            Area = Owner;
            this.AxisType = AxisType;
            // Gives an initial width taken from two digits in the label font, until AdjustLabels
            // measures the real labels.
            _LabelWidth = TextRenderer.MeasureText("88", Font).Width;
        }

        public readonly List<LabelY> Labels = new List<LabelY>();

        public override Font Font
        {
            get { return Area.Chart.CurrentProfile.Grid.LabelFont; }
        }

        public override Color FontColor
        {
            get { return Area.Chart.CurrentProfile.Grid.LabelColor; }
        }

        private int _LabelWidth;
        public int LabelWidth
        {
            get
            {
                return _LabelWidth;
            }
        }

        internal float LabelHeight;

        /// <summary>
        /// Gives pixels per value unit. With a height of 200 px and a range of 0..20, Scale is 10.
        /// </summary>
        internal float Scale
        {
            get
            {
                return (float)(Area.PhisicalHeight / (Maximum - Minimum));
            }
        }

        /// <summary>
        /// Returns the offset from the top of the area, not counting PhisicalY. With 0..20 and
        /// Scale 10, the value 15 maps to (20-15)*10 = 50.
        /// </summary>
        public float ValueToPixels(double value)
        {
            return (float) ((Maximum - value) * Scale);
        }

        /// <summary>
        /// The sign is negative because screen Y grows downward while values grow upward.
        /// </summary>
        public float ValueToPixelsDelta(double delta)
        {
            return (float)-(delta * Scale);
        }

        public bool Inside(double value)
        {
            return Minimum <= value && value <= Maximum;
        }

        /// <summary>
        /// Treats the inner 90% of the range as the working zone: for 0..20 that is 1..19.
        /// CheckAndAdjustLabels uses it to decide when to relabel.
        /// </summary>
        public bool InsideWorkingZone(double value)
        {
            double k = (Maximum - Minimum) * 0.05;
            return Minimum + k <= value && value <= Maximum - k;
        }
        /// <summary>
        /// Unlike ValueToPixelsDelta, it applies no sign inversion.
        /// </summary>
        public double PixelsToValueDelta(float deltaY)
        {
            return (Maximum - Minimum) * deltaY / Area.PhisicalHeight;
        }

        /// <summary>
        /// Takes an absolute screen Y. PixelsToValue removes PhisicalY, the value is rounded to
        /// MinStep, and PhisicalY is added back. With MinStep 0.5, a Y that maps to 7.3 comes back
        /// at the row of 7.5.
        /// </summary>
        public float Snap(float value)
        {
            if (MinStep > 0)
            {
                double val = PixelsToValue(value);
                val = Math.Round(val / MinStep) * MinStep;
                return ValueToPixels(val) + Area.PhisicalY;
            }
            return value;
        }

        /// <summary>
        /// Inverse of ValueToPixels plus PhisicalY. With PhisicalY 30, a height of 200 and 0..20, Y
        /// 80 gives 20 - 20*50/200 = 15.
        /// </summary>
        public double PixelsToValue(float Y)
        {
            return Maximum - (Maximum - Minimum) * (Y - Area.PhisicalY) / Area.PhisicalHeight;
        }

        internal override void Draw(System.Drawing.Graphics g)
        {
            Draw(g, AxisType);
        }

        /// <summary>
        /// Shifts the origin to the working area's right edge for Left, or into the left margin
        /// otherwise, and raises it by half a label height so the text is centred on its value row.
        /// </summary>
        internal void Draw(System.Drawing.Graphics g, AxisType axisType)
        {
            if (!Visible)
                return;

            float PreviousPosition = ValueToPixels(Minimum);

            // The transform is restored in finally so drawing that follows is not shifted, even if
            // a label throws.
            Matrix oldTransform = g.Transform;
            try
            {
                LabelHeight = Font.GetHeight(g) + 1;
                if (axisType == Details.AxisType.Left)
                    g.TranslateTransform(Area.Chart.WorkingArea.Width, -LabelHeight / 2);
                else
                    g.TranslateTransform(-Area.Chart.WorkingArea.Left + 3, -LabelHeight / 2);


                // Labels go upward from Minimum, so pixel positions fall. A label is drawn only if
                // it sits above the last drawn one by a full label height, so crowded labels are
                // skipped. A label exactly at Minimum fails the strict comparison.
                foreach (LabelY i in Labels)
                {
                    if (!string.IsNullOrEmpty(i.Text) || !string.IsNullOrEmpty(i.pnlText))
                    {
                        float CurrentPosition = ValueToPixels(i.Position);
                        if (CurrentPosition < PreviousPosition)
                        {
                            i.Draw(g);
                            PreviousPosition = CurrentPosition - LabelHeight;
                        }
                    }
                }
            }
            finally
            {
                g.Transform = oldTransform;
            }

        }
        /// <summary>
        /// Uses the chart's back colour as the text colour.
        /// </summary>
        internal void DrawRunner(Graphics Graphics, double value, System.Drawing.Color Color, bool precise)
        {
            DrawRunner(Graphics, value, Color, precise, Area.Chart.BackColor);
        }

        /// <summary>
        /// Reads the context setting for this side. Outside the first area, any setting except None
        /// shows values, because PnL text is limited to the first area.
        /// </summary>
        internal bool ValuesVisible
        {
            get
            {
                ContextAxisY ctx;

                if (AxisType == Details.AxisType.Left)
                {
                    ctx = Area.Chart.CurrentProfile.PrimaryContextAxisY;
                }
                else
                {
                    ctx = Area.Chart.CurrentProfile.SecondaryContextAxisY;
                }
                return ctx == ContextAxisY.All || ctx == ContextAxisY.Values ||
                    (ctx != ContextAxisY.None && Area != Area.Chart.Areas[0]);
            }
        }
        /// <summary>
        /// PnL text appears only in the first area, and only for the All or PnL settings.
        /// </summary>
        internal bool PnLVisible
        {
            get
            {
                ContextAxisY ctx;

                if (AxisType == Details.AxisType.Left)
                {
                    ctx = Area.Chart.CurrentProfile.PrimaryContextAxisY;
                }
                else
                {
                    ctx = Area.Chart.CurrentProfile.SecondaryContextAxisY;
                }

                return (ctx == ContextAxisY.All || ctx == ContextAxisY.PnL) && Area == Area.Chart.Areas[0];
            }
        }
        /// <summary>
        /// Draws a filled box CommonLabelWidth wide in the axis margin, centred on the value's row,
        /// and then the value text and/or PnL text. It does nothing when the value is out of range,
        /// the axis is hidden, or the box colour is transparent or empty.
        /// </summary>
        internal void DrawRunner(Graphics Graphics, double value, System.Drawing.Color Color, bool precise, System.Drawing.Color textColor)
        {
            if (Inside(value) && Visible && Color != Color.Transparent && Color != Color.Empty)
            {
                string valueText = ValuesVisible ? Format(value, precise) : string.Empty;
                string pnlText = PnLVisible ? Area.Chart.GetAxisPnL(this, value) : string.Empty;

                // Measures the value text, or the PnL text when there is no value text. Both use
                // the same font, so only the height matters here.
                SizeF size = Graphics.MeasureString(string.IsNullOrEmpty(valueText) ? pnlText : valueText, Font);
                float height = size.Height;
                using (Brush brush = new SolidBrush(Color))
                {
                    int originX;
                    if (AxisType == Details.AxisType.Left)
                    {
                        var bounds = Area.Chart.WorkingArea;
                        originX = bounds.Width;
                    }
                    else
                    {
                        var bounds = Area.Chart.WorkingArea;
                        originX = -bounds.Left + 3;
                    }

                    // Ceiling puts the box top on a whole pixel.
                    RectangleF rect = new RectangleF(
                        originX,
                        (float)Math.Ceiling(ValueToPixels(value) - height / 2), CommonLabelWidth, height);

                    Graphics.FillRectangle(brush, rect);
                    // Swaps in the back colour when the text colour would be invisible against the
                    // box or is unset.
                    if (textColor == Color.Transparent || textColor == Color.Empty || textColor == Color)
                        textColor = Area.Chart.BackColor;
                    PointF pt = new PointF(
                        rect.X - 1,
                        -height / 2);


                    using (SolidBrush brush2 = new SolidBrush(textColor))
                    {
                        if (!string.IsNullOrEmpty(valueText))
                            LabelY.DrawLabel(Graphics, valueText, this, brush2, value, AxisType, pt);

                        if (!string.IsNullOrEmpty(pnlText))
                        {
                            // When both texts are shown, the PnL text is passed the opposite
                            // side's axis type, so LabelY.DrawLabel lays it out differently from
                            // the value text.
                            Details.AxisType axisType = AxisType;
                            if (ValuesVisible)
                            {
                                axisType = AxisType == Details.AxisType.Left ? Details.AxisType.Right : Details.AxisType.Left;
                            }
                            LabelY.DrawLabel(Graphics, pnlText, this, brush2, value, axisType, pt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the margin between the working area and the chart edge, less 3 px. It is the right
        /// margin for Left and the left margin otherwise. With a client width of 800 and
        /// WorkingArea.Right 740, the result is 57.
        /// </summary>
        internal int CommonLabelWidth
        {
            get
            {
                if (AxisType == Details.AxisType.Left)
                {
                    return Area.Chart.ClientSize.Width - Area.Chart.WorkingArea.Right - 3;
                }
                else
                    return Area.Chart.WorkingArea.Left - 3;
            }
        }

        /// <summary>
        /// Set while an AdjustLabels call is queued and cleared when it runs, so repeated requests
        /// post only one call. The limits of any later request are dropped.
        /// </summary>
        bool post_adj_labels_sent = false;

        internal void PostAdjustLabels(int limit_from, int limit_to)
        {
            // Nothing is posted before the chart's handle exists, because BeginInvoke needs it.
            if (!post_adj_labels_sent && Area.Chart.Created)
            {
                post_adj_labels_sent = true;
                Area.Chart.BeginInvoke(new AdjustLabelDelegate(AdjustLabels), new object[] { limit_from, limit_to });
            }
        }

        delegate void AdjustLabelDelegate(int limit_from, int limit_to);

        /// <summary>
        /// True when any series on this side has AutoZoom, visible or not.
        /// </summary>
        public bool HasAssigned
        {
            get
            {
                foreach (var x in Area.SeriesList)
                    if (x.AxisType == AxisType && x.TimeSeries.AutoZoom)
                        return true;
                return false;
            }
        }
        /// <summary>
        /// Gives the axis on the opposite side of the same area.
        /// </summary>
        public AxisY PairedAxis
        {
            get
            {
                if (AxisType == Details.AxisType.Left)
                    return Area.AxisY2;
                else
                    return Area.AxisY;
            }
        }
        public bool Visible
        {
            get
            {
                if (AxisType == Details.AxisType.Left)
                    return Area.Chart.CurrentProfile.ShowPrimaryAxis;
                else
                    return Area.Chart.CurrentProfile.ShowSecondaryAxis;
            }
        }

        /// <summary>
        /// -1 requests a full rescan with the upper limit left effectively open.
        /// </summary>
        internal void AdjustLabels()
        {
            AdjustLabels(-1, 1000000);
        }

        /// <summary>
        /// Checks only the last visible point of the series. If any of its Y components leaves the
        /// working zone, it does an incremental relabel from that point's X onward.
        /// </summary>
        internal void CheckAndAdjustLabels(DataSeries Series)
        {
            var dt = Series.LastVisible;
            if (dt == null) return;
            for (int i = 0; i < Series.CountY; i++)
            {
                if (!InsideWorkingZone(dt[i]))
                {
                    AdjustLabels(dt.X, int.MaxValue);
                    return;
                }
            }
        }


        /// <summary>
        /// Stores the master series' LastVisible from the previous run; a limit_from of
        /// int.MaxValue is replaced by it. RealMin and RealMax keep the data range before padding
        /// and rounding, so later incremental runs can widen it.
        /// </summary>
        int last_adjusted_len = -1;
        private double RealMin;
        private double RealMax;

        /// <summary>
        /// The steps run in order: find the X window, collect the data min/max, apply user bounds,
        /// pad, round, choose a step and label count, optionally copy the paired axis's layout, and
        /// rebuild Labels if anything changed. A negative limit_from is a full rescan; a
        /// non-negative one only widens the previous range.
        /// </summary>
        internal void AdjustLabels(int limit_from, int limit_to)
        {
            // Cleared first so that bound changes made during or after this run can post a new
            // request.
            post_adj_labels_sent = false;

            if (!Visible && !HasAssigned)
                return;

            if (limit_from == int.MaxValue)
                limit_from = last_adjusted_len;

            IMasterSeries MasterSeries = Area.Chart.AxisX.MasterSeries;
            int ML = MasterSeries.LastVisible;

            last_adjusted_len = ML;

            // Clips the view window to the last visible master index and then narrows it by the
            // limits. With ViewPosition 100, ViewSize 50, ML 130 and limit_from -1, the window is
            // 100..130.
            int ML2 = Math.Min(ML, Area.Chart.AxisX.ViewPosition);
            int ML3 = Math.Min(ML, Area.Chart.AxisX.ViewPosition + Area.Chart.AxisX.ViewSize);

            ML2 = Math.Max(limit_from, ML2);
            ML3 = Math.Min(limit_to, ML3);

            if (ML3 < ML2 || ML2 < 0) return;

            double _min, _max;
            double previousMin = 0, previousMax = 0;
            _min = 1e10;
            _max = -1e10;
            // A negative limit_from means a full rescan from the sentinels; otherwise previousMin and
            // previousMax hold the previous real range so an unchanged result can skip the relabel
            // further down.
            if (limit_from < 0)
            {
                previousMin = 1e10; previousMax = -1e10;
            }
            else
            {
                previousMin = RealMin;
                previousMax = RealMax;
            }

            // When this side has its own auto-zoom series and axes are not synchronized, only this
            // side's series count. Otherwise every qualifying series in the area feeds one shared
            // range.
            bool any = HasAssigned && !Area.AreaProfile.SynchronizedAxes;
            bool anySeries = false;
            bool anyValue = false;
            foreach (DataSeries Series in Area.SeriesList)
                if (!Series.IsColorer && Series.Visible && Series.TimeSeries.AutoZoom)
                    if (AxisType == Series.AxisType || !any)
                        if (Series.Style.Color != Color.Empty && Series.Style.Color != Color.Transparent)
                        {
                            anySeries = true;
                            int iFrom = 0;
                            // Find maps the window edges to local indexes. When ML2 is 0 or no
                            // point is found, the scan starts at 0; when ML3 is at or past ML or
                            // no point is found, it runs to the end.
                            if (ML2 > 0)
                            {
                                DataPoint pd1 = Series.Find(ML2, true);
                                if (pd1 != null)
                                    iFrom = pd1.LocalX;
                            }
                            int iTo = Series.Count - 1;
                            if (ML3 < ML)
                            {
                                DataPoint pd2 = Series.Find(ML3, true);
                                if (pd2 != null)
                                    iTo = pd2.LocalX;
                            }
                            for (int i = iFrom; i <= iTo; i++)
                            {
                                DataPoint pd = Series[i];
                                if (!pd.Empty)
                                {
                                    // Points outside ML2..ML3 are still skipped inside the index
                                    // range.
                                    if (ML2 <= pd.X && pd.X <= ML3)
                                    {

                                        for (int j = 0; j < Series.CountY; j++)
                                        {
                                            double ValueY = pd[j];
                                            // Infinite, NaN and very large values are ignored.
                                            // Each kept value widens the range by MinStep on both
                                            // sides.
                                            if (!double.IsInfinity(ValueY) && !double.IsNaN(ValueY) && Math.Abs(ValueY) < 1e9)
                                            {
                                                _min = Math.Min(_min, ValueY - MinStep);
                                                _max = Math.Max(_max, ValueY + MinStep);
                                                anyValue = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
            // With nothing to measure, the existing labels and scale are left as they are.
            if (!anySeries || !anyValue)
                return;



            Graphics g = Area.Chart.Graphics;
            if (g == null)//can be null if dispose called
                return;

            // Auto-zoom drawing objects inside the window extend the range, with the same side
            // filter as the series.
            foreach (DrawingObject Object in Area.DrawingObjects.List)
                if (Object.AutoZoom && Object.Inside(ML2, ML3))
                    if (Object.AxisY.AxisType == AxisType || !any)
                    {
                        _min = Math.Min(_min, Object.MinY);
                        _max = Math.Max(_max, Object.MaxY);
                    }

            if (_min > 1e9)
            {
                _min = -1;
                _max = 1;
            }

            // When both bounds are set they are used exactly and marked assigned, so no padding or
            // rounding applies. With one bound, a value outside the data extends that end. Data
            // 10..50 with only LowerBound 60 gives 10..60 with the top assigned, and LowerBound 5
            // gives 5..50. A bound inside the data clips its own side: UpperBound 40 gives 10..40.
            bool left_assigned = !double.IsNaN(LowerBound);
            bool right_assigned = !double.IsNaN(UpperBound);

            if (left_assigned && right_assigned)
            {
                _min = LowerBound;
                _max = UpperBound;
            }
            else
            {
                left_assigned = right_assigned = false;

                double single_bound = double.NaN;
                if (!double.IsNaN(LowerBound))
                    single_bound = LowerBound;
                else if (!double.IsNaN(UpperBound))
                    single_bound = UpperBound;

                if (!double.IsNaN(single_bound))
                {
                    if (_max < single_bound)
                    {
                        _max = single_bound;
                        right_assigned = true;
                    }
                    else if (single_bound < _min)
                    {
                        _min = single_bound;
                        left_assigned = true;
                    }
                    else
                    {
                        if (!double.IsNaN(LowerBound))
                        {
                            _min = LowerBound;
                            left_assigned = true;
                        }
                        if (!double.IsNaN(UpperBound))
                        {
                            _max = UpperBound;
                            right_assigned = true;
                        }
                    }
                }
            }
            // Covers inverted user bounds, such as LowerBound above UpperBound. The assigned flags
            // are swapped with the values.
            if (_min > _max)
            {
                double _t = _min; _min = _max; _max = _t;
                bool _b = left_assigned; left_assigned = right_assigned; right_assigned = _b;
            }

            // An incremental run scanned only part of the window, so it may only widen the
            // previous real range on unassigned sides, never shrink it.
            if (limit_from > -1)
            {
                if (!left_assigned)
                    _min = Math.Min(RealMin, _min);
                if (!right_assigned)
                    _max = Math.Max(_max, RealMax);
            }

            RealMin = _min;
            RealMax = _max;

            // A flat range on a full rescan becomes a tenth of _max, at least 0.01. A flat 5 gives
            // a Range of 0.5, so the padding is 0.025 on each side.
            double Range = _max - _min;
            if (Math.Abs(Range) < 1e-6)
            {
                if (limit_from < 0)
                    Range = Math.Max(_max / 10, 0.01);
                else
                    Range = _max - _min;
            }
            // Adds 5% padding on unassigned sides: data 100..200 becomes 95..205.
            if (!left_assigned)
                _min -= Range * 0.05;
            if (!right_assigned)
                _max += Range * 0.05;

            // Continues only for a non-degenerate range and either a full rescan or bounds that
            // differ from previousMin/previousMax.
            if (_min < 1e9 && _min != _max)
                if (limit_from < 0 || !TORLAFEN.UI.Tools.EqualDouble(_min, previousMin) || !TORLAFEN.UI.Tools.EqualDouble(_max, previousMax))
                {

                    // Passes the bounds by ref so the chart can change them. The side given is
                    // this axis when it uses only its own series, and the paired side otherwise.
                    Area.Chart.GetCustomMinMax(Area, any ? AxisType : PairedAxis.AxisType, ref _min, ref _max);

                    Range = _max - _min;

                    // Rounds to about four significant digits of the range. For a Range of 110,
                    // floor(log10)=2 and the factor is 10, so 94.97 becomes 95.0.
                    double tempRange = Math.Floor(Math.Log10(Range));
                    double tempRangeMax = Math.Pow(10, -tempRange + 3);

                    if (!left_assigned)
                        _min = Math.Round(_min * tempRangeMax) / tempRangeMax;
                    if (!right_assigned)
                        _max = Math.Round(_max * tempRangeMax) / tempRangeMax;


                    // A set Interval takes priority over MinStep. Unassigned ends are widened
                    // outward to multiples. With roundTo 5, 93.2 rounds to 95, which is above
                    // 93.2, so it becomes 90; 206.7 rounds to 205, which is below, so it becomes
                    // 210.
                    double roundTo = MinStep;
                    if (!double.IsNaN(Settings.Interval))
                        roundTo = Settings.Interval;
                    if (roundTo != 0)
                    {

                        if (!left_assigned)
                        {
                            double r_min = Math.Round(_min / roundTo) * roundTo;
                            if (_min < r_min)
                                r_min -= roundTo;

                            _min = r_min;
                        }
                        if (!right_assigned)
                        {
                            double r_max = Math.Round(_max / roundTo) * roundTo;
                            if (r_max < _max)
                                r_max += roundTo;

                            _max = r_max;
                        }
                    }

                    double newMinimum = _min;


                    Range = _max - _min;

                    // Sets the decimals from range/10. A Range of 120 gives log10 12 ≈ 1.08, so
                    // "f0"; a Range of 0.5 gives log10 0.05 ≈ -1.3, floor -2, so "f2".
                    tempRange = Math.Log10(Range / 10);
                    int rangeMultiplier = (int)Math.Floor(tempRange);

                    if (rangeMultiplier > 0)
                        FormatString = "f0";
                    else
                        FormatString = "f" + (-rangeMultiplier).ToString();



                    // A non-zero Interval setting fixes the step. Otherwise the code allows one
                    // label per two font heights: 300 px with 15 px text gives 10 lines, so the
                    // step is Range/10.
                    double yStep;
                    if (!double.IsNaN(Settings.Interval) && !TORLAFEN.UI.Tools.EqualDouble(Settings.Interval, 0))
                        yStep = Settings.Interval;
                    else
                    {
                        double height = Area.PhisicalHeight;
                        float fontHeight = Font.GetHeight(g) + 1;
                        int linesCount = height > 1 ? Math.Max(1, (int)(height / fontHeight / 2)) : 1;
                        yStep = Range / linesCount;
                    }
                    // When the range crosses zero, the minimum moves onto a multiple of the step
                    // so one label lands on 0. With min -7.3 and step 5, round(-1.46)=-1, diff is
                    // -2.3 and min becomes -5. Since RealMin -7.3 is below that, it drops to -10.
                    if (Math.Sign(Math.Sign(_max) * Math.Sign(_min)) == -1)
                    {
                        double diff = _min - Math.Round(_min / yStep) * yStep;
                        _min -= diff;
                        if (RealMin < _min)
                            _min -= yStep;

                        newMinimum = _min;
                    }

                    double diffMinMax = _max - _min;

                    // Sets the label count to cover the span, including both ends. A span of 120
                    // with a step of 12 gives 11.
                    int iterations = (int)Math.Round(diffMinMax / yStep) + 1;

                    // Rounds the step to roundTo, with a minimum of one roundTo. If that raised
                    // the step by more than 25%, the count is recomputed: a step of 3 with roundTo
                    // 5 becomes 5, a ratio of 1.67.
                    if (roundTo != 0)
                    {
                        double tyStep = yStep;
                        yStep = Math.Round(yStep / roundTo) * roundTo;
                        if (TORLAFEN.UI.Tools.EqualDouble(yStep, 0))
                            yStep = roundTo;

                        if (yStep / tyStep > 1.25)
                            iterations = (int)Math.Round(diffMinMax / yStep);
                    }



                    // Requires at least two labels, then adds labels until the span is covered and
                    // removes them while one fewer still covers it, allowing roundTo of slack.
                    if (iterations < 2)
                        iterations = 2;

                    while (yStep * iterations < diffMinMax - roundTo)
                        ++iterations;

                    //iterate
                    while (yStep * (iterations - 1) > diffMinMax - roundTo && iterations > 1)
                        --iterations;


                    // When this side has no auto-zoom series, or it is Left and the right side has
                    // them, it follows the paired axis. It copies that axis's whole scale when the
                    // paired axis is visible, assigned, and either this side is unassigned or axes
                    // are synchronized. Otherwise it keeps its own minimum and uses the paired
                    // label count. Both cases read the paired axis's current Labels and Interval.
                    AxisY pairedAxis = PairedAxis;
                    if (!HasAssigned || (AxisType == Details.AxisType.Left && pairedAxis.HasAssigned))
                    {
                        if (pairedAxis.Visible && pairedAxis.HasAssigned && (!HasAssigned || Area.AreaProfile.SynchronizedAxes))
                        {
                            MinStep = roundTo = pairedAxis.MinStep;
                            Formatter = pairedAxis.Formatter;
                            iterations = pairedAxis.Labels.Count;
                            yStep = pairedAxis.Interval;
                            newMinimum = pairedAxis.Minimum;
                            diffMinMax = pairedAxis.Maximum - pairedAxis.Minimum;
                        }
                        else
                        {
                            iterations = pairedAxis.Labels.Count;

                            yStep = Range / iterations;
                            if (roundTo != 0)
                            {
                                yStep = Math.Round(yStep / roundTo) * roundTo;
                                if (yStep == 0)
                                    yStep = roundTo;
                                if (diffMinMax > yStep * iterations)
                                    yStep += roundTo;
                            }
                        }
                    }

                    // The top is derived from the step, so Maximum = Minimum + yStep*iterations.
                    // With min -10, step 5 and 6 labels, the maximum is 20.
                    diffMinMax = yStep * iterations;

                    // Labels are rebuilt only when the scale changed or the value/PnL visibility
                    // no longer matches the existing labels.
                    if (Interval != yStep || Minimum != newMinimum || Maximum != diffMinMax + newMinimum || ContentChanged)
                    {
                        //changing   
                        Interval = yStep;
                        Minimum = newMinimum;
                        Maximum = diffMinMax + newMinimum;
                        Labels.Clear();


                        // The widest text sets the label width. "8.8" is the minimum, and each
                        // label's value and PnL parts are joined with a space for measuring.
                        string maxString = "8.8";
                        double currentY = Minimum;
                        for (int i = 0; i < iterations; i++)
                        {
                            string valueText = ValuesVisible ? Format(currentY, false) : string.Empty;
                            string pnlText = PnLVisible ? Area.Chart.GetAxisPnL(this, currentY) : string.Empty;
                            string s = valueText;
                            if (!string.IsNullOrEmpty(pnlText))
                            {
                                if (!string.IsNullOrEmpty(s))
                                    s += " ";
                                s += pnlText;
                            }

                            LabelY l = new LabelY(this, currentY, valueText, pnlText);
                            Labels.Add(l);

                            if (maxString.Length < s.Length)
                                maxString = s;

                            currentY += yStep;
                        }

                        // Adds 3 px to the measured width. Only a change of more than 5 px updates
                        // the width, rounded up to a multiple of 5, and invalidates the whole
                        // chart so the layout can shift. A 47 px text becomes 50, which is stored
                        // if the old width was 42.
                        int max_width = (int)g.MeasureString(maxString, Font).Width;
                        if (max_width > 0)
                            max_width += 3;
                        if (Math.Abs(max_width - _LabelWidth) > 5)
                        {
                            _LabelWidth = (int)(Math.Ceiling(max_width / 5d) * 5d);
                            Area.Chart.InvalidateAll();
                        }
                        else
                            Area.Invalidate();
                    }
                }
        }

        /// <summary>
        /// True when there are no labels, or when the first label's text presence disagrees with
        /// the current ValuesVisible or PnLVisible.
        /// </summary>
        private bool ContentChanged
        {
            get
            {
                if (Labels.Count == 0)
                    return true;

                LabelY label = Labels[0];
                return ValuesVisible == string.IsNullOrEmpty(label.Text) || PnLVisible == string.IsNullOrEmpty(label.pnlText);
            }
        }

        /// <summary>
        /// Writes the current scale and then each label. The finally block closes axis_y even if a
        /// label write throws, keeping the writer's nesting balanced.
        /// </summary>
        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("axis_y");
            try
            {
                xtw.WriteAttributeString("Minimum", Minimum.ToString());
                xtw.WriteAttributeString("Maximum", Maximum.ToString());
                xtw.WriteAttributeString("Interval", Interval.ToString());
                xtw.WriteAttributeString("MinStep", MinStep.ToString());

                xtw.WriteStartElement("labels");
                foreach (LabelY label in Labels)
                    label.WriteXml(xtw);
                xtw.WriteEndElement();
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }
        /// <summary>
        /// First pins any automatic bound to the displayed range, then shifts both bounds by 10% of
        /// the span, rounded to MinStep and at least one MinStep. Bounds of 100..200 move by 10;
        /// with MinStep 3, round(3.33)*3 gives 9. Each setter posts a relabel.
        /// </summary>
        internal void Scroll(bool up)
        {
            if (double.IsNaN(LowerBound))
                LowerBound = Minimum;
            if (double.IsNaN(UpperBound))
                UpperBound = Maximum;

            double diff = (UpperBound - LowerBound) * ScrollStep;
            if (MinStep > 0)
                diff = Math.Max(Math.Round(diff / MinStep) * MinStep, MinStep);

            if (diff > 0)
            {
                if (!up)
                    diff = -diff;

                LowerBound += diff;
                UpperBound += diff;
            }
        }

        /// <summary>
        /// Pins automatic bounds, then scales the half-span by k around the centre and moves only
        /// one bound, so the centre shifts. With 100..200, k 1.2 and upper_bound true, the
        /// half-span 50 becomes 60 and UpperBound becomes 210.
        /// </summary>
        internal void DoScale(double k, bool upper_bound)
        {
            if (double.IsNaN(UpperBound))
                UpperBound = Maximum;
            if (double.IsNaN(LowerBound))
                LowerBound = Minimum;
            double di = (UpperBound - LowerBound) / 2;
            double center = (UpperBound + LowerBound) / 2;
            double nd = di * k;
            if (MinStep > 0)
                nd = Math.Round(nd / MinStep) * MinStep;

            // Growth stops once the half-span would exceed 100000.
            if (k > 1 && nd > 100000)
                return;

            // If rounding to MinStep undid an enlargement, the bound grows by one MinStep instead.
            if (nd <= di && k > 1)
                nd = di + MinStep;

            // A half-span below MinStep leaves the bounds unchanged.
            if (nd >= MinStep)
                if (upper_bound)
                    UpperBound = center + nd;
                else
                    LowerBound = center - nd;
        }

        /// <summary>
        /// NaN returns both ends to automatic ranging. The two setters each request a relabel, and
        /// those requests are merged into one queued call.
        /// </summary>
        internal void ResetBounds()
        {
            LowerBound = double.NaN;
            UpperBound = double.NaN;
        }
    }

}
