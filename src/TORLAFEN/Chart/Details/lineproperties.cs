/*
 * Holds the color, width, dash pattern and end caps of a stroked line, and builds a GDI+ Pen and
 * SolidBrush from them only when first asked for. Both objects are cached until a property setter
 * calls DestroyGDI, which disposes them and raises Changed so listeners can redraw. The next Pen
 * or Brush access then rebuilds from the current values. Dispose and the finalizer release the
 * cached objects the same way, but the finalizer sets a flag first so no Changed event fires
 * during finalization.
 */
using System;
using System.ComponentModel;
using TORLAFEN.UI;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TORLAFEN.Chart.Details {
    /// <summary>
    /// LineProperties defines all of the properties available to change when drawing a stroked line.  
    /// Any Chart drawing that uses a stroke will reference LineProperties when rendering their path.
    /// LineProperties can be shared by multiple Charts and by the same Chart for multiple drawings.  
    /// LineProperties uses GDI+ objects (Pen)
    /// </summary>
    [XmlSerializable, TypeConverter(typeof(TORLAFEN.Chart.Controls.LinePropertiesConverter))]
    public class LineProperties {
        /// <summary>
        /// Set only by the finalizer and checked in RaiseChanged, so no Changed event is raised
        /// once finalization has begun.
        /// </summary>
        private bool destroyed;//used in finalize.
        private System.Drawing.Drawing2D.DashStyle _Style;
        private System.Drawing.Drawing2D.LineCap _StartCap;
        private System.Drawing.Drawing2D.LineCap _EndCap;
        private StoredColor _Color = System.Drawing.Color.Black;
        private int _Width = 1;
        private Pen _Pen;
        private Brush _Brush;
        /// <summary>
        /// Gives opaque black, width 1, solid. The chained constructor passes Width 0, which the
        /// Width setter ignores, so _Width keeps its initial 1.
        /// </summary>
        public LineProperties() : this(System.Drawing.Color.Black) { }
        public LineProperties(Color Color) : this(Color, 0, DashStyle.Solid) { }
        /// <summary>
        /// A fully transparent color is forced to alpha 255, so ARGB(0,255,0,0) becomes opaque red.
        /// Any nonzero alpha is kept as given.
        /// </summary>
        public LineProperties(Color Color, int Width, DashStyle Style) {
            if (Color.A == 0)
                this.Color = Color.FromArgb(255, Color);
            else
                this.Color = Color;
            // Widths of zero or less are dropped here, so the field default of 1 stays.
            this.Width = Width;
            this.Style = Style;
        }
        /// <summary>
        /// Releases the cached Pen and Brush; the flag set first keeps DestroyGDI from raising
        /// Changed.
        /// </summary>
        ~LineProperties() {
            destroyed = true;
            DestroyGDI();
        }
        #region Event Handling
        /// <summary>
        /// Raised after every setter that disposes the cached objects; the sender is this instance
        /// and the event args are null.
        /// </summary>
        public event EventHandler Changed;
        protected void RaiseChanged() {
            if (Changed != null && !destroyed)
                Changed(this, null);
        }
        #endregion
        #region Properties

        [DefaultValue(typeof(DashStyle), "Solid"), Description("Pattern of line"), TypeConverter(typeof(TORLAFEN.Chart.Controls.DashStyleConverter)), Editor(typeof(TORLAFEN.Chart.Controls.LineStyleEditor), typeof(UITypeEditor))]
        public System.Drawing.Drawing2D.DashStyle Style {
            get { return _Style; }
            set {
                // Only a real change disposes the cached objects and raises Changed; assigning the
                // same style does nothing.
                if (_Style != value) {
                    _Style = value;
                    DestroyGDI();
                }
            }
        }
        [Description("Color of line")]
        public StoredColor Color {
            get { return _Color; }
            set {
                if (_Color != value) {
                    _Color = value;
                    DestroyGDI();
                }
            }
        }
        [DefaultValue(1), Description("Width of line"), Editor(typeof(TORLAFEN.Chart.Controls.LineWidthEditor), typeof(UITypeEditor)), TypeConverter(typeof(TORLAFEN.Chart.Controls.LineWidthConverter))]
        public int Width {
            get { return _Width; }
            set {
                // Non-positive widths are silently ignored. There is no equality check, so
                // assigning the current width still disposes the Pen and raises Changed.
                if (value > 0) {
                    _Width = value;
                    DestroyGDI();
                }
            }
        }
        [Browsable(false)]
        public System.Drawing.Drawing2D.LineCap StartCap {
            get { return _StartCap; }
            set {
                if (_StartCap != value) {
                    _StartCap = value;
                    DestroyGDI();
                }
            }
        }
        [Browsable(false)]
        public System.Drawing.Drawing2D.LineCap EndCap {
            get { return _EndCap; }
            set {
                if (_EndCap != value) {
                    _EndCap = value;
                    DestroyGDI();
                }
            }
        }
        #endregion
        /// <summary>
        /// Any Pen or Brush a caller kept from an earlier access is disposed here. Changed is
        /// raised even when nothing was cached.
        /// </summary>
        protected void DestroyGDI() {
            if (_Pen != null) {
                _Pen.Dispose();
                _Pen = null;
            }
            if (_Brush != null) {
                _Brush.Dispose();
                _Brush = null;
            }
            RaiseChanged();
        }
        /// <summary>
        /// Gets a new LineProperties inititalized with the Color, Width and Style of this one
        /// </summary>
        /// <returns><see cref="LineProperties"/> instance</returns>
        public virtual LineProperties Clone() {
            // Only Color, Width and Style are copied. The copy starts with default caps and no
            // Changed subscribers.
            return new LineProperties(Color, Width, Style);
        }
        /// <summary>
        /// Lets a plain Color stand wherever a LineProperties is expected, giving a width 1 solid
        /// line.
        /// </summary>
        public static implicit operator LineProperties(Color Color) {
            return new LineProperties(Color);
        }
        /// <summary>
        /// Pen for rendering 
        /// </summary>
        [Browsable(false)]
        public Pen Pen {
            get {
                // The Pen is built on first access and reused until a setter or Dispose clears it.
                if (_Pen == null) {
                    _Pen = new Pen(Color, Width);
                    _Pen.DashStyle = Style;
                    _Pen.StartCap = this.StartCap;
                    _Pen.EndCap = this.EndCap;
                }
                return _Pen;
            }
        }
        /// <summary>
        /// Solid Brush for rendering 
        /// </summary>
        internal Brush Brush {
            get {
                // The Brush uses only Color and is cached like the Pen.
                if (_Brush == null) {
                    _Brush = new SolidBrush(Color);
                }
                return _Brush;
            }
        }
        /// <summary>
        /// Only frees the GDI objects and raises Changed; the instance stays usable, and a new Pen
        /// is built on the next access.
        /// </summary>
        public virtual void Dispose() {
            DestroyGDI();
        }
    }
}
