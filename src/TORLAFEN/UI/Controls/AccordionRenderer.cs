/*
 * Draws the caption row of an accordion panel: the panel text on the left, a thin horizontal track
 * across the rest of the row, and a plus or minus icon at the right end that shows whether the
 * panel is collapsed. Current is created when the type is initialized, as a visual-style renderer
 * when visual styles are supported and a classic one otherwise. DrawCaption works out the text and
 * track rectangles from the panel's Width, HeaderHeight and MinTrackWidthRight. It then draws
 * through the abstract DrawLine, and the two nested subclasses differ only in that method.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace TORLAFEN.UI.Controls
{
    abstract class AccordionRenderer
    {
        public const int TrackHeight = 3;
        public const int HeaderPadding = 2;
        public const int MinHeaderHeight = 13;

        /// <summary>
        /// Built once at type initialization, so a later change in visual style support is not
        /// picked up unless the field is reassigned.
        /// </summary>
        public static AccordionRenderer Current = CreateRenderer();

        private static AccordionRenderer CreateRenderer()
        {
            if (VisualStyleRenderer.IsSupported)
            {
                return new VisualStyle();
            }
            else
            {
                return new Classic();
            }
        }

        internal void DrawCaption(System.Drawing.Graphics graphics, AccordionPanel panel)
        {
            Bitmap bitmap = panel.Collapsed ? TORLAFEN.UI.Properties.Resources.tree_plus16x16 : TORLAFEN.UI.Properties.Resources.tree_minus16x16;
            // Places the icon in the middle of a HeaderHeight-wide square at the right end of the
            // row, e.g. Width 200, HeaderHeight 20 and a 16-pixel icon give x = 200 - 10 - 8 =
            // 182.
            Point imageLocation = new Point(panel.Width - panel.HeaderHeight / 2 - bitmap.Size.Width / 2, panel.HeaderHeight / 2 - bitmap.Size.Width / 2);

            // Centers the 3-pixel track vertically, e.g. HeaderHeight 20 gives top (20 - 3) / 2 =
            // 8.
            int trackTop = (panel.HeaderHeight - TrackHeight) / 2;
            // Text may use at most the width left after MinTrackWidthRight and three paddings, so
            // long captions are cut with an ellipsis instead of pushing the track out.
            Size headerMeasure = new Size(panel.Width - panel.MinTrackWidthRight - HeaderPadding * 3, panel.HeaderHeight - HeaderPadding * 2);
            TextFormatFlags headerFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            Size headerSize = TextRenderer.MeasureText(panel.Text, panel.Font, headerMeasure, headerFlags);

            Rectangle headerTextRect = new Rectangle(HeaderPadding, HeaderPadding, headerSize.Width, headerMeasure.Height);
            // The track starts 2 pixels after the measured text and ends 2 pixels before the
            // panel's right edge, so it runs under the icon, which is drawn last and sits on top.
            Rectangle trackRect = new Rectangle(headerTextRect.Right + HeaderPadding, trackTop, panel.Width - HeaderPadding * 2 - headerTextRect.Right, TrackHeight);

            TextRenderer.DrawText(graphics, panel.Text, panel.Font, headerTextRect, panel.ForeColor, panel.BackColor, headerFlags);
            DrawLine(graphics, trackRect);
            graphics.DrawImage(bitmap, imageLocation);
        }

        protected abstract void DrawLine(Graphics graphics, Rectangle rectangle);

        private class Classic : AccordionRenderer
        {
            protected override void DrawLine(Graphics graphics, Rectangle rectangle)
            {
                graphics.DrawLine(SystemPens.ControlDark, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Top);
            }
        }
        private class VisualStyle : AccordionRenderer
        {
            protected override void DrawLine(Graphics graphics, Rectangle rectangle)
            {
                TrackBarRenderer.DrawHorizontalTrack(graphics, rectangle);
            }
        }

    }
}
