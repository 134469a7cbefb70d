/*
 * Wraps one action as a draggable node in the layout tree, taking its caption, tool tip and image
 * from the action. Dropped on a toolbar or menu, it builds a button or menu item for the action,
 * and after insertion AfterInsert binds that item back to the action by name.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// Tree node for actions
	/// </summary>
	internal class ActionNode : BaseNode {

		public TORLAFEN.UI.Actions.Action Action;

		public ActionNode(TORLAFEN.UI.Actions.Action Action) {
			this.Action = Action;
			this.Text = Action.LocalizedText;
			this.ToolTipText = Action.LocalizedToolTipText;
			// The tree's image index is one above the action's, e.g. action image 0 shows as tree
			// image 1; an action index of -1 leaves the node's own image setting.
			if (Action.ImageIndex > -1) this.ImageIndex = Action.ImageIndex + 1;
		}
		public override ToolStripItem CreateButton() {
			ToolStripItem item = StripConfigureForm.CreateButtonFor(Action);
			if (Action.ShownImage == null) item.DisplayStyle = ToolStripItemDisplayStyle.Text;
			else item.DisplayStyle = StripConfigureForm.ImageMode;
			return item;
		}
		public override ToolStripItem CreateMenu() {
			return StripConfigureForm.CreateMenuItemFor(Action);
		}
		public override void AfterInsert(ToolStripItem item) {
			Action.ActionList.SetAction(item, Action.Name);
		}
	}
}
