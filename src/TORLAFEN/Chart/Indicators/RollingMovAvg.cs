/*
 * Smooths the input with factor K: each non-empty bar outputs K times its value plus (1 - K) times
 * the previous output, and empty bars output NaN.
 */
namespace TORLAFEN.Chart.Indicators {
	using TORLAFEN.Chart.Details;
	using TORLAFEN.Chart.BaseSeries;
	using TORLAFEN.UI;
	using System.Drawing;
	using System.ComponentModel;

	[TimeSeries("Rolling Moving Average", "RMA", "Moving Averages", AreaScale.Any)]
	public class RollingMovAvg : Indicator {

		double _K = 0.1;

		#region implementation

		/// <summary>
		/// Koefficient of indicator
		/// </summary>
		[XmlSerializable, Description("Koefficient of indicator"), Category("Data")]
		public double K {
			get { return _K; }
			set {
				// The change notification is raised only when K really changes.
				if (_K != value) {
					_K = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		protected override internal DataSeries[] DefaultSubseries {
			get {
				return TORLAFEN.Chart.Tools.ToArray<DataSeries>(new DataSeries(this, "RMA",
					System.Drawing.Color.BlueViolet));
			}
		}

		public override void Recalculate(RecalculateArg arg) {
			double S = double.NaN;
			SeriesReference source = this.SourceSeriesRef;
			int start = arg.Start;
			// A partial recalculation resumes the chain from the stored result of the bar before
			// Start.
			if (start > 0) {
				S = arg.RArray[start - 1, 0];
			}
			// With no usable previous result the chain is seeded from the first non-empty input bar, so the
			// first output equals that input.
			if (double.IsNaN(S) && !arg.Input.IsEmpty(start)) {
				S = (double)arg.Input[start, SeriesOrder.Direct];
			}
			for (int i = start; i < arg.End; i++) {
				// An empty bar writes NaN but leaves S untouched, so smoothing continues across
				// the gap.
				if (arg.Input.IsEmpty(i))
					arg.RArray[i, 0] = double.NaN;
				else {
					double newValue = arg.Input[i, SeriesOrder.Direct];
					// If the bar at Start was empty and S is still NaN, the first later non-empty
					// bar seeds the chain.
					if (double.IsNaN(S))
						S = newValue;
					// With K 0.1, previous output 10 and input 20, the output is 0.1·20 + 0.9·10 =
					// 11.
					newValue = K * newValue + (1 - K) * S;
					arg.RArray[i, 0] = newValue;
					S = newValue;
				}
			}
		}
		#endregion
	}
}
