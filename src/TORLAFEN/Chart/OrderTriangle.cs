/*
 * Draws a small filled triangle marker whose tip is at its anchor point. It is opaque and yellow
 * by default. The constructor flag decides which side of the tip the triangle lies on. The default
 * constructor uses false.
 */
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.UI;
using System.Drawing;

namespace TORLAFEN.Chart
{
    public class OrderTriangle : DrawingObject
    {
        readonly bool BackDirection;

        /// <summary>
        /// Buy direction shape
        /// </summary>
        public OrderTriangle()
            : this(false)
        {
        }
        

        public OrderTriangle(bool backDirection)
        {
            this.Active = false;
            this.BackDirection = backDirection;
        }

        protected override CornerType Corners
        {
            get
            {
                return CornerType.One;
            }
        }

        /// <summary>
        /// The setter refreshes only when the colour actually changes.
        /// </summary>
        StoredColor _BackColor = Color.Yellow;
        /// <summary>
        /// Get/set the background color.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [XmlSerializable]
        [System.ComponentModel.DisplayName("Backgound")]
        [System.ComponentModel.Category("Appearance")]
        public override StoredColor BackColor
        {
            get
            {
                return _BackColor ;
            }
            set
            {
                if (_BackColor != value)
                {
                    _BackColor = value;
                    RaiseRefresh();
                }
            }
        }
        
        protected internal override void Draw(Graphics g)
        {
            var point = One;
            // Alpha is forced to 255, so the triangle is drawn opaque whatever alpha the stored
            // colour has.
            using (Brush brush = new SolidBrush(Color.FromArgb(255, (Color)BackColor)))
            {
                // With the default flag m is -5, so the vertices are (x, y), (x-5, y-5) and (x-5,
                // y+5): the tip is at the anchor and the base is 10 pixels high, 5 pixels to the
                // left. backDirection moves the base to the right.
                int m = (BackDirection ? 1 : -1) * 5;
                g.FillPolygon(brush, new[] {
                    new PointF( point.X, point.Y),
                    new PointF( point.X + m, point.Y - 5),
                    new PointF( point.X + m, point.Y + 5),
                });
            }
        }
    }
}
