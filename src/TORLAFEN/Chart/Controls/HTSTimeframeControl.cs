using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Drop-down of HTSTimeframeEditor: a series follows the chart's timeframe, or has its own.
	/// </summary>
	public class HTSTimeframeControl : UserControl
	{
		private readonly CheckBox chartWide = new CheckBox { Text = Resources.Localize("Chart timeframe"), Dock = DockStyle.Top };
		private readonly TimeframeControl timeframe = new TimeframeControl { Dock = DockStyle.Fill };

		public HTSTimeframeControl(HistorySeriesTimeframe value, HistoryTimeSeries series)
		{
			chartWide.Checked = value.ChartWide;
			timeframe.Timeframe = value.Timeframe;
			// The timeframe can be edited only while the series does not follow the chart's
			// timeframe.
			timeframe.Enabled = !value.ChartWide;
			chartWide.CheckedChanged += (s, e) => timeframe.Enabled = !chartWide.Checked;
			Controls.Add(timeframe);
			Controls.Add(chartWide);
			Height = timeframe.Height + chartWide.Height;
			Width = timeframe.Width;
		}

		public HistorySeriesTimeframe HistorySeriesTimeframe
		{
			// A new value is built on each read. The picked timeframe is kept even when ChartWide
			// is set.
			get { return new HistorySeriesTimeframe(chartWide.Checked, timeframe.Timeframe); }
		}
	}
}
