/*
 * Per-series timeframe setting: either follow the chart (ChartWide) or use its own Timeframe.
 * Equals treats any two chart-wide settings as equal whatever their Timeframe, and otherwise
 * compares the timeframes.
 */
using TORLAFEN.Data;
using TORLAFEN.UI;
using System.Xml.Serialization;
using System.ComponentModel;
using TORLAFEN.Chart.Controls;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace TORLAFEN.Chart
{
	[Editor(typeof(HTSTimeframeEditor), typeof(UITypeEditor))]
	[XmlSerializable()]
	public class HistorySeriesTimeframe
	{
		public Timeframe Timeframe = new Timeframe();
		public bool ChartWide = true;
		public HistorySeriesTimeframe()
		{
		}

		public HistorySeriesTimeframe(bool ChartWide, Timeframe Timeframe)
		{
			this.ChartWide = ChartWide;
			this.Timeframe = Timeframe;
		}

		public override string ToString()
		{
			// Chart-wide hides the stored timeframe from the text.
			if (ChartWide)
				return "Chart-wide";
			return Timeframe.ToString();
		}

		public override bool Equals(object obj)
		{
			HistorySeriesTimeframe timeframe = obj as HistorySeriesTimeframe;
			if (timeframe == null)
				return false;
			if (ChartWide != timeframe.ChartWide)
				return false;
			return (ChartWide || (Timeframe == timeframe.Timeframe));
		}
	}
}
