using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout {
	/// <summary>
	/// Base class for node trees in the configuration window
	/// </summary>
	internal abstract class BaseNode : TreeNode {
		/// <summary>
		/// Builds the item placed when this node is dropped on a toolstrip.
		/// </summary>
		public abstract ToolStripItem CreateButton();

		public abstract ToolStripItem CreateMenu();

		/// <summary>
		/// Runs after the created item has been inserted, to bind it to whatever the node stands
		/// for.
		/// </summary>
		public abstract void AfterInsert(ToolStripItem item);

		public virtual bool Draggable { get { return true; } }

		/// <summary>
		/// Returns null when the node has no image or the image is not a Bitmap.
		/// </summary>
		public virtual Bitmap GetImage(ImageList list) {
			if (ImageIndex <= -1) return null;
			return list.Images[ImageIndex] as Bitmap;
		}
	}
}
