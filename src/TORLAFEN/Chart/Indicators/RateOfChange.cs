/*
 * Plots the percentage change of the input from Window bars earlier.
 */
using System;



using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Rate Of Change", "RoC", "Oscillator", AreaScale.Free)]
	public class RateOfChange : PeriodicIndicator
	{
		public RateOfChange()
		{
			Window = 14;
		}

		protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "RoC", System.Drawing.Color.IndianRed));
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			for (int i = arg.Start; i < arg.End; i++)
			{
				// Near the start the reference bar is clamped to bar 0, so with Window 14, bar 5
				// is compared with bar 0. A zero reference gives 0; otherwise, going from 50 to 55
				// gives 10.
				double value = arg.Input[Math.Max(0, i - Window), SeriesOrder.Direct];
				if (value == 0) arg.RArray[i, 0] = 0;
				else arg.RArray[i, 0] = (arg.Input[i, SeriesOrder.Direct] - value) / value * 100;
			}
		}
	}
}
