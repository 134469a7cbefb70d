using System;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>Indicator &quot;Money Flow Index&quot;</summary>
	[TimeSeries("Money Flow Index", "MFI", "Volumes", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class MoneyFlow : PeriodicIndicator
	{
		private Summator _Positive = new Summator();
		private Summator _Negative = new Summator();

		/// <summary>Default constructor </summary>
		public MoneyFlow()
		{
			Window = 14;
		}

		/// <summary>Provides default for subseries </summary>
		protected internal override DataSeries[] DefaultSubseries
		{
			get { return Tools.ToArray(new DataSeries(this, "MFI", System.Drawing.Color.Black)); }
		}


		public override void Recalculate(RecalculateArg arg)
		{
			var start = _Positive.Start(arg.Start, Window);
			_Negative.Start(arg.Start, Window);
			for (var i = start; i < arg.End; i++)
			{
				var TP = TypicalPrice.Calculate(arg.Stock, i);
				// For the first bar the previous typical price is the bar itself, so it counts as
				// neither positive nor negative flow.
				var prevTP = TypicalPrice.Calculate(arg.Stock, Math.Max(i - 1, 0));
				var curVolume = TP * arg.Volume[i, SeriesOrder.Direct];
				var curPos = 0.0;
				var curNeg = 0.0;
				// Equal typical prices, within the EqualDouble tolerance, add zero to both sums.
				if (!TORLAFEN.UI.Tools.EqualDouble(TP, prevTP))
				{
					if (TP > prevTP)
						curPos = curVolume;
					else
						curNeg = curVolume;
				}
				// Both summators are fed on every bar, zeros included, so their windows stay
				// aligned.
				_Positive.Add(i, curPos);
				_Negative.Add(i, curNeg);
				var posSum = _Positive.Sum;
				var negSum = _Negative.Sum;
				// With no negative flow but some positive flow the index gives 100; with no flow
				// at all it gives 0. For example, sums of 30 and 10 give a ratio of 3 and an index of 75.
				var MFR = negSum != 0 ? posSum / negSum : 0;
				arg.RArray[i, 0] = negSum == 0 && posSum != 0 ? 100 : (100 - 100 / (1 + MFR));
			}
		}
	}
}
