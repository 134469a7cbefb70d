using System.Drawing;
using System.Drawing.Drawing2D;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// A piece of a hint text drawn in its own color.
    /// </summary>
    public class ColoredText
    {
        public readonly string Text;
        public readonly Color Color;

        public ColoredText(string text, Color color)
        {
            Text = text;
            Color = color;
        }

        /// <summary>
        /// A hint of one piece in one color.
        /// </summary>
        public static ColoredText[] SimpleText(string text, Color color)
        {
            return new[] { new ColoredText(text, color) };
        }
    }

    public partial class Area
    {
        /// <summary>
        /// Marks a price across the pane: a line in the given color and dash style, the price on
        /// the axis in that color, and the hint pieces one after another above the line at its
        /// left end. Drawn in the pane's coordinates, as custom paint handlers get them.
        /// </summary>
        public void DrawRunner(Graphics g, double value, Color color, DashStyle dashStyle, ColoredText[] hint, Font font, bool precise = false)
        {
            if (!AxisY.Inside(value))
                return;
            float y = AxisY.ValueToPixels(value);
            using (var pen = new Pen(color) { DashStyle = dashStyle })
                g.DrawLine(pen, 0, y, Chart.WorkingArea.Width, y);

            AxisY.DrawRunner(g, value, color, precise);

            if (hint == null || font == null)
                return;
            float x = 2;
            foreach (var piece in hint)
            {
                if (piece == null || string.IsNullOrEmpty(piece.Text))
                    continue;
                SizeF size = g.MeasureString(piece.Text, font);
                using (var brush = new SolidBrush(piece.Color))
                    g.DrawString(piece.Text, font, brush, x, y - size.Height);
                x += size.Width;
            }
        }
    }
}
