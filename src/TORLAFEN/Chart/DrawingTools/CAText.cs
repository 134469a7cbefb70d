/*
 * Draws a text label on a chart and lets the user edit it in place. The object spans two corners,
 * and PlaceTo sizes the second corner from the measured text. Draw fills its bounds with the text,
 * using the chosen alignment, before the base drawing. Edit lays a multiline TextBox over the
 * label and writes its text back when the box loses focus. Every property setter raises a refresh
 * only when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Schema;

using TORLAFEN.UI;

namespace TORLAFEN.Chart.DrawingTools
{
    public class CAText : DrawingObject
    {
        public CAText()
        {
        }

        [Category("Alignment")]
        [DisplayName("Vertical")]
        [XmlSerializable()]
        public VerticalAlignment VerticalAlignment
        {
            get { return _VerticalAlignment; }
            set
            {
                if (_VerticalAlignment != value)
                {
                    _VerticalAlignment = value;
                    RaiseRefresh();
                }
            }
        }
        private VerticalAlignment _VerticalAlignment = VerticalAlignment.Center;

        [Category("Alignment")]
        [XmlSerializable()]
        [DisplayName("Horizontal")]
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _HorizontalAlignment; }
            set
            {
                if (_HorizontalAlignment != value)
                {
                    _HorizontalAlignment = value;
                    RaiseRefresh();
                }
            }
        }
        private HorizontalAlignment _HorizontalAlignment = HorizontalAlignment.Center;

        /// <summary>
        /// The tooltip is the base tooltip with the label text appended on a new line, when there
        /// is any text.
        /// </summary>
        protected internal override string Tooltip
        {
            get
            {
                string _Tooltip = base.Tooltip;
                if (!string.IsNullOrEmpty(Text))
                    _Tooltip += "\n" + Text;
                return _Tooltip;
            }
            set
            {
                base.Tooltip = value;
            }
        }

        /// <summary>
        /// The object counts as visible only while it belongs to an area and its bounds overlap
        /// that area's client bounds.
        /// </summary>
        protected internal override bool OnScreen
        {
            get
            {
                if (Owner != null)
                    return Owner.ClientBounds.IntersectsWith(Bounds);
                return false;
            }
        }

        /// <summary>
        /// After the base places the first corner, the second corner is set from the text's pixel
        /// size. For example, if text measures 60×15 px, Corner2 ends up as many positions to the
        /// right as 60 px spans, and lower in value by the value span of 15 px.
        /// </summary>
        public override void PlaceTo(Chart.Details.Area area, int position, double value)
        {
            base.PlaceTo(area, position, value);
            Size sz = TextRenderer.MeasureText(Text, Font);
            Corner2.IndexX = position + area.Chart.AxisX.PixelsToPositionDelta(sz.Width);
            Corner2.Y = value - AxisY.PixelsToValueDelta(sz.Height);
        }

        protected override CornerType Corners
        {
            get { return CornerType.Rectangle; }
        }

        [XmlSerializable()]
        [Category("Appearance")]
        public StoredFont Font
        {
            get { return _Font; }
            set
            {
                if (_Font != value)
                {
                    _Font = value;
                    RaiseRefresh();
                }
            }
        }
        private StoredFont _Font = new StoredFont();

        [XmlSerializable()]
        [Category("Appearance")]
        public StoredColor Color
        {
            get { return _Color; }
            set
            {
                if (_Color != value)
                {
                    _Color = value;
                    RaiseRefresh();
                }
            }
        }
        private StoredColor _Color = new StoredColor(System.Drawing.Color.Black);

        [Category("Appearance")]
        [XmlSerializable()]
        public string Text
        {
            get { return _Text; }
            set
            {
                if (_Text != value)
                {
                    _Text = value;
                    RaiseRefresh();
                }
            }
        }
        private string _Text = "Some Text";

        /// <summary>
        /// The text is laid out in the object's whole bounds.
        /// </summary>
        virtual protected RectangleF TextRect(Graphics g)
        {
            // get text bounding box

            return Bounds;
        }
        protected internal override void Draw(Graphics g)
        {
            RectangleF Rect = TextRect(g);
            // Rectangles with a NaN width or height are skipped, and nothing is drawn for them,
            // not even the base part.
            if (float.IsNaN(Rect.Width) || float.IsNaN(Rect.Height))
                return;

            using (SolidBrush brush = new SolidBrush(Color))
            {
                StringFormat sf = new StringFormat();
                // Both alignments start centred, and the switches below change only the non-centre
                // cases, so Center keeps the default.
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                switch (HorizontalAlignment)
                {
                    case HorizontalAlignment.Left: sf.Alignment = StringAlignment.Near; break;
                    case HorizontalAlignment.Right: sf.Alignment = StringAlignment.Far; break;
                }
                switch (VerticalAlignment)
                {
                    case VerticalAlignment.Top: sf.LineAlignment = StringAlignment.Near; break;
                    case VerticalAlignment.Bottom: sf.LineAlignment = StringAlignment.Far; break;
                }

                g.DrawString(Text, Font, brush, Rect, sf);
            }

            base.Draw(g);
        }

        /// <summary>
        /// This turns the object's float bounds into integer control coordinates on the chart. The
        /// bounds are offset by the chart's working-area origin plus one pixel and truncated. For
        /// example, working area (50,20) and bounds (10.7,5.2,80,30) give (61,26,80,30).
        /// </summary>
        virtual protected Rectangle EditBounds
        {
            get
            {
                // get text bounding box

                return new Rectangle(1 + Owner.Chart.WorkingArea.X + (int)Bounds.X, 1 + Owner.Chart.WorkingArea.Y + (int)Bounds.Y, (int)Bounds.Width, (int)Bounds.Height);
            }
        }
        /// <summary>
        /// Returns false without editing while the chart is not capturing focus. Setting
        /// CaptureFocus to false below makes a second Edit call fail until the box is left.
        /// </summary>
        public override bool Edit()
        {
            if (!Owner.Chart.CaptureFocus)
                return false;

            TextBox tb = new TextBox();
            tb.Text = Text;
            tb.Multiline = true;
            tb.Parent = Owner.Chart;
            tb.Bounds = EditBounds;
            // Leaving the box commits its text, hides the box and detaches it, then gives focus
            // capture back to the chart. Every way of ending the edit goes through here.
            tb.Leave += new EventHandler(delegate(object sender, EventArgs e)
            {
                Text = tb.Text;
                tb.Visible = false;
                tb.Parent = null;
                Owner.Chart.CaptureFocus = true;
            });
            tb.KeyDown += new KeyEventHandler(delegate(object sender, KeyEventArgs e)
            {
                // Return ends the edit by moving focus to the chart, which fires Leave. Escape
                // first restores the original text, so the commit on Leave leaves the label as it
                // was.
                if (e.KeyCode == Keys.Return)
                    Owner.Chart.Focus();
                else
                    if (e.KeyCode == Keys.Escape)
                {
                    tb.Text = Text;
                    Owner.Chart.Focus();
                }
            });

            Owner.Chart.CaptureFocus = false;
            tb.Visible = true;
            tb.Focus();

            return true;
        }

    }
}
