using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// One cell of a BarView: a header, then its value.
    /// </summary>
    public class BarItem : Label
    {
        /// <summary>
        /// The header docks left inside the label while the value text is right-aligned, so they
        /// sit side by side.
        /// </summary>
        private readonly Label _header = new Label { Dock = DockStyle.Left, AutoSize = true };

        public BarItem()
        {
            AutoSize = true;
            TextAlign = ContentAlignment.MiddleRight;
            Controls.Add(_header);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size value = base.GetPreferredSize(proposedSize);
            Size header = _header.GetPreferredSize(proposedSize);
            // Width is the sum and height the taller of the two: a 40 px header and a 30 px value
            // give 70 px.
            return new Size(header.Width + value.Width, Math.Max(header.Height, value.Height));
        }

        public string Header
        {
            get { return _header.Text; }
            set { _header.Text = value; }
        }

        public string Value
        {
            // The value is the label's own Text.
            get { return Text; }
            set { Text = value; }
        }

        public Font HeaderFont
        {
            get { return _header.Font; }
            set { _header.Font = value; }
        }

        public Font ValueFont
        {
            get { return Font; }
            set { Font = value; }
        }

        public Color ValueColor
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }
    }
}
