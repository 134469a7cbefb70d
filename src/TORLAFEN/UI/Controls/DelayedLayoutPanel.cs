using System;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;

namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// Panel that arranges only the first contol with delayed bounds setting.
    /// </summary>
    /// The first control will be resized after this panel's Handle is created.
    /// This resolves the problem caused by nested LayoutEngine.Layout cycle.
    /// Especially docked controls that references Control.Bounds in
    /// LayoutEngine.Layout methods are subject to this problem.
    public class DelayedLayoutPanel : Panel
    {
        public override LayoutEngine LayoutEngine
        {
            get
            {
                return this._layoutEngine;
            }
        }

        LayoutEngine _layoutEngine = new DelayedLayout();

        class DelayedLayout : LayoutEngine
        {
            /// <summary>
            /// Set while DockChild assigns bounds, so the Layout raised by that assignment returns
            /// at once instead of recursing.
            /// </summary>
            bool _settingBounds = false;

            public override void InitLayout(object child, BoundsSpecified specified)
            {
                base.InitLayout(child, specified);
            }

            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                if (this._settingBounds)
                {
                    return false;
                }

                DelayedLayoutPanel panel = (DelayedLayoutPanel)container;
                // Only the first child is arranged. Any other children keep their own bounds.
                if (panel.Controls.Count == 0)
                {
                    return false;
                }

                Control child = panel.Controls[0];
                Rectangle newBounds = panel.DisplayRectangle;
                // Before the handle exists, bounds are applied immediately. Afterwards they are
                // posted, so they take effect after the current layout pass has unwound.
                if (!panel.IsHandleCreated)
                {
                    // Panel not shown yet.
                    DockChild(newBounds, child);
                }
                else
                {
                    // Wait until panel shown.
                    panel.BeginInvoke(new Action<Rectangle, Control>(DockChild),
                        new Object[] { newBounds, child });
                }

                // False tells the caller that the parent needs no further layout.
                return false;
            }

            private void DockChild(Rectangle newBounds, Control child)
            {
                this._settingBounds = true;
                child.Bounds = newBounds;
                this._settingBounds = false;
            }

            /// <summary>
            /// This delegate shadows System.Action inside the class, so the two-argument Action
            /// used above resolves to it.
            /// </summary>
            private delegate void Action<T1, T2>(T1 p1, T2 p2); //define missing Action<> for .NET 2.0
        }
    }
}
