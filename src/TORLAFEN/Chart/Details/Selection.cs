/*
 * Holds a range of bar positions on the chart's X axis, drawn as a half-transparent band over the
 * working area and written to XML. Setting Start collapses the range to one point, and Update then
 * sets End, so the band spans two pixel positions converted to bar positions. Changes redraw the
 * whole chart.
 */
using System;

using System.Xml;

using System.Drawing;

namespace TORLAFEN.Chart.Details
{
    public class Selection
    {
        readonly ChartControl ChartControl;
        private SolidBrush _Brush;

        internal Selection(ChartControl ChartControl)
        {
            this.ChartControl = ChartControl;
        }

        AxisX AxisX
        {
            get { return ChartControl.AxisX; }
        }

        Color Color
        {
            get { return (Color)ChartControl.CurrentProfile.SelectionColor; }
        }

        /// <summary>
        /// The brush is cached and rebuilt when the profile's selection colour changes; alpha 128
        /// makes the band half transparent.
        /// </summary>
        Brush Brush
        {
            get
            {
                if (_Brush != null && _Brush.Color != Color)
                {
                    _Brush.Dispose();
                    _Brush = null;
                }

                if (_Brush == null)
                {
                    Color c = Color.FromArgb(128, Color);
                    _Brush = new SolidBrush(c);
                }

                return _Brush;
            }
        }

        public bool Allow = true;

        private int _Start = -1;
        public int Start
        {
            get { return _Start; }
            // Setting Start also moves End, giving an empty selection; a redraw is needed only if
            // the old selection had width.
            set
            {
                if (_Start != value)
                {
                    bool b = _Start != _End;
                    _Start = value;
                    _End = value;

                    if (b)
                        this.ChartControl.InvalidateAll();
                }
            }
        }

        private int _End = -1;
        public int End
        {
            get { return _End; }
            set
            {
                if (_End != value)
                {
                    _End = value;
                    this.ChartControl.InvalidateAll();
                }
            }
        }

        public bool IsEmpty
        {
            get { return Start == End || Start < 0; }
        }

        internal void Finish()
        {
            if (Start == End)
                Start = -1;
        }

        /// <summary>
        /// Start must be set before End, because setting Start resets End.
        /// </summary>
        internal void Update(int StartX, int EndX)
        {
            Start = AxisX.PixelsToPosition(StartX);
            End = AxisX.PixelsToPosition(EndX);
        }

        internal void Draw(Graphics Graphics)
        {
            // The band is clipped to the visible positions; e.g. a view of 100 to 150 with Start
            // 130 and End 90 fills positions 100 to 130.
            if (Start != -1 && End != -1 && !IsEmpty)
            {
                int start = Math.Max(AxisX.ViewPosition, Math.Min(Start, End));
                int end = Math.Min(AxisX.ViewPosition + AxisX.ViewSize, Math.Max(Start, End));
                float X1 = AxisX.PositionToPixels(start);
                float X2 = AxisX.PositionToPixels(end);
                Graphics.FillRectangle(Brush, new RectangleF(X1, 0, X2 - X1, ChartControl.WorkingArea.Height));
            }
        }

        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("selection");
            try
            {
                xtw.WriteAttributeString("Start", Start.ToString());
                xtw.WriteAttributeString("End", End.ToString());
                xtw.WriteAttributeString("Allow", Allow.ToString());
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }
    }
}
