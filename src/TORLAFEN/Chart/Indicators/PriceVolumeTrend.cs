/*
 * Builds a cumulative price-volume trend from stock bars. Each bar adds column 4 times the
 * fractional change of column 3 to the previous result, starting from 0 at bar 0.
 */
namespace TORLAFEN.Chart.Indicators {
	using TORLAFEN.Chart.Details;

	[TimeSeries("Price Volume Trend", "PVT", "Volumes", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class PriceVolumeTrend : Indicator {

		#region Implementation

		protected override internal DataSeries[] DefaultSubseries {
			get {
				return Tools.ToArray<DataSeries>(
					new DataSeries(this, "PVT", System.Drawing.Color.DeepPink));
			}
		}

		public override void Recalculate(RecalculateArg arg) {
			for (int i = arg.Start; i < arg.End; i++) {
				if (i == 0) {
					arg.RArray[0, 0] = 0;
				}
				else {
					// Continuing from Start reads the result already stored for the previous bar.
					double value = arg.RArray[i - 1, 0];
					double V = arg.Stock[i, 4];
					double Pcurr = arg.Stock[i, 3];
					double Plast = arg.Stock[i - 1, 3];
					// With a previous value of 100, a new value of 102 and 1000 in column 4, the
					// bar adds 20. A zero previous value carries the result over unchanged.
					if (Plast != 0) value += V * (Pcurr - Plast) / Plast;
					arg.RArray[i, 0] = value;
				}
			}
		}
		#endregion
	}
}
