/*
 * Keeps one shared manager that tracks dockable panels by category through ViewRegistry, places
 * them in the registered workspace or in floating DockForms, and saves and restores the whole
 * arrangement as XML. Register must run first, because it sets the workspace container and most
 * members dereference it or the form that hosts it. Panels reach the screen through
 * CreateContainer and Activate. UpdateHiddenMenu copies a panel's own menu strip or context menu
 * into the top-level menu strip of its form, and records ownership in MenuTag objects so
 * ClearMergedMenu can undo it. The View, Tools, Recently closed and Open windows menus are rebuilt
 * from the registry each time they open. WriteXml and ReadXml wrap WriteState and ReadState, and
 * ReadState clears every view before it rebuilds the tree through CreateControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// Implements IViewState for the layout element it reads and writes, and IXmlSerializable so
	/// the layout can be stored inside a larger XML settings document.
	/// </summary>
	public class ViewManager : IViewState, IXmlSerializable
	{
		internal const string ViewManagerXmlNode = "ViewManager";
		internal const string LayoutXmlNode = "Layout";
		internal const string LayoutsFolder = "Layouts";
		internal const string LayoutExtension = ".xml";
		/// <summary>
		/// Yields "*.xml", the pattern LayoutFiles uses to list the layouts folder.
		/// </summary>
		internal const string LayoutFileMask = "*" + LayoutExtension;

		/// <summary>
		/// Named layouts held in memory; ReadXml replaces the whole collection and WriteXml empties
		/// it and refills it before serializing.
		/// </summary>
		public LayoutCollection Layouts = new LayoutCollection();
		/// <summary>
		/// Result of the last LayoutFiles scan; Switch searches it without rescanning the folder,
		/// so it stays empty until LayoutFiles has been read once.
		/// </summary>
		private LayoutFileCollection _layoutFilesCached = new LayoutFileCollection();

		/// <summary>
		/// Maps a super-category name to its categories, but only for names some menu item received
		/// through AssignCategories; UpdateCategories refreshes the values and never adds keys.
		/// </summary>
		private readonly Dictionary<string, List<ViewRegistry.Category>> _Categories =
			new Dictionary<string, List<ViewRegistry.Category>>();

		/// <summary>
		/// Super-category names assigned to each menu item, in the order they were given;
		/// AssignCategories refuses a second assignment of the same item.
		/// </summary>
		private readonly Dictionary<ToolStripDropDownItem, List<string>> _AssignedCategories =
			new Dictionary<ToolStripDropDownItem, List<string>>();

		/// <summary>
		/// Optional per-menu callback that chooses where each generated super-category item is
		/// inserted.
		/// </summary>
		private readonly Dictionary<ToolStripDropDownItem, GetMenuItemIndex> _CategoriesItemsIndexes =
			new Dictionary<ToolStripDropDownItem, GetMenuItemIndex>();

		internal ViewRegistry ViewRegistry = new ViewRegistry();

		#region Initialization members

		private bool _showTabs = true;
		/// <summary>
		/// Set only by Register; it stays null before that, and IsEmptyLayout, ClearAll, WriteState
		/// and ReadState would then fail.
		/// </summary>
		private WorkspaceContainer _workspaceContainer;
		/// <summary>
		/// Controls whose layout ReadState suspended; they are all resumed in its finally block.
		/// </summary>
		private readonly List<Control> _suspended = new List<Control>();

		/// <summary>
		/// Placeholder panels that CreateControl made for XML names with no registered category;
		/// HideUnaccessiblePanels closes them and empties the list.
		/// </summary>
		private readonly List<BasePanel> _unrecognized = new List<BasePanel>();
		/// <summary>
		/// The single instance behind Manager; the constructor is internal, so outside code uses
		/// this one.
		/// </summary>
		private static readonly ViewManager _manager = new ViewManager();

		#endregion

		internal ViewManager()
		{}

        public bool IsEmptyLayout
        {
            // True only when the workspace has no child control and no DockForm is open.
            get { return _workspaceContainer.Controls.Count == 0 && DockForm.OpenedForms.Count == 0; }
        }

        /// <summary>
        /// Looks in the in-memory layouts first and then in the cached file list, without
        /// rescanning the folder. A layout read from a file is added to Layouts so later switches
        /// find it in memory. A name found in neither place does nothing and shows no message.
        /// </summary>
        public void Switch(string name)
		{
			Layout layout = Layouts.Find(name);
			if(layout == null)
			{
				LayoutFile cached = CachedLayoutFiles.Find(name);
				if (cached != null) {
					try {
						// Reading the file's layout can throw; in that case nothing is added and
						// the alert is shown.
						layout = cached.Layout;
						Layouts.List.Add(layout);
					} catch {
						ShowLoadAlert();
						return;
					}
				}
			}
			if(layout != null)
				try{
					layout.LoadCurrent();
					// Loading can restore panels of categories that are no longer accessible, so
					// those are removed right after.
					HideUnaccessiblePanels();
				}
				catch {
					ShowLoadAlert();
				}
		}

		private void ShowLoadAlert() {
			MessageDialog.AlertLocalized(MainForm, "Layout cannot be loaded!");
		}

		/// <summary>
		/// Depth-first search through the items and their drop-downs for the first menu item whose
		/// ShortcutKeys equal keys exactly, modifiers included; items that are not
		/// ToolStripMenuItem are skipped.
		/// </summary>
		private ToolStripMenuItem TryFind(ToolStripItemCollection items, Keys keys)
		{
			foreach(object item in items)
			{
				ToolStripMenuItem mi = item as ToolStripMenuItem;
				if (mi != null)
				{
					if (mi.ShortcutKeys == keys)
						return mi;

					if (mi.HasDropDownItems)
					{
						ToolStripMenuItem found = TryFind(mi.DropDownItems, keys);
						if (found != null)
							return found;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns true only when a matching item was found and clicked, so the caller can treat
		/// the key as handled; a null collection counts as not handled.
		/// </summary>
		internal bool ProcessCmdKey(ToolStripItemCollection items, Keys keyData)
		{
		    if (items == null) return false;

			ToolStripMenuItem found = TryFind(items, keyData);
			if (found != null)
				found.PerformClick();
			return found != null;
		}

        public string ViewManagerLayoutXmlNode
        {
            // Evaluates to "ViewManager/Layout".
            get { return ViewManagerXmlNode + "/" + LayoutXmlNode; }
        }

		/// <summary>
		/// Stored in the Tag of top-level items in a form's menu strip. Owner is the panel whose
		/// own menu-strip item was copied in as that top-level item. Merged is the panel whose
		/// context menu fills an item named after its category. ClearMergedMenu decides what to
		/// remove or empty from these two fields.
		/// </summary>
		class MenuTag {
			public BasePanel Merged;
			public BasePanel Owner;

			public MenuTag(BasePanel owner, BasePanel merged) {
				Owner = owner;
				Merged = merged;
			}
		}

	    internal void UpdateHiddenMenu(BasePanel panel)
	    {
	        // Ordinary refresh: an item that already shows this panel's context menu is not
	        // rebuilt.
	        UpdateHiddenMenu(panel, false);
	    }

        /// <summary>
        /// Merges the panel's menus into its form's main menu strip. With forcely, the panel's
        /// earlier merges are cleared first and the category menu is rebuilt even when it already
        /// shows this panel. A panel that is not in a form only has its merged items cleared.
        /// </summary>
        internal void UpdateHiddenMenu(BasePanel panel, bool forcely)
		{
			ToolStripMenuItem menu = null;
			Form pForm = panel.FindForm();
			if (pForm == null || forcely)
			{
				ClearMergedMenu(panel);
				if (pForm == null)
					return;
			}
			MenuStrip mStrip = pForm.MainMenuStrip;
			if (mStrip == null)
				return;
			// A form that is not visible is treated as closing, so the hidden-panel branch below
			// is skipped for it.
			bool closing = !pForm.Visible;
			// j ends just after the last Available item, so new items go after the visible ones
			// and before trailing hidden ones. With [File, Edit, Hidden], where only Hidden is
			// unavailable, the loop stops at 1 and j becomes 2.
			int j = mStrip.Items.Count - 1;
			for (; j >= 0; j--)
				if (mStrip.Items[j].Available)
					break;
			j++;
			// Set when the panel's attribute asks for its context menu to appear in the form's
			// menu bar.
			bool merged = panel.Attribute != null && panel.Attribute.MergedMenu;
			// Finds the category item already tied to this panel's type, either through a Merged
			// panel of the same type or through text equal to the panel's category.
			foreach (ToolStripMenuItem mi in mStrip.Items)
			{
				MenuTag tag = mi.Tag as MenuTag;
				if (tag != null)
					if ((tag.Merged != null && tag.Merged.GetType() == panel.GetType()) || mi.Text == panel.Category)
					{
						menu = mi;
						break;
					}
			}
			// The panel was hidden while its form stays open. Its category menu is emptied and
			// handed to the visible view of the same type, if there is one, by running this method
			// for that view.
			if (!panel.Visible && !closing)
			{
				if (menu == null) 
					return;

			    menu.DropDownItems.Clear();
			    // A plain BasePanel is a placeholder for an unknown layout name and has no
			    // counterpart to take the menu.
			    if (panel.GetType() == typeof (BasePanel)) 
					return;

			    BasePanel another = FindMainView(panel.GetType().Name);
			    if (another == null)
			         return; // workspace has been cleared.

			    if (another.Visible)
			    {
			        UpdateHiddenMenu(another, forcely);
			        return;
			    }
				return;
			}
			DockForm form = panel.FindForm() as DockForm;
			// Owner items are copied only for a panel that has its own MenuStrip and sits in a
			// DockForm whose MenuBar is on.
			if (panel.MenuStrip != null && form != null && form.MenuBar)
			{
				// j of -1 means new items are appended rather than inserted.
				if (mStrip.Items.Count == 0)
					j = -1;
				int localJ = 0;
				// Top-level items owned by a panel of the same type are reused in order. Each item
				// without a Merged panel is refilled from the next enabled item of the panel's
				// strip, skipping disabled ones. Every matched item, refilled or not, uses up one
				// source position.
				for (int i = 0; i < mStrip.Items.Count; i++)
				{
					ToolStripDropDownItem mi = mStrip.Items[i] as ToolStripDropDownItem;
					MenuTag tag = mi.Tag as MenuTag;
					if (tag != null && tag.Owner != null && tag.Owner.GetType() == panel.GetType())
					{
						if (tag.Merged == null)
						{
							ToolStripDropDownItem localMi = panel.MenuStrip.Items[localJ] as ToolStripDropDownItem;
							while (!localMi.Enabled && ++localJ < panel.MenuStrip.Items.Count)
							{
								localMi = panel.MenuStrip.Items[localJ] as ToolStripDropDownItem;
							}
							// Every remaining source item is disabled, so there is nothing left to
							// copy.
							if (localJ == panel.MenuStrip.Items.Count)
								break;
							RefillMergedMenu(mi, localMi.DropDownItems, panel.actionList);
							mi.Text = localMi.Text;
							mi.Available = localMi.Available;
                            // The top-level copy is enabled only when its source is enabled and
                            // has sub-items to show.
                            mi.Enabled = localMi.Enabled && localMi.DropDownItems.Count > 0;
						}
						// Ownership moves to this panel, so ClearMergedMenu removes the item when
						// this panel goes away.
						tag.Owner = panel;
						localJ++;
						if (localJ == panel.MenuStrip.Items.Count)
							break;
					}
				}
				// Nothing was reused, so a new top-level item is built for each enabled source
				// item and inserted at j, moving forward to keep the source order. With j = 2 and
				// sources [A, B], A lands at 2 and B at 3.
				if (localJ == 0)
				{
					// no items in form.mainMenu
					while (localJ < panel.MenuStrip.Items.Count)
					{
						ToolStripMenuItem localMi = panel.MenuStrip.Items[localJ] as ToolStripMenuItem;
                        if (localMi.Enabled)
                        {
                            ToolStripMenuItem mi = new ToolStripMenuItem
                            {
                                Text = localMi.Text,
                                Tag = new MenuTag(panel, null),
                                Available = localMi.Available,
                                Enabled = localMi.Enabled
                            };
                            RefillMergedMenu(mi, localMi.DropDownItems, panel.actionList);
                            if (j == -1)
                                mStrip.Items.Add(mi);
                            else
                                mStrip.Items.Insert(j++, mi);
                        }
                        localJ++;
					}
				}
				if (j == -1)
					j = mStrip.Items.Count;
			}
			if (merged)
			{
				// Without a tagged match, falls back to any top-level item whose text equals the
				// panel's category.
				if (menu == null)
				{
					foreach (ToolStripMenuItem mi in mStrip.Items)
						if (mi.Text == panel.Category)
						{
							menu = mi;
							break;
						}
				}
				if (menu != null)
				{
					if (menu.Tag == null)
						menu.Tag = new MenuTag(null, null);
					// Already showing this panel's context menu; unless forced, the rebuild is
					// skipped.
					if ((menu.Tag as MenuTag).Merged == panel && !forcely)
						return;
					menu.DropDownItems.Clear();
					menu.Text = panel.Category;
					((MenuTag) menu.Tag).Merged = panel;
					// The category item takes copies of the panel's context-menu items, bound to
					// the same actions.
					RefillMergedMenu(menu, panel.ContextMenu.Items, panel.actionList);
				}
			}
			if (mStrip.Items.Count > 0 && !mStrip.Visible)
				mStrip.Visible = form is DockForm && form.MenuBar;
		}

		/// <summary>
		/// Clears the panel's traces from every open DockForm and from the main form.
		/// </summary>
		private void ClearMergedMenu(BasePanel panel)
		{
			foreach (DockForm form in DockForm.OpenedForms)
				ClearMergedMenu(panel, form.MainMenuStrip);
			if (MainForm != null)
				ClearMergedMenu(panel, MainForm.MainMenuStrip);
		}
		private void ClearMergedMenu(BasePanel panel, MenuStrip menuStrip)
		{
			if (menuStrip == null) return;
			// Walks from the end so RemoveAt does not shift the items not yet visited. An item
			// that shows the panel's context menu is emptied and disabled but kept. An item the
			// panel owns is removed.
			for (int j = menuStrip.Items.Count - 1; j >= 0; j--)
			{
				ToolStripItem mi = menuStrip.Items[j];
				MenuTag tag = mi.Tag as MenuTag;
				if (tag != null)
					if (tag.Merged == panel)
					{
						ToolStripMenuItem merged = mi as ToolStripMenuItem;
						if (merged != null)
							merged.DropDownItems.Clear();
						mi.Enabled = false;
					}
					else if (tag.Owner == panel)
					{
						menuStrip.Items.RemoveAt(j);
					}
			}
			bool available = false;
            foreach (ToolStripItem item in menuStrip.Items)
                if (item.Available)
                    available = true;
			// The strip is hidden once none of its items is Available.
			if (!available)
			    menuStrip.Visible = false;
		}

		/// <summary>
		/// Fills mi with copies of the items in collection rather than moving them, so the source
		/// menus stay intact. Each copy is given the same action name through actionList, so
		/// clicking it runs the same action. Separators become new separators, and sub-menus are
		/// copied recursively. The parent is enabled only when it ends up with at least one child.
		/// </summary>
		private void RefillMergedMenu(ToolStripDropDownItem mi, ToolStripItemCollection collection, Actions.ActionList actionList)
		{
			mi.DropDownItems.Clear();
			ToolStripItem[] items = new ToolStripItem[collection.Count];
			for (int i = 0; i < collection.Count; i++)
			{
				ToolStripItem item = collection[i];
				if (item is ToolStripSeparator) 
					items[i] = new ToolStripSeparator();
				else
				{
					ToolStripMenuItem ti = item as ToolStripMenuItem;
					ToolStripMenuItem newItem = new ToolStripMenuItem
					                            	{
					                            		Text = ti.Text,
					                            		Checked = ti.Checked,
					                            		Enabled = ti.Enabled,
					                            	};
					items[i] = newItem;
					string action = actionList.GetAction(ti);
					actionList.SetAction(newItem, action);
					if (ti.DropDownItems.Count > 0)
						RefillMergedMenu(newItem, ti.DropDownItems, actionList);
				}
			}
			mi.DropDownItems.AddRange(items);
			mi.Enabled = mi.DropDownItems.Count > 0;
		}

		/// <summary>
		/// Walks the control tree from the last child to the first and stops descending at each
		/// BasePanel, merging that panel's menus.
		/// </summary>
		internal void UpdateHiddenMenus(Control root, bool forcely)
		{
			if (root is BasePanel)
				UpdateHiddenMenu(root as BasePanel, forcely);
			else if (root != null)
				for (int j = root.Controls.Count - 1; j >= 0; j--)
					UpdateHiddenMenus(root.Controls[j], forcely);
		}

        /// <summary>
        /// Wraps a panel that has no parent in a new DockContainer and adds it to its category. The
        /// configuration comes from the category's Prototype (read from a layout's Hidden section),
        /// else from the panel's element in the default configuration, else from automatic setup. A
        /// panel that already has a parent must sit in a DockContainer, which is returned as it is.
        /// </summary>
        public DockContainer CreateContainer(BasePanel control)
        {
            if (control.Parent == null)
            {
                BasePanel panel = control;
                DockContainer dc = new DockContainer(control);
                Type type = control.GetType();
                ViewRegistry.Category category = ViewRegistry[type];
                System.Xml.XmlElement prototype = category.Prototype;
                if (prototype != null)
                {
                    ConfigureContainer(control, dc, prototype);
                    var visibleToolStrip = dc.ToolStrips.FirstOrDefault();
                    // The prototype gave no tool strip, or an empty first one, so the tool strips
                    // are read from the default configuration instead.
                    if (visibleToolStrip == null || visibleToolStrip.Items.Count == 0)
                    {
                        prototype = GetDefaultPrototype(type);
                        if (prototype != null)
                            dc.ReadToolStrips(prototype.SelectSingleNode("ToolStrips") as System.Xml.XmlElement);
                    }
                }
                else
                {
                    ConfigureContainer(control, dc, GetDefaultPrototype(type));
                }
                category.Add(panel);
                return dc;
            }
            else
            {
                if (control.DockContainer != null)
                    return control.DockContainer;
                else
                    throw new Exception("BasePanel should be only contained by DockContainer");
            }
        }

        private void ConfigureContainer(BasePanel control, DockContainer dc, System.Xml.XmlElement prototype)
        {
            // With XML the container copies its configuration; without it, tool strips are set up
            // automatically with image-only items and shown according to the panel attribute's
            // DefaultShowTools.
            if (prototype != null)
            {
                dc.CopyConfiguration(prototype);
            }
            else
            {
                dc.AutoConfigure(false, true, true, ToolStripItemDisplayStyle.Image);
                dc.ShowToolBars = control.Attribute.DefaultShowTools;
            }
        }

		/// <summary>
		/// Disposes every DockContainer in the workspace and in each open DockForm, closes those
		/// forms and empties the registry. Forms are visited from the end, so the loop still works
		/// if closing takes a form out of OpenedForms. Two collections with finalizers run between
		/// them release what the disposed panels held.
		/// </summary>
		public void ClearAll()
		{
			DisposeContainers(_workspaceContainer);
			_workspaceContainer.Controls.Clear();
			for (int j = DockForm.OpenedForms.Count - 1; j >= 0; j--)
			{
				Form form = DockForm.OpenedForms[j];
				DisposeContainers(form);
				form.Close();
			}
			ViewRegistry.Clear();
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		/// <summary>
		/// Inaccessible categories are cleared entirely, and panels of accessible ones hide their
		/// own inaccessible parts. Placeholders for unknown names are closed if still parented, and
		/// the list is emptied so each is handled once.
		/// </summary>
		public void HideUnaccessiblePanels()
		{
            foreach(ViewRegistry.Category category in ViewRegistry)
            {
                if (!category.Accessible)
                {
					category.Clear(true);
                    
                    continue;
                }

                foreach (BasePanel panel in category)
                    panel.HideUnaccessible();
            }

		    foreach(BasePanel panel in _unrecognized)
		        if (panel.DockContainer != null && panel.DockContainer.Parent != null)
		            panel.DockContainer.Close();
		    _unrecognized.Clear();
		}

		private void DisposeContainers(Control root)
		{
			// Controls is copied first because detaching a container below changes the collection
			// being walked. Children are handled before their parent.
			foreach (Control ctrl in new ArrayList(root.Controls)) DisposeContainers(ctrl);
			if (root is DockContainer)
			{
				DockContainer dc = root as DockContainer;
				// The container is detached and its panel unlinked before Dispose; the panel gets
				// CheckShowStatus first.
				dc.Parent = null;
                if (dc.Contained is BasePanel)
                    (dc.Contained as BasePanel).CheckShowStatus();
				dc.Contained = null;
				dc.Dispose();
			}
		}

        /// <summary>
        /// Builds one node of a saved layout tree. Split, tab and dock container element names
        /// create those controls directly. Any other name is a panel category, looked up by name or
        /// by the given type. The panel is deserialized from the element and added to its category.
        /// Each built control is sized, reads its own state from the element, and fills its parent.
        /// </summary>
        internal Control CreateControl(System.Xml.XmlElement xml, Size preferredSize, System.Type type = null)
		{
			Control result;

			switch (xml.Name)
			{
				case "VSplit":
					result = new VSplit();
					break;
				case "HSplit":
					result = new HSplit();
					break;
				case "DockTabContainer":
					result = new DockTabContainer();
					break;
				case "DockContainer":
					result = new DockContainer();
					break;
				default:
				    ViewRegistry.Category cat = type == null ? ViewRegistry[xml.Name] : ViewRegistry[type];
                    // No category matches this name. A placeholder panel titled with the element
                    // name is returned without reading state, and is closed later by
                    // HideUnaccessiblePanels.
                    if (cat == null)
                    {
                        result = new BasePanel();
                        result.Dock = DockStyle.Fill;
                        (result as BasePanel).HeaderText = xml.Name;
                        _unrecognized.Add(result as BasePanel);
                        return result;
                    }
                    BasePanel newView = (TORLAFEN.UI.Storage.Serializer.Get(cat.PanelType).Deserialize(new XmlNodeReader(xml)) as BasePanel);
				    cat.Add(newView);
					result = newView;
					break;
			}
			if (result != null)
			{
				result.Size = preferredSize;
				((IViewState) result).ReadState(xml);
				result.Dock = DockStyle.Fill;
				return result;
			}
			throw new Exception("Unknown layout control: " + xml.Name);
		}

		private BasePanel InvalidPanel(string msg)
		{
			Label lb = new Label();
			lb.Text = msg;
			lb.ForeColor = Color.Red;
			lb.Dock = DockStyle.Fill;
			BasePanel container = new BasePanel();
			lb.Parent = container;
			return container;
		}

		/// <summary>
		/// Returns the first visible panel of the category with this type name, or null when the
		/// category is unknown or none of its panels is visible.
		/// </summary>
		internal BasePanel FindMainView(string typename)
		{
		    ViewRegistry.Category category = ViewRegistry[typename];
			return category == null ? null : category.FirstVisible;
		}

	    public T Activate<T>()
            where T : BasePanel
	    {
	        return (T) Activate(typeof (T));
	    }

        /// <summary>
        /// Creates a view only when the category has none, then activates and returns the
        /// category's first view, which need not be the newest.
        /// </summary>
        public BasePanel Activate(Type t)
	    {
	        var v = ViewRegistry[t];
            if (v.First == null)
                v.CreateNewView();

            Activate(v.First, false);
            return v.First;
	    }

        /// <summary>
        /// Unlike Activate(Type), this always creates a new view; the panel brought forward is the
        /// category's First.
        /// </summary>
        public void Show(string typename)
	    {
	        ViewRegistry.Category v = ViewRegistry[typename];
            v.CreateNewView();
            Activate(v.First, false);
	    }

		/// <summary>
		/// Brings the control to the front, beside a view of its type when it is not yet shown.
		/// </summary>
		public void Activate(Control ctrl)
		{
			Activate(ctrl, false);
		}

		/// <summary>
		/// Climbs from ctrl to its form and makes each level visible on the way. A panel becomes
		/// its DockContainer. A container not yet on screen fills an empty workspace. Otherwise it
		/// goes beside a view of its type, or pops up when separately is set or it holds no
		/// BasePanel. Tab pages and chain items are selected, and the form itself is restored and
		/// focused, which ends the climb.
		/// </summary>
		public void Activate(Control ctrl, bool separately)
		{
			if (ctrl == null) return;

			if (ctrl is Form)
			{
				Form form = ctrl as Form;
                
                if (form.WindowState == FormWindowState.Minimized)
                    form.WindowState = FormWindowState.Normal;

                form.Activate();
                form.Focus();
				return;
			}

			if (ctrl is BasePanel)
				ctrl = CreateContainer(ctrl as BasePanel);

			if (ctrl is DockContainer)
			{
				DockContainer dc = ctrl as DockContainer;
				if (!IsOnScreen(dc))
				{
					// When the workspace is empty, the first container is docked straight into it.
					if (_workspaceContainer.Controls.Count > 0)
					{
					    BasePanel pnl = dc.Contained as BasePanel;
					    if (pnl != null && !separately)
					        AddNewView(pnl);
					    else
					        dc.Popup(true);
					}
					else
					{
						dc.Parent = _workspaceContainer;
						dc.Dock = DockStyle.Fill;
					}
					dc.Visible = true;
				}
			}
			else if (ctrl is TabPage)
			{
				(ctrl.Parent as TabControl).SelectedTab = ctrl as TabPage;
			}

			DockChainControl dcc = ctrl.Parent as DockChainControl;
			if (dcc != null)
			{
				dcc.SelectedControl = ctrl;
			}

			// Recursing on the parent continues the climb; a null parent ends it at the null
			// check.
			Activate(ctrl.Parent, separately);

			ListView focus = ctrl.Controls.OfType<ListView>().FirstOrDefault();
			if (focus != null)
				ctrl = focus;
		}

		/// <summary>
		/// Uses the shared Manager. After Register but before the workspace has a host form, a
		/// control counts as on screen when the workspace is among its ancestors. Otherwise it
		/// needs a form whose handle exists, whether or not that form is visible.
		/// </summary>
		public static bool IsOnScreen(Control ctrl)
		{
		    if (ctrl == null)
			     throw new ArgumentNullException("ctrl");

		    if (Manager._workspaceContainer != null && Manager.MainForm == null)
			{
				for (Control p = ctrl; p != null; p = p.Parent)
					if (p == Manager._workspaceContainer)
						return true;
			}
			Form form = ctrl.FindForm();
			return form != null && form.IsHandleCreated;
		}

		/// <summary>
		/// Docks second as a tab of main only while main's form is visible; false lets callers pop
		/// the view up instead.
		/// </summary>
		internal bool AddTab(DockContainer main, DockContainer second)
		{
			Form form = main.FindForm();
			if (form != null && form.Visible)
			{
				DockSite ds = GetDockSite(main);
				if (ds != null)
				{
					ds.DoDock(second);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A container on a tab page uses the tab site of the control that holds the page. One in a
		/// DockChainControl uses the chain's site, and any other container uses its own.
		/// </summary>
		private DockSite GetDockSite(DockContainer main)
		{
			if (main.Parent is TabPage)
				return (main.Parent.Parent as IDockingContainer).DockSites.Find(DockPlace.Tab);
			return ((IDockingContainer)(main.Parent as DockChainControl) ?? main).DockSites.Find(DockPlace.Tab);
		}

		/// <summary>
		/// Tries to open the view as a tab beside the first visible view of its type, and otherwise
		/// pops it up in its own window.
		/// </summary>
		public void AddNewView(BasePanel newView)
		{
			DockContainer container = CreateContainer(newView);
            
            // Find the view template for location
            BasePanel mainView = FindMainView(newView.GetType().Name);
			if (mainView != null && mainView.DockContainer != null)
			{
                // place as tabbed
				AddNewView(container, mainView.DockContainer);
				return;
			}
			container.Popup(true);
		}

		public void AddNewView(DockContainer newView, DockContainer targetContainer)
		{
		    if (targetContainer == null)
		        throw new ArgumentNullException("targetContainer");

		    // Make sure the Workspace form is active
			if (IsOnScreen(targetContainer))
			{
			    // The target is activated first so its form is shown and visible, which AddTab
			    // requires.
			    Activate(targetContainer, false);
				if (AddTab(targetContainer, newView))
				{
				    Activate(newView, false);
					return;
				}
			}
			newView.Popup(true);
		}

		internal ViewRegistry.Category GetViews(Type type) { return ViewRegistry[type]; }

		#region Events Surrogates

		public delegate void ViewEvent(BasePanel panel);
		public event ViewEvent ViewAdded;
		public event ViewEvent ViewRemoved;

		/// <summary>
		/// Both raisers skip the call when nobody subscribed.
		/// </summary>
		internal void RaiseViewAdded(BasePanel panel) { if (ViewAdded != null) ViewAdded(panel); }
		internal void RaiseViewRemoved(BasePanel panel) { if (ViewRemoved != null) ViewRemoved(panel); }

		#endregion

		#region View menu

		/// <summary>
		/// Returns the drop-down position for the itemIndex-th generated super-category item; a
		/// negative result appends it.
		/// </summary>
		public delegate int GetMenuItemIndex(ToolStripDropDownItem mi, int itemIndex);

		public void AssignCategories(ToolStripDropDownItem mi, IEnumerable<string> categories)
		{
            // Calls the overload with initialize, so the item is filled at once.
            AssignCategories(mi, categories, true);
        }

        public void AssignCategories(ToolStripDropDownItem mi, IEnumerable<string> categories, GetMenuItemIndex getIndex = null, Action<ToolStripMenuItem> init = null, bool reinitBeforeShow = true, bool destroyAutoGenerated = true) {
            // Passing init turns initialization on; without it the item is only registered.
            AssignCategories(mi, categories, getIndex, init != null, init, reinitBeforeShow, destroyAutoGenerated);
        }

        public void AssignCategories(ToolStripDropDownItem mi, IEnumerable<string> categories, bool initialize = true, Action<ToolStripMenuItem> init = null, bool reinitBeforeShow = true, bool destroyAutoGenerated = true) {
            AssignCategories(mi, categories, null, initialize, init, reinitBeforeShow, destroyAutoGenerated);
        }

        /// <summary>
        /// Keeps, in the given order, only the names that match a super category currently visible
        /// in the View menu; others are dropped. The first list stored for a name stays in
        /// _Categories. With null categories nothing is recorded, so the item can still be assigned
        /// later. Assigning an already assigned item throws.
        /// </summary>
        public void AssignCategories(ToolStripDropDownItem mi, IEnumerable<string> categories, GetMenuItemIndex getIndex = null, bool initialize = true, Action<ToolStripMenuItem> init = null, bool reinitBeforeShow = true, bool destroyAutoGenerated = true) {
            if (mi == null)
                return;
            if (_AssignedCategories.ContainsKey(mi))
                throw new InvalidOperationException("Specified menu item is already assigned.");
            if (categories != null)
            {
                Dictionary<string, List<ViewRegistry.Category>> supers = GetSuperCategories();
                List<string> assigned = new List<string>();
                foreach (string cat in categories) {
                    List<ViewRegistry.Category> value;
                    if (supers.TryGetValue(cat, out value))
                    {
                        if (!_Categories.ContainsKey(cat))
                        {
                            _Categories.Add(cat, value);
                        }
                        assigned.Add(cat);
                    }
                }
                if (getIndex != null)
                    _CategoriesItemsIndexes[mi] = getIndex;
                _AssignedCategories[mi] = assigned;
            }
            if (initialize) InitializeMenuItem(mi, reinitBeforeShow, destroyAutoGenerated, init);
        }

        /// <summary>
        /// Rebuilt on each call from the registry: accessible categories shown in the View menu,
        /// grouped by their attribute's SuperCategory. Categories A and B under "Charts" and C
        /// under "Tables" give {"Charts": [A, B], "Tables": [C]}.
        /// </summary>
        private Dictionary<string, List<ViewRegistry.Category>> GetSuperCategories() {
            Dictionary<string, List<ViewRegistry.Category>> supers = new Dictionary<string, List<ViewRegistry.Category>>();
            foreach (ViewRegistry.Category cat in ViewRegistry) {
                if (cat.Accessible && cat.ShowInViewMenu)
                {
                    List<ViewRegistry.Category> categories;
                    if (!supers.TryGetValue(cat.Attribute.SuperCategory, out categories))
                    {
                        categories = new List<ViewRegistry.Category>();
                        supers.Add(cat.Attribute.SuperCategory, categories);
                    }
                    categories.Add(cat);
                }
            }
            return supers;
        }

        private void InitializeMenuItem(ToolStripDropDownItem mi, Action<ToolStripMenuItem> init = null, Action<ToolStripMenuItem> afterInit = null)
        {
            InitializeMenuItem(mi, true, true, init, afterInit);
        }

        private void InitializeMenuItem(ToolStripDropDownItem mi, bool reinitBeforeShow = true, bool destroyAutoGenerated = true, Action<ToolStripMenuItem> init = null, Action<ToolStripMenuItem> afterInit = null)
        {
            if (mi == null) return;
            EventHandler generate = (s, a) => {
                ToolStripMenuItem menu = s as ToolStripMenuItem;
                if (destroyAutoGenerated)
                    DestroyAutoGeneratedItems(menu);
                if (init != null) init(menu);
                UpdateCategories();
                GenerateMenuItems(menu);
                if (afterInit != null) afterInit(menu);
            };
            // Runs once now and, when requested, again each time the drop-down opens, so the menu
            // follows the views that currently exist.
            if (reinitBeforeShow)
                mi.DropDownOpening += generate;
            generate(mi, EventArgs.Empty);
        }

        protected void AppendUnassignedCategories(ToolStripMenuItem miView) {
            Dictionary<string, List<ViewRegistry.Category>> supers = GetSuperCategories();
            SortedList<string, List<ViewRegistry.Category>> sorted = new SortedList<string, List<ViewRegistry.Category>>(supers);
            foreach (var cats in sorted) {
                if (!_Categories.ContainsKey(cats.Key))
                {
                    miView.DropDownItems.Add(new SuperCategoryMenuItem(cats.Value));
                }
            }
        }

        readonly static string _Autogenerated = "#AutoGenerated";

        /// <summary>
        /// Walks backwards and removes and disposes only items tagged with the marker, so items
        /// placed in the designer stay.
        /// </summary>
        private static void DestroyAutoGeneratedItems(ToolStripDropDownItem miTools) {
            for (int i = miTools.DropDownItems.Count - 1; i >= 0; i--)
            {
                ToolStripItem item = miTools.DropDownItems[i];
                string tag = item.Tag as string;
                if (_Autogenerated == tag)
                {
                    miTools.DropDownItems.RemoveAt(i);
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds one SuperCategoryMenuItem for each assigned name still present in _Categories. With
        /// a callback, the counter advances once per added item. For ["Charts", "Tables"] and a
        /// callback returning 2 + i, they land at 2 and 3.
        /// </summary>
        private void GenerateMenuItems(ToolStripDropDownItem mi) {
            List<string> assigned;
            if (_AssignedCategories.TryGetValue(mi, out assigned))
            {
                GetMenuItemIndex getIndex;
                _CategoriesItemsIndexes.TryGetValue(mi, out getIndex);
                int itemIndex = 0;
                foreach (String cat in assigned) {
                    List<ViewRegistry.Category> categories;
                    if (_Categories.TryGetValue(cat, out categories))
                    {
                        AddMenuItem(mi, new SuperCategoryMenuItem(categories), getIndex != null ? getIndex(mi, itemIndex++) : -1);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the lists of super categories already known; names that are no longer present
        /// keep their previous list.
        /// </summary>
        private void UpdateCategories() {
            foreach (var kv in GetSuperCategories()) {
                if (_Categories.ContainsKey(kv.Key))
                {
                    _Categories[kv.Key] = kv.Value;
                }
            }
        }

        private static void AddMenuItem<T>(ToolStripDropDownItem mi, int index = -1) where T : ToolStripItem, new() {
            AddMenuItem(mi, new T(), index);
        }

        /// <summary>
        /// Every item added through here is tagged, so the next DestroyAutoGeneratedItems removes
        /// it; a negative index appends.
        /// </summary>
        private static void AddMenuItem(ToolStripDropDownItem mi, ToolStripItem newmi, int index = -1) {
            newmi.Tag = _Autogenerated;
            if (index >= 0)
                mi.DropDownItems.Insert(index, newmi);
            else
                mi.DropDownItems.Add(newmi);
        }

		/// <summary>
		/// Rebuilds the whole drop-down from the recently closed views of accessible categories
		/// shown in the View menu.
		/// </summary>
		protected void GenerateRecentlyClosedMenu(ToolStripMenuItem miRecentlyClosed)
		{
			DestroyViewMenu(miRecentlyClosed, 0);

            foreach (ViewRegistry.Category cat in ViewRegistry)
                if (cat.Accessible && cat.ShowInViewMenu)
                {
                        foreach (ToolStripMenuItem mi in cat.RecentlyClosedViews.GenerateMenuOfRecentItems())
                            miRecentlyClosed.DropDownItems.Add(mi);
                }
            OrNothingMenuItem(miRecentlyClosed);
		}

	    private void OrNothingMenuItem(ToolStripMenuItem toolStripMenuItem)
	    {
	        // A disabled, localized "Nothing" entry marks an empty menu.
	        if (toolStripMenuItem.DropDownItems.Count == 0)
	        {
	            toolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem() { Text = Resources.Localize("Nothing"), Enabled = false });
	        }
	        
	    }

	    /// <summary>
	    /// Rebuilds the drop-down with one entry per panel of every category shown in the View
	    /// menu, whether accessible or not, then one per open DialogBase form. Each handler
	    /// captures its own panel or dialog.
	    /// </summary>
	    protected void GenerateOpenWindowsMenu(ToolStripMenuItem miOpenWindows)
		{
			DestroyViewMenu(miOpenWindows, 0);

            foreach (ViewRegistry.Category cat in ViewRegistry)
                if (cat.ShowInViewMenu)
                {
                        foreach (BasePanel panel in cat)
                        {
                            BasePanel bp = panel;
                            ToolStripMenuItem mi = new ToolStripMenuItem(bp.HeaderText, null, (sender, args) =>
                                                                       Manager.Activate(bp, bp.Attribute.ActivateInForm));
                            miOpenWindows.DropDownItems.Add(mi);
                        }
                }
            foreach (Form form in Application.OpenForms)
            {
                if (form is DialogBase)
                {
                    DialogBase dialog = form as DialogBase;
                    ToolStripMenuItem mi = new ToolStripMenuItem(form.Text, null, (sender, args) => dialog.Activate());
                    miOpenWindows.DropDownItems.Add(mi);
                }
            }
		    OrNothingMenuItem(miOpenWindows);
		}

		/// <summary>
		/// Keeps the first countConstItems entries and appends tagged lock, tabs and layout items
		/// plus a separator.
		/// </summary>
		protected void GenerateViewMenu(ToolStripMenuItem miView, int countConstItems, string defaultXMLResource, bool showDownloadLayoutItem)
		{
			DestroyViewMenu(miView, countConstItems);

            AddMenuItem<LockWindowMenuItem>(miView);

            AddMenuItem<ShowTabsMenuItem>(miView);

            AddMenuItem(miView, new LayoutMenuItem(defaultXMLResource, showDownloadLayoutItem));

			AddMenuItem<ToolStripSeparator>(miView);
		}

		/// <summary>
		/// The lock item and a separator go to the top at 0 and 1. The language selector is
		/// appended at the end only when the system culture is not the default one.
		/// </summary>
		protected void GenerateToolsMenu(ToolStripMenuItem miTools) {
		    int index = 0;
            AddMenuItem<LockWindowMenuItem>(miTools, index++);

            AddMenuItem<ToolStripSeparator>(miTools, index++);

            // if possible allow access to language selector
            if (!TORLAFEN.UI.CultureManager.IsDefaultCulture(TORLAFEN.UI.CultureManager.OSCulture))
            {
                AddMenuItem<ToolStripSeparator>(miTools);
                AddMenuItem<LanguageSelectMenuItem>(miTools);
            }
		}


		/// <summary>
		/// Destroys the dynamic part of View menu.
		/// </summary>
		/// <param name="miView">View menu item.</param>
        /// <param name="countConstItems">Count of constant items.</param>
		private static void DestroyViewMenu(ToolStripMenuItem miView, int countConstItems)
		{
			// Removes items from the end down to countConstItems, so the indices still to visit
			// stay valid, and disposes each one.
			for (int i = miView.DropDownItems.Count - 1; i >= countConstItems; i--)
			{
				ToolStripItem item = miView.DropDownItems[i];
				miView.DropDownItems.RemoveAt(i);
				item.Dispose();
			}
		}

		#endregion

		/// <summary>
		/// Getting writes the current Layout element into a string through WriteState. Setting
		/// parses the string without an XML resolver and rebuilds every view through ReadState from
		/// its root element.
		/// </summary>
		public string Layout
        {
            get
            {
                StringWriter writer = new StringWriter();
                XmlTextWriter xml = new XmlTextWriter(writer);
                WriteState(xml);
                return writer.ToString();
            }
            set
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(value);
                ReadState(doc.DocumentElement);
		}
        }

		#region serialize and deserialize

		/// <summary>
		/// Writes only a Layout element whose Workspace attribute holds the current workspace file;
		/// ReadXml loads that file when it exists.
		/// </summary>
		private void WriteStubState(XmlWriter state){
			state.WriteStartElement(LayoutXmlNode);
			state.WriteAttributeString(StubStateAttributeName, WorkspaceHandlers.Instance.CurrentFilename);
			state.WriteEndElement();
		}

		/// <summary>
		/// Copies already serialized layout XML into the output, including default attributes.
		/// </summary>
		private void WriteStateFromString(XmlWriter state, string data) {
			XmlReader reader = XmlReader.Create(new StringReader(data));
			state.WriteNode(reader, true);
		}

        /// <summary>
        /// Writes panels' state to XML.
        /// </summary>
        /// <param name="state">XmlWriter.</param>
		public void WriteState(XmlWriter state)
		{
			// Each form records its dock properties before being written, so they are saved with
			// it.
			foreach (DockForm form in DockForm.OpenedForms)
				form.StoreDefaultDockProperies(form.Contained);

			// Output shape: Layout with a ShowTabs attribute, then a Workspace element with the
			// workspace's first control, then each visible DockForm, then Hidden with the category
			// prototypes, then the main form's settings. The nested try/finally blocks keep the
			// elements balanced if a child write throws.
			state.WriteStartElement(LayoutXmlNode);
			try
			{
				state.WriteAttributeString("ShowTabs", ShowTabs.ToString());
				state.WriteStartElement(StubStateAttributeName);
				try
				{
					if (_workspaceContainer.Controls.Count > 0)
						(_workspaceContainer.Controls[0] as IViewState).WriteState(state);
				}
				finally
				{
					state.WriteEndElement();
				}
				foreach (DockForm form in DockForm.OpenedForms)
					if (form != null && form.Visible)
						(form as IViewState).WriteState(state);
				state.WriteStartElement("Hidden");
				try
				{
		            foreach (ViewRegistry.Category c in ViewRegistry)
		                if (c.Prototype != null)
		                    c.Prototype.WriteTo(state);
				}
				finally
				{
					state.WriteEndElement();
				}
				StoreMainFormSettings(state);
			}
			finally
			{
				state.WriteEndElement();
			}
		}

        /// <summary>
        /// The same name serves as the workspace element and as the attribute of a stub layout.
        /// </summary>
        internal const string StubStateAttributeName = "Workspace";
        /// <summary>
        /// Reads panels' state to XML.
        /// </summary>
        /// <param name="state">XmlElement.</param>
        public void ReadState(XmlElement state)
        {
            // Replaces all views with those described by state, and only clears them when state is
            // null. The workspace and each new DockForm are suspended while being built and
            // resumed together at the end, even if reading fails.
            using (new WaitCursor())
            {
                _suspended.Clear();
                _workspaceContainer.SuspendLayout();
                _suspended.Add(_workspaceContainer);

                ClearAll();
                if (state != null)
                {
                    XmlAttribute show_tabs = state.Attributes["ShowTabs"];
                    // Without the attribute, the current ShowTabs value is kept.
                    if (show_tabs != null)
                        ShowTabs = bool.Parse(show_tabs.Value);
                    try
                    {
                        XmlElement hidden = state.SelectSingleNode("Hidden") as XmlElement;
                        if (hidden != null) {
                            // Each prototype is matched to a category by the name of the control
                            // it contains; unknown names are skipped. The stored copy is deep and
                            // no longer sits in state's tree.
                            foreach (XmlElement prototype in hidden.ChildNodes) {
                                XmlElement controlConfig = (DockContainer.GetContainedControlConfig(prototype));
                                ViewRegistry.Category category = ViewRegistry[controlConfig.Name];
                                if (category != null)
                                    category.Prototype = (XmlElement) prototype.CloneNode(true);
                            }
                        }
                        XmlElement ws = state.SelectSingleNode(StubStateAttributeName) as XmlElement;
                        if (ws != null && ws.ChildNodes.Count > 0)
                        {
                            // Only the first child is built, sized to the workspace's client area;
                            // it is the root of the docked tree.
                            Control ctrl = CreateControl(ws.FirstChild as XmlElement, _workspaceContainer.ClientSize);
                            _workspaceContainer.Controls.Add(ctrl);
                        }
                        XmlNodeList forms = state.SelectNodes(typeof(DockForm).Name);
                        for (int i = 0; i < forms.Count; i++)
                        {
                            // Each DockForm element gets a new form that reads its own state.
                            DockForm form = new DockForm();
                            form.SuspendLayout();
                            _suspended.Add(form);
                            (form as IViewState).ReadState(forms[i] as XmlElement);
                        }
                        LoadMainFormSettings(state);
                    }
                    finally
                    {
                        _suspended.ForEach(c => c.ResumeLayout());
                        _suspended.Clear();
                    }
                }
                // Posted to run later on the UI thread, after this load has finished.
                Singleton<InvokeControl>.Instance.BeginInvoke<SimpleDelegate>(HideUnaccessiblePanels);
            }
        }        

		private void StoreMainFormSettings(XmlWriter state)
		{
			if (MainForm == null) return;
			FormStorage fs = new FormStorage();
			fs.WindowState = MainForm.WindowState;
			// A minimized window stores RestoreBounds so it reopens at its normal size; otherwise
			// the current Bounds are kept.
			fs.Bounds = MainForm.WindowState == FormWindowState.Normal || MainForm.WindowState == FormWindowState.Maximized ? MainForm.Bounds : MainForm.RestoreBounds;
			Storage.Serializer.Serialize(state, fs);
	}

        internal string LayoutsPath
        {
            get
            {
                // Creates the folder on first access, so callers always get an existing path.
                string path = WorkspaceHandlers.Instance.MyTorlafenDocuments;
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                return path;
            }
        }

        internal LayoutFileCollection CachedLayoutFiles
        {
            get
            {
                return _layoutFilesCached;
            }
        }

        internal LayoutFileCollection LayoutFiles
        {
            get
            {
                // Rescans the folder on each access, keeps files that yield a non-empty layout
                // name, and replaces the cache that Switch reads.
                LayoutFileCollection result = new LayoutFileCollection();
                DirectoryInfo dir = new DirectoryInfo(LayoutsPath);
                if (dir.Exists)
                {
                    foreach (FileInfo file in dir.GetFiles(LayoutFileMask))
                    {
                        string name = LayoutFile.GetLayoutName(file.Name);
                        if (!string.IsNullOrEmpty(name))
                            result.List.Add(new LayoutFile(file.FullName, name));
                    }
                }
                _layoutFilesCached = result;
                return result;
            }
        }

        private void LoadMainFormSettings(XmlElement state)
		{
			// Needs MainForm to be set when a FormStorage element is present. The manual start
			// position makes the form use the restored bounds, fitted to the screen.
			XmlElement xml = state.SelectSingleNode(typeof(FormStorage).Name) as XmlElement;
			if (xml != null)
			{
				FormStorage fs = Storage.Serializer.Deserialize<FormStorage>(new XmlNodeReader(xml));
				MainForm.StartPosition = FormStartPosition.Manual;
				MainForm.Bounds = Tools.FitToScreen(fs.Bounds);
				MainForm.WindowState = fs.WindowState;
			}
		}

		internal Form MainForm
		{
			get
			{
				// The form that hosts the workspace; null before Register or while the workspace
				// is in no form.
				if(_workspaceContainer != null)
					return _workspaceContainer.FindForm();
				return null;
			}
}

		#endregion

        #region Merge Menu

        public static ViewManager Manager
        {
            get { return _manager; }
        }

        public bool ShowTabs
        {
            get
            {
                // Reads true whenever dragging is allowed, whatever was stored; AllowDrag true and
                // _showTabs false still gives true.
                return DockManager.Instance.AllowDrag || _showTabs;
            }
            set
            {
                _showTabs = value;
            }
        }

        #endregion

        /// <summary>
        /// Manifest resource name in the entry assembly; Register sets it.
        /// </summary>
        public string DefaultXMLResource;
	    private XmlDocument _defaultConfiguration;

        public XmlDocument DefaultConfiguration {
            get {
                // Loaded once. The document is cached before loading, so without an entry
                // assembly, or after a load that throws, later calls get an empty document.
                if (_defaultConfiguration == null) {
                    _defaultConfiguration = new XmlDocument();
                    Assembly ass = Assembly.GetEntryAssembly();
                    if (ass != null)
                    {
                        using(Stream str = ass.GetManifestResourceStream(DefaultXMLResource)) {
                            _defaultConfiguration.Load(str);
                        }
                    }
                }
                return _defaultConfiguration;
            }
        }

        /// <summary>
        /// Copies the file into the layouts folder under its own file name. A file that is not a
        /// layout is rejected, and an existing one is overwritten only after confirmation. Any
        /// exception is shown in a message instead of thrown.
        /// </summary>
        public void ImportLayout(string fileName)
		{
            string strippedFileName = Path.GetFileName(fileName);
		    string destinationName = Path.Combine(LayoutsPath, strippedFileName);
		    try
		    {
		        if (!LayoutFile.IsLayoutFile(fileName))
		        {
		            MessageDialog.AlertLocalized(MainForm, "Incorrect layout file");
		            return;
		        }
		        else if (File.Exists(destinationName))
		        {
		            if (MessageDialog.Confirm(MainForm, Resources.Localize("Layout already exists"), Resources.Localize("Confirmation"), Resources.Localize("Overwrite"), Resources.Localize("Cancel")))
		            {
		                File.Copy(fileName, destinationName, true);
		            }
		            else
		            {
                        return;
		            }
		        }
		        else
		        {
                    File.Copy(fileName, destinationName, true);
		        }
                MessageDialog.AlertLocalized(MainForm, "Layout {0} has been successfully imported", LayoutFile.GetLayoutName(strippedFileName));
			}
			catch(Exception x)
			{
                MessageDialog.AlertLocalized(MainForm, "Import failed with error: {0}", x.Message);
			}
		}

		/// <summary>
		/// Captures the current state into a new layout and writes it to fileName, overwriting.
		/// quiet suppresses both messages, and errors are then swallowed.
		/// </summary>
		public void ExportLayout(string fileName, bool quiet = false)
		{
			try
			{
				Layout layout = new Layout();
                layout.SaveCurrent();
				SaveLayoutToFile(layout, fileName, true);
			    if (!quiet)
                    MessageDialog.AlertLocalized(MainForm, "Current layout has been successfully exported");
			}
			catch(Exception x)
			{
			    if (!quiet)
                    MessageDialog.AlertLocalized(MainForm, "Export failed with error: {0}", x.Message);
		}
		}

		/// <summary>
		/// A null layout is ignored. An empty fileName becomes the layout's name plus ".xml" in the
		/// layouts folder. An existing file is written only with overwrite. The layout takes the
		/// name LayoutFile derives from the path before it is handed over.
		/// </summary>
		public void SaveLayoutToFile(Layout layout, string fileName, bool overwrite)
		{
			if (layout == null) return;
		    if (string.IsNullOrEmpty(fileName))
		        fileName = Path.Combine(LayoutsPath, layout.Name + LayoutExtension);
			// The non-short-circuit & changes nothing here; the condition is true when the file is
			// missing or overwrite is set.
			if(!File.Exists(fileName) || (File.Exists(fileName) & overwrite))
			{
				LayoutFile lf = new LayoutFile(fileName);
			    layout.Name = lf.Name;
			    lf.Layout = layout;
			}
		}

        // Deprecated
        [Obsolete]
        public void Register(WorkspaceContainer workspace, ToolStripMenuItem miView, string defaultXMLResource, string[] viewSequence, ToolStripMenuItem miRecentlyClosed = null, ToolStripMenuItem miOpenWindows = null) {
            Register(workspace, miView, defaultXMLResource, viewSequence, false, miRecentlyClosed, miOpenWindows);
        }

        [Obsolete]
        public void Register(WorkspaceContainer workspace, ToolStripMenuItem miView, string defaultXMLResource, string[] viewSequence, bool showDownloadLayoutItem, ToolStripMenuItem miRecentlyClosed, ToolStripMenuItem miOpenWindows)
        {
            // Records the view sequence without filling the menu; the call below fills it.
            AssignCategories(miView, viewSequence, false);
            if (miView != null) {
                // Items present at registration count as constant, so GenerateViewMenu never
                // removes them.
                int constViewItems = miView.DropDownItems.Count;
                InitializeMenuItem(miView, (mi) => GenerateViewMenu(mi, constViewItems, defaultXMLResource, showDownloadLayoutItem), AppendUnassignedCategories);
            }
            Register(workspace, defaultXMLResource, showDownloadLayoutItem, miRecentlyClosed, miOpenWindows, null);
        }


        public void Register(WorkspaceContainer workspace, string defaultXMLResource, ToolStripMenuItem miRecentlyClosed = null, ToolStripMenuItem miOpenWindows = null, ToolStripMenuItem miTools = null) {
            Register(workspace, defaultXMLResource, false, miRecentlyClosed, miOpenWindows, miTools);
        }

        public void Register(WorkspaceContainer workspace, string defaultXMLResource, bool showDownloadLayoutItem, ToolStripMenuItem miRecentlyClosed, ToolStripMenuItem miOpenWindows, ToolStripMenuItem miTools)
        {
            // Every other member that touches the workspace depends on this assignment.
            _workspaceContainer = workspace;

            if (miTools != null) {
                // Each optional menu is rebuilt now and again on every opening.
                InitializeMenuItem(miTools, GenerateToolsMenu, null);
            }

            if (miRecentlyClosed != null)
            {
                InitializeMenuItem(miRecentlyClosed, GenerateRecentlyClosedMenu, null);
            }

            if (miOpenWindows != null)
            {
                InitializeMenuItem(miOpenWindows, GenerateOpenWindowsMenu, null);
            }

            DefaultXMLResource = defaultXMLResource;

            // The Shown handler is attached only if the workspace already sits in a form at this
            // point.
            if (MainForm != null)
                MainForm.Shown += MainForm_Shown;
        }

        void MainForm_Shown(object sender, EventArgs e)
        {
            // Once the main form is up, the dock forms and floating tool strips are shown and
            // every workspace panel's menus are merged.
            ShowAllWindows();
            UpdateHiddenMenus(_workspaceContainer, false);
        }

        public void ShowAllWindows()
	    {
	        DockForm.ShowAll();
	        ShowFloatingPanels();
	    }

        private void ShowFloatingPanels()
        {
            foreach (ViewRegistry.Category c in ViewRegistry)
            {
                foreach (BasePanel p in c)
                {
                    if (IsOnScreen(p))
                    {
                        // Iterates over a copy, so the loop does not depend on the collection
                        // staying unchanged while floating panels are created.
                        var floatingTS = new List<ToolStrip>(p.DockContainer.FloatingToolStrips);
                        foreach (ToolStrip strip in floatingTS)
                            strip.CreateFloatingPanel(strip.FloatingBounds);
                    }
                }
            }
        }

	    public void Shutdown() {
	        foreach (ViewRegistry.Category c in ViewRegistry) {
                foreach (BasePanel p in c)
	            {
                    // Only panels that count as on screen get OnHide.
                    if (IsOnScreen(p))
                        p.OnHide();
	            }
	        }
	    }


        public void RegisterCategory(BasePanel view) {
            // Registers the panel's type, then wraps an unparented panel in a container, which
            // also adds it to its category.
            RegisterCategory(view.GetType());
            if (view.Parent == null) {
                CreateContainer(view);
            }
        }

        public void RegisterCategory(Type panelType, bool showInViewMenu)
        {
            GetViews(panelType).ShowInViewMenu = showInViewMenu;
        }

        public void RegisterCategory(Type panelType, string replacedOldCategory)
        {
            GetViews(panelType).ReplacedOldCategory = replacedOldCategory;
        }

        public void RegisterCategory(Type panelType, string replacedOldCategory, bool showInViewMenu)
        {
            ViewRegistry.Category cat = GetViews(panelType);
            cat.ShowInViewMenu = showInViewMenu;
            cat.ReplacedOldCategory = replacedOldCategory;
        }

        public void RegisterCategory(Type panelType)
        {
            // Performs the registry lookup only; the result is discarded.
            GetViews(panelType);
        }

        public void RegisterCategory(Type panelType, DateTime introductionDate)
        {
            // ReadXml compares this date with the stored settings version to decide which new
            // views to show automatically.
            GetViews(panelType).IntroductionDate = introductionDate;
        }
        #region Other things 
        public void UpdateShortcuts()
        {
            /* Eliminate conflicted shortcuts */
            foreach (ViewRegistry.Category cat in ViewRegistry)
                cat.UpdateShortcuts();
        }

        /// <summary>
        /// Splits the control's place in two, the panel below it.
        /// </summary>
        public void ActivateIn(Control main, BasePanel second)
        {
            // Horizontal split, the new panel second, each half 0.5 of the space.
            ActivateIn(main, second, true, true, 0.5);
        }

        /// <summary>
        /// Puts a new split container in main's place with the same bounds and dock style. main and
        /// second's container become its two halves, ordered by asSecond. second's container is
        /// created if it does not exist. ratio is the fraction passed to the split's Ratio.
        /// </summary>
        public void ActivateIn(Control main, BasePanel second, bool horizontal, bool asSecond, double ratio)
        {
            Control parent = main.Parent;
            DockStyle old = main.Dock;
            SplitContainer sc = null;
            if (horizontal)
                sc = new HSplit();
            else
                sc = new VSplit();
            sc.Bounds = main.Bounds;
            sc.Ratio = ratio; // need to set before parent
            sc.Dock = old;
            sc.Parent = parent;
            CreateContainer(second);
            if (asSecond)
            {
                sc.One = main;
                sc.Two = second.DockContainer;
            }
            else
            {
                sc.One = second.DockContainer;
                sc.Two = main;
            }
            second.DockContainer.Dock = DockStyle.Fill;
            second.DockContainer.Visible = true;
            second.Focus();
        }

        /// <summary>
        /// The open panels of type T (or derived from it).
        /// </summary>
        public List<T> GetPanels<T>()
        {
            var panels = new List<T>();
            IEnumerable<BasePanel> all = GetPanels(typeof(T));
            // The category of T may also hold other panels, so only those that are T are returned.
            if (all != null)
                foreach (BasePanel panel in all)
                    if (panel is T typed)
                        panels.Add(typed);
            return panels;
        }

        public IEnumerable<BasePanel> GetPanels(Type T)
        {
            // The category itself is the enumerable of its panels.
            return ViewRegistry[T];
        }

        public T RecoverPanel<T>(string searchTag)
            where T : BasePanel
        {
            ViewRegistry.Category category = ViewRegistry[typeof (T)];
            // Takes the matching view out of the category's recently closed views; null when the
            // category lookup gives null.
            return category == null ? null : (T) category.RecentlyClosedViews.ExtractByTag<T>(searchTag);
        }

        public BasePanel CreateNewView(Type panelType, bool separately)
        {
            BasePanel newView = ViewRegistry[panelType].CreateNewView();
            // The view is activated only when one was created.
            if (newView != null)
                Activate(newView, separately);
            return newView;
        }

        public IEnumerable<BasePanel> GetPanels()
        {
            // Returns a snapshot list, so later registry changes do not affect it.
            List<BasePanel> result = new List<BasePanel>();
            foreach (ViewRegistry.Category category in ViewRegistry)
                foreach (var p in category)
                    result.Add(p);
            return result;
        }

        public T GetFirstVisible<T>()
        {
            // The cast goes through object because T has no constraint.
            return (T) (object) ViewRegistry[typeof (T)].FirstVisible;
        }

        #endregion

	    private XmlElement GetDefaultPrototype(Type category)
        {
            // Finds the first element named after the type anywhere under ViewManager/Layout in
            // the default configuration. For a type named P the path is "//ViewManager/Layout//P".
            var xpn = DefaultConfiguration.SelectSingleNode(String.Format("//{0}/{1}//{2}", ViewManagerXmlNode, LayoutXmlNode, category.Name));
            // Returns the parent element, the one that wraps the panel's own configuration, or
            // null when the type is not found.
            return (xpn != null ? xpn.ParentNode : null) as XmlElement;
        }

		public void AfterLoad()
		{
		    // Writes any in-memory layout that has no file of its name yet.
		    foreach (Layout layout in Layouts.List)
		    {
		        var file = Path.Combine(Manager.LayoutsPath, layout.Name + LayoutExtension);
                if (!File.Exists(file)) 
                    SaveLayoutToFile(layout, file, true);
		    }

            // When the stored settings are older than the default version, the default layouts are
            // written. New names are always added; an existing file is replaced only if its layout
            // is marked Internal.
            if (UIGlobal.Storage.Version < UIGlobal.Storage.DefaultVersion)
            {
                XmlNode xn = DefaultConfiguration.DocumentElement.SelectSingleNode("descendant::" + typeof(LayoutCollection).Name);
                if (xn != null) 
                    foreach(Layout layout in Storage.Serializer.Deserialize<LayoutCollection>(new XmlNodeReader(xn)).List)
                    {
                        LayoutFile lf = LayoutFiles.Find(layout.Name);
                        bool overwrite = lf != null && lf.Layout.Internal;
                        SaveLayoutToFile(layout, null, overwrite);
                    }   
            }
 		}

        /// <summary>
        /// Brings forward only panels of this type whose top-level control is a DockForm; panels in
        /// the main window are left alone.
        /// </summary>
        public void BringToFront<TPanel>() where TPanel : BasePanel
		{
            IEnumerable<BasePanel> panel = Manager.GetPanels<TPanel>();
            if (panel != null)
            {
                foreach (BasePanel view in panel)
                {
                    var dockForm = view.TopLevelControl as DockForm;
                    if (dockForm != null)
                    {
                        dockForm.BringToFront();
                        dockForm.Activate();
                    }
                }
            }
		}

		/// <summary>
		/// When true, WriteXml embeds every layout file in the saved XML.
		/// </summary>
		public bool ShouldSaveLayouts
        {
            get;
            set;
        }

        #region IXmlSerializable pseudo

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlDocument src = new XmlDocument();
			src.XmlResolver = null;
		    // A startup workspace string takes the place of the stored XML (which is read past all
		    // the same) and is used only once; it is cleared at once.
		    bool startupWorkspaceSet = !string.IsNullOrEmpty(UIGlobal.StartupWorkspace);
		    // ReadOuterXml consumes the whole element, so the reader moves past it even when the
		    // startup string is used.
		    string stored = reader.ReadOuterXml();
		    string data = startupWorkspaceSet
                              ? UIGlobal.StartupWorkspace
                              : stored;
		    src.LoadXml(data);
            UIGlobal.StartupWorkspace = null;

            // The stored XML has ViewManager as its root, so its Layout child is selected; the
            // startup string is a Layout element itself.
            XmlElement state = startupWorkspaceSet ? src.DocumentElement : src.DocumentElement.SelectSingleNode(LayoutXmlNode) as XmlElement;
			XmlAttribute ws = state.Attributes[StubStateAttributeName];
			// A stub layout names a workspace file. If it exists, that file's layout state is
			// loaded, with the inline state used when the file has none, and the file becomes
			// current. On any error the inline state is used.
			if (ws != null && !string.IsNullOrEmpty(ws.Value))
			{
				string s = ws.Value;
				if (File.Exists(s)) {
					try {
						LayoutFile lfile = new LayoutFile(s);
						ReadState(lfile.Layout.State ?? state);
						WorkspaceHandlers.Instance.CurrentFilename = s;
					} catch {
						ReadState(state);
					}
	}
	            else {
					ReadState(state);
				}
			}
            else
                ReadState(state);

	        // When the settings come from an older version, one view of each accessible
	        // ReleaseAutoShow category introduced after that version is created and popped up.
	        if (UIGlobal.Storage.Version != DateTime.MinValue && UIGlobal.Storage.Version < UIGlobal.Storage.DefaultVersion)
	            foreach (ViewRegistry.Category cat in ViewRegistry)
                {
	                if (cat.Accessible && cat.Attribute.ReleaseAutoShow && UIGlobal.Storage.Version < cat.IntroductionDate)
	                    Activate(cat.CreateNewView(), true);
	            }

		    // The layouts collection is read from a child of the root; without one the current
		    // Layouts stays.
		    var lc = src.DocumentElement.SelectSingleNode(typeof(LayoutCollection).Name) as XmlElement;
			if (lc != null)
				Layouts = Storage.Serializer.Deserialize<LayoutCollection>(new XmlNodeReader(lc));

            UpdateShortcuts();
		}

        public void WriteXml(XmlWriter writer)
        {
            // Writes one of three forms: a stub naming the workspace file, pre-written layout XML,
            // or the full current state. Layouts is then emptied and, when ShouldSaveLayouts is
            // set, filled from every layout file before being serialized, so afterwards it holds
            // only what was saved.
            writer.WriteStartElement(ViewManagerXmlNode);
            try
            {
                if (WorkspaceHandlers.Instance.ShouldBeSaveExternally)
                    WriteStubState(writer);
                else if (WorkspaceHandlers.Instance.NotSave)
                    WriteStateFromString(writer, WorkspaceHandlers.Instance.Savedlayout);
                else
                    WriteState(writer);
             
                Layouts.List.Clear();
                if (ShouldSaveLayouts)
						Layouts.List.AddRange(LayoutFiles.List.ConvertAll<Layout>(lf => lf.Layout));
				Storage.Serializer.Serialize(writer, Layouts);
			}
			finally
			{
				writer.WriteEndElement();
			}
		}

		#endregion
	}
}
