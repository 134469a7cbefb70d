// Kaufman's adaptive moving average
namespace TORLAFEN.Chart.Indicators {
	using TORLAFEN.Chart.Details;
	using TORLAFEN.Chart.BaseSeries;
	using TORLAFEN.UI;
	using System;
	using System.Drawing;

	[TimeSeries("Kaufman's Adaptive Moving Average", "KAMA", "Moving Averages", AreaScale.Any)]
	public class KaufmanMovingAverage : PeriodicIndicator {
		KAMASummator _Summator = new KAMASummator();

		public KaufmanMovingAverage() {
			Window = 10;
		}

		#region implementation

		protected override internal DataSeries[] DefaultSubseries {
			get {
				return TORLAFEN.Chart.Tools.ToArray<DataSeries>(
					new DataSeries(this, "KAMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Brown)));
			}
		}

		/// Kaufman's Adaptive Moving Averages
		public override void Recalculate(RecalculateArg arg) {
			// The summator returns 0 when recalculation restarts, and the loop starts at the index
			// it returns.
			int totalLength = _Summator.Start(arg.Start, Window);

			for (int i = totalLength; i < arg.End; i++) {
				// The efficiency ratio is the net move over Window bars divided by the sum of the
				// absolute bar-to-bar moves. For 10, 11, 12 it is 1, and for 10, 12, 10 it is 0.
				int prevIdx = Math.Max(0, i - Window);
				// efficiency ratio
				double numerator = Math.Abs(arg.Input[prevIdx, SeriesOrder.Direct]
					- arg.Input[i, SeriesOrder.Direct]);
				double denominator = 0D;
				for (int k = prevIdx + 1; k <= i; k++) {
					double diff = arg.Input[k, SeriesOrder.Direct] -
						arg.Input[Math.Max(0, k - 1), SeriesOrder.Direct];
					denominator += Math.Abs(diff);
				}
				// Flat input, and bar 0, where the inner loop adds nothing, give a near-zero
				// denominator and an ER of 1.
				double ER = Math.Abs(denominator) > 1e-8 ? (numerator / denominator) : 1;
				_Summator.Add(i, (double)arg.Input[i, SeriesOrder.Direct], ER);
				// The value written is the summator's current average for this index.
				arg.RArray[i, 0] = _Summator.Average;
			}
		}
		#endregion
	}
}
