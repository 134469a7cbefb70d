/*
 * A chain-style page host that can sit inside a DockTabContainer and take part in tab docking. Its
 * single dock site accepts a control only if the base rules allow it and the control is not
 * already one of its children. That site reacts only to a strip along the bottom edge. Whenever
 * the selection changes, it copies the selected page's header text to the parent container's Text
 * and refreshes hidden menus for that page's panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
    public class DockChainControl : ChainControl, ITabbedControl, IDockingContainer
    {
        private DockSiteList _Sites = new DockSiteList();

        public DockChainControl()
        {
            DockSites.Add(new DockSiteTab(this));
        }

        public DockTabContainer DockContainer
        {
            get { return Parent as DockTabContainer; }
        }

        /// <summary>
        /// The text comes from the selected page's BasePanel header when the page is a
        /// DockContainer with a panel, and from the page's own Text otherwise. Nothing happens when
        /// the parent is not a DockTabContainer.
        /// </summary>
        public void UpdateHeaderText()
        {
            if (DockContainer == null)
                return;
            Control ctrl = SelectedControl;

            if (ctrl is DockContainer && (ctrl as DockContainer).BasePanel != null)
                DockContainer.Text = (ctrl as DockContainer).BasePanel.HeaderText;
            else
                DockContainer.Text = ctrl.Text;
        }

        protected override void OnSelectedIndexChanged()
        {
            base.OnSelectedIndexChanged();

            UpdateHeaderText();

            var dc = SelectedControl as DockContainer;
            if (dc != null && (dc.BasePanel != null)) ViewManager.Manager.UpdateHiddenMenus(dc, false);
        }

        private class DockSiteTab : DockSiteTabBase
        {
            public DockSiteTab(DockChainControl Owner) : base(Owner)
            {}

            public override bool IsAllowable(Control dp)
            {
                return base.IsAllowable(dp) && (_Owner.Controls.IndexOf(dp) == -1);
            }

            public override Rectangle SensitiveRectangle
            {
                get
                {
                    var r = ClientRectangle;
                    // Y is moved before Height changes, so Bottom still comes from the full client
                    // rectangle. For example, a client area 200 high with DockWidth 20 gives a
                    // strip at Y 180 that is 20 high.
                    r.Y = r.Bottom - DockWidth;
                    r.Height = DockWidth;
                    return r;
                }
            }
        }

        public DockSiteList DockSites
        {
            get
            {
                return _Sites;
            }
        }

        Size ITabbedControl.Size
        {
            get
            {
                return Size;
            }
        }

        /// <summary>
        /// Returns the client rectangle of this control.
        /// </summary>
        Rectangle IDockingContainer.ClientRectangle
        {
            get
            {
                return ClientRectangle;
            }
        }
    }
}
