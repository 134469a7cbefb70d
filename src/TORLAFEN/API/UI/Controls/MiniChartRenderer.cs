/*
 * Draws a small filled line chart of a point series, with Y gridline labels on the left and the
 * lowest and highest X labelled beneath the plot. SetData must run first, because it sorts the
 * points by X and caches the X and Y extents that every transform reads. Render then sizes the
 * plot area from the label sizes. It maps points to pixels through a linear X scale and a padded Y
 * scale, and fills the area under the curve with a vertical gradient.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    public class MiniChartRenderer
    {
        private static readonly Pen BackPen = Pens.LightGray;
        private static readonly Brush BackBrush = Brushes.Gray;
        private static readonly Pen ForePen = Pens.Black;
        private static readonly Font Font = new Font("Microsoft Sans Serif", 6);

        /// <summary>
        /// Holds the caller's array itself rather than a copy, so the sort in SetData reorders the
        /// caller's data.
        /// </summary>
        private PointF[] _data;
        private readonly Formater<double> _formatterX;
        private readonly Formater<double> _formatterY;

        /// <summary>
        /// These extents come from the last non-empty SetData call; an empty array leaves the
        /// earlier values in place.
        /// </summary>
        private float _maxX, _maxY;
        private float _minY, _minX;

        public MiniChartRenderer(Formater<double> formaterX, Formater<double> formaterY)
        {
            _formatterX = formaterX;
            _formatterY = formaterY;
        }

        public void Render(Control control, Graphics g, Rectangle bounds)
        {
            // A line needs at least two points, so with fewer the control is just cleared to its
            // background color.
            if (_data == null || _data.Length < 2)
            {
                g.Clear(control.BackColor);
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Both label sizes are measured from the first point's formatted values and reused for
            // every label. The left margin is that Y label's width plus 4 pixels, and the bottom
            // margin is that X label's height plus 4 pixels.
            var hsize = Size.Round(g.MeasureString(_formatterY(_data[0].Y), Font));
            var wsize = Size.Round(g.MeasureString(_formatterX(_data[0].X), Font));
            var chartBounds = new Rectangle(bounds.X + hsize.Width + 4, bounds.Y,
                bounds.Width - (bounds.X + hsize.Width + 4), bounds.Height - wsize.Height - 4);

            g.DrawRectangle(BackPen, chartBounds);

            // Integer division keeps each gridline row at least one label tall; a 100-pixel plot
            // with 12-pixel labels gives 8 rows of 12.5 pixels each.
            var fragments = chartBounds.Height / hsize.Height;
            var fraghstep = (float)chartBounds.Height / fragments;
            // Steps upward from the first row above the bottom edge. The 0.1 tolerance keeps float
            // drift from adding a line on the top edge, which the rectangle already draws.
            for (var i = (float)chartBounds.Bottom - fraghstep; i > chartBounds.Top + 0.1f; i -= fraghstep)
            {
                var yline = (int)Math.Round(i);
                g.DrawLine(BackPen, chartBounds.Left, yline, chartBounds.Right, yline);
                // Each gridline is labelled with the data value at that pixel height, found by
                // inverting the Y scale.
                g.DrawString(_formatterY(TransformBackY(chartBounds, i)), Font, BackBrush, 2, yline - hsize.Height / 2);
            }

            g.DrawString(_formatterX(_minX), Font, BackBrush, chartBounds.X, chartBounds.Bottom + 2);
            g.DrawString(_formatterX(_maxX), Font, BackBrush, chartBounds.Right - wsize.Width, chartBounds.Bottom + 2);

            var fill = new GraphicsPath();
            // The outline runs along the bottom edge from right to left, then through the sorted
            // points from left to right. CloseAllFigures joins the last point back to the
            // bottom-right corner.
            fill.AddLine(chartBounds.Right, chartBounds.Bottom, chartBounds.Left, chartBounds.Bottom);
            fill.AddLines(GetTransformed(chartBounds));
            fill.CloseAllFigures();

            using (var brush = new LinearGradientBrush(chartBounds,
                                                       Color.FromArgb(50, 50, 0), Color.FromArgb(250, 250, 0), 90))
            {
                g.FillPath(brush, fill);
                g.DrawPath(ForePen, fill);
            }
        }

        private Point[] GetTransformed(Rectangle chartBounds)
        {
            var res = new Point[_data.Length];
            for (var i = 0; i < _data.Length; i++)
            {
                res[i].X = TransformX(chartBounds, _data[i].X);
                res[i].Y = TransformY(chartBounds, _data[i].Y);
            }
            return res;
        }

        private int TransformX(Rectangle chartBounds, float x)
        {
            var min = _minX;
            var max = _maxX;
            // The X scale has no padding, so _minX lands on the left edge and _maxX on the right
            // edge.
            return (int)Math.Round((x - min) * chartBounds.Width / (max - min)) + chartBounds.X;
        }

        private int TransformY(Rectangle chartBounds, float y)
        {
            float min, max;
            GetPaddedRangeY(out min, out max);
            // Pixel Y grows downward, so the padded minimum maps to the bottom edge and the padded
            // maximum to the top edge.
            return chartBounds.Bottom - (int)Math.Round((y - min) * chartBounds.Height / (max - min));
        }

        private float TransformBackY(Rectangle chartBounds, float y)
        {
            float min, max;
            GetPaddedRangeY(out min, out max);
            // Inverse of TransformY, used to turn gridline pixel heights back into label values.
            return min + (chartBounds.Bottom - y) / (chartBounds.Height / (max - min));
        }

        private void GetPaddedRangeY(out float min, out float max)
        {
            // Pads each end by 10% of its own magnitude, so Y from 50 to 100 becomes 45 to 110. A
            // flat series at 0 gets no padding, so its range is widened to -1 to 1.
            max = _maxY + Math.Abs(_maxY) * 0.1f;
            min = _minY - Math.Abs(_minY) * 0.1f;
            if (max - min <= 0)
            {
                max += 1;
                min -= 1;
            }
        }

        public void SetData(PointF[] data)
        {
            _data = data;
            if (_data.Length == 0)
                return;

            // Sorting by X lets the first and last points give the X extents and makes the drawn
            // line run left to right.
            Array.Sort(_data, (p1, p2) => p1.X.CompareTo(p2.X));

            _minY = float.MaxValue;
            _maxY = float.MinValue;
            TORLAFEN.Tools.ForEachOrNull(_data, b =>
            {
                _maxY = Math.Max(_maxY, b.Y);
                _minY = Math.Min(_minY, b.Y);
            });

            _maxX = _data[_data.Length - 1].X;
            _minX = _data[0].X;
        }
    }
}
