using System.Windows.Forms;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// The profile's series: edit the properties of one, or remove it (the master series stays).
	/// </summary>
	internal class SeriesListForm : ListForm
	{
		private SeriesListForm(ChartProfile profile) : base("Series", "Series", "Indicator")
		{
			foreach (TimeSeriesBase series in profile.TimeSeries)
				List.Items.Add(new SeriesListViewItem(series));
			AddButton("Remove", (s, e) =>
			{
				SeriesListViewItem item = Selected as SeriesListViewItem;
				// The master series is never removed. For it the button does nothing.
				if (item != null && item.TimeSeries != profile.MasterSeries)
				{
					item.TimeSeries.Delete();
					item.Remove();
				}
			});
			AddButton("Properties", (s, e) =>
			{
				SeriesListViewItem item = Selected as SeriesListViewItem;
				bool setDefault = false;
				// The row is refreshed only when the edit is confirmed.
				if (item != null && PropertyDialog.EditChartObject(item.TimeSeries, item.TimeSeries.Title, ref setDefault))
					item.Update();
			});
		}

		public static void Execute(IWin32Window owner, ChartProfile profile)
		{
			using (SeriesListForm form = new SeriesListForm(profile))
				form.ShowDialog(owner);
		}
	}
}
