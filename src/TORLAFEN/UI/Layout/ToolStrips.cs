/*
 * Toolbar and menu item subclasses that let a user rearrange toolbars and menus at run time. In
 * design mode a left click starts a drag carrying a ConfDragObject for the item. Menu items also
 * take drops, building a menu item from a tree node or rebuilding a dragged button as a menu item.
 * The action list comes from the item's Tag, or from the DockContainer above the top-level strip.
 * Items with sub-items save and restore their text and children as XML through DockContainer.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// A better ToolStripButton
	/// </summary>
	public class ToolButton : ToolStripButton {
		public ToolButton() : base() {
		}
		public ToolButton(string Text) : base(Text) {
		}

		internal ActionList ActionList {
			get {
					// A Tag holding an ActionList wins; otherwise the list is found from where the
					// button sits.
					if (Tag is ActionList) return Tag as ActionList;
					return ToolButton.FindActionList(this);
			}
		}

		/// <summary>
		/// For an item inside a drop-down, RootOwner climbs to the top-level strip. A strip in a
		/// ToolStripPanel reaches the DockContainer three Parent steps up, and a strip placed
		/// directly on a DockContainer uses its parent; any other placement gives null.
		/// </summary>
		internal static ActionList FindActionList(ToolStripItem item) {
			System.Windows.Forms.ToolStrip tool = item.Owner;
				if (item.OwnerItem != null) tool = ToolMenuItem.RootOwner(item.OwnerItem);
				if (tool.Parent is System.Windows.Forms.ToolStripPanel)
					return (tool.Parent.Parent.Parent as DockContainer).ActionList;
				else if (tool.Parent is DockContainer)
					return (tool.Parent as DockContainer).ActionList;
				return null;
		}

		protected override void OnMouseDown(MouseEventArgs e) {
				base.OnMouseDown(e);
				// Base handling runs first, then only a left click while the list is in design
				// mode starts a drag.
				if (ActionList != null && ActionList.DesignAtRuntime && e.Button == MouseButtons.Left) {
					Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
				}
		}
	}

	/// <summary>
	/// A separator you can drag. Hates being the first item on a toolstrip/menu.
	/// </summary>
	public class ToolSeparator : ToolStripSeparator {
		public ToolSeparator() : base() {
		}
		/// <summary>
		/// Same lookup as ToolButton.FindActionList, but without the Tag check.
		/// </summary>
		private ActionList ActionList {
			get {
				System.Windows.Forms.ToolStrip tool = Owner;
				if (OwnerItem != null) tool = ToolMenuItem.RootOwner(OwnerItem);
				if (tool.Parent is System.Windows.Forms.ToolStripPanel)
					return (tool.Parent.Parent.Parent as DockContainer).ActionList;
				else if (tool.Parent is DockContainer)
					return (tool.Parent as DockContainer).ActionList;
				return null;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
				base.OnMouseDown(e);
				if (ActionList != null && ActionList.DesignAtRuntime && e.Button == MouseButtons.Left) {
					Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
				}
		}

	}

	/// <summary>
	/// A Better ToolStripDropDownButton
	/// </summary>
	public class ToolDropDownButton : ToolStripDropDownButton, IViewState {
		public ToolDropDownButton() : base() {
			// Lets the open drop-down take drag-over events so items can be dropped into it while
			// designing.
			DropDown.AllowDrop = true;
			DropDown.DragOver += new DragEventHandler(DropDown_DragOver);
		}

		private ToolStrip ToolStrip {
			get { return Owner as ToolStrip; }
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			// Design mode is read from the owning strip here, not from the action list.
			if ((Owner as ToolStrip).DesignAtRuntime && e.Button == MouseButtons.Left) {
				Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
			}
		}

		private void DropDown_DragOver(object sender, DragEventArgs e) {
			// Outside design mode the effect is left as it was, so the drop is not offered.
			if (ToolStrip.DesignAtRuntime) e.Effect = DragDropEffects.All;
		}

		public void WriteState(XmlWriter state) {
			// Only a drop-down with no action bound writes its text and child items; a bound one
			// writes nothing here.
			if (String.IsNullOrEmpty(ToolStrip.ActionList.GetAction(this))) {
				state.WriteAttributeString("Text", Text);
				DockContainer.WriteToolStipItems(ActionList, state, DropDownItems);
			}
		}

		public void ReadState(XmlElement state) {
			// Text is optional in the XML; child items are still read when it is missing.
			if (state.Attributes["Text"] != null) Text = state.Attributes["Text"].Value;
			DockContainer.ReadToolStripItems(ActionList, state, DropDownItems);
		}

		internal ActionList ActionList {
			get { return Tag as ActionList; }
		}
	}

	/// <summary>
	/// A Better ToolStripSplitButton
	/// </summary>
	public class ToolSplitButton : ToolStripSplitButton, IViewState {
		public ToolSplitButton() : base() {
			DropDown.AllowDrop = true;
			DropDown.DragOver += new DragEventHandler(DropDown_DragOver);
		}

		private ToolStrip ToolStrip {
			get { return Owner as ToolStrip; }
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			// Mono hands the button the point in its bar's coordinates but looks for the arrow at
			// the bar's top edge, so in a bar laid out downwards the arrow is opened here.
			if (e.Button == MouseButtons.Left && Bounds.Contains(e.Location) && e.X >= DropDownButtonBounds.X && !DropDownButtonBounds.Contains(e.Location)) {
				if (DropDown.Visible) HideDropDown(); else ShowDropDown();
			}
			// Owner is tested first, so a split button outside a ToolStrip never starts a drag.
			if (Owner is ToolStrip && (Owner as ToolStrip).DesignAtRuntime && e.Button == MouseButtons.Left) {
				Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
			}
		}

		private void DropDown_DragOver(object sender, DragEventArgs e) {
			if (ToolStrip.DesignAtRuntime) e.Effect = DragDropEffects.All;
		}

		public void WriteState(XmlWriter state) {
			if (String.IsNullOrEmpty(ToolStrip.ActionList.GetAction(this))) {
				state.WriteAttributeString("Text", Text);
				DockContainer.WriteToolStipItems(ActionList, state, DropDownItems);
			}
		}

		public void ReadState(XmlElement state) {
			if (state.Attributes["Text"] != null) Text = state.Attributes["Text"].Value;
			DockContainer.ReadToolStripItems(ActionList, state, DropDownItems);
		}

		internal ActionList ActionList {
			get { return Tag as ActionList; }
		}

		private bool _Checked;

		/// <summary>
		/// Changing the value repaints, and Selected below reports true while checked, so the
		/// button draws highlighted.
		/// </summary>
		public bool Checked {
			get { return _Checked; }
			set {
				if (_Checked != value) {
					_Checked = value;
					Invalidate();
				}
			}
		}

		public override bool Selected {
			get { return base.Selected || Checked; }
		}
	}

	/// <summary>
	/// A Better ToolStripComboBox
	/// </summary>
	public class ToolComboBox : ToolStripComboBox {
		public ToolComboBox() : base() {
			AutoSize = false;
		}

		internal ActionList ActionList {
			get { return Tag as ActionList; }
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			// Base mouse-down handling is skipped when a drag starts, and runs only otherwise.
			if (ActionList != null && ActionList.DesignAtRuntime && e.Button == MouseButtons.Left) {
				Owner.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
			}
			else
				base.OnMouseDown(e);
		}
	}

	/// <summary>
	/// A Better ToolStripMenuItem
	/// </summary>
	public class ToolMenuItem : ToolStripMenuItem, IViewState {
		public ToolMenuItem(string Text) : this() {
			this.Text = Text;
		}

		public ToolMenuItem() : base() {
			// Both the entry and its drop-down accept drops, so items can land on the entry or
			// inside its submenu.
			AllowDrop = true;
			DropDown.AllowDrop = true;
		}

		protected override void OnDragEnter(DragEventArgs dragEvent) {
			base.OnDragEnter(dragEvent);
			// Opening an existing submenu on drag enter lets the user drop deeper into it.
			if (HasDropDownItems) ShowDropDown();
		}

		/// <summary>
		/// Recurses up OwnerItem links to the item with no owner item and returns that item's
		/// strip; e.g. an item in a sub-submenu goes to its submenu entry, then the top entry, then
		/// that entry's strip.
		/// </summary>
		internal static System.Windows.Forms.ToolStrip RootOwner(ToolStripItem _OwnerItem) {
			if (_OwnerItem.OwnerItem == null) return _OwnerItem.Owner;
			return ToolMenuItem.RootOwner(_OwnerItem.OwnerItem);
		}

		internal ActionList ActionList {
			get {
				if (Tag is ActionList) return Tag as ActionList;
				return ToolButton.FindActionList(this);
			}
		}

		private DockContainer DockContainer {
			get {
				System.Windows.Forms.ToolStrip tool = Owner;
				if (OwnerItem != null) tool = ToolMenuItem.RootOwner(OwnerItem);
				if (tool.Parent is System.Windows.Forms.ToolStripPanel)
					return tool.Parent.Parent.Parent as DockContainer;
				else if (tool.Parent is DockContainer)
					return tool.Parent as DockContainer;
				return null;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			// A drag starts only for entries inside a drop-down, and it is started from the
			// OwnerItem.
			if (OwnerItem != null && ActionList != null && ActionList.DesignAtRuntime && e.Button == MouseButtons.Left) {
				OwnerItem.DoDragDrop(new ConfDragObject(this), DragDropEffects.All);
			}
		}

		protected override void OnDragDrop(DragEventArgs dragEvent) {
			base.OnDragDrop(dragEvent);
			ConfDragObject confObj = Tools.Dragged<ConfDragObject>(dragEvent.Data);
			ToolStripItem item = confObj.Item;
			TORLAFEN.UI.Actions.Action action = null;
			ToolStripDropDownItem parent = OwnerItem as ToolStripDropDownItem;
			
			// A tree node becomes a new menu item. A dragged item dropped on itself is ignored.
			// Otherwise its action is looked up by name and it is detached from its old strip, and
			// anything but a menu item or combo box is rebuilt as a menu item for that action.
			if (confObj.Node != null) item = confObj.Node.CreateMenu();
			else {
				if (this == item) return;
				action = ActionList.Find(ActionList.GetAction(item));
				item.Owner = null;
				if (!((item is ToolStripMenuItem) || (item is ToolStripComboBox))) {
						item = StripConfigureForm.CreateMenuItemFor(action);
				}
			}
			// A top-level entry takes the drop as its last child and opens its submenu. A nested
			// entry gets the item inserted just before itself, e.g. dropping on the third entry
			// puts the item at index 2 and pushes this entry to index 3.
			if (parent == null) {
					DropDownItems.Add(item);
					ShowDropDown();
			}
			else {
					int idx = parent.DropDownItems.IndexOf(this);
					parent.DropDownItems.Insert(idx, item);
			}
			// Moved items are rebound to their action by name; items built from a tree node get
			// that node's own binding step.
			if (action != null) ActionList.SetAction(item, action.Name);
			else if (confObj.Node != null) confObj.Node.AfterInsert(item);
			
			// Flags the layout as changed on the container found through the root strip.
			DockContainer.MarkEdited();
		}

		protected override void OnDragOver(DragEventArgs dragEvent) {
			base.OnDragOver(dragEvent);
			ConfDragObject confObj = Tools.Dragged<ConfDragObject>(dragEvent.Data);
			// Accepts any dragged configuration item except this entry and drop-down buttons;
			// anything else, including data that is no ConfDragObject, is refused.
			if (confObj != null && confObj.Item != this && !(confObj.Item is ToolDropDownButton)) dragEvent.Effect = DragDropEffects.All;
			else dragEvent.Effect = DragDropEffects.None;
		}

		public void WriteState(XmlWriter state) {
			// As with the drop-down buttons, only entries without an action save text and
			// children.
			if (String.IsNullOrEmpty(ActionList.GetAction(this))) {
				state.WriteAttributeString("Text", Text);
				TORLAFEN.UI.Layout.DockContainer.WriteToolStipItems(ActionList, state, DropDownItems);
			}
		}

		public void ReadState(XmlElement state) {
			if (state.Attributes["Text"] != null) Text = state.Attributes["Text"].Value;
			TORLAFEN.UI.Layout.DockContainer.ReadToolStripItems(ActionList, state, DropDownItems);
		}
	}
}
