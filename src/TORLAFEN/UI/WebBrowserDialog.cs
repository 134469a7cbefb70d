using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Shows a web page in a window of the program, when no browser could be started.
	/// </summary>
	public static class WebBrowserDialog
	{
		public static void ViewLink(string url)
		{
			var form = new DialogBase { Text = url, Size = new Size(800, 600) };
			var browser = new WebBrowser { Dock = DockStyle.Fill };
			form.Controls.Add(browser);
			browser.Navigate(url);
			form.Show(DialogBase.LastActiveForm);
		}
	}
}
