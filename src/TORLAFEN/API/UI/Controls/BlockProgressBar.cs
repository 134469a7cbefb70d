/*
 * A buffered panel that draws a segmented progress bar. Changing Value or BlocksCount invalidates
 * it, and each repaint hands both values to BlockProgressBarRenderer, using the parent's back
 * color for the border and gaps.
 */
using System.Windows.Forms;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls
{
    public class BlockProgressBar : BufferedPanel
    {
        int _Value;
        public int Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Assigning the same value again skips Invalidate, so repeated assignments cause
                // no redundant repaint.
                if (_Value != value)
                {
                    _Value = value;
                    Invalidate();
                }
            }
        }

        int _BlocksCount;
        public int BlocksCount
        {
            get
            {
                return _BlocksCount;
            }
            set
            {
                if (_BlocksCount != value)
                {
                    _BlocksCount = value;
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            BlockProgressBarRenderer.DrawBarValue(e.Graphics, ClientRectangle, Value, BlocksCount, Parent.BackColor);
        }
    }
}
