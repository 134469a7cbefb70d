using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A table layout panel painted through a double buffer, so the widgets that redraw it on
	/// every price change do not flicker.
	/// </summary>
	public class BufferedTable : TableLayoutPanel
	{
		public BufferedTable()
		{
			DoubleBuffered = true;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}
	}
}
