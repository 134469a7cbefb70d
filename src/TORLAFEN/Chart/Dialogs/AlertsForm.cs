using System.Windows.Forms;
using TORLAFEN.Chart.Alerts;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// The chart's alerts, beside the panel: edit one, or remove it.
	/// </summary>
	internal class AlertsForm : ListForm
	{
		/// <summary>
		/// Shown modeless, so the chart can change while it is open. The rows are filled only here.
		/// </summary>
		private AlertsForm(SimpleChartPanel panel) : base("Alerts", "Alert", "Message")
		{
			foreach (Alert alert in panel.Profile.Alerts.List)
				List.Items.Add(new ListViewItem(new string[] { alert.Expression.ToString(), alert.Message }) { Tag = alert });
			AddButton("Remove", (s, e) =>
			{
				ListViewItem item = Selected;
				if (item != null)
				{
					panel.Profile.Alerts.Remove((Alert)item.Tag);
					// The alert leaves the profile before its row is removed.
					item.Remove();
				}
			});
			AddButton("Properties", (s, e) =>
			{
				ListViewItem item = Selected;
				if (item != null && AlertForm.Execute((Alert)item.Tag, panel.chart))
				{
					// Row text is refreshed only when AlertForm.Execute reports that the alert was
					// changed.
					item.SubItems[0].Text = ((Alert)item.Tag).Expression.ToString();
					item.SubItems[1].Text = ((Alert)item.Tag).Message;
				}
			});
		}

		public static void Show(SimpleChartPanel panel)
		{
			new AlertsForm(panel).Show(panel.FindForm());
		}
	}
}
