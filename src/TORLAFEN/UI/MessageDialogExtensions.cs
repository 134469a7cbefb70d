using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// The message dialogs called on the form that owns them.
	/// </summary>
	public static class MessageDialogExtensions
	{
		public static void AlertLocalized(this Form owner, string alerttextformat, params object[] p)
		{
			MessageDialog.AlertLocalized(owner, alerttextformat, p);
		}
	}
}
