/*
 * Hosts docked panels as pages of an inner tab control. That control is a DockTabControl, with
 * visible tabs, when the owning DockForm has MenuBar set or ViewManager.Manager.ShowTabs is on,
 * and a DockChainControl otherwise. Page access, selection and adding are forwarded to the inner
 * control, which is rebuilt on any action-list update where the tab setting no longer matches. The
 * minimum size is computed from the inner control outwards and passed on, and the layout state is
 * stored as one XML element whose children are the pages' own states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace TORLAFEN.UI.Layout
{
    public class DockTabContainer : DockContainer, IViewState, IUpdateMinSize
    {
        private Control _TabControl;

        private ITabbedControl TabControl
        {
            get { return _TabControl as ITabbedControl; }
        }

        public DockTabContainer()
        {
            CreateTabControl();
            // Tab sites get no reacting width and bottom sites get half of theirs; integer halving
            // turns 41 into 20.
            foreach (DockSite dk in DockSites)
            {
                if (dk.Place == DockPlace.Tab) dk.DockWidth = 0;
                if (dk.Place == DockPlace.Bottom) dk.DockWidth /= 2;
            }
            actionList.Update += actionList_Update;
            Padding = new Padding(0);
            Margin = new Padding(0);
        }

        private void CreateTabControl()
        {
            // MenuBar on the hosting DockForm forces tabs whatever ShowTabs says. While FindForm
            // returns no DockForm, only ShowTabs decides.
            if (MandatoryShowTabs || ViewManager.Manager.ShowTabs)
                _TabControl = new DockTabControl();
            else
                _TabControl = new DockChainControl();

            _TabControl.Size = ClientSize;
            _TabControl.Dock = DockStyle.Fill;
            _TabControl.Parent = this;
            _TabControl.BringToFront();
            UpdateHeaderVisibility();
        }

        private bool MandatoryShowTabs
        {
            get
            {
                var form = FindForm() as DockForm;
                return form != null && form.MenuBar;
            }
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            var shows = _TabControl is DockTabControl;

            // && binds tighter than ||. The control is rebuilt when a MenuBar form needs tabs but
            // a chain control is in use, or, without MenuBar, when ShowTabs disagrees with the
            // current kind.
            if (MandatoryShowTabs && !shows || !MandatoryShowTabs && (ViewManager.Manager.ShowTabs != shows))
            {
                // The selection and the old control are captured before CreateTabControl replaces
                // _TabControl, because TabControl reads that field. The pages are copied to a list
                // before AddPage moves them into the new control.
                int active = TabControl.SelectedIndex;
                _TabControl.Parent = null;

                var tabControl = TabControl;
                CreateTabControl();
                foreach (var page in new List<Control>(tabControl.TabPages))
                    AddPage(page);

                TabControl.SelectedIndex = active;
                UpdateHeaderVisibility();
            }
        }

        public override BasePanel BasePanel
        {
            get
            {
                Control ctrl = TabControl.SelectedControl;
                
                if (ctrl is DockContainer)
                    return (ctrl as DockContainer).BasePanel;
                return null;
            }
        }

        protected override void UpdateHeaderVisibility(bool value)
        {
            // The header is forced off while the chain control is in use, so it only appears
            // together with visible tabs.
            base.UpdateHeaderVisibility((_TabControl is DockTabControl) ? value : false);
        }

        public override void Close(bool saveInRecentViews)
        {
            // With a single page, or on a Yes answer, the whole container is undocked and
            // destroyed. No closes only the selected page, and Cancel does nothing.
            if (PageCount > 1)
            {
                var hide = true;
                DialogResult rslt = MessageDialog.Show(this.FindForm(), ref hide,
                    TORLAFEN.UI.Resources.Localize("Multiple tabs are active. Press 'yes' to close window with all tabs, 'no' to close active tab or cancel to not close anything?"),
                    TORLAFEN.UI.Resources.Localize("Close"), MessageBoxButtons.YesNoCancel);
                switch (rslt)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.No:
                        // The page is cast before undocking so its BasePanel can still be reached
                        // afterwards. That panel is closed only when saveInRecentViews is set.
                        var ctrl = (DockContainer)TabControl.SelectedControl;

                        // Undocking and Disposing of the active tab
                        DockManager.Instance.Undock(TabControl.SelectedControl, true);

                        if (saveInRecentViews)
                        {
                            ctrl.BasePanel.Close(saveInRecentViews);
                        }
                        return; // Don't Dispose after closing active tab
                }
            }

            DockManager.Instance.Undock(this, true);

            // Disposing of the whole control
            Destroy(saveInRecentViews);
        }

        protected override void Destroy(bool saveInRecentViews)
        {
            // Pages that are not DockContainers, or have no BasePanel, are skipped by the
            // null-conditional calls.
            foreach (Control tab in TabControl.TabPages)
                (tab as DockContainer)?.BasePanel?.Close(saveInRecentViews);

            base.Dispose();
        }

        public void AddPage(Control ctrl)
        {
            TabControl.AddPage(ctrl);
            UpdateMinSize();
        }

        public override void UpdateMinSize()
        {
            // inUpdate blocks re-entry while the new size is being propagated. The finally block
            // resets it even when propagation throws.
            if (TabControl != null && !inUpdate)
            {
                inUpdate = true;
                try
                {
                    MinimumSize = GetMinSize();
                    // now we have an exact MinSize, pass it to parent
                    // the TabControl also has properly updated the Tab's MinSize
                    DockContainer.PropagateMinSize(this);
                }
                finally
                {
                    inUpdate = false;
                }
            }

        }

        protected override Size GetMinSize()
        {
            if (TabControl != null)
            {
                // first update TabControl's min size to get approximate result
                (TabControl as IUpdateMinSize).UpdateMinSize();


                // With the constructor's zero padding and margin, a 200x100 inner minimum, a
                // 24-wide side header and a 1-pixel border give 226x102. A top header adds its
                // height instead of its width.
                return new Size(
                    TabControl.MinimumSize.Width + (HeaderVisible && !TopHeader ? pnlHeader.Width : 0) + Padding.Horizontal + Margin.Horizontal + SystemInformation.BorderSize.Width * 2,
                    TabControl.MinimumSize.Height + (HeaderVisible && TopHeader ? pnlHeader.Height : 0) + Padding.Vertical + Margin.Vertical + SystemInformation.BorderSize.Height * 2
                    );
            }
            else
                return new Size(0, 0);
        }

        public IEnumerable<Control> TabPages
        {
            get
            {
                return TabControl.TabPages;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return TabControl.SelectedIndex;
            }
            set
            {
                TabControl.SelectedIndex = value;
            }
        }

        public Control SelectedControl
        {
            get
            {
                return TabControl.SelectedControl;
            }
        }

        public int PageCount
        {
            get
            {
                return TabControl.PageCount;
            }
        }

        public void WriteState(XmlWriter state)
        {
            state.WriteStartElement(GetType().Name); // Must be before iterating, thus the list is sorted correctly
            try
            {
                // XmlWriter accepts attributes only before child content, so Selected and
                // TopHeader are written before the pages write their elements.
                state.WriteAttributeString("Selected", SelectedIndex.ToString());
                state.WriteAttributeString("TopHeader", TopHeader.ToString());

                foreach (var ctrl in TabPages)
                    (ctrl as IViewState).WriteState(state);
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        public void ReadState(XmlElement state)
        {
            // Pages are added before Selected is applied, so the stored index refers to an
            // existing page. Non-element children are skipped.
            foreach (XmlNode node in state.ChildNodes)
            {
                if (node is XmlElement)
                {
                    var ctrl = ViewManager.Manager.CreateControl(node as XmlElement, ClientSize, null);
                    AddPage(ctrl);
                }
            }

            // Int32.Parse and Boolean.Parse throw on malformed values. Boolean.Parse accepts the
            // True/False text that WriteState produces.
            if (state.Attributes["Selected"] != null)
                SelectedIndex = Int32.Parse(state.Attributes["Selected"].Value);

            if (state.Attributes["TopHeader"] != null)
                TopHeader = Boolean.Parse(state.Attributes["TopHeader"].Value);

            TabControl.UpdateHeaderText();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Entering the container refreshes hidden menus for the selected page's panel, if it
            // has one.
            if (this.BasePanel != null)
                ViewManager.Manager.UpdateHiddenMenu(this.BasePanel);
        }
    }
}
