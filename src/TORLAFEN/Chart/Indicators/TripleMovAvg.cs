/*
 * Draws three Summator averages of one input over slow, median and fast periods as three lines.
 * Each line's colour is a separate grid property. Period setters enforce minimum values and
 * trigger recalculation. The inherited Color and ChartType are hidden from the grid, leaving the
 * per-line colours.
 */
using System.ComponentModel;
using w = System.Windows.Forms;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Controls;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators {
	[TimeSeries("Triple Moving Average","Triple","Moving Averages",AreaScale.Any)]
	public class TripleMovAvg: Indicator {
		Summator Slow = new Summator();
		Summator Median = new Summator();
		Summator Fast = new Summator();
		private int _SlowPeriod = 13;
		[XmlSerializable,Browsable(true),Description("Slow Period"),
		DisplayName("Slow"),Category("Periods")]
		public  int SlowPeriod {
			get { return _SlowPeriod; }
			set {
				// Values of 3 or less and repeats are ignored. Setting 3 keeps 13, while 4 is
				// applied.
				if(_SlowPeriod != value && value > 3) {
					_SlowPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		private int _MedianPeriod = 8;
		[XmlSerializable,Category("Periods"),Browsable(true),Description("Median Period"),
		DisplayName("Median")]
		public  int MedianPeriod {
			get { return _MedianPeriod; }
			set {
				// Values of 2 or less are ignored.
				if(_MedianPeriod != value && value > 2) {
					_MedianPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		private int _FastPeriod = 5;
		[XmlSerializable,Browsable(true),Description("Fast Period"),
		DisplayName("Fast"),Category("Periods")]
		public  int FastPeriod {
			get { return _FastPeriod; }
			set {
				// Values of 1 or less are ignored.
				if(_FastPeriod != value && value > 1) {
					_FastPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		#region Colors
		[Category("Colors"),Browsable(true),Description("Color of Slow Line"),DisplayName("Slow")]
		public TORLAFEN.UI.StoredColor SlowColor {
			// The colour properties read and write the style of the sub-series at indices 0, 1 and
			// 2. They therefore rely on the Slow, Median, Fast order of DefaultSubseries. A change
			// raises a style change, not a recalculation.
			get { return this.SubSeries[0].Style.Color; }
			set {
				if(SlowColor != value) {
					this.SubSeries[0].Style.Color = value;
					OnStyleChanged();
				}
			}
		}
		[Category("Colors"),Browsable(true),Description("Color of Median Line"),DisplayName("Median")]
		public TORLAFEN.UI.StoredColor MedianColor {
			get { return this.SubSeries[1].Style.Color; }
			set {
				if(MedianColor != value) {
					this.SubSeries[1].Style.Color = value;
					OnStyleChanged();
				}
			}
		}
		[Category("Colors"),Browsable(true),Description("Color of Fast Line"),DisplayName("Fast")]
		public TORLAFEN.UI.StoredColor FastColor {
			get { return this.SubSeries[2].Style.Color; }
			set {
				if(FastColor != value) {
					this.SubSeries[2].Style.Color = value;
					OnStyleChanged();
				}
			}
		}		
		[Browsable(false)]
		public new TORLAFEN.UI.StoredColor Color {
			get { return base.Color; }
			set { base.Color = value; }
		}
		[Browsable(false)]
		public new TORLAFEN.Chart.Details.SeriesChartType ChartType {
			get { return base.ChartType; }
			set { base.ChartType = value; }
		}

		#endregion


		/// <summary>
		/// Only the slow period counts, 13 by default.
		/// </summary>
		protected internal override int MinPointCount {
			get {
				return this.SlowPeriod;
			}
		}			
		protected internal override DataSeries[] DefaultSubseries {
			get {
				return new DataSeries[]{
											new DataSeries(this, "Slow", new ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Blue)),
											new DataSeries(this, "Median", new ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Red)),
											new DataSeries(this, "Fast", new ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Green))
						};
			}
		}
		public override void Recalculate(RecalculateArg arg) {
			// The loop starts at the index returned by the slow summator. The median and fast
			// summators are restarted from the same arg.Start, but their return values are not
			// used.
			int Start = Slow.Start(arg.Start, SlowPeriod);
			Median.Start(arg.Start, MedianPeriod);
			Fast.Start(arg.Start, FastPeriod);


			for(int i = Start, result = arg.End; i < result; i ++) {
				double d = arg.Input[i, BaseSeries.SeriesOrder.Direct];
				Slow.Add(i, d);
				Median.Add(i, d);
				Fast.Add(i, d);

				// Columns 0, 1 and 2 match the Slow, Median and Fast sub-series.
				arg.RArray[i, 0] = Slow.Average;
				arg.RArray[i, 1] = Median.Average;
				arg.RArray[i, 2] = Fast.Average;
			}
		}		
	}
}
