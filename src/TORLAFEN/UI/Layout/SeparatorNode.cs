/*
 * Tree node for a separator: dropped on a toolbar or into a menu, it yields a new draggable
 * ToolSeparator.
 */
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// Tree node for a separator
	/// </summary>
	internal class SeparatorNode : BaseNode {

		public SeparatorNode() {
			Text = Resources.Localize("Separator");
			ToolTipText = Resources.Localize("Drag to insert separator");
		}

		public override ToolStripItem CreateButton() {
			return new TORLAFEN.UI.Layout.ToolSeparator();
		}

		public override ToolStripItem CreateMenu() {
			return new TORLAFEN.UI.Layout.ToolSeparator();
		}

		/// <summary>
		/// Empty because a separator carries no action to bind.
		/// </summary>
		public override void AfterInsert(ToolStripItem item) {
		}
	}
}
