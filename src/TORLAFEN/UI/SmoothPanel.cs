/*
 * Paints the panel as a square or rounded shape, with antialiasing on, filled with a vertical
 * two-color gradient or a solid color and outlined with BorderPen. Each property setter stores its
 * value and calls Invalidate(false), so the change appears on the next paint. OnPaintBackground
 * then rebuilds the fill brush through UpdateColor and draws either a plain rectangle or the path
 * from GetBackGroundShape. BorderColor and BorderWidth change the BorderPen object itself rather
 * than a separate field.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
namespace TORLAFEN.UI
{
    /// <summary>
    /// Antialiased container
    /// </summary>
    public class SmoothPanel : Panel
    {
        /// <summary>
        /// </summary>
        public SmoothPanel()
        {
            // Double buffering keeps the full repaint, done on each resize and property change,
            // from flickering.
            DoubleBuffered = true;
        }

        /// <summary>
        /// Pen used to paint the border
        /// </summary>
        [Browsable(false)]
        public virtual Pen BorderPen
        {
            get
            {
                return _borderPen;
            }
            set
            {
                _borderPen = value;
                Invalidate(false);
            }
        }

        /// <summary>
        /// Background solid color
        /// </summary>
        public virtual Color BackgroundColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
                // The solid brush is rebuilt here so UpdateColor can reuse it whenever no gradient
                // is needed.
                _backSolidBrush = new SolidBrush(value);
                Invalidate(false);
            }
        }

        /// <summary>
        /// Background second gradient color
        /// </summary>
        public virtual Color BackgroundColor2
        {
            get { return _backColor2; }
            set { _backColor2 = value; Invalidate(false); }
        }

        /// <summary>
        /// Border color
        /// </summary>
        public virtual Color BorderColor
        {
            get { return BorderPen.Color; }
            set { BorderPen.Color = value; Invalidate(false); }
        }

        /// <summary>
        /// Corner radius
        /// </summary>
        public virtual float Radius
        {
            get { return _radius; }
            set { _radius = value; Invalidate(false); }
        }

        /// <summary>
        /// Border width
        /// </summary>
        public virtual float BorderWidth
        {
            get { return BorderPen.Width; }
            set { BorderPen.Width = value; Invalidate(false); }
        }

        System.Drawing.Brush _backBrush;
        System.Drawing.SolidBrush _backSolidBrush;

        /// <summary>
        /// Updates the background brush
        /// </summary>
        protected void UpdateColor()
        {
            // A gradient is used only when the two colors differ and the display area is
            // non-empty, so the default LightGray and White give a top-to-bottom gradient. Setting
            // BackgroundColor2 equal to BackgroundColor switches to the solid brush.
            if (BackgroundColor != BackgroundColor2 && DisplayRectangle.Width > 0 && DisplayRectangle.Height > 0)
                _backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(DisplayRectangle, BackgroundColor, BackgroundColor2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            else
                _backBrush = _backSolidBrush ?? (_backSolidBrush = new SolidBrush(BackgroundColor));
        }
        /// <summary>
        /// </summary>
        /// <param name="eventargs"></param>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            // Repaint after a resize because both the gradient rectangle and the rounded path
            // depend on the current size.
            Invalidate(false);
        }

        /// <summary>
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // The brush is rebuilt on every paint so that a gradient always spans the current
            // DisplayRectangle.
            UpdateColor();
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // A radius of exactly zero draws a plain rectangle. Any other value, negative ones
            // included, goes through the rounded path.
            if (Radius == 0)
            {
                g.FillRectangle(this._backBrush, 0, 0, Width, Height);
                if (BorderPen != null && BorderWidth > 0)
                    g.DrawRectangle(BorderPen, 0, 0, Width, Height);
            }
            else
            {
                var path = GetBackGroundShape();
                if (_backBrush != null) g.FillPath(_backBrush, path);
                if (BorderPen != null) g.DrawPath(BorderPen, path);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected virtual System.Drawing.Drawing2D.GraphicsPath GetBackGroundShape()
        {
            // The shape is inset by half the pen width because a stroke is centred on its path.
            // With Width 100 and a 2-pixel pen, the path runs from x 1 to 98 and the stroke covers
            // 0 to 99, the last pixel column.
            return GetRoundedRect(BorderPen.Width / 2, BorderPen.Width / 2, Width - BorderPen.Width - 1, Height - BorderPen.Width - 1, Radius);
        }

        private static System.Drawing.Drawing2D.GraphicsPath GetRoundedRect(RectangleF rect, float radius)
        {
            return GetRoundedRect(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }
        private static System.Drawing.Drawing2D.GraphicsPath GetRoundedRect(float x, float y, float width, float height, float radius)
        {
            // A non-positive radius is raised to 0.1 so that each corner arc still has a non-zero
            // bounding box.
            if (radius <= 0f) radius = 0.1f;
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            // dim is the diameter, the side of the square each corner arc is drawn in; radius 5
            // gives 10 by 10 boxes.
            float dim = radius * 2;
            // Quarter arcs are added clockwise, starting at the top-left corner (180 to 270
            // degrees). The path joins consecutive arcs with straight edges, and CloseFigure adds
            // the left edge.
            gp.AddArc(x, y, dim, dim, 180f, 90f);
            gp.AddArc(x + width - dim, y, dim, dim, 270f, 90f);
            gp.AddArc(x + width - dim, y + height - dim, dim, dim, 0f, 90f);
            gp.AddArc(x, y + height - dim, dim, dim, 90f, 90f);
            gp.CloseFigure();
            return gp;
        }

        Pen _borderPen = new Pen(Color.Gray, 2.0f);
        Color _backColor = Color.LightGray;
        Color _backColor2 = Color.White;
        float _radius = 5.0f;
    }
}
