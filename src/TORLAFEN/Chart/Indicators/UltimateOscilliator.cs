/*
 * Computes an oscillator from stock bars. For each bar, the value from AverageTrueRange.Calculate
 * and the close minus CalculateTrueLow are summed over fast, median and slow windows. The three
 * sum ratios are then blended with weights taken from the window lengths. Six Summator instances
 * keep the running sums, and each call to Recalculate restarts them.
 */
using TORLAFEN.Chart.Details;
using System.Drawing;
using System.ComponentModel;
using TORLAFEN.UI;
using TORLAFEN.Chart;
using TORLAFEN.Chart.BaseSeries;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// SourceScale Stock makes UpdateFeed accept only HistoryTimeSeries feeds.
	/// </summary>
	[TimeSeries("Ultimate Oscillator", "UltOsc", "Oscillator", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class UltimateOscilliator : Indicator
	{
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries[] { new DataSeries(this, "UltOsc", System.Drawing.Color.Red) };
			}
		}
		private int _FastWindow = 7;
		private int _SlowWindow = 28;
		private int _MedianWindow = 14;

		/// <summary>
		/// Fast window
		/// </summary>
		[Description("Fast window")]
		[DisplayName("Fast")]
		[XmlSerializable]
		[Category("Periods")]
		public int FastWindow
		{
			get
			{
				return _FastWindow;
			}
			set
			{
				if (_FastWindow != value)
				{
					_FastWindow = value;
					// Each window change triggers a full recalculation from index 0.
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>
		/// Slow window
		/// </summary>
		[Description("Slow window")]
		[DisplayName("Slow")]
		[XmlSerializable]
		[Category("Periods")]
		public int SlowWindow
		{
			get
			{
				return _SlowWindow;
			}
			set
			{
				if (_SlowWindow != value)
				{
					_SlowWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>
		/// Median window
		/// </summary>
		[Description("Median window")]
		[DisplayName("Median")]
		[XmlSerializable]
		[Category("Periods")]
		public int MedianWindow
		{
			get
			{
				return _MedianWindow;
			}
			set
			{
				if (_MedianWindow != value)
				{
					_MedianWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}


		Summator Slow = new Summator();
		Summator Median = new Summator();
		Summator Fast = new Summator();

		Summator SlowTL = new Summator();
		Summator MedianTL = new Summator();
		Summator FastTL = new Summator();

		public override void Recalculate(RecalculateArg arg)
		{
			// Slow.Start gives the index to begin from, and every summator starts there so the six
			// sums cover the same bars.
			int start = Slow.Start(arg.Start, SlowWindow);
			Fast.Start(start, FastWindow);
			Median.Start(start, MedianWindow);

			SlowTL.Start(start, SlowWindow);
			FastTL.Start(start, FastWindow);
			MedianTL.Start(start, MedianWindow);

			for (int i = arg.End, j = start; j < i; j++)
			{
				double v = AverageTrueRange.Calculate(arg.Stock, j);
				double tl = AverageTrueRange.CalculateTrueLow(arg.Stock, j);
				
				double cl = arg.Close[j, SeriesOrder.Direct] - tl;
				
				Slow.Add(j, v);
				Median.Add(j, v);
				Fast.Add(j, v);

				SlowTL.Add(j, cl);
				MedianTL.Add(j, cl);
				FastTL.Add(j, cl);
				
				// A zero range sum gives 0 instead of dividing by zero.
				if (Slow.Sum == 0 || Fast.Sum == 0 || Median.Sum == 0)
					arg.RArray[j, 0] = 0;
				else
				{
					// With the default windows 7, 14 and 28, k1 is 4 and k2 is 2. If every ratio
					// is 0.5, the result is (2 + 1 + 0.5) / 7 = 0.5, stored as 50.
					double k1 = 1.0 * SlowWindow / FastWindow;
					double k2 = 1.0 * SlowWindow / MedianWindow;
					double v1 = FastTL.Sum / Fast.Sum * k1;
					double v2 = MedianTL.Sum / Median.Sum * k2;
					double v3 = SlowTL.Sum / Slow.Sum;
					double res = (v1 + v2 + v3) / (k1 + k2 + 1);
					arg.RArray[j, 0] = res * 100;
				}
			}
		}
	}
}
