/*
 * Header node that only labels a group in the layout tree: Draggable is false, and each member
 * that would create or insert an item throws, so callers must check Draggable before asking it for
 * a toolbar or menu item.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// Not draggable, header title item on the tree
	/// </summary>
	internal class SpecialTreeNode : BaseNode {
		
		public SpecialTreeNode() {
			Text = Resources.Localize("Special");
		}
		public override bool Draggable { get { return false; } }
		public override ToolStripItem CreateButton() {
			throw new Exception("SpecialTreeNode cannot support drag&drop");
		}

		public override ToolStripItem CreateMenu() {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void AfterInsert(ToolStripItem item) {
			throw new Exception("SpecialTreeNode cannot support drag&drop");
		}
	}
}
