using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// The page host of a DockTabContainer: tabs (DockTabControl) or a chain (DockChainControl).
	/// </summary>
	public interface ITabbedControl
	{
		void AddPage(Control control);
		int PageCount { get; }
		int SelectedIndex { get; set; }
		Control SelectedControl { get; }
		IEnumerable<Control> TabPages { get; }
		void UpdateHeaderText();
		Size MinimumSize { get; }
		Size Size { get; }
	}
}
