using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
    public class ToolQtyEditor : ToolStripControlHost
    {
        /// <summary>
        /// Builds a panel holding the numeric box at Controls[0] and the label after it; the
        /// NumericUpDown property relies on that index, so the add order must stay.
        /// </summary>
        private static Control CreateControlInstance()
        {
            Panel panel = new Panel();
            NumericUpDown numeric = new NumericUpDown();
            // Value is set while the default range 0..100 still applies, so 1 is accepted before
            // Minimum and Maximum are widened to 0..10000.
            numeric.Value = 1;
            numeric.Minimum = 0;
            numeric.Maximum = 10000;
            // Mono's box lays its text under its arrows, where a right-aligned value is hidden.
            numeric.TextAlign = Type.GetType("Mono.Runtime") != null ? HorizontalAlignment.Left : HorizontalAlignment.Right;
            panel.Controls.Add(numeric);

            Label label = new Label();
            label.Text = "Qty:";
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Left;
            label.AutoSize = false;
            // Fixed width is the measured caption plus 4 pixels of padding, since AutoSize is off
            // and the label docks left.
            label.Width = TextRenderer.MeasureText(label.Text, label.Font).Width + 4;
            panel.Controls.Add(label);
            numeric.Left = label.Right + 1;
            // Fill docking takes whatever width the left-docked label leaves, which overrides the
            // Left offset set above.
            numeric.Dock = DockStyle.Fill;

            panel.PerformLayout();
            return panel;
        }

        public ToolQtyEditor()
            : base(CreateControlInstance())
        {
            NumericUpDown.ValueChanged += new EventHandler(NumericUpDown_ValueChanged);
        }

        /// <summary>
        /// Explicitly workaround NumericUpDown.ValueChanged bug which does not change the raw text value.
        /// </summary>       
        private void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Assigning Maximum to itself makes the control re-validate and redraw its text, so
            // the shown text matches Value before Changed is raised.
            NumericUpDown.Maximum = NumericUpDown.Maximum;
            if (Changed != null)
                Changed(this, e);
        }

        protected NumericUpDown NumericUpDown
        {
            get
            {
                return Control.Controls[0] as NumericUpDown;
            }
        }

        /// <summary>
        /// The decimal value is cast to int, so any fractional part is cut off; setting a value
        /// outside Minimum..Maximum throws.
        /// </summary>
        public int Value
        {
            get
            {
                return (int)NumericUpDown.Value;
            }
            set
            {
                NumericUpDown.Value = value;
            }
        }

        public int Maximum
        {
            get
            {
                return (int)NumericUpDown.Maximum;
            }
            set
            {
                NumericUpDown.Maximum = value;
            }
        }

        public int Increment
        {
            get
            {
                return (int)NumericUpDown.Increment;
            }
            set
            {
                NumericUpDown.Increment = value;
            }
        }

        /// <summary>
        /// An editor that doesn't size itself keeps the size it is given: Mono lays a bar's items
        /// out at their preferred size, which the box's panel measures as one pixel high.
        /// </summary>
        public override Size GetPreferredSize(Size constrainingSize)
        {
            return AutoSize ? base.GetPreferredSize(constrainingSize) : Size;
        }

        public event EventHandler Changed;
    }
}
