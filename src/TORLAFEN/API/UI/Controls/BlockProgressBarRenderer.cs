/*
 * Draws a bar of equal blocks by filling the area with backColor, filling the inside light,
 * filling the first value blocks with the highlight color, then drawing backColor separator lines
 * between blocks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls
{
    public class BlockProgressBarRenderer
    {
        public static void DrawBarValue(Graphics g, Rectangle bounds, int value, int blocksCount, Color backColor)
        {
            if (blocksCount <= 0)
            {
                return;
            }

            // Two pixels are kept for a one-pixel border on each side. For example, width 105 with
            // 10 blocks gives blockWidth 10 and barWidth 102, so the leftover pixels stay
            // unpainted.
            int blockWidth = (bounds.Width - 2) / blocksCount;
            int barWidth = blockWidth * blocksCount + 2;
            var rectBar = new Rectangle(bounds.Left, bounds.Top, barWidth, bounds.Height);

            using (var b = new SolidBrush(backColor))
            {
                g.FillRectangle(b, rectBar);
            }

            rectBar.Inflate(-1, -1);

            using (var b = new SolidBrush(Color.GhostWhite))
            {
                g.FillRectangle(b, rectBar);
            }

            if (value > 0)
            {
                // Capping at blocksCount keeps the fill inside the bar; with value 3 and
                // blockWidth 10 it spans 30 pixels.
                rectBar.Width = blockWidth * Math.Min(value, blocksCount);
                using (var b = new SolidBrush(SystemColors.Highlight))
                {
                    g.FillRectangle(b, rectBar);
                }
            }

            using (var pen = new Pen(backColor, 2))
            {
                for (int i = 1; i < blocksCount; i++)
                {
                    int x = rectBar.Left + blockWidth * i;
                    g.DrawLine(pen, x, rectBar.Top, x, rectBar.Bottom);
                }
            }
        }
    }
}
