/*
 * Panel and flow-layout panel variants that switch on double buffering when constructed; the plain
 * panel also exposes ResizeRedraw as RedrawOnResize.
 */
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	public class BufferedPanel : Panel
	{
		public BufferedPanel()
		: base()
		{
			DoubleBuffered = true;
		}

		public bool RedrawOnResize
		{
			get { return ResizeRedraw; }
			set { ResizeRedraw = value; }
		}
	}

	public class BufferedFlowPanel : FlowLayoutPanel
	{
		public BufferedFlowPanel()
			: base()
		{
			DoubleBuffered = true;
		}
	}
}
