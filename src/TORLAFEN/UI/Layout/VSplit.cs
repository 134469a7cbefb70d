/*
 * Stacks two panes vertically and absorbs their size-change requests. ResizeRequest first shifts
 * the splitter through MoveSplit, hands any height or width left over to the parent through
 * DockContainer, and UpdateMinSize then recomputes the minimum size and propagates it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
    public class VSplit : SplitContainer, IResizeByRequest
    {
        public VSplit()
        {
            Orientation = Orientation.Horizontal;
            Sites.Add(new DockSiteSplit(this, DockPlace.Left, 0.2, 5));
            Sites.Add(new DockSiteSplit(this, DockPlace.Right, 0.2, 5));
        }

        #region IResizeByRequest Members

        public bool ResizeRequest(Control sender, Size deltaSize)
        {
            if ((sender != One) && (sender != Two)) return false;

            SuspendLayout();
            try
            {
                // Pane minimums are cleared so the split can move; the finally block recomputes
                // minimum sizes even if forwarding throws.
                Panel1.MinimumSize = new Size(0, 0);
                Panel2.MinimumSize = new Size(0, 0);
                // A shrink is absorbed entirely by moving the splitter, so none of it is
                // forwarded.
                if (deltaSize.Height < 0)
                {
                    MoveSplit(sender, deltaSize.Height);
                    deltaSize.Height = 0;
                }
                else if (deltaSize.Height > 0)
                {
                    Control other = (sender == One) ? Two : One;
                    // Growth borrows from the other pane down to its minimum: height 120, minimum
                    // 90, delta 50 gives 90, moving the splitter 30 and forwarding 20.
                    int newHeight = Math.Max(other.MinimumSize.Height,
                        other.Height - deltaSize.Height);
                    int marginHeight = other.Height - newHeight;
                    if (marginHeight > 0)
                    {
                        MoveSplit(sender, marginHeight);
                        deltaSize.Height -= marginHeight;
                    }
                }
                if ((deltaSize.Height != 0) || (deltaSize.Width != 0))
                {
                    // Afterwards the splitter covers any shortfall: target 220, parent now 210,
                    // moves it 10.
                    int h = sender.Parent.Height + deltaSize.Height;
                    bool retval = DockContainer.CallParentResizeRequest(this, deltaSize);
                    MoveSplit(sender, h - sender.Parent.Height);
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

        private void MoveSplit(Control sender, int deltaHeight)
        {
            // With 300 usable pixels and Panel1 at 150, 30 from One gives ratio 0.6, from Two 0.4.
            int delta = ((sender == One) ? 1 : -1) * deltaHeight;
            Ratio = Math.Max(0.01, 1.0 * (Panel1.Height + delta) / (ClientRectangle.Height - splitter.Height));
        }

        #endregion

        public override void UpdateMinSize()
        {
            base.UpdateMinSize();
            Size m1 = (One == null) ? new Size(0, 0) : One.MinimumSize;
            Size m2 = (Two == null) ? new Size(0, 0) : Two.MinimumSize;
            // Minimums of 60x40 and 50x30 with a 5-pixel splitter give 60x75.
            MinimumSize = new Size(Math.Max(m1.Width, m2.Width), m1.Height + m2.Height + splitter.Height);
            DockContainer.PropagateMinSize(this);
        }
    }
}
