/*
 * Draws an order arrow with its text inside. The arrow is tilted by a set angle and the angle is
 * negated for buys. Its size comes from the measured text and, with AutoSize, from the chart zoom.
 * The settings constructor copies AutoSize, Angle and Font from an OrderAnnotations provider.
 */
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.UI;
using System;
using System.Drawing;

namespace TORLAFEN.Chart
{
    public class OrderArrow : Arrow
    {
        readonly bool Buy;
        readonly bool AutoSize;
        readonly double Angle;


        public OrderArrow(bool Buy, OrderAnnotations settings)
            : this(Buy, settings.AutoSize, settings.Angle, settings.Font)
        {
        }
        public OrderArrow(bool Buy, bool AutoSize, double Angle, StoredFont Font)
        {
            this.Active = false;
            this.Buy = Buy;
            this.AutoSize = AutoSize;
            this.Angle = Angle;
            this.Font = Font.Clone();
            ArrowStyle = ArrowStyle.Arrow;
        }

        /// <summary>
        /// With a 3/4 opacity (0.25)
        /// </summary>
        public override StoredColor BackColor
        {
            get
            {
                // Every read applies alpha 192 to the stored base colour, while the setter stores
                // the value it is given.
                return Color.FromArgb(192, (Color)base.BackColor);
            }
            set
            {
                base.BackColor = value;
            }
        }

        protected override CornerType Corners
        {
            get
            {
                return CornerType.Line;
            }
        }

        /// <summary>
        /// With no text the figure is 12 by 4. With AutoSize the height becomes pixels per axis
        /// unit, so a working width of 800 at ViewSize 100 gives 8 and a font size of 8. Below 5
        /// pixels the text is dropped. For example, 800 at 200 gives 4, so no text is shown and the
        /// figure keeps that small height. The width becomes max(w, h) + h + 2, so a measured 30 by
        /// 12 gives 44.
        /// </summary>
        protected internal override void Draw(Graphics g)
        {
            var point = One;
            var size = new SizeF(12, 4);
            var font = Font;
            string text = Text;

            if (!string.IsNullOrEmpty(Text))
            {
                if (AutoSize)
                {
                    size.Height = (float)(Owner.Chart.WorkingArea.Width / Owner.Chart.AxisX.ViewSize);
                    if (size.Height < 5)
                    {
                        text = null;
                    }
                    else
                    {
                        font.Size = size.Height;
                    }
                }
                if (text != null)
                {
                    size = g.MeasureString(text, font);
                }
                size.Width = Math.Max(size.Width, size.Height) + size.Height + 2;
            }

            // Get the figure and currently set rotation
            var figure = GetFigure(size.Height, size.Width);
            // The drawing origin is moved back along the rotation by the full width. For a sell at
            // Angle 30 and width 44, X drops by about 38.1 and Y drops by 22.
            var rotation = Buy ? -Angle : Angle;

            // Offset in the direction of the rotation
            point.X -= (float)(size.Width * Math.Cos(Math.PI * rotation / 180));
            point.Y -= (float)(size.Width * Math.Sin(Math.PI * rotation / 180));

            // Draw the string with the appropriate angle
            DrawFigure(g, point, figure, rotation, text, font);
        }
    }
}
