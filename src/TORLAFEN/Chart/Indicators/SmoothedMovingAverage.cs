/*
 * Computes a smoothed moving average over Window values, 14 by default, using a SmoothedSummator.
 * Recalculate resumes at the index returned by Start. For each index up to End, it feeds the input
 * value and writes the running Average into column 0.
 */
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>Indicator shows the smoothed average value of the previous periods</summary>
	[TimeSeries("Smoothed Moving Average", "SMMA", "Moving Averages", AreaScale.Any)]
	public class SmoothedMovingAverage : PeriodicIndicator
	{
		private SmoothedSummator _Summator = new SmoothedSummator();

		/// <summary>Default constructor </summary>
		public SmoothedMovingAverage()
		{
			Window = 14;
		}

		/// <summary>Provides default for subseries </summary>
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				var ds = new DataSeries(this, "SMMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red));
				return new[] { ds };
			}
		}


		public override void Recalculate(RecalculateArg arg)
		{
			var start = _Summator.Start(arg.Start, Window);
			for (var index = start; index < arg.End; index++)
			{
				var v = arg.Input[index, SeriesOrder.Direct];
				// A NaN input is not added, but its index still receives the summator's current
				// Average.
				if (!double.IsNaN(v)) _Summator.Add(index, v);
				arg.RArray[index, 0] = _Summator.Average;
			}
		}
	}
}
