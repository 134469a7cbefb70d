/*
 * Holds the running state of Kaufman's adaptive average so it can be recalculated incrementally.
 * Start restarts from index 0 whenever recalculation begins before the last index seen, and Add
 * folds in one value per index.
 */
namespace TORLAFEN.Chart.Indicators
{
	public class KAMASummator
	{
		double yesterday = 0;
		double pre_yesterday;
		double FastSC = 2.0 / (2 + 1);
		double SlowSC = 2.0 / (30 + 1);
		int Bookmark = System.Int32.MaxValue;
		double SSC;
		int Window;

		internal int Start(int start, int window) {
			Window = window;
			if (start < Bookmark) {
				start = 0;
				yesterday = double.NaN;
				// With ER taken as 0 the constant is SlowSC squared, (2/31)^2 ≈ 0.0042; Add
				// replaces it before use.
				SSC = 0*(FastSC - SlowSC) + SlowSC;
				SSC *= SSC;
			}
			return start;
		}

		public void Add(int indx, double value, double ER) {
			// Adding the same index again restores the value from before that index, so an updated
			// last bar replaces its earlier result instead of compounding.
			if (indx == Bookmark) {
				yesterday = pre_yesterday;
			}
			else {
				pre_yesterday = yesterday;
				Bookmark = indx;
			}
			if (double.IsNaN(yesterday)) {
				yesterday = value;
				return;
			}
			// ER 1 gives (2/3)^2 ≈ 0.444 and ER 0 gives about 0.0042.
			SSC = ER * (FastSC - SlowSC) + SlowSC;
			SSC *= SSC;
			double newValue = yesterday + SSC * (value - yesterday);
			// Indexes below Window output the raw value.
			if (indx < Window) {
				yesterday = value;
				return;
			}

			yesterday = newValue;
		}

		public double Average {
			get {
				return yesterday;
			}
		}

		public double Yesterday {
			get {
				return pre_yesterday;
			}
		}
	}
}
