using System.Drawing;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Stored placement of a dialog.
	/// </summary>
	[XmlSerializable]
	public class DialogStorage
	{
		public Rectangle Bounds;
	}
}
