using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// One cell of a BarView: a header over a value.
    /// </summary>
    public class BarItem : Label
    {
        private readonly Label _header = new Label { Dock = DockStyle.Top, AutoSize = true };

        public BarItem()
        {
            AutoSize = true;
            TextAlign = ContentAlignment.BottomLeft;
            Controls.Add(_header);
        }

        public string Header
        {
            get { return _header.Text; }
            set { _header.Text = value; }
        }

        public string Value
        {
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
