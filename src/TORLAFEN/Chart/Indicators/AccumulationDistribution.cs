/*
 * Computes an accumulation/distribution line: each bar's volume is weighted by where the close
 * sits inside the high–low range. Each weighted value goes into a Summator started with Window,
 * and its running Sum is written to the single A/D subseries.
 */
using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Accumulation/Distribution", "A/D", "Volumes", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class AccumulationDistribution : PeriodicIndicator
	{
		Summator _Sum = new Summator();

		public AccumulationDistribution()
		{
			Window = 14;
		}

		protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "A/D", System.Drawing.Color.CornflowerBlue));
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			int iStart = _Sum.Start(arg.Start, Window);
			int iEnd = arg.End;
			for (int i = iStart; i < iEnd; i++)
			{
				double high = arg.High[i, SeriesOrder.Direct];
				double low = arg.Low[i, SeriesOrder.Direct];
				double close = arg.Close[i, SeriesOrder.Direct];
				double volume = arg.Volume[i, SeriesOrder.Direct];
				double hl = high - low;
				double value = 0;
				// A bar whose high equals its low contributes 0, which avoids a division by zero.
				// For example, high 10, low 8, close 9.5 and volume 100 give 100 * (1.5 - 0.5) / 2
				// = 50.
				if (hl != 0)
				{
					value = volume * ((close - low) - (high - close)) / hl;
				}
				_Sum.Add(i, value);
				arg.RArray[i, 0] = _Sum.Sum;
			}
		}
	}
}
