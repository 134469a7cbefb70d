using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.Chart.Controls;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// One tool window with the indicator tree, from which indicators are dragged onto charts.
	/// </summary>
	internal class IndicatorTreeForm : DialogBase
	{
		private static IndicatorTreeForm instance;

		private IndicatorTreeForm()
		{
			Text = Resources.Localize("Indicators");
			Size = new Size(260, 480);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			EnsureTopMost = true;
			Controls.Add(new IndicatorTreeView { Dock = DockStyle.Fill });
		}

		public static void Execute()
		{
			if (instance == null || instance.IsDisposed)
				instance = new IndicatorTreeForm();
			instance.Show();
			instance.Activate();
		}
	}
}
