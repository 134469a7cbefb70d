/*
 * Maps bar indices of a composed master series to horizontal pixels in the chart's working area,
 * and builds and draws the time labels under the chart. Draw first calls AdjustLabels, which picks
 * a label interval in bars from the visible bar count, the timeframe and the profile settings, and
 * can snap it to the session start. When the interval, view position, view size and alignment are
 * all unchanged, it only appends trailing labels; otherwise it rebuilds the labels and the
 * separator positions through CheckTrailLabels. Label positions are offsets from ViewPosition, and
 * they are drawn after translating to the bottom of the working area. The ViewPosition and
 * ViewSize setters clamp their values and invalidate the chart, and the master series' change
 * event keeps the view pinned right when autoscroll is on.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Chart.Details;
using System.Drawing;
using TORLAFEN.UI;
using System.Windows.Forms;
using System.Xml;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// Position is a bar offset from the axis' ViewPosition at build time, not an absolute bar
    /// index; Timestamp is the bar time, shifted by the profile time zone in date mode.
    /// </summary>
    public class LabelX : Label
    {
        public readonly int Position;
        public readonly DateTime Timestamp;
        private readonly AxisX Axis;

		internal LabelX(AxisX Axis, int Position, string Text, DateTime Timespan)
			: base(Text)
        {
            this.Axis = Axis;
            this.Position = Position;
            this.Timestamp = Timespan;
        }

        public RectangleF GetBounds(Graphics g)
        {
            SizeF size = g.MeasureString(Text, Axis.Font);
            // Centres the label on its bar: with Position 10, Scale 4 px per bar and a text 30 px
            // wide, the left edge is 40 - 15 = 25; y is 0 because the caller has already
            // translated to the working area bottom.
            return new RectangleF((float)(Position * Axis.Scale - size.Width / 2), (float)(0), size.Width, size.Height);
        }

        /// <summary>
        /// Uses the same centred x as GetBounds; the caller decides whether the label fits before
        /// calling this.
        /// </summary>
        internal override void Draw(Graphics g)
        {
            using (Brush brush = new SolidBrush(Axis.FontColor))
            {
                float width = g.MeasureString(Text, Axis.Font).Width;
                g.DrawString(Text, Axis.Font, brush, new PointF((float)(Position * Axis.Scale - width / 2), 0));
            }
        }
        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("label");
            try
            {
                // The "s" format writes a sortable ISO-style timestamp that does not depend on
                // culture.
                xtw.WriteAttributeString("Timestamp", this.Timestamp.ToString("s"));
                xtw.WriteAttributeString("Position", this.Position.ToString());
                xtw.WriteAttributeString("Text", this.Text);
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }
    }

    public class AxisX : Axis
    {
        /// <summary>
        /// Kept in increasing Position order, because CheckTrailLabels continues from the last
        /// entry.
        /// </summary>
        public readonly List<LabelX> Labels = new List<LabelX>();

        /// <summary>
        /// View-relative bar positions where a day, week or month boundary falls between
        /// consecutive labels.
        /// </summary>
        public readonly List<int> DailySeparators = new List<int>();

        /// <summary>
        /// When false, labels and the cursor tag show the integer OLE Automation date instead of
        /// formatted text.
        /// </summary>
        public bool DateTimeMode = true;

        /// <summary>
        /// Used for intraday labels; the daily format replaces it for daily bars and at separator
        /// boundaries.
        /// </summary>
        private const string format = "HH:mm";
        private const string daily_format = "MMM, dd";

        private int _Interval;
        private int _ViewPosition;
        private int _ViewSize = 100;

        /// <summary>
        /// Bars from ViewPosition to the next interval boundary: ViewPosition 7 with Interval 5
        /// gives 5 - 2 = 3.
        /// </summary>
        private int IntervalOffset;

        public int Interval
        {
            get { return _Interval; }
            internal set { _Interval = value; }
        }

        public int GetHeight(Graphics g)
        {
            return (int)Font.GetHeight(g) + 1;
        }

        internal AxisX(ChartControl Owner) { this.Chart = Owner; }

        internal override void Draw(Graphics g)
        {
            // Labels are refreshed on every paint; if nothing changed, this only adds labels for
            // new bars.
            AdjustLabels();
            System.Drawing.Drawing2D.Matrix oldmtx = g.Transform;
            float lasttextend = 0;
            try
            {
                string last_text = string.Empty;
                g.TranslateTransform(0, Chart.WorkingArea.Bottom);
                for (int i = 0; i < Labels.Count; i++)
                {
                    LabelX l = Labels[i];
                    RectangleF bounds = l.GetBounds(g);
                    // A label is skipped if its text matches the last drawn label or if it starts
                    // before the previous label's right edge plus 5 px, so crowded labels thin
                    // themselves out.
                    if ((last_text != l.Text) && (lasttextend < bounds.Left))
                    {
                        l.Draw(g);
                        lasttextend = bounds.Right + 5;
                        last_text = l.Text;
                    }
                }
            }
            finally
            {
                // Restoring the transform in finally keeps the translation from affecting later
                // drawing, even if a draw throws.
                g.Transform = oldmtx;
            }
        }

        /// <summary>
        /// Draws the cursor's time tag on the axis when the X cursor is visible and the crosshair
        /// is not hidden; Save and Restore undo both the antialias change and the translation.
        /// </summary>
        internal void DrawRunners(Graphics g)
        {

            System.Drawing.Drawing2D.GraphicsState GState = g.Save();
            try
            {
                ChartControl.SetAntiAlias(g, false);
                g.TranslateTransform(0, Chart.WorkingArea.Bottom);
                if (Chart.CursorX.Visible && (Chart.CrosshairOnMouse != CrosshairOnMouse.Hidden))
                    DrawRunner(g, Chart.CursorX.Position, Chart.CursorX.Style.Brush);
            }
            finally
            {
                g.Restore(GState);
            }
        }

        internal void DrawRunner(Graphics Graphics, int Position, Brush brush)
        {
            if (MasterSeries == null) return;
            // Positions outside the view or outside the series draw nothing.
            if (Inside(Position) && Position < MasterSeries.Count && Position >= 0)
            {
                string s;
                DateTime dt = MasterSeries.GetIndex(Position).Timestamp;
                // A MaxValue timestamp is shown as the current time.
                if (dt == DateTime.MaxValue)
                    dt = DateTime.Now;
                if (DateTimeMode)
                {
                    // Daily timeframes show only the date, tick bars add seconds, and other bars
                    // show the date and time.
                    string f = "MMM, dd HH:mm";
                    if (Chart.State.Timeframe.IsDaily)
                        f = daily_format;
                    else if (MasterSeries.Count > 0 && Chart.State.Timeframe.Unit == BarUnit.Ticks)
                        f += ":ss";
                    s = Chart.CurrentProfile.ApplyTimeZone(dt).ToString(f);
                }
                else
                    s = ((int)dt.ToOADate()).ToString();
                SizeF size = Graphics.MeasureString(s, Font);
                // The tag is 2 px wider than the text, and the text is shifted 1 px to the right
                // inside it.
                size.Width = size.Width + 2;
                float x = PositionToPixels(Position);
                RectangleF mark = new RectangleF(x - size.Width / 2, 0, size.Width, size.Height);
                Graphics.FillRectangle(brush, mark);
                // Drawing the text in the chart background colour makes it stand out against the
                // tag filled with the cursor brush; any exception from DrawString is swallowed.
                using (Brush brLabelA = new SolidBrush(Chart.BackColor))
                {
                    mark.X += 1;
                    try
                    {
                        Graphics.DrawString(s, Font, brLabelA, mark, StringFormat.GenericDefault);
                    }
                    catch { }
                }
            }
        }

        public override Font Font
        {
            get { return Chart.CurrentProfile.Grid.LabelFont; }
        }

        public override Color FontColor
        {
            get { return Chart.CurrentProfile.Grid.LabelColor; }
        }

        /// <summary>
        /// Values from the last full rebuild; -1 never matches a real state, so it forces the next
        /// call to rebuild.
        /// </summary>
        private int old_pos = -1;
        private int old_size = -1;
        private int old_align = -1;
        public void AdjustLabels()
        {
            AdjustLabels(false);
        }
        public void AdjustLabels(bool forcely)
        {
            if (forcely)
            {
                old_pos = -1;
                old_size = -1;
                old_align = -1;
            }
            // Clamps the view so that it ends at Maximum; if the series is shorter than the view,
            // the view starts at 0 and spans every bar (at least 1). The backing fields are
            // written directly, so no invalidation or XViewChanged event is raised.
            if (MasterSeries != null && (ViewPosition + ViewSize) > Maximum)
            {
                _ViewPosition = Maximum - ViewSize;
                if (_ViewPosition < 0)
                {
                    _ViewPosition = 0;
                    _ViewSize = Math.Max(1, MasterSeries.Count);
                }
            }
            if (MasterSeries != null && Chart.CurrentProfile.MasterSeries != null)
            {
                // sv becomes the label interval in bars.
                int sv = ViewSize;
                GeneralContractInfo inf = Chart.CurrentProfile.MasterSeries.ContractInfo;
                int minutes = Chart.State.Timeframe.Minutes;
                // A profile TimeInterval is in minutes and is divided by the bar length; for bars
                // with 0 minutes it is used as a bar count directly.
                if (Chart.CurrentProfile.TimeInterval != 0)
                {
                    if (minutes == 0)
                        sv = Chart.CurrentProfile.TimeInterval;
                    else
                        sv = Chart.CurrentProfile.TimeInterval / minutes;
                }
                else
                {

                    double dw = this.PhysicalWidth;
                    // Otherwise, counts how many "HH:mm"-wide slots (text width plus 10 px) fit:
                    // at 600 px with a 30 px text that is 15 slots, so 150 visible bars give sv
                    // 10.
                    int divCount = (dw > 1) ? Math.Max(1, (int)(dw / (10 + TextRenderer.MeasureText(format, Font).Width))) : 1;
                    if (divCount == 0) divCount = 1;
                    sv = (int)Math.Round((double)(sv) / (divCount));
                }
                if (sv < 1) sv = 1;
                // The span of one label in minutes, or in bars when the bar length is 0.
                int sspan = minutes > 0 ? sv * minutes : sv;
                int align = -1;
                TimeSpan StartTime = (inf != null) ? inf.StartTime : TimeSpan.Zero;
                // align -1 means no alignment; it is used when session alignment is off, or when
                // the span is not longer than the minutes part of the session start.
                if (((sspan <= StartTime.Minutes) && (minutes > 0))
                    || (!Chart.CurrentProfile.StartSessionAlinged))
                {
                    align = -1;
                }
                else
                {
                    // Aligns labels to the session start, in minutes since midnight.
                    align = (int)(StartTime.TotalMinutes);
                    if ((Chart.CurrentProfile.TimeInterval == 0) && (minutes < (int)Minute.FixedDay))
                    {
                        if (minutes > 0)
                        {
                            // hour_skip is the number of bars in Minute.FixedDay minutes; sv is
                            // snapped to a multiple or a divisor of it.
                            int hour_skip = (int)Minute.FixedDay / minutes;
                            if (!Chart.CurrentProfile.StartSessionAlinged)
                            {
                                int hourCount = (int)Math.Ceiling((sv * minutes) / 60d);
                                hour_skip = 60 * hourCount / minutes;
                            }
                            if (sv > hour_skip)
                            {
                                // Rounds to the nearest multiple: sv 70 with hour_skip 30 gives
                                // round(2.33) = 2, so sv 60.
                                int frac = Math.Max(1, (int)Math.Round((double)sv / hour_skip));
                                sv = frac * hour_skip;
                            }
                            else
                            {
                                // Finds the next divisor of hour_skip at or above the rounded
                                // ratio: hour_skip 30 with sv 7 gives f = 4, which is raised to 5,
                                // so sv 6.
                                int f = Math.Max(1, (int)Math.Round((double)hour_skip / sv));
                                for (; hour_skip % f != 0; f++) ;
                                sv = hour_skip / f;
                            }
                        }
                        else
                            align = -1;
                    }
                }
                if (sv < 1) sv = 1;
                int t = 0;

                t = ViewPosition % sv;

                // When nothing changed, the existing labels are kept and only labels for bars past
                // the last one are added.
                if (Interval == sv
                    && old_pos == ViewPosition
                    && old_size == ViewSize
                    && old_align == align)
                {
                    CheckTrailLabels(sv, align, minutes);
                    return;
                }
                IntervalOffset = sv - t;
                Interval = sv;
                // On a full rebuild, labels and separators are cleared and the new state is
                // recorded before they are built again.
                Labels.Clear();
                DailySeparators.Clear();
                old_size = ViewSize;
                old_pos = ViewPosition;
                old_align = align;
                CheckTrailLabels(sv, align, minutes);
            }
            else
            {
                // Without a master series the axis shows no labels.
                Labels.Clear();
                DailySeparators.Clear();
            }
        }

        /// <summary>
        /// Checks whether a bar time lies a whole number of label spans from the alignment minute:
        /// with align 570, an Interval of 6 bars of 5 minutes (30) and a time of 630, 60 % 30 = 0,
        /// so it is aligned. Math.Abs makes times before align work the same way.
        /// </summary>
        bool isAligned(int Interval, int Align, int barSize, DateTime dt)
        {
            int tm = (int)dt.TimeOfDay.TotalMinutes;
            if (barSize > 0)
                Interval *= barSize;
            return Math.Abs(tm - Align) % Interval == 0;
        }

        /// <summary>
        /// Adds labels for absolute bars from start up to end, which is capped at the last bar and
        /// at the view end.
        /// </summary>
        void CheckTrailLabels(int Interval, int Align, int barSize)
        {
            if (MasterSeries.Count == 0) return;
            int end = Math.Min(MasterSeries.Count - 1, ViewPosition + ViewSize);
            int start = ViewPosition;
            int i = start;
            DateTime prev_dt = DateTime.MinValue;
            if (Labels.Count > 0)
            {
                LabelX max_lbl = Labels[Labels.Count - 1];
                // Continues one interval after the last label, converting its view-relative
                // Position back to an absolute index.
                i = max_lbl.Position + Interval + ViewPosition;
                prev_dt = max_lbl.Timestamp;
            }
            else
            {
                i = start;
                if (Align > -1)
                {
                    // With alignment, the first label goes on the first aligned bar in view; if
                    // none is found, labelling starts at ViewPosition.
                    for (; i < end; i++)
                    {
                        if ((i > -1) && (i <= MasterSeries.LastVisible))
                        {
                            DateTime dt = MasterSeries.GetIndex(i).Timestamp;

                            if (isAligned(Interval, Align, barSize, dt))
                            {
                                start = i;
                                break;
                            }
                        }
                    }
                    if (i == end) i = start;
                }
            }
            // Daily and longer bars get monthly separators. Shorter bars get daily separators when
            // one label covers under 120 minutes (0 for tick bars), and weekly separators
            // otherwise.
            Separator sep_type = Separator.Monthly;
            if (barSize < (int)Minute.FixedDay)
            {
                if (Interval * barSize < 120)
                    sep_type = Separator.Daily;
                else
                    sep_type = Separator.Weekly;
            }
            while (i < end)
            {
                if (start <= i)
                {
                    if ((i > -1) && (i <= MasterSeries.LastVisible))
                    {
                        DateTime dt = MasterSeries.GetIndex(i).Timestamp;

                        // If data gaps put bar i off the alignment grid, looks back up to Interval
                        // - 1 bars, but not before start, for an aligned bar and labels that one
                        // instead.
                        if (Align > -1 && !isAligned(Interval, Align, barSize, dt))
                        {
                            for (int d = 1; d < Interval && start < i - d; d++)
                            {
                                dt = MasterSeries.GetIndex(i - d).Timestamp;

                                if (isAligned(Interval, Align, barSize, dt))
                                {
                                    i = i - d;
                                    break;
                                }
                            }
                        }
                        string s = string.Empty;
                        int pos = i - this.ViewPosition;
                        if (DateTimeMode)
                        {
                            dt = Chart.CurrentProfile.ApplyTimeZone(dt);
                            string f = barSize >= (int)Minute.FixedDay ? daily_format : format;
                            // At a boundary the label switches to the date format, and the first
                            // position between the previous label and this one that crosses the
                            // boundary is recorded as a separator.
                            if (isSeparate(prev_dt, dt, sep_type))
                            {
                                f = daily_format;
                                if (Labels.Count > 0)
                                    for (int SearchPosition = Labels[Labels.Count - 1].Position; SearchPosition <= pos; SearchPosition++)
                                    {
                                        DateTime cur_dt = Chart.CurrentProfile.ApplyTimeZone(MasterSeries.GetIndex(SearchPosition + this.ViewPosition).Timestamp);
                                        if (isSeparate(prev_dt, cur_dt, sep_type))
                                        {
                                            DailySeparators.Add(SearchPosition);
                                            break;
                                        }
                                    }
                            }
                            else if (sep_type != Separator.Daily && f != daily_format && isSeparate(prev_dt, dt, Separator.Daily))
                                f = daily_format;

                            s = dt.ToString(f);
                        }
                        else
                            s = ((int)dt.ToOADate()).ToString();
                        TORLAFEN.Chart.Details.LabelX l = new LabelX(this, pos, s, dt);
                        Labels.Add(l);
                        prev_dt = dt;
                    }

                    // Tick bars with alignment advance bar by bar until the time is at least
                    // Interval minutes after the previous label; both times are compared in the
                    // same time zone. Other bars step a fixed Interval.
                    if (barSize == 0 && Align > -1)
                    {
                        for (; i < end; i++)
                        {
                            DateTime dt = MasterSeries.GetIndex(i).Timestamp;
                            if (DateTimeMode)
                                dt = Chart.CurrentProfile.ApplyTimeZone(dt);
                            if ((dt - prev_dt).TotalMinutes >= Interval)
                                break;
                        }
                    }
                    else
                        i += Interval;
                }
            }
        }

        bool isSeparate(DateTime prev, DateTime dt, Separator sep)
        {
            switch (sep)
            {
                case Separator.Monthly:
                    return (prev.Month != dt.Month);
                case Separator.Weekly:
                    // A lower day of the week than the previous label's (for example Friday 5,
                    // then Monday 1) counts as a new week.
                    return (int)prev.DayOfWeek > (int)dt.DayOfWeek;
                default:
                    return (prev.DayOfYear != dt.DayOfYear);
            }
        }
        enum Separator
        {
            Daily,
            Weekly,
            Monthly
        }

        public bool Inside(int value)
        {
            // Half-open range: ViewPosition is inside, ViewPosition + ViewSize is not.
            return (ViewPosition <= value) && (value < (ViewPosition + ViewSize));
        }

        public int PixelsToPosition(int X)
        {
            {
                // Inverse of the scaling: with a width of 500 and ViewSize 100, a point 250 px
                // right of WorkingArea.X maps to ViewPosition + 50.
                return (int)Math.Round(((double)ViewSize * (X - Chart.WorkingArea.X)) / (double)Chart.WorkingArea.Width + ViewPosition);
            }
        }

        public float PositionToPixels(int Position)
        {
            // Pixel offset of a bar from the first visible bar at Scale pixels per bar, without
            // adding WorkingArea.X.
            return (float)((Position - ViewPosition) * Scale);
        }

        public int PixelsToPositionDelta(float deltaX)
        {
            // Converts a pixel distance into a bar count, truncated toward zero.
            return (int)((((double)ViewSize) * deltaX) / (double)Chart.WorkingArea.Width);
        }

        public int PhysicalWidth
        {
            get
            {
                return Chart.WorkingArea.Width;
            }
        }

        internal double Scale
        {
            get
            {
                // Pixels per bar: 800 px for 200 bars gives 4.
                return (1.0 * PhysicalWidth) / ViewSize;
            }
        }

        public int ViewSize
        {
            get
            {
                return _ViewSize;
            }
            set
            {
                // At least 1; with CheckResolution on and a known width, it is capped at one bar
                // per pixel.
                if (value < 1) value = 1;
                if (this.CheckResolution)
                {
                    Rectangle wa = Chart.WorkingArea;
                    if ((wa.Width > 0) && (value > Chart.WorkingArea.Width)) value = Chart.WorkingArea.Width;

                }
                if (_ViewSize != value)
                {
                    _ViewSize = value;
                    Chart.InvalidateAll();
                }
            }
        }

        public bool CheckResolution = true;

        public int ViewPosition
        {
            get
            {
                // Never negative, even if the field holds a negative value.
                return Math.Max(0, _ViewPosition);
            }
            set
            {
                // Clamped to [0, Maximum - 1]; when Maximum is 0 it becomes 0.
                if (value >= Maximum)
                    value = Maximum - 1;
                if (value < 0) value = 0;
                if (_ViewPosition != value)
                {
                    _ViewPosition = value;
                    Chart.InvalidateAll();
                    Chart.RaiseXViewChanged();
                }
            }
        }
        internal bool RightMargin
        {
            get
            {
                if (Chart.CurrentProfile == null) return false;
                return Chart.CurrentProfile.Offset;
            }
        }

        public int Maximum
        {
            get
            {
                // Bar count, plus a right margin of 15% of the visible bars (at least 2) when the
                // profile Offset is on, plus MaxOffset: 1000 bars with ViewSize 200 give 1030 +
                // MaxOffset.
                if (this.Chart.CurrentProfile == null || _MasterSeries == null) return 0;
                int res = _MasterSeries.Count;
                if (RightMargin)
                {
                    int v = ViewSize < res ? ViewSize : res;
                    int m = (int)Math.Max(2d, Math.Round(v * .15));
                    res += m;
                }
                return res + Chart.CurrentProfile.MaxOffset;
            }
        }

        private ComposedMasterSeries _MasterSeries;
        internal ComposedMasterSeries MasterSeries
        {
            get
            {
                return _MasterSeries;
            }
            set
            {
                // Moves the SeriesChanged subscription, so only the current series notifies this
                // axis.
                if (((object)value != (object)_MasterSeries))
                {
                    if (_MasterSeries != null)
                    {
                        _MasterSeries.SeriesChanged -= SeriesChanged;
                    }
                    _MasterSeries = value;
                    if (_MasterSeries != null)
                    {
                        _MasterSeries.SeriesChanged += SeriesChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Non-UpdateLast changes restore the view, and autoscroll pins the view to the right edge.
        /// The scroll bar is updated through BeginInvoke only when the view did not move and the
        /// control has been created.
        /// </summary>
        private void SeriesChanged(DataSeries Series, DataChangedMode Mode, int Count)
        {
			bool isMoved = false;
            if (Mode != DataChangedMode.UpdateLast)
                Chart.RestoreView();
            if (KeepRight && ViewPosition != Maximum - ViewSize)
            {
				isMoved = true;
                ViewPosition = Maximum - ViewSize;
            }
            if (!isMoved && Mode != DataChangedMode.UpdateLast && Chart.Created)
                Chart.BeginInvoke(new SimpleDelegate(Chart.UpdateScrollBar));
        }

        internal bool KeepRight
        {
            get
            {
                return Chart.CurrentProfile.AutoScroll;
            }
        }

        public DateTime GetTimestamp(int p)
        {
            // p must lie in [0, Count), because GetIndex returns null outside that range.
            return MasterSeries.GetIndex(p).Timestamp;
        }

        private readonly ChartControl Chart;

		/// <summary>
		/// Writes the view state, the labels, then the master series inside axis_x; MasterSeries
		/// must be set.
		/// </summary>
		internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("axis_x");
            try
            {
                xtw.WriteAttributeString("ViewPosition", this.ViewPosition.ToString());
                xtw.WriteAttributeString("ViewSize", this.ViewSize.ToString());
                xtw.WriteAttributeString("Interval", this.Interval.ToString());
                xtw.WriteAttributeString("Maximum", this.Maximum.ToString());

                xtw.WriteStartElement("labels");
                foreach (LabelX l in Labels)
                {
                    l.WriteXml(xtw);
                }
                xtw.WriteEndElement();
                MasterSeries.WriteXml(xtw);
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }
    }    
}
