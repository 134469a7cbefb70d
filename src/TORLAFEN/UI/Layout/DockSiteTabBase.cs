using System.Collections.Generic;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
    /// <summary>
    /// DockSite that represented Tab dock.
    /// </summary>
    internal class DockSiteTabBase : DockSite
    {
        /// <summary>
        /// Initializes a new instance of the DockSite class by using owner as owner of this site. 
        /// </summary>
        public DockSiteTabBase(Control owner) : base(owner, DockPlace.Tab)
        {
        }

        /// <summary>
        /// Adds the panel, or all pages of a tab container, as pages of the owner.
        /// </summary>
        public override void DoDock(Control panel)
        {
            // Owners must implement ITabbedControl. For a single panel, the new page index is the
            // current count, that is, the page being appended.
            var cont = _Owner as ITabbedControl;
            int page = cont.PageCount;

            if (panel is DockTabContainer)
            {
                var tabs = panel as DockTabContainer;
                // Keeps the dragged container's selected tab selected once its pages are appended
                // after the existing ones; for example, with 3 existing pages and the dropped
                // container's index 1 selected, page 4 is selected.
                page = tabs.SelectedIndex + cont.PageCount;

                var pages = new List<Control>();
                foreach (Control p in tabs.TabPages)
                    pages.Add(p);
                foreach (Control p in pages)
                    cont.AddPage(p);
                // The now-empty source container is detached.
                tabs.Parent = null;
            }
            else
            {
                cont.AddPage(panel);
            }

            panel.Dock = DockStyle.Fill;

            // displays correct page after dragging USC to TabControl
            cont.SelectedIndex = page;
        }
    }
}
