/*
 * A floating tool window for configuring a panel's tool strips and context menu. It lists the
 * groups and actions from the panel's action list, starts drags from either list, and removes a
 * bar item when it is dropped back onto a list. The static field frm tracks the one open instance.
 * CreateButtonFor, CreateMenuItemFor and ImageMode read frm's style and appearance combos, so
 * items created while the form is open follow the user's choices. The container is put into
 * runtime design mode on load and leaves it through EndConfigure on close, and each edit calls
 * MarkEdited on the container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// Outside subclasses, instances come only from Execute because the constructor is protected,
	/// and Execute closes any open form first.
	/// </summary>
	public class StripConfigureForm : System.Windows.Forms.Form {
		/// <summary>
		/// Only one configure form exists at a time. The static helpers read its combos and fall
		/// back to Menu and Text when it is null.
		/// </summary>
		static StripConfigureForm frm = null;
		/// <summary>
		/// Every panel of the same type as BasePanel, including BasePanel itself. It is filled once
		/// in the constructor and used as copy targets by tssbSaveToAll_Click.
		/// </summary>
		List<BasePanel> Panels;
		/// <summary>
		/// The panel being configured. Its action list and dock container back the ActionList and
		/// DockContainer properties.
		/// </summary>
		BasePanel BasePanel;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripDropDownButton btnAuto;
		private System.Windows.Forms.ToolStripMenuItem oneBarToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem multipleBarsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolbarToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton contextMenuToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem autoGenerateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
		/// <summary>
		/// The form's own action list, separate from the panel's. Its Update event drives
		/// actionList_Update, which closes the form when the panel goes away.
		/// </summary>
		public Actions.ActionList actionList;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbRestoreDefault;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.ListView lvGroups;
		private System.Windows.Forms.ListView lvActions;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Its value is read through SelectedHasCasesMode when items are created for actions that
		/// have cases.
		/// </summary>
		private ListStyleCombo cmbStyle;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Its value is read through ImageMode by new items, by auto-configure and by the
		/// apply-appearance link.
		/// </summary>
		private ToolAppearanceCombo cmbAppearance;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ToolStripButton tsbKeyboard;
		private System.Windows.Forms.LinkLabel llApplyAppearance;
		/// <summary>
		/// Copies this panel's configuration to the other panels of the same type. It is hidden
		/// when no other panel exists.
		/// </summary>
		private ToolStripButton tssbSaveToAll;

		/// <summary>
		/// Controls are built before the null check runs, so a null panel throws only after
		/// InitializeComponent has finished.
		/// </summary>
		protected StripConfigureForm(BasePanel BasePanel) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if (BasePanel == null) {
				throw new ArgumentNullException("BasePanel");
			}

			this.BasePanel = BasePanel;

			// The form is placed next to the container's first tool strip, on the side it is
			// docked to. For a top-docked strip at screen (100, 50) with 25 px items and a 24 px
			// menu editor, the form opens at (100, 99). On the right it ends at the strip's left
			// edge, and at the bottom it sits above the strip.
			Owner = BasePanel.FindForm();
			// Only the first strip in the container's enumeration is used to place the form.
			var enumerator = AllToolStrips.GetEnumerator();
			enumerator.MoveNext();
			ToolStrip toolstrip = enumerator.Current;
			Point pt = toolstrip.Location;
			pt = toolstrip.Parent.PointToScreen(pt);
			// When the strip has no items, the strip's own height stands in for an item height.
			int toolstripItemHeight = toolstrip.Items.Count > 0 ? toolstrip.Items[0].Height : toolstrip.Height;
			// The menu editor is shown only when the panel has a context menu (see OnLoad), so
			// only then is its height added.
			int menuStripHeight = BasePanel.ContextMenu != null ? DockContainer.MenuEditor.Height : 0;
			switch (toolstrip.Parent.Dock) {
				case DockStyle.Top:
					pt.Y += toolstripItemHeight + menuStripHeight;
					break;
				case DockStyle.Left:
					pt.X += toolstrip.Width;
					pt.Y += menuStripHeight;
					break;
				case DockStyle.Right:
					pt.X -= Width;
					pt.Y += menuStripHeight;
					break;
				case DockStyle.Bottom:
					pt.Y -= Height;
					break;
			}
			Location = pt;

			// The window caption is the panel's category.
			Text = BasePanel.Category;
			ReloadGroups();

			// The list is taken from the view manager once and not refreshed while the form stays
			// open.
			Panels = new List<BasePanel>(ViewManager.Manager.GetPanels(BasePanel.GetType()));
			// The list includes this panel, so copying makes sense only with two or more.
			tssbSaveToAll.Visible = Panels.Count > 1;
		}

		/// <summary>
		/// When no form is open, items for actions with cases default to Menu.
		/// </summary>
		static ListStyle SelectedHasCasesMode {
			get {
				return frm != null ? frm.cmbStyle.SelectedValue : ListStyle.Menu;
			}
		}

		/// <summary>
		/// A combo is allowed only for a flat, non-tree case list. A null list, a nested Action or
		/// an empty-string entry forces a menu instead.
		/// </summary>
		static bool AllowCombo(TORLAFEN.UI.Actions.Action action) {
			if (action.TreeCases || action.Cases == null) {
				return false;
			}
			foreach (object obj in action.Cases) {
				if (obj is TORLAFEN.UI.Actions.Action || (obj is string && obj.ToString() == string.Empty)) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Actions with cases become a combo, a split button or a drop-down button, and all other
		/// actions become a plain button. For example, a flat list of non-empty strings with the
		/// style set to Combo gives a ToolComboBox, while a TreeCases action gives a menu button
		/// under any style.
		/// </summary>
		public static ToolStripItem CreateButtonFor(TORLAFEN.UI.Actions.Action action) {
			ToolStripItem btn = null;
			if (action.HasCases) {
				ListStyle mode = SelectedHasCasesMode;
				if (!AllowCombo(action)) { mode = ListStyle.Menu; }

				switch (mode) {
					case ListStyle.Combo:
						btn = new ToolComboBox();
						break;
					case ListStyle.Menu:
						if (action.SplitButton) {
							btn = new ToolSplitButton();
						} else {
							btn = new ToolDropDownButton();
						}
						break;
					default:
						break;
				}
			} else {
				btn = new ToolButton();
			}
			// Every created item carries the action's owning list in Tag.
			btn.Tag = action.ActionList;
			return btn;
		}

		/// <summary>
		/// This differs from CreateButtonFor in two ways: AllowCombo is checked before the style is
		/// read, and there is no split-button variant, so every non-combo result is a ToolMenuItem.
		/// </summary>
		public static ToolStripItem CreateMenuItemFor(TORLAFEN.UI.Actions.Action action) {
			// A null action stands for a separator.
			if (action == null) {
				return new ToolSeparator();
			}

			ToolStripItem menuitem = null;
			ListStyle mode = ListStyle.Menu;
			// Menu items become combos only when the selected style is Combo and the cases permit
			// it.
			if (action.HasCases && AllowCombo(action)) {
				mode = SelectedHasCasesMode;
			}
			switch (mode) {
				case ListStyle.Combo: menuitem = new ToolComboBox(); break;
				default: menuitem = new ToolMenuItem(); break;
			}
			menuitem.Tag = action.ActionList;
			return menuitem;
		}


		/// <summary>
		/// Closing the previous form runs its OnClosed, which clears frm and ends its configure
		/// session before the new form is stored and shown.
		/// </summary>
		public static void Execute(BasePanel BasePanel) {
			if (frm != null) frm.Close();
			frm = new StripConfigureForm(BasePanel);
			frm.Show();
		}

		/// <summary>
		/// Closes the single instance rather than hiding it.
		/// </summary>
		new public static void Hide() {
			if (frm != null) frm.Close();
		}



		ActionList ActionList {
			get { return BasePanel.actionList; }
		}

		DockContainer DockContainer {
			get { return BasePanel.DockContainer; }
		}

		/// <summary>
		/// Rebuilds the group list with a fresh image list that uses the same image size as the
		/// panel's images.
		/// </summary>
		void LoadGroups() {
			lvGroups.BeginUpdate();
			try {
				lvGroups.Items.Clear();
				ImageList imageList = new ImageList();
				imageList.ImageSize = ActionList.Images.ImageSize;
				foreach (var grp in ActionList.ActionGroups) {
					ActionGroupNode node = new ActionGroupNode(grp);
					// Empty groups are left out.
					if (!node.Empty) {
						Image img = grp.ShownImage;
						if (img != null) {
							// The index is taken before Add, so it equals the position the image
							// gets. Items without an image keep no index.
							node.ImageIndex = imageList.Images.Count;
							imageList.Images.Add(img);
						}

						lvGroups.Items.Add(node);
					}
				}
				// The image list is attached only when at least one shown group had an image.
				if (!imageList.Images.Empty) {
					lvGroups.SmallImageList = imageList;
				} else {
					lvGroups.SmallImageList = null;
				}
				// The separator node is always appended, so the list is never empty. Selecting it
				// yields no group and an empty action list.
				lvGroups.Items.Add(new SeparatorNode());

				lvGroups.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
				// A 32 px pad is added beyond the content width.
				lvGroups.Columns[0].Width += 32;
			} finally {
				lvGroups.EndUpdate();
			}
		}

		/// <summary>
		/// Returns null when no row is selected or when the selected row is the separator node.
		/// </summary>
		ActionGroup SelectedActionGroup {
			get {
				if (lvGroups.SelectedItems.Count > 0) {
					if (lvGroups.SelectedItems[0] is ActionGroupNode) {
						return (lvGroups.SelectedItems[0] as ActionGroupNode).ActionGroup;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Shows the actions of the selected group. With no group selected the list stays empty,
		/// but the column is still resized.
		/// </summary>
		void LoadActions() {
			lvActions.BeginUpdate();
			try {
				lvActions.Items.Clear();
				if (SelectedActionGroup != null) {
					ImageList imageList = new ImageList();
					imageList.ImageSize = ActionList.Images.ImageSize;
					foreach (TORLAFEN.UI.Actions.Action act in SelectedActionGroup.Actions) {
						// Only visible, configurable actions are offered.
						if (act.Visible && act.Configurable) {
							ActionNode actNode = new ActionNode(act);
							Image img = act.ShownImage;
							if (img != null) {
								actNode.ImageIndex = imageList.Images.Count;
								imageList.Images.Add(img);
							}
							lvActions.Items.Add(actNode);
						}
					}
					if (!imageList.Images.Empty) {
						lvActions.SmallImageList = imageList;
					} else {
						lvActions.SmallImageList = null;
					}
				}
				lvActions.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
				lvActions.Columns[0].Width += 32;
			} finally {
				lvActions.EndUpdate();
			}
		}

		/// <summary>
		/// Delegates to the panel's dock container, which is used for placement, design mode,
		/// appearance changes and finding an empty strip.
		/// </summary>
		public IEnumerable<ToolStrip> AllToolStrips {
			get { return DockContainer.AllToolStrips; }
		}

		/// <summary>
		/// The DesignMode guard keeps the Visual Studio designer from switching the panel into
		/// configure mode.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			if (!DesignMode) {
				// Runtime design mode stays on for the list and strips until EndConfigure runs on
				// close.
				ActionList.DesignAtRuntime = true;
				foreach (ToolStrip toolstrip in AllToolStrips) {
					toolstrip.DesignAtRuntime = true;
				}

				// Bars are forced visible so edits can be seen.
				if (!DockContainer.ShowToolBars) {
					DockContainer.ShowToolBars = true;
				}
				// One condition drives both the context-menu button and the menu editor's
				// visibility.
				contextMenuToolStripMenuItem.Enabled = DockContainer.MenuEditor.Visible = DockContainer.BasePanel.ContextMenu != null;

				DockContainer.MenuEditor.ImageList = ActionList.Images;
				ReloadGroups();
			}
		}

		/// <summary>
		/// Called from both the constructor and OnLoad. Selecting the first row raises
		/// SelectedIndexChanged, which loads that group's actions.
		/// </summary>
		void ReloadGroups() {
			LoadGroups();
			if (lvGroups.Items.Count > 0) {
				lvGroups.Items[0].Selected = true;
			}

			// The style resets to Menu on every reload, overriding the designer's Combo value.
			cmbStyle.SelectedValue = ListStyle.Menu;
			// In the constructor, frm is not yet this form, so ImageMode reflects whatever frm
			// holds at that moment. From OnLoad on, it reads this form's own combo, with None
			// mapped to ImageAndText.
			cmbAppearance.SelectedValue = ImageMode;

			// Restore is possible only when a default XML resource is named.
			tsbRestoreDefault.Enabled = !string.IsNullOrEmpty(ViewManager.Manager.DefaultXMLResource);
			//try to resize form to need size
			if (lvGroups.Items.Count > 0) {
				// This estimates the height needed to show every group row. For example, 8 rows of
				// 17 px give 136, plus the panel, labels, toolbar, scrollbar and a 10 px margin.
				// The form only grows, never shrinks.
				int height = lvGroups.GetItemRect(0).Height * lvGroups.Items.Count + panel1.Height + label1.Height + toolStrip.Height + label2.Height + SystemInformation.HorizontalScrollBarHeight + 10;
				if (ClientSize.Height < height) {
					ClientSize = new Size(ClientSize.Width, height);
				}
			}
		}

		/// <summary>
		/// Called when the form is closed by the user, by Execute, by Hide or by actionList_Update.
		/// </summary>
		protected override void OnClosed(EventArgs e) {
			// This is cleared before EndConfigure, so static helpers called during it see the
			// defaults.
			frm = null;
			if (DockContainer != null) {
				DockContainer.EndConfigure();
			}
			base.OnClosed(e);
		}

		/// <summary>
		/// Handles every dropped bar item except separators. It closes an open drop-down, clears
		/// the action binding, and then removes the item from its owning strip.
		/// </summary>
		private void Remove(ToolStripItem btn) {
			if (btn is ToolDropDownButton) {
				(btn as ToolDropDownButton).HideDropDown();
			}
			// The binding is reset only when the item has one.
			if (!string.IsNullOrEmpty(ActionList.GetAction(btn))) {
				ActionList.SetAction(btn, ActionList.NoAction);
			}
			btn.Owner.Items.Remove(btn);
			DockContainer.MarkEdited();
		}

		/// <summary>
		/// Both the one-bar and multiple-bars items are wired here, and the first argument is true
		/// only for multiple bars. Items use the current appearance from ImageMode.
		/// </summary>
		private void btnAuto_Click(object sender, EventArgs e) {
			// Sender decides between one bar and several.
			DockContainer.AutoConfigure(sender == multipleBarsToolStripMenuItem, false, true, ImageMode);
			DockContainer.MarkEdited();
		}

		/// <summary>
		/// The new strip starts in runtime design mode, matching the strips switched on in OnLoad.
		/// </summary>
		ToolStrip CreateNewTool() {
			ToolStrip toolStrip = new ToolStrip();
			toolStrip.DesignAtRuntime = true;

			DockContainer.AddNewToolStrip(toolStrip);
			DockContainer.MarkEdited();
			return toolStrip;
		}

		private void btnNewTool_Click(object sender, EventArgs e) {
			// An existing empty strip is reused rather than adding another.
			if (FindEmpty() == null) {
				CreateNewTool();
			}
		}

		/// <summary>
		/// Returns the first strip with no items, or null when every strip holds at least one item.
		/// </summary>
		ToolStrip FindEmpty() {
			foreach (ToolStrip ts in AllToolStrips) {
				if (ts.Items.Count == 0) {
					return ts;
				}
			}
			return null;
		}

		/// <summary>
		/// When no form is open, the default is Text.
		/// </summary>
		public static ToolStripItemDisplayStyle ImageMode {
			get {
				ToolStripItemDisplayStyle mode = ToolStripItemDisplayStyle.Text;
				if (frm != null) {
					mode = frm.cmbAppearance.SelectedValue;
				}
				// None would draw nothing, so it becomes ImageAndText.
				if (mode == ToolStripItemDisplayStyle.None) {
					mode = ToolStripItemDisplayStyle.ImageAndText;
				}
				return mode;
			}
		}

		/// <summary>
		/// Shared by both lists. Only draggable nodes start a drag, and the node is selected first.
		/// </summary>
		private void treeView_ItemDrag(object sender, ItemDragEventArgs e) {
			BaseNode node = e.Item as BaseNode;
			if (node != null && node.Draggable) {
				node.Selected = true;
				(sender as ListView).DoDragDrop(new ConfDragObject(node), DragDropEffects.All);
			}
		}

		private void treeView_DragOver(object sender, DragEventArgs e) {
			// A drop is accepted only for a dragged object that carries a bar item. Dropping it on
			// either list removes that item from its bar.
			if (Tools.IsDragged<ConfDragObject>(e.Data) && Tools.Dragged<ConfDragObject>(e.Data).Item != null) {
				e.Effect = DragDropEffects.All;
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Shared by both lists. A dropped item is removed from its bar whichever list receives it.
		/// </summary>
		private void treeView_DragDrop(object sender, DragEventArgs e) {
			ConfDragObject obj = Tools.Dragged<ConfDragObject>(e.Data);
			if (obj != null && obj.Item != null) {
				// Separators are removed directly, with no action binding to clear.
				if (obj.Item is ToolSeparator) {
					ToolSeparator sep = obj.Item as ToolSeparator;
					sep.Owner.Items.Remove(sep);
					DockContainer.MarkEdited();
				} else {
					Remove(obj.Item);
				}
			}
		}

		/// <summary>
		/// Wired to the auto-generate item under the context-menu button, which is enabled only
		/// when the panel has a context menu.
		/// </summary>
		private void contextMenuToolStripMenuItem_Click(object sender, EventArgs e) {
			DockContainer.AutoConfigure(false, true, false, ImageMode);
		}

		/// <summary>
		/// Either path ends with the container marked as default rather than edited.
		/// </summary>
		private void restoreDefaultToolStripMenuItem_Click(object sender, EventArgs e) {
			if (!DockContainer.ResetToolStrips(false)) {
				// When no defaults could be restored, the bars are rebuilt automatically with
				// image-only items.
				DockContainer.AutoConfigure(false, true, true, ToolStripItemDisplayStyle.Image);
			}
			DockContainer.MarkDefault();
		}

		/// <summary>
		/// Wired to the Clear All item under the auto-configure drop-down.
		/// </summary>
		private void clearAllToolStripMenuItem_Click(object sender, EventArgs e) {
			DockContainer.ClearToolStrips();
		}

		/// <summary>
		/// Raised by the form's own action list, so the check repeats for as long as the form is
		/// open.
		/// </summary>
		private void actionList_Update(object sender, EventArgs e) {
			// The form closes itself once its panel is disposed or off screen.
			if (BasePanel.IsDisposed || !ViewManager.IsOnScreen(BasePanel)) {
				Close();
			}
		}

		/// <summary>
		/// Each change of group selection rebuilds the action list from scratch.
		/// </summary>
		private void lvGroups_SelectedIndexChanged(object sender, EventArgs e) {
			LoadActions();
		}

		/// <summary>
		/// Opens the shortcut editor for the same panel.
		/// </summary>
		private void tsbKeyboard_Click(object sender, EventArgs e) {
			ShortcutManagerForm.Execute(BasePanel);
		}

		/// <summary>
		/// Applies the current appearance to every item on every strip, not only to items created
		/// after the change.
		/// </summary>
		private void llApplyAppearance_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			foreach (ToolStrip toolstrip in AllToolStrips) {
				foreach (ToolStripItem btn in toolstrip.Items) {
					// Items with no image stay Text so they never render blank.
					if (btn.Image == null) {
						btn.DisplayStyle = ToolStripItemDisplayStyle.Text;
					} else {
						btn.DisplayStyle = ImageMode;
					}
				}
			}
			DockContainer.MarkEdited();
		}

		/// <summary>
		/// Nothing happens unless the user confirms. The source's context menu is refreshed first,
		/// and then its container configuration is copied into each other panel's container.
		/// </summary>
		private void tssbSaveToAll_Click(object sender, EventArgs e) {
			if (MessageDialog.Confirm(this,
					Resources.Localize("Are you sure want to copy configuration to all same views?"),
					Resources.Localize("Save to All"), true)) {
				DockContainer.RefreshContextMenu();
				foreach (var panel in Panels) {
					if (panel != BasePanel) { // skip source panel
						panel.DockContainer.CopyConfiguration(DockContainer);
					}
				}
			}
		}

		/// <summary>
		/// Disposes the designer container, which owns the form's action list.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripConfigureForm));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.lvGroups = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.lvActions = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.label3 = new System.Windows.Forms.Label();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.btnAuto = new System.Windows.Forms.ToolStripDropDownButton();
			this.newToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.oneBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.multipleBarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuToolStripMenuItem = new System.Windows.Forms.ToolStripDropDownButton();
			this.autoGenerateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbRestoreDefault = new System.Windows.Forms.ToolStripButton();
			this.tssbSaveToAll = new System.Windows.Forms.ToolStripButton();
			this.tsbKeyboard = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.llApplyAppearance = new System.Windows.Forms.LinkLabel();
			this.cmbStyle = new TORLAFEN.UI.Layout.ListStyleCombo();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbAppearance = new TORLAFEN.UI.Layout.ToolAppearanceCombo();
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.lvGroups);
			this.splitContainer.Panel1.Controls.Add(this.label2);
			resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.lvActions);
			this.splitContainer.Panel2.Controls.Add(this.label3);
			resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
			// 
			// lvGroups
			// 
			this.lvGroups.AllowDrop = true;
			this.lvGroups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			resources.ApplyResources(this.lvGroups, "lvGroups");
			this.lvGroups.FullRowSelect = true;
			this.lvGroups.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvGroups.HideSelection = false;
			this.lvGroups.MultiSelect = false;
			this.lvGroups.Name = "lvGroups";
			this.lvGroups.ShowItemToolTips = true;
			this.lvGroups.UseCompatibleStateImageBehavior = false;
			this.lvGroups.View = System.Windows.Forms.View.Details;
			this.lvGroups.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
			this.lvGroups.SelectedIndexChanged += new System.EventHandler(this.lvGroups_SelectedIndexChanged);
			this.lvGroups.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
			this.lvGroups.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lvActions
			// 
			this.lvActions.AllowDrop = true;
			this.lvActions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3});
			resources.ApplyResources(this.lvActions, "lvActions");
			this.lvActions.FullRowSelect = true;
			this.lvActions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvActions.HideSelection = false;
			this.lvActions.MultiSelect = false;
			this.lvActions.Name = "lvActions";
			this.lvActions.ShowItemToolTips = true;
			this.lvActions.UseCompatibleStateImageBehavior = false;
			this.lvActions.View = System.Windows.Forms.View.Details;
			this.lvActions.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
			this.lvActions.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
			this.lvActions.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAuto,
            this.contextMenuToolStripMenuItem,
            this.toolStripSeparator1,
            this.tsbRestoreDefault,
            this.tssbSaveToAll,
            this.tsbKeyboard});
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			// 
			// btnAuto
			// 
			this.btnAuto.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnAuto.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolbarToolStripMenuItem,
            this.oneBarToolStripMenuItem,
            this.multipleBarsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.clearAllToolStripMenuItem});
			this.btnAuto.Name = "btnAuto";
			resources.ApplyResources(this.btnAuto, "btnAuto");
			// 
			// newToolbarToolStripMenuItem
			// 
			this.newToolbarToolStripMenuItem.Name = "newToolbarToolStripMenuItem";
			resources.ApplyResources(this.newToolbarToolStripMenuItem, "newToolbarToolStripMenuItem");
			this.newToolbarToolStripMenuItem.Click += new System.EventHandler(this.btnNewTool_Click);
			// 
			// oneBarToolStripMenuItem
			// 
			this.oneBarToolStripMenuItem.Name = "oneBarToolStripMenuItem";
			resources.ApplyResources(this.oneBarToolStripMenuItem, "oneBarToolStripMenuItem");
			this.oneBarToolStripMenuItem.Click += new System.EventHandler(this.btnAuto_Click);
			// 
			// multipleBarsToolStripMenuItem
			// 
			this.multipleBarsToolStripMenuItem.Name = "multipleBarsToolStripMenuItem";
			resources.ApplyResources(this.multipleBarsToolStripMenuItem, "multipleBarsToolStripMenuItem");
			this.multipleBarsToolStripMenuItem.Click += new System.EventHandler(this.btnAuto_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// clearAllToolStripMenuItem
			// 
			this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
			resources.ApplyResources(this.clearAllToolStripMenuItem, "clearAllToolStripMenuItem");
			this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
			// 
			// contextMenuToolStripMenuItem
			// 
			this.contextMenuToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.contextMenuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoGenerateToolStripMenuItem});
			this.contextMenuToolStripMenuItem.Name = "contextMenuToolStripMenuItem";
			resources.ApplyResources(this.contextMenuToolStripMenuItem, "contextMenuToolStripMenuItem");
			// 
			// autoGenerateToolStripMenuItem
			// 
			this.autoGenerateToolStripMenuItem.Name = "autoGenerateToolStripMenuItem";
			resources.ApplyResources(this.autoGenerateToolStripMenuItem, "autoGenerateToolStripMenuItem");
			this.autoGenerateToolStripMenuItem.Click += new System.EventHandler(this.contextMenuToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// tsbRestoreDefault
			// 
			this.tsbRestoreDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbRestoreDefault.Name = "tsbRestoreDefault";
			resources.ApplyResources(this.tsbRestoreDefault, "tsbRestoreDefault");
			this.tsbRestoreDefault.Click += new System.EventHandler(this.restoreDefaultToolStripMenuItem_Click);
			// 
			// tssbSaveToAll
			// 
			this.tssbSaveToAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tssbSaveToAll.Name = "tssbSaveToAll";
			resources.ApplyResources(this.tssbSaveToAll, "tssbSaveToAll");
			this.tssbSaveToAll.Click += new System.EventHandler(this.tssbSaveToAll_Click);
			// 
			// tsbKeyboard
			// 
			this.tsbKeyboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbKeyboard.Name = "tsbKeyboard";
			resources.ApplyResources(this.tsbKeyboard, "tsbKeyboard");
			this.tsbKeyboard.Click += new System.EventHandler(this.tsbKeyboard_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.llApplyAppearance);
			this.panel1.Controls.Add(this.cmbStyle);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.cmbAppearance);
			this.panel1.Controls.Add(this.label4);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// llApplyAppearance
			// 
			resources.ApplyResources(this.llApplyAppearance, "llApplyAppearance");
			this.llApplyAppearance.Name = "llApplyAppearance";
			this.llApplyAppearance.TabStop = true;
			this.llApplyAppearance.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llApplyAppearance_LinkClicked);
			// 
			// cmbStyle
			// 
			this.cmbStyle.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cmbStyle.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cmbStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbStyle.DropDownHeight = 150;
			this.cmbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStyle.FormattingEnabled = true;
			resources.ApplyResources(this.cmbStyle, "cmbStyle");
			this.cmbStyle.Name = "cmbStyle";
			this.cmbStyle.SelectedValue = TORLAFEN.UI.Layout.ListStyle.Combo;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// cmbAppearance
			// 
			this.cmbAppearance.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cmbAppearance.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cmbAppearance.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbAppearance.DropDownHeight = 150;
			this.cmbAppearance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAppearance.FormattingEnabled = true;
			resources.ApplyResources(this.cmbAppearance, "cmbAppearance");
			this.cmbAppearance.Name = "cmbAppearance";
			this.cmbAppearance.SelectedValue = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// actionList
			// 
			this.actionList.DesignAtRuntime = false;
			this.actionList.Images = null;
			this.actionList.UpdateEnabled = true;
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.toolStrip);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "StripConfigureForm";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			this.splitContainer.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
