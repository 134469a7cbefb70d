/*
 * Computes the Relative Strength Index from two EMASummator averages over Window bars (20 by
 * default), one of per-bar gains and one of per-bar losses, and scales their ratio to a 0-100
 * range.
 */
namespace TORLAFEN.Chart.Indicators {
	using TORLAFEN.Chart.Details;
	using TORLAFEN.Chart.BaseSeries;
	using TORLAFEN.UI;
	using System;
	using System.Drawing;

	[TimeSeries("Relative Strength Index", "RSI", "Oscillator", AreaScale.Percent, SourceScale = AreaScale.Price)]
	public class RelativeStrengthIndex : PeriodicIndicator {

		EMASummator _Upward = new EMASummator();
		EMASummator _Downward = new EMASummator();

		public RelativeStrengthIndex()
			: base() {
			Window = 20;
		}

		#region implementation

		protected override internal DataSeries[] DefaultSubseries {
			get {
				return TORLAFEN.Chart.Tools.ToArray<DataSeries>(
					new DataSeries(this, "RSI", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.DarkCyan)));
			}
		}

		public override void Recalculate(RecalculateArg arg) {
			int totalLength = _Upward.Start(arg.Start, Window);
			// Both summators restart from the same arg.Start, and the loop begins at the index the
			// second one returns.
			totalLength = _Downward.Start(arg.Start, Window);
			for (int i = totalLength; i < arg.End; i++) {
				double curValue = arg.Input[i, SeriesOrder.Direct];
				double lastValue = curValue;
				// Bar 0 is compared with itself, so its change is 0.
				if (i > 0) {
					lastValue = arg.Input[i - 1, SeriesOrder.Direct];
				}
				double upward = 0;
				double downward = 0;
				double change = curValue - lastValue;
				// A zero change adds 0 to both averages.
				if (change > 0) {
					upward = change;
				} else {
					downward = -change;
				}
				_Upward.Add(i, upward);
				_Downward.Add(i, downward);

				// With an average gain of 3 and an average loss of 1, RS is 3 and the output 75. A
				// zero loss average with gains makes RS infinite, giving 100.
				double RS = _Upward.Average / _Downward.Average;
				// Equal averages, including both zero, force RS to 1, so the output is 50.
				if (TORLAFEN.UI.Tools.EqualDouble(_Downward.Average, _Upward.Average))
					RS = 1;
				arg.RArray[i, 0] = 100 - (100 / (1 + RS));
			}
		}
		#endregion
	}
}
