using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// A container asked by one of its children to grow or shrink it by deltaSize.
	/// </summary>
	public interface IResizeByRequest
	{
		bool ResizeRequest(Control sender, Size deltaSize);
	}
}
