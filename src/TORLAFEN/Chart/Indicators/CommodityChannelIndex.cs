using System;
using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// Commodity Channel Index: distance of the typical price (H+L+C)/3 from its average over the
	/// window, in units of 0.015 mean deviations.
	/// </summary>
	[TimeSeries("Commodity Channel Index", "CCI", "Oscillator", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class CommodityChannelIndex : PeriodicIndicator
	{
		public CommodityChannelIndex()
		{
			Window = 14;
		}

		protected internal override DataSeries[] DefaultSubseries
		{
			get { return new DataSeries[] { new DataSeries(this, "CCI", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)) }; }
		}

		private double Typical(StockArray stock, int i)
		{
			return (stock.High[i, SeriesOrder.Direct] + stock.Low[i, SeriesOrder.Direct] + stock.Close[i, SeriesOrder.Direct]) / 3;
		}

		public override void Recalculate(RecalculateArg arg)
		{
			for (int i = arg.Start; i < arg.End; i++)
			{
				// Near the start the window is shorter. At i = 3 with Window 14, bars 0 to 3 are
				// used.
				int first = Math.Max(0, i - Window + 1);
				double average = 0, deviation = 0;
				for (int j = first; j <= i; j++)
					average += Typical(arg.Stock, j);
				average /= i - first + 1;
				for (int j = first; j <= i; j++)
					deviation += Math.Abs(Typical(arg.Stock, j) - average);
				deviation /= i - first + 1;
				// A flat window with zero mean deviation gives 0 rather than dividing by zero. For
				// example, typical 10, average 8 and deviation 1 give 2 / 0.015 ≈ 133.3.
				arg.RArray[i, 0] = deviation == 0 ? 0 : (Typical(arg.Stock, i) - average) / (0.015 * deviation);
			}
		}
	}
}
