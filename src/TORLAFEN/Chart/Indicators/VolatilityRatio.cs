/*
 * Divides each bar's true range by the average true range. The average comes from an inner
 * AverageTrueRange, run with the same Window into a local buffer and read back at i - arg.Start.
 */
using System;


using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Volatility Ratio", "VR", "Volatility", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class VolatilityRatio : PeriodicIndicator
	{
		AverageTrueRange _ATR = new AverageTrueRange();
		public VolatilityRatio()
		{
			Window = 14;
		}

		protected	internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
		{
			get
			{
				return new TORLAFEN.Chart.Details.DataSeries[] { new DataSeries(this, "VR", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)) };
			}
		}

		public override void  Recalculate(RecalculateArg arg)
		{
			_ATR.Window = Window;
			// Calculate internal Average True Range
			double[] atr = new double[arg.End - arg.Start + 1];
			_ATR.Recalculate(new RecalculateArg(arg.Input, new SimpleSeries(atr, arg.Start), arg.Stock, arg.Start, arg.End));
			for (int i = arg.Start; i < arg.End; i++)
			{
				double current_high = arg.High[i, SeriesOrder.Direct];
				double current_low = arg.Low[i, SeriesOrder.Direct];
				double hml = current_high - current_low;
				// Bar 0 uses high - low only. Later bars also consider the distance of the high
				// and the low from the previous close.
				if (i > 0)
				{
					double prev_close = arg.Close[i - 1, SeriesOrder.Direct];
					hml = Math.Max(Math.Max(hml, Math.Abs(current_high - prev_close)), Math.Abs(current_low - prev_close));
				}

				double _atr = atr[i - arg.Start];
				// A zero ATR gives NaN rather than a division by zero. Otherwise, a true range of
				// 3 over an ATR of 2 gives 1.5.
				if (_atr != 0)
				{
					arg.RArray[i, 0] = hml / _atr;
				}
				else
				{
					arg.RArray[i, 0] = double.NaN;
				}
			}
		}

	}
}
