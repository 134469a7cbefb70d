/*
 * Starts the application with MainForm, the error alert dialog and an update check.
 */
using System.Windows.Forms;

namespace TORLAFEN.API.UI
{
	public static class Starter<MainForm> where MainForm : Form, new()
	{
		public static void Run()
		{
			TORLAFEN.UI.Starter<MainForm, ErrorAlertDialog>.Run( UpdateDialog.CheckUpdate );
		}
	}
}
