/*
 * Builds the drop-down button at a toolbar's end that lets users choose which buttons show. The
 * outer button fills its drop-down once, when it first gets a parent. It holds a submenu listing
 * the strip's buttons and unplaced group actions, a separator, and a customize entry that calls
 * the dock container's Configure. The submenu rebuilds its list on each opening by walking the
 * strip's items twice. It caches its drop-down position in oldLocation, which the outer button
 * clears on every opening, so the position is computed once per opening.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using TORLAFEN.UI.Actions;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.UI.Layout
{
    class ExtenderToolMenuItem : ToolStripDropDownButton
    {
        public ExtenderToolMenuItem()
        {
            // Overflow is set to Always, so the button sits in the strip's overflow drop-down
            // rather than among the visible buttons.
            Overflow = ToolStripItemOverflow.Always;
            SetText();
        }
        void SetText(CultureInfo Culture = null)
        {
            Text = Resources.Localize("Add or Remove Buttons");
        }

        protected override void OnDropDownShow(EventArgs e)
        {
            // After the base opens the drop-down, the first entry (the submenu added in
            // OnParentChanged) has its cached location cleared, so its DropDownLocation getter
            // computes a fresh one on the next read.
            base.OnDropDownShow(e);
            ((DropDownItems[0] as ShowExtenderToolMenuItem)).oldLocation = new Point();
        }

        protected override void OnParentChanged(System.Windows.Forms.ToolStrip oldParent, System.Windows.Forms.ToolStrip newParent)
        {
            base.OnParentChanged(oldParent, newParent);

            // Fills the drop-down only the first time the button lands on a strip; later
            // reparenting keeps the existing entries.
            if (newParent != null && DropDownItems.Count == 0)
            {
                DropDownItems.Clear();
                // The owner must be this project's ToolStrip, which supplies ActionList and
                // DockContainer; under any other owner the drop-down stays empty.
                ToolStrip strip = Owner as ToolStrip;
                if (strip == null) return;

                // This must stay first: OnDropDownShow on the outer button reaches it as
                // DropDownItems[0].
                DropDownItems.Add(new ShowExtenderToolMenuItem(strip, strip.ActionList, this));

                DropDownItems.Add(new ToolStripSeparator());

                DropDownItems.Add(new CustomizeToolMenuItem(strip.DockContainer));
            }
        }
    }

    /// <summary>
    /// Submenu that lists the strip's buttons, interleaved with each group's visible, configurable
    /// actions that are not yet on the strip.
    /// </summary>
    class ShowExtenderToolMenuItem : ToolStripMenuItem
    {
        ActionList ActionList;
        ToolStrip ToolStrip;

        ExtenderToolMenuItem ExtenderToolMenuItem;

        public ShowExtenderToolMenuItem(ToolStrip ToolStrip, ActionList ActionList, ExtenderToolMenuItem ExtenderToolMenuItem)
        {
            this.ExtenderToolMenuItem = ExtenderToolMenuItem;
            this.ToolStrip = ToolStrip;
            this.ActionList = ActionList;
            // Gives the submenu an entry before its first opening; OnDropDownShow clears it and
            // fills in the real list.
            _noneDropDownItem = DropDownItems.Add(string.Empty);
            SetText();
        }
        void SetText(CultureInfo Culture = null)
        {
            Text = Resources.Localize("Standard");
            _noneDropDownItem.Text = Resources.Localize("None");
        }

        /// <summary>
        /// Show the Dropdown
        /// </summary>
        public new void ShowDropDown()
        {
            // Opens the outer button's drop-down first, so this submenu has a shown parent to open
            // from.
            this.ExtenderToolMenuItem.ShowDropDown();
            base.ShowDropDown();
        }

        ToolStripItem _noneDropDownItem;

        /// <summary>
        /// Cached drop-down position; Point.Empty means it has not yet been computed for the
        /// current opening.
        /// </summary>
        internal Point oldLocation;

        protected override Point DropDownLocation
        {
            get
            {
                // The first read after a reset stores the base position; later reads return the
                // stored point until the outer button clears it again.
                if(oldLocation.IsEmpty)
                {
                    oldLocation = base.DropDownLocation;
                    return base.DropDownLocation;
                }
                else
                {
                    return oldLocation;
                }
            }
        }

        protected override void OnDropDownShow(EventArgs e)
        {
            DropDownItems.Clear();

            // Groups whose extra actions have already been appended, so each group's extras are
            // added at most once.
            List<ActionGroup> GroupProceded = new List<ActionGroup>();
            // Collects the actions that already appear as visible buttons on the strip; these are
            // left out when a group's remaining actions are appended.
            List<Action> ActionDesactivated = new List<Action>();
            foreach (ToolStripItem tsi in ToolStrip.Items)
            {
                if (!(tsi is ToolSeparator) && !(tsi is ToolStripSeparator) && !(tsi is ExtenderToolMenuItem))
                {
                    Action a = ActionList.Find(ActionList.GetAction(tsi));
                    if (a != null && a.Visible)
                    {
                        ActionDesactivated.Add(a);
                    }
                }
            }

            // Second pass lists every strip button in order. When the group changes between
            // consecutive buttons, it appends the previous group's extras. Example: buttons A1,
            // A2, B1, with group A also holding A3, give A1, A2, A3, B1, then B's extras.
            ActionGroup LastGroup = null;
            foreach (ToolStripItem tsi in ToolStrip.Items)
            {
                if (!(tsi is ToolSeparator) && !(tsi is ToolStripSeparator) && !(tsi is ExtenderToolMenuItem))
                {
                    Action a = ActionList.Find(ActionList.GetAction(tsi));
                    
                    if (a != null)
                    {
                        if (LastGroup != null && !ReferenceEquals(LastGroup, a.Group) && GroupProceded.IndexOf(LastGroup) == -1)
                        {
                            foreach (Action da in LastGroup.Actions)
                            {
                                if(da.Visible && da.Configurable && ActionDesactivated.IndexOf(da) == -1)
                                {
                                    ToolStripMenuItem tsmiTmp = new ControlToolMenuItem(da);
                                    DropDownItems.Add(tsmiTmp);
                                }
                            }
                            GroupProceded.Add(LastGroup);
                        }
                        LastGroup = a.Group;
                    }
                    // Items with no matching action are always listed; items backed by an action
                    // are listed only while that action is visible.
                    if (a == null || a.Visible)
                    {
                        ToolStripMenuItem tsmi= new ControlToolMenuItem(tsi);
                        DropDownItems.Add(tsmi);
                    }
                }
            }
            // Flushes the extras of the last group seen, which the loop never reaches because no
            // later button follows it.
            if (LastGroup != null && GroupProceded.IndexOf(LastGroup) == -1)
            {
                foreach (Action da in LastGroup.Actions)
                {
                    if (da.Visible && da.Configurable && ActionDesactivated.IndexOf(da) == -1)
                    {
                        ToolStripMenuItem tsmiTmp = new ControlToolMenuItem(da);
                        DropDownItems.Add(tsmiTmp);
                    }
                }
            }
        }
    }

    class CustomizeToolMenuItem : ToolStripMenuItem
    {
        DockContainer DockContainer;
        public CustomizeToolMenuItem(DockContainer DockContainer)
        {
            this.DockContainer = DockContainer;
            // Disabled when no dock container was given; OnClick checks for null again before
            // calling Configure.
            this.Enabled = DockContainer != null;
            SetText();
        }

        void SetText(CultureInfo Culture = null)
        {
            Text = Resources.Localize("Customize...");
        }


        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if(DockContainer != null)
            DockContainer.Configure();
        }
    }
}
