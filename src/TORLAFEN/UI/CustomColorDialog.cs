using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A color dialog that keeps the user's custom colors from one use to the next.
	/// </summary>
	public class CustomColorDialog : ColorDialog
	{
		private static int[] _customColors;

		public CustomColorDialog()
		{
			if (_customColors != null) CustomColors = _customColors;
		}

		protected override bool RunDialog(System.IntPtr hwndOwner)
		{
			bool result = base.RunDialog(hwndOwner);
			_customColors = CustomColors;
			return result;
		}
	}
}
