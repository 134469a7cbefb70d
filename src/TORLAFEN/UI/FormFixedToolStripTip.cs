using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A tool window for tool strips: shown without taking activation from the form it floats
	/// over, so that form keeps the focus and the strip's tips keep showing.
	/// </summary>
	public class FormFixedToolStripTip : Form
	{
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}
	}
}
