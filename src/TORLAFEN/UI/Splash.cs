using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// The start-up window with the brand's logo and title; shown before the update check and
	/// closed once the main form is up.
	/// </summary>
	public static class Splash
	{
		private static Form _form;

		public static void ShowSplash()
		{
			if (_form != null) return;
			var labeling = UIGlobal.Labeling;
			_form = new Form
			{
				FormBorderStyle = FormBorderStyle.None,
				StartPosition = FormStartPosition.CenterScreen,
				ShowInTaskbar = false,
				Size = new Size(360, 160),
				BackgroundImage = labeling != null ? labeling.Logo : null,
				BackgroundImageLayout = ImageLayout.Center
			};
			_form.Controls.Add(new Label
			{
				Dock = DockStyle.Bottom,
				TextAlign = ContentAlignment.MiddleCenter,
				Text = labeling != null ? Resources.Localize(labeling.AppTitle) : null
			});
			_form.Show();
			_form.Update();
		}

		public static void Unlock()
		{
			if (_form == null) return;
			_form.Close();
			_form = null;
		}
	}
}
