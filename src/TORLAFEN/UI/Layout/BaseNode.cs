/*
 * Base list item whose subclasses build toolbar or menu items.
 */
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout {
	internal abstract class BaseNode : ListViewItem {
		
		public abstract ToolStripItem CreateButton();
		public abstract ToolStripItem CreateMenu();

		public virtual bool Draggable {
			get { return true; }
		}

		public abstract void AfterInsert(ToolStripItem item);
		
		public StripConfigureForm StripConfigureForm {
			// Null when the item sits in no list view or its form is another type.
			get { return ListView == null ? null : ListView.FindForm() as StripConfigureForm; }
		}
	}
}
