using System.Windows.Forms;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// List style dropdown
	/// </summary>
	internal class ListStyleCombo : EnumExtCombo<ListStyle> {
		public ListStyleCombo() {
		}
	}
	
	/// <summary>
	/// ToolStripItemDisplayStyle and TextImageRelation dropdowns
	/// </summary>
	internal class ToolAppearanceCombo : EnumExtCombo<ToolStripItemDisplayStyle> {
		public ToolAppearanceCombo() {
			// A one-element array holds default(ToolStripItemDisplayStyle), which is None, so that
			// value is excluded from the list.
			_ExcludeItems = new ToolStripItemDisplayStyle[1];
		}
	}
}
