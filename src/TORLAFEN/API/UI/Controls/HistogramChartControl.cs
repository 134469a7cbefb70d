/*
 * A WinForms control that draws a volume-per-price histogram beside a chart, for each chart source
 * whose histogram axis matches the axis passed to Initialize. Initialize must run first: it stores
 * the chart and axis and hooks the chart's custom paint event and the global client's histogram
 * and disconnect events. Histogram arrivals and chart refreshes only invalidate the control. The
 * painting code reads each contract's histogram and subscribes when none exists yet. Subscriptions
 * are kept per contract, so each contract is requested once, and they are cancelled on disconnect
 * or disposal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls
{
    public class HistogramChartControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        public HistogramChartControl()
        {
            InitializeComponent();
            // OnPaint redraws every bar on each invalidation, so double buffering keeps the
            // control from flickering.
            DoubleBuffered = true;
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The event handlers added in Initialize are removed whether or not disposing is true.
            // The subscription list is only touched on a managed dispose.
            if (TORLAFENClient.Global != null)
            {
                if (disposing)
                {
                    UnsubscribeAll();
                }
                TORLAFENClient.Global.OnHistogramReceived -= Global_OnHistogramReceived;
                TORLAFENClient.Global.OnDisconnected -= Global_OnDisconnected;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HistogramChartControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HistogramChartControl";
            this.ResumeLayout(false);

        }
        #endregion

        #region Public

        TORLAFEN.Chart.ChartControl ChartControl = null;
        TORLAFEN.Chart.Details.AxisType AxisType = TORLAFEN.Chart.Details.AxisType.Default;
        /// <summary>
        /// Set by OnPaint. It is true when nothing matched: no chart, a closed connection, or no
        /// source on this axis. It becomes false once a matching source is found, even if that
        /// source then draws nothing.
        /// </summary>
        public bool Empty = false;

        /// <summary>
        /// OnMouseMove and OnMouseUp read ChartControl without a null check, so this must be called
        /// before the control gets mouse input.
        /// </summary>
        public void Initialize(ChartControl ChartControl, AxisType AxisType)
        {
            this.ChartControl = ChartControl;
            this.AxisType = AxisType;
            ChartControl.CustomPaint += new TORLAFEN.Chart.Details.CustomPaintEvent(ChartControl_CustomPaint);

            TORLAFENClient.Global.OnHistogramReceived += Global_OnHistogramReceived;
            TORLAFENClient.Global.OnDisconnected += Global_OnDisconnected;
        }

        void Global_OnDisconnected(bool Unexpected)
        {
            UnsubscribeAll();
        }

        /// <summary>
        /// Any histogram update repaints the whole control, because OnPaint reads the current
        /// histogram from each contract.
        /// </summary>
        void Global_OnHistogramReceived(Subscription Subscription, Histogram Hist)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Repainting on out-of-model refreshes keeps the bars lined up with the chart's Y axis
        /// after it rescales.
        /// </summary>
        void ChartControl_CustomPaint(object sender, TORLAFEN.Chart.Details.CustomPaintArgs e)
        {
            if (e.Stage == TORLAFEN.Chart.Details.PaintStage.OutOfModelRefresh)
            {
                this.Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The two mouse-down style modes make the crosshair follow every move. The mouse-up
            // modes are handled in OnMouseUp.
            if (ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.ChartMouseDown ||
                ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyChatMouse)
            {
                UpdateCursor(e, ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyChatMouse);
            }
        }

        private void UpdateCursor(MouseEventArgs e, bool Sticky)
        {
            // The point uses a fixed X just inside the chart's working area and this control's Y.
            // This control's rows are therefore taken to line up with the chart's areas.
            TORLAFEN.Chart.Details.Area area = ChartControl.FindArea(new Point(ChartControl.WorkingArea.X + 1, e.Y));
            if (area != null)
            {
                TORLAFEN.Chart.Details.AxisY axisY = AxisType == TORLAFEN.Chart.Details.AxisType.Y2 ? area.AxisY2 : area.AxisY;
                double ValueY = axisY.PixelsToValue(e.Location.Y);
                if (Sticky && axisY.MinStep != 0)
                {
                    // Snaps to the nearest step. Example: MinStep 0.25 and value 100.37 give
                    // 401.48, which rounds to 401 and yields 100.25.
                    ValueY = Math.Round(ValueY / axisY.MinStep) * axisY.MinStep;
                }
                area.CursorY.Position = ValueY;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                if (ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.ChartMouseUp ||
                    ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyChartMouseUp)
                {
                    UpdateCursor(e, ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyChartMouseUp);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ChartControl != null)
            {
                // The back color is re-read from the profile on every background paint, so profile
                // changes apply on the next repaint.
                this.BackColor = (Color)ChartControl.CurrentProfile.HistogramBackColor;
            }
            base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Empty = false;
            if (ChartControl == null || TORLAFENClient.Global.ConnectionClosed)
            {
                Empty = true;
                base.OnPaint(e);
                return;
            }

            // Saving the graphics state keeps the per-source transforms in DrawHistogram from
            // leaking into later painting.
            GraphicsState gs = e.Graphics.Save();
            try
            {
                Empty = true;
                foreach (HistoryTimeSeries DS in ChartControl.CurrentProfile.Sources)
                {
                    if (DS.HistogramAxis == AxisType)
                    {
                        DrawHistogram(e.Graphics, DS);
                        Empty = false;
                    }
                }
            }
            finally
            {
                e.Graphics.Restore(gs);
            }
        }

        private RectangleF WorkingArea
        {
            get
            {
                // The client area inset by one pixel on each side. For example, a 200x300 client
                // gives (1, 1, 198, 298).
                return new RectangleF(1, 1, this.ClientSize.Width - 2, this.ClientSize.Height - 2);
            }
        }

        private void DrawHistogram(Graphics Graphics, HistoryTimeSeries sts)
        {
            if (sts.ContractInfo == null)
            {
                return;
            }

            Area area = sts.MainSeries.AssignedArea;
            TORLAFEN.Chart.Details.AxisY axisY = sts.MainSeries.AxisY;

            GraphicsState gs = Graphics.Save();
            Font f = ChartControl.CurrentProfile.HistogramNumbersFont;
            Color histogramNumberColor = sts.HistogramNumbersColor;
            HistogramNumberAlignment Alignment = ChartControl.CurrentProfile.HistogramNumberAlignment;
            // A transparent number color means the color is derived from the histogram color and
            // the background. The argument order and the mix weight depend on the alignment.
            if (histogramNumberColor == Color.Transparent)
            {
                if (Alignment == HistogramNumberAlignment.HistogramLeft)
                {
                    histogramNumberColor = Tools.MixColor(this.BackColor, sts.HistogramColor, 3);
                }
                else if (Alignment == HistogramNumberAlignment.HistogramRight)
                {
                    histogramNumberColor = Tools.MixColor(sts.HistogramColor, this.BackColor, 3);
                }
                else//center
                {
                    histogramNumberColor = Tools.MixColor(sts.HistogramColor, this.BackColor, 1);
                }
            }
            Brush b = new SolidBrush(histogramNumberColor);
            try
            {
                // Shifts the origin to the area's top edge and one pixel in, so the axis pixel
                // values below land on this control's matching rows.
                Graphics.TranslateTransform(WorkingArea.Left, area.Bounds.Top);
                Contract contract = (sts.ContractInfo as ContractInfo).Contract;
                Histogram Hist = contract.Histogram;

                // "Loading..." is shown for both a missing and an empty histogram. Only a missing
                // one triggers a subscription.
                if (Hist == null || Hist.Count == 0)
                {
                    using (Brush b1 = new SolidBrush(sts.HistogramNumbersColor))
                    {
                        string s = "Loading...";
                        Graphics.DrawString(s, ChartControl.CurrentProfile.Grid.LabelFont, b1, new PointF(2, 2));
                    }
                }

                if (Hist == null)
                {
                    Subscribe(contract);
                    return;
                }
                else if (Hist.Count == 0)
                {
                    return;
                }

                // Scales the largest volume to the full width. Example: width 198 and MaxVolume
                // 990 give 0.2 px per unit, so a volume of 500 draws a 100 px bar.
                float factor = 1f * WorkingArea.Width / Hist.MaxVolume;

                // The pixel height of one price tick, rounded up, for example 7.3 becomes 8.
                float tickSize = (float)Math.Ceiling(Math.Abs(axisY.ValueToPixelsDelta(contract.TickSize)));
                // When numbers are turned off, FontHeight is set to MaxValue, which forces f to
                // null below. Numbers are drawn only when the bar height minus a 2 px gap fits the
                // font.
                float FontHeight = ChartControl.CurrentProfile.ShowHistogramNumbers ? Graphics.MeasureString("1", f).Height : float.MaxValue;
                if (tickSize - 2 < FontHeight)
                {
                    f = null;
                }

                // Under 8 px per tick with no numbers, the area's own Y grid is drawn and bars
                // keep their full height. Otherwise bars lose 2 px and separator lines are drawn
                // between ticks further down.
                bool grid = tickSize < 8 && f == null;

                if (grid)
                {
                    area.DrawGridY(Graphics, WorkingArea.Width);
                }
                else
                {
                    tickSize -= 2;
                }

                Pen gridPen = ChartControl.CurrentProfile.Grid.Grid.Pen;

                using (Pen p = new Pen(sts.HistogramColor, tickSize))
                {
                    // The loop stops at the first price at or above the axis maximum, so later
                    // entries are assumed to be higher. Prices outside the axis or equal to its
                    // minimum are skipped.
                    for (int i = 0; i < Hist.Count; i++)
                    {
                        float pr = (float)Hist.GetPriceAt(i);
                        if (pr > axisY.Maximum || Tools.EqualDouble(pr, axisY.Maximum))
                        {
                            break;
                        }
                        if (axisY.Inside(pr) && !Tools.EqualDouble(pr, axisY.Minimum))
                        {
                            int volume = Hist.GetVolumeAt(i);
                            PointF p1 = new PointF(0, axisY.ValueToPixels(pr));
                            PointF p2 = new PointF(volume * factor, p1.Y);

                            // On Y2 the bars are mirrored and grow leftward from the right edge.
                            if (AxisType == AxisType.Y2)
                            {
                                p1.X = WorkingArea.Right - WorkingArea.Left;
                                p2.X = p1.X - volume * factor;
                            }

                            Graphics.DrawLine(p, p1, p2);

                            if (f != null)
                            {
                                float x = 0;
                                // Text is centered vertically on the bar. It goes to the right
                                // edge for HistogramLeft on Y2 or HistogramRight on Default, to
                                // the middle when Centered, and otherwise to x = 0.
                                float y = p1.Y - FontHeight / 2;
                                float FontWidth = Graphics.MeasureString(volume.ToString(), f).Width;

                                if (Alignment == HistogramNumberAlignment.Centered)
                                {
                                    x = (WorkingArea.Right - FontWidth) / 2;
                                }
                                else if (Alignment == HistogramNumberAlignment.HistogramLeft && AxisType == AxisType.Y2 ||
                                    Alignment == HistogramNumberAlignment.HistogramRight && AxisType == AxisType.Default)
                                {
                                    x = WorkingArea.Right - WorkingArea.Left - FontWidth;
                                }
                                Graphics.DrawString(volume.ToString(), f, b, x, y);
                            }
                        }
                    }
                }

                if (!grid)
                {
                    // One separator line is drawn half a tick below each tick's center, from the
                    // axis minimum to its maximum in TickSize steps.
                    for (double i = axisY.Minimum; i <= axisY.Maximum; i += contract.TickSize)
                    {
                        float f2 = axisY.ValueToPixels(i) - tickSize / 2;
                        Graphics.DrawLine(gridPen, 0, f2, WorkingArea.Width, f2);
                    }
                }

                if (ChartControl.CurrentProfile.CrosshairOnMouse != CrosshairOnMouse.NoCrosshair)
                {
                    // The cursor position is stored as an AxisY value. For Y2 it is converted to
                    // pixels and then read back through AxisY2, so the histogram lookup uses the
                    // Y2 price.
                    float traceY = (float)area.CursorY.Position;
                    if (AxisType == TORLAFEN.Chart.Details.AxisType.Y2)
                    {
                        traceY = (float)area.AxisY2.PixelsToValue(area.AxisY.ValueToPixels(traceY) + area.PhisicalY);
                    }

                    // If there is volume at the crosshair price, a runner label shows that volume.
                    // Otherwise only the plain cursor line is drawn.
                    int Size = Hist.GetVolumeAtPrice(traceY);
                    if (Size > 0)
                    {
                        area.DrawRunner(Graphics, area.CursorY.Position, area.CursorY.Style.Color, area.CursorY.Style.Style,
                            new TORLAFEN.Chart.Details.ColoredText[] { new TORLAFEN.Chart.Details.ColoredText(Size.ToString(), area.CursorY.Style.Color) },
                            ChartControl.CurrentProfile.GridAxisFont, true);
                    }
                    else
                    {
                        area.CursorY.Draw(Graphics, WorkingArea.Width);
                    }
                }
            }
            finally
            {
                b.Dispose();
                Graphics.Restore(gs);
            }
        }
        #endregion

        /// <summary>
        /// Holds at most one subscription per contract. Keys must be comparable for the sorted
        /// list.
        /// </summary>
        private SortedList<Contract, Subscription> _Subscriptions = new SortedList<Contract, Subscription>();

        private void Subscribe(Contract contract)
        {
            // Nothing is requested unless fully connected. The next paint that still finds no
            // histogram calls this again.
            if (TORLAFENClient.Global.CompleteConnected && !_Subscriptions.ContainsKey(contract))
            {
                Subscription s = TORLAFENClient.Global.SubscribeHistogram(contract);
                _Subscriptions.Add(contract, s);
            }
        }

        private void UnsubscribeAll()
        {
            // Subscriptions are cancelled only while connected. The list is cleared in every case,
            // so later paints will subscribe afresh.
            if (TORLAFENClient.Global.CompleteConnected)
            {
                foreach (Subscription s in _Subscriptions.Values)
                {
                    TORLAFENClient.Global.CancelSubscription(s);
                }
            }

            _Subscriptions.Clear();
        }
    }
}
