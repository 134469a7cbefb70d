using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// The small "Checking for updates..." window shown while the update service is asked.
	/// </summary>
	public static class UpdateDialogSplash
	{
		private static Form _form;

		public static void ShowSplash()
		{
			// Only one splash exists at a time. A second call while it is shown does nothing.
			if (_form != null) return;
			_form = new Form
			{
				FormBorderStyle = FormBorderStyle.FixedToolWindow,
				StartPosition = FormStartPosition.CenterScreen,
				ShowInTaskbar = false,
				ControlBox = false,
				TopMost = true,
				Size = new Size(300, 80),
				Text = UIGlobal.Labeling != null ? Resources.Localize(UIGlobal.Labeling.AppTitle) : string.Empty
			};
			_form.Controls.Add(new Label
			{
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.MiddleCenter,
				Text = Resources.Localize("Checking for updates...")
			});
			_form.Show();
			// Paints the window at once, so the text shows even if no messages are handled before
			// the check ends.
			_form.Update();
		}

		public static void HideSplash()
		{
			if (_form == null) return;
			_form.Close();
			// Cleared so that a later ShowSplash builds a new window. A second HideSplash does
			// nothing.
			_form = null;
		}
	}
}
