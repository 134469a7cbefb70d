/*
 * Arranges two panes side by side and absorbs their size-change requests. ResizeRequest first
 * moves the splitter via MoveSplit, forwards any leftover change to the parent through
 * DockContainer, then UpdateMinSize recomputes and propagates the minimum size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
    public class HSplit : SplitContainer, IResizeByRequest
    {
        public HSplit()
        {
            Orientation = Orientation.Vertical;
            Sites.Add(new DockSiteSplit(this, DockPlace.Bottom, 0.2, 5));
            Sites.Add(new DockSiteSplit(this, DockPlace.Top, 0.2, 5));
        }

        #region IResizeByRequest Members

        public bool ResizeRequest(Control sender, Size deltaSize)
        {
            if ((sender != One) && (sender != Two)) return false;

            SuspendLayout();
            try
            {
                // Cleared so the splitter can move freely; the finally block recomputes minimums
                // even if forwarding throws.
                Panel1.MinimumSize = new Size(0, 0);
                Panel2.MinimumSize = new Size(0, 0);
                if (deltaSize.Width < 0)
                {
                    MoveSplit(sender, deltaSize.Width);
                    deltaSize.Width = 0;
                }
                else if (deltaSize.Width > 0)
                {
                    Control other = (sender == One) ? Two : One;
                    // Width comes from the other pane down to its minimum: width 150, minimum 100,
                    // delta 80 gives 100, so 50 moves the splitter and 30 is forwarded.
                    int newWidth = Math.Max(other.MinimumSize.Width,
                        other.Width - deltaSize.Width);
                    int marginWidth = other.Width - newWidth;
                    if (marginWidth > 0)
                    {
                        MoveSplit(sender, marginWidth);
                        deltaSize.Width -= marginWidth;
                    }
                }
                if ((deltaSize.Height != 0) || (deltaSize.Width != 0))
                {
                    // After the parent resizes, the splitter moves by the shortfall: target 130,
                    // actual 115 moves it 15.
                    int w = sender.Parent.Width + deltaSize.Width;
                    bool retval = DockContainer.CallParentResizeRequest(this, deltaSize);
                    MoveSplit(sender, w - sender.Parent.Width);
                    return retval;
                }
                return true;
            }
            finally
            {
                UpdateMinSize();
                ResumeLayout();
            }
        }

        private void MoveSplit(Control sender, int deltaWidth)
        {
            // With 400 usable pixels and Panel1 at 200, 40 from One gives ratio 0.6, from Two 0.4;
            // the ratio never drops below 0.01.
            int delta = ((sender == One)?1:-1) * deltaWidth;
            Ratio = Math.Max(0.01, 1.0*(Panel1.Width+delta) / (ClientRectangle.Width - splitter.Width));
        }

        #endregion

        public override void UpdateMinSize()
        {
            base.UpdateMinSize();
            Size m1 = (One == null) ? new Size(0, 0) : One.MinimumSize;
            Size m2 = (Two == null) ? new Size(0, 0) : Two.MinimumSize;
            // Widths add together with the splitter, while height takes the larger of the two.
            MinimumSize = new Size(m1.Width + m2.Width + splitter.Width, Math.Max(m1.Height, m2.Height));
            DockContainer.PropagateMinSize(this);
        }
    }
}
