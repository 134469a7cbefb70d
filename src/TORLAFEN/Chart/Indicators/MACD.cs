/*
 * Computes MACD. It takes the gap between fast and slow exponential averages of the price input,
 * then a signal average of that gap, then the difference between the two as a histogram. A real
 * change to any window raises an Insert data change, which triggers recalculation. Results fill
 * the three sub-series in the order of DefaultSubseries.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// Moving Average Convergence/Divergence
	/// </summary>
	[TimeSeries("MACD", "MACD", "Trend Followers", AreaScale.Free, SourceScale = AreaScale.Price)]
	public class MACD : Indicator
	{
		
		private int _FastWindow = 12;
		/// <summary>
		/// Window size of fast moving average
		/// </summary>
		[DisplayName("Fast Period"), Category("Periods"), Description("Window size of fast moving average")]
		[XmlSerializable]
		public int FastWindow {
			get { return _FastWindow; }
			set {
				// Setting the current value again raises no change.
				if(_FastWindow != value) {
					_FastWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		private int _SlowWindow = 26;
		/// <summary>
		/// Window size of slow moving average
		/// </summary>
		[DisplayName("Slow Period"), Category("Periods"), Description("Window size of slow moving average"),
		XmlSerializable]
		public int SlowWindow {
			get { return _SlowWindow; }
			set {
				if(_SlowWindow != value) {
					_SlowWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		int _SignalWindow = 9;
		/// <summary>
		/// Window size of signal moving average
		/// </summary>
		[DisplayName("Signal Period"), Category("Periods"), Description("Window size of signal moving average"),
		XmlSerializable]
		public int SignalWindow {
			get { return _SignalWindow; }
			set {
				if(_SignalWindow != value) {
					_SignalWindow = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		EMASummator _Fast = new EMASummator();
		EMASummator _Slow = new EMASummator();
		EMASummator _Signal = new EMASummator();
		/// <summary>
		/// Column 0 is the histogram, 1 the MACD line and 2 the signal, matching the RArray indices
		/// in Recalculate.
		/// </summary>
		protected internal override DataSeries[] DefaultSubseries {
			get { return new DataSeries[]{
					new DataSeries(this, "Histogram", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Red)),
					new DataSeries(this, "MACD", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)),
					new DataSeries(this, "Signal", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Plum))
				};
			}
		}

		public override void Recalculate(RecalculateArg arg) {
			// Each summator restarts from arg.Start with its own window. The loop begins at the
			// index returned by the fast summator.
			int FastStart = _Fast.Start(arg.Start, FastWindow);
			int End = arg.End;
			int SlowStart = _Slow.Start(arg.Start, SlowWindow);
			int SignalStart = _Signal.Start(arg.Start, SignalWindow);
			int Start = FastStart;
			for(int i = Start; i < End; i++) {
				// Each input feeds both averages, and their gap feeds the signal average. Example:
				// fast 10.5 and slow 10.0 give MACD 0.5. A signal of 0.3 then gives a histogram of
				// 0.2.
				double d = arg.Input[i, BaseSeries.SeriesOrder.Direct];
				_Fast.Add(i, d);
				_Slow.Add(i, d);
				double md = _Fast.Average - _Slow.Average;
				arg.RArray[i, 1] = md;
				_Signal.Add(i, md);

				double ds = _Signal.Average;
				arg.RArray[i, 2] = ds;
				arg.RArray[i, 0] = md - ds;
			}
		}


		/// <summary>
		/// Adds the slow and signal windows, 26 + 9 = 35 by default, because the signal averages
		/// MACD values that already need the slow window.
		/// </summary>
		protected internal override int MinPointCount {
			get {
				return SlowWindow + SignalWindow;
			}
		}

	}
}
