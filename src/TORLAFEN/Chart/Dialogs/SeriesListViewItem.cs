/*
 * Lists a time series as a row: its title, then its attribute name.
 */
namespace TORLAFEN.Chart.Dialogs {

	using System.Windows.Forms;

	class SeriesListViewItem : ListViewItem {

		public TimeSeriesBase TimeSeries;

		public SeriesListViewItem(TimeSeriesBase TimeSeries) {
			this.TimeSeries = TimeSeries;
			Update();
		}

		public void Update() {
			// Clearing keeps repeated Update calls from stacking extra attribute columns.
			SubItems.Clear();
			Text = TimeSeries.Title;
			SubItems.Add(TimeSeries.Attribute.Name);
		}
	}
}
