/*
 * Marks five-bar fractals. A bar whose column-0 stock value is strictly above the two bars on each
 * side has that value copied to result column 0. A bar whose column-1 value is strictly below its
 * four neighbours has that value copied to column 1. Every other scanned bar gets NaN.
 */
using TORLAFEN.Chart.BaseSeries;
using System.Drawing;
using TORLAFEN.Chart.Details;


namespace TORLAFEN.Chart.Indicators {
	/// <summary>
	/// The Fractals Indicator
	/// </summary>
	[TimeSeries("Fractals", "Fractals", "Channels", AreaScale.Price, SourceScale = AreaScale.Stock)]
	public class Fractals : Indicator {
		#region ----- constructor -----
		public Fractals() { }
		#endregion

		protected internal override DataSeries[] DefaultSubseries {
			get {
				ChartStyle DefaultStyleUpperFractal = new ChartStyle(SeriesChartType.Point, System.Drawing.Color.Blue);
				ChartStyle DefaultStyleLowerFractal = new ChartStyle(SeriesChartType.Point, System.Drawing.Color.Red);
				DefaultStyleUpperFractal.MarkerStyle = MarkerStyle.Diamond;
				DefaultStyleLowerFractal.MarkerStyle = MarkerStyle.Diamond;

				return new DataSeries[] { new DataSeries(this, "FractUp", DefaultStyleUpperFractal), new DataSeries(this, "FractDown", DefaultStyleLowerFractal) };
			}
		}
		/// <summary>
		/// Calculates the specified indicator values.
		/// </summary>
		/// <param name="arg">The arg.</param>
		public override void Recalculate(RecalculateArg arg) {
			// Goes back two bars because new data can change whether the two bars before Start are
			// fractals, and the minimum of 2 keeps bar-2 in range; Start 10 and End 20 rescan bars
			// 8 to 17.
			int start = System.Math.Max(2, arg.Start - 2);

			for (int bar = start; bar < arg.End - 2; ++bar) {
				//upper fractal
				double price = arg.Stock[bar, 0];
				bool isFractal = true;
				for (int i = -2; i <= 2; ++i) {
					if (i == 0) continue;
					// A neighbour equal to the candidate disqualifies it as well.
					if (arg.Stock[bar + i, 0] >= price) {
						isFractal = false;
						break;
					}
				}
				if (isFractal) {
					arg.RArray[bar, 0] = price;
				} else {
					arg.RArray[bar, 0] = double.NaN;
				}

				//lower fractal
				price = arg.Stock[bar, 1];
				isFractal = true;
				for (int i = -2; i <= 2; ++i) {
					if (i == 0) continue;
					if (arg.Stock[bar + i, 1] <= price) {
						isFractal = false;
						break;
					}
				}
				if (isFractal) {
					arg.RArray[bar, 1] = price;
				} else {
					arg.RArray[bar, 1] = double.NaN;
				}
			}
		}
	}
}
