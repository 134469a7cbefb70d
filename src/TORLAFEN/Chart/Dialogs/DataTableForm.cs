using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// The chart's data as a table: one row per bar, a column for each visible indicator value.
	/// </summary>
	internal class DataTableForm : DialogBase
	{
		private DataTableForm(SimpleChartPanel panel)
		{
			Text = Resources.Localize("Data Table");
			Size = new Size(640, 480);
			StartPosition = FormStartPosition.CenterParent;
			ChartListView view = new ChartListView { Dock = DockStyle.Fill };
			view.List.PreLoad(panel.chart);
			view.List.Load();
			view.CreateIndicatorColumns();
			Controls.Add(view);
		}

		public static void Execute(SimpleChartPanel panel)
		{
			using (DataTableForm form = new DataTableForm(panel))
				form.ShowDialog(panel.FindForm());
		}
	}
}
