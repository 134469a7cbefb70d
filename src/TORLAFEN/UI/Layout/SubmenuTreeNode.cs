/*
 * Tree node for an empty submenu: on a toolbar it becomes a drop-down button, in a menu a menu
 * item, both with placeholder text and no action, so AfterInsert has nothing to bind.
 */
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout {
	internal class SubmenuTreeNode : BaseNode {

		public SubmenuTreeNode() {
			Text = Resources.Localize("Submenu");
			this.ToolTipText = Resources.Localize("Drag to insert simple sub-menu");
		}

		public override ToolStripItem CreateButton() {
			TORLAFEN.UI.Layout.ToolDropDownButton i = new TORLAFEN.UI.Layout.ToolDropDownButton();
			i.Text = Resources.Localize("Some Text");
			return i;
		}

		public override ToolStripItem CreateMenu() {
			TORLAFEN.UI.Layout.ToolMenuItem i = new TORLAFEN.UI.Layout.ToolMenuItem();
			i.Text = Resources.Localize("Some Text");
			return i;
		}

		public override void AfterInsert(ToolStripItem item) {
		}
	}
}
