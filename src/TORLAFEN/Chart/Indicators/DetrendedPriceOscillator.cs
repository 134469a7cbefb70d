/*
 * Subtracts a moving average of the input, taken Window / 2 + 1 bars earlier, from each input
 * value; the default window is 14.
 */
using System;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Detrended Price Oscillator", "DPO", "Oscillator", AreaScale.Free)]
	public class DetrendedPriceOscillator : PeriodicIndicator
	{
		private MovingAverage _MA = new MovingAverage();

		public DetrendedPriceOscillator()
		{
			Window = 14;
		}
		
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "DPO", (ChartStyle)System.Drawing.Color.DarkSeaGreen));
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			_MA.Window = Window;
			// The average is written into this local array; SimpleSeries is given arg.Start as its
			// starting index.
			double[] MA = new double[arg.End - arg.Start + 1];
			_MA.Recalculate(new RecalculateArg(arg.Input, new SimpleSeries(MA, arg.Start), 
				arg.Stock, arg.Start, arg.End));
			for (int i = arg.Start; i < arg.End; i++)
			{
				double Close = arg.Input[i, SeriesOrder.Direct];
				// The average is taken Window / 2 + 1 bars back, for example 8 bars with Window
				// 14; the first bars of the range, which have nothing that far back, all use
				// MA[0].
				double m = MA[Math.Max(0, i - arg.Start - (Window / 2 + 1))];
				arg.RArray[i, 0] = Close - m;
			}
		}
	}
}
