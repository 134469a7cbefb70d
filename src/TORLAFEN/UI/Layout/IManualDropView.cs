using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// A panel that takes drops made on its tab.
	/// </summary>
	public interface IManualDropView
	{
		DragDropEffects GetAllowedDropEffects(DragEventArgs e);
		void DoManualDrop(DragEventArgs e);
	}
}
