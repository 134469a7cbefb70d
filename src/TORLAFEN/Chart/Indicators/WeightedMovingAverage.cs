using System.Drawing;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// Linearly weighted average: the newest value weighs Window, the oldest 1.
	/// </summary>
	[TimeSeries("Weighted Moving Average", "WMA", "Moving Averages", AreaScale.Any)]
	public class WeightedMovingAverage : PeriodicIndicator
	{
		public WeightedMovingAverage()
		{
			Window = 14;
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get { return new DataSeries[] { new DataSeries(this, "WMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Orange)) }; }
		}

		protected override double CalculateWindow(double[] data, int Window)
		{
			double sum = 0, weights = 0;
			for (int k = 0; k < Window; k++)
			{
				// data[0] weighs Window, so it is the newest. For Window 3 and data {3, 2, 1}: (9
				// + 4 + 1) / 6 ≈ 2.33.
				sum += data[k] * (Window - k);
				weights += Window - k;
			}
			return sum / weights;
		}
	}
}
