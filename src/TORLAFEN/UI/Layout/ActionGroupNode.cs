/*
 * Wraps an action group as a list item that can become either a toolbar drop-down button or a menu
 * item. Once the created item has been inserted, AfterInsert fills its drop-down with a menu entry
 * for each visible action, built through ActionNode and linked to the action by name in the
 * group's action list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TORLAFEN.UI.Actions;

using TORLAFEN.Utils;

using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.UI.Layout {
	internal class ActionGroupNode : BaseNode {
		
		public ActionGroup ActionGroup;
		
		public ActionGroupNode(ActionGroup ActionGroup) {
			this.ActionGroup = ActionGroup;
			this.Text = ActionGroup.LocalizedText;
			this.ToolTipText = Resources.Localize("Drag to insert the whole group");
		}
		
		/// <summary>
		/// True when no action is visible, including a group with no actions at all.
		/// </summary>
		public bool Empty {
			get {
				foreach (Action action in ActionGroup.Actions) {
					if (action.Visible) return false;
				}
				return true;
			}
		}
		
		public override ToolStripItem CreateButton() {
			ToolDropDownButton button = new ToolDropDownButton();
			button.Text = ActionGroup.LocalizedText;
			if (ActionGroup.ShownImage != null) {
				button.DisplayStyle = StripConfigureForm.ImageMode;
				button.Image = ActionGroup.ShownImage;
			} else {
				button.DisplayStyle = ToolStripItemDisplayStyle.Text;
			}
			return button;
		}

		public override ToolStripItem CreateMenu() {
			ToolMenuItem item = new ToolMenuItem();
			item.Text = ActionGroup.LocalizedText;
			item.Image = ActionGroup.ShownImage;
			return item;
		}

		public override void AfterInsert(ToolStripItem item) {
			ToolStripDropDownItem dropdown = item as ToolStripDropDownItem;
			foreach (Action action in ActionGroup.Actions) {
				// Hidden actions get no entry, matching the Empty check.
				if (action.Visible) {
					ToolStripItem subitem = (new ActionNode(action)).CreateMenu();
					dropdown.DropDownItems.Add(subitem);
					ActionGroup.ActionList.SetAction(subitem, action.Name);
				}
			}
		}
	}
}
