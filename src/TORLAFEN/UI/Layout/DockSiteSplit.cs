/*
 * Defines a dock site attached to a split container, reusing the base docking rules for what may
 * be docked.
 */
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
    public class DockSiteSplit : DockSite
    {
        public DockSiteSplit(SplitContainer owner, DockPlace place, double ratio, int width)
            : base(owner, place, ratio, width)
        {
        }

        private SplitContainer SplitContainer
        {
            get { return _Owner as SplitContainer; }
        }

        public override bool IsAllowable(Control dp)
        {
            // Also refuses the container's own One and Two panes.
            return base.IsAllowable(dp) && (dp != SplitContainer.One) && (dp != SplitContainer.Two);
        }
    }
}
