/*
 * Draws three smoothed averages of the median price, named Slow, Median and Fast, on the price
 * scale, each shifted by its own displacement. The period setters raise an Insert change so the
 * chart recalculates. The offset setters copy all three offsets onto the subseries through
 * UpdateOffset. Recalculate feeds each bar's median price into three SmoothedSummator instances
 * and writes their averages to subseries 0, 1 and 2.
 */
using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;

using System.ComponentModel;
using System.Xml.Serialization;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Alligator", "Alligator", "Moving Averages", AreaScale.Price, SourceScale = AreaScale.Stock)]
	public class Alligator : Indicator
	{
		SmoothedSummator Slow = new SmoothedSummator();
		SmoothedSummator Median = new SmoothedSummator();
		SmoothedSummator Fast = new SmoothedSummator();

		private int _SlowPeriod = 13;
		private int _MedianPeriod = 8;
		private int _FastPeriod = 5;
		/// <summary>
		/// Displacements for Slow, Median and Fast, in that order, matching SubSeries[0], [1] and
		/// [2] in UpdateOffset.
		/// </summary>
		int[] _Offset = new int[] { 8, 5, 3 };

		/// <summary>
		/// The field initializers already hold these values, so each setter sees an equal value and
		/// raises no change here.
		/// </summary>
		public Alligator()
		{
			SlowPeriod = 13;
			MedianPeriod = 8;
			FastPeriod = 5;
		}

		[XmlSerializable]
		[Category("Periods"), Description("Slow Period")]
		[DisplayName("Slow")]
		[Browsable(true)]
		public int SlowPeriod
		{
			get { return _SlowPeriod; }
			set
			{
				// Values of 3 or less are silently ignored, so Slow stays at 4 or more. The Median
				// and Fast setters use lower bounds of 2 and 1.
				if (_SlowPeriod != value && value > 3)
				{
					_SlowPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		[XmlSerializable]
		[Category("Periods"), Description("Median Period")]
		[DisplayName("Median")]
		[Browsable(true)]
		public int MedianPeriod
		{
			get { return _MedianPeriod; }
			set
			{
				if (_MedianPeriod != value && value > 2)
				{
					_MedianPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		[XmlSerializable]
		[Category("Periods"), Description("Fast Period")]
		[DisplayName("Fast")]
		[Browsable(true)]
		public int FastPeriod
		{
			get { return _FastPeriod; }
			set
			{
				if (_FastPeriod != value && value > 1)
				{
					_FastPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>
		/// Hidden from the property grid because each line's colour is edited through SlowColor,
		/// MedianColor and FastColor instead.
		/// </summary>
		[Browsable(false)]
		public new StoredColor Color
		{
			get { return base.Color; }
			set { base.Color = value; }
		}

		[Category("Colors"), Description("Color of Slow Line")]
		[DisplayName("Slow")]
		[Browsable(true)]
		public StoredColor SlowColor
		{
			// Reads and writes the first subseries' style directly. A change raises
			// OnStyleChanged, not a recalculation.
			get { return SubSeries[0].Style.Color; }
			set
			{
				if (SlowColor != value)
				{
					SubSeries[0].Style.Color = value;
					OnStyleChanged();
				}
			}
		}
		[Category("Colors"), Description("Color of Median Line")]
		[DisplayName("Median")]
		[Browsable(true)]
		public StoredColor MedianColor
		{
			get { return SubSeries[1].Style.Color; }
			set
			{
				if (MedianColor != value)
				{
					SubSeries[1].Style.Color = value;
					OnStyleChanged();
				}
			}
		}
		[Category("Colors"), Description("Color of Fast Line")]
		[DisplayName("Fast")]
		[Browsable(true)]
		public StoredColor FastColor
		{
			get { return SubSeries[2].Style.Color; }
			set
			{
				if (FastColor != value)
				{
					SubSeries[2].Style.Color = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Hidden because each subseries gets its own Line style in DefaultSubseries.
		/// </summary>
		[Browsable(false)]
		public new SeriesChartType ChartType
		{
			get
			{
				return base.ChartType;
			}
			set
			{
				base.ChartType = value;
			}
		}


		/// <summary>
		/// Only SlowPeriod is used, even if MedianPeriod or FastPeriod is set larger.
		/// </summary>
		protected internal override int MinPointCount
		{
			get
			{
				return SlowPeriod;
			}
		}

		/// <summary>
		/// The order fixes the indexes used everywhere else: 0 is Slow, 1 is Median and 2 is Fast,
		/// both for the RArray columns and for the offsets.
		/// </summary>
		protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
		{
			get {
				return new DataSeries[]
				{
					new DataSeries(this, "Slow", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)),
					new DataSeries(this, "Median", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)),
					new DataSeries(this, "Fast", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Green))
			};
			}
		}


		[XmlSerializable]
		[Category("Displacement")]
		[DisplayName("Slow, Jaw")]
		[Browsable(true)]
		public int SlowOffset
		{
			get { return _Offset[0]; }
			set
			{
				// Negative offsets are ignored. Unlike the period setters, an unchanged value
				// still runs UpdateOffset and raises a change.
				if (value > -1)
				{
					_Offset[0] = value;
					UpdateOffset();
				}
			}
		}

		[XmlSerializable]
		[Category("Displacement")]
		[Browsable(true)]
		[DisplayName("Median, Teeth")]
		public int MedianOffset
		{
			get { return _Offset[1]; }
			set
			{
				if (value > -1)
				{
					_Offset[1] = value;
					UpdateOffset();
				}
			}
		}
		[XmlSerializable]
		[Category("Displacement")]
		[DisplayName("Fast, Lip")]
		[Browsable(true)]
		public int FastOffset
		{
			get { return _Offset[2]; }
			set
			{
				if (value > -1)
				{
					_Offset[2] = value;
					UpdateOffset();
				}
			}
		}
		/// <summary>
		/// Copies the stored offsets onto the subseries once base initialization has run.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			UpdateOffset();
		}

		/// <summary>
		/// Writes all three offsets at once, whichever one changed, then requests an Insert
		/// recalculation.
		/// </summary>
		private void UpdateOffset()
		{
			SubSeries[0].Offset = SlowOffset;
			SubSeries[1].Offset = MedianOffset;
			SubSeries[2].Offset = FastOffset;
			OnChanged(DataChangedMode.Insert);
		}

		public override void  Recalculate(RecalculateArg arg)
		{
			// Only Slow's returned start index drives the loop. Median and Fast are started from
			// the same arg.Start, but their returned indexes are discarded.
			int iStart = Slow.Start(arg.Start, SlowPeriod);
			Median.Start(arg.Start, MedianPeriod);
			Fast.Start(arg.Start, FastPeriod);

			int iEnd = arg.End;
			for (int i = iStart; i < iEnd; i++)
			{
				// The same median price goes into all three summators, so the lines differ only in
				// their periods.
				double value = MedianPrice.Calculate(arg.Stock, i);
				Slow.Add(i, value);
				Median.Add(i, value);
				Fast.Add(i, value);

				arg.RArray[i, 0] = Slow.Average;
				arg.RArray[i, 1] = Median.Average;
				arg.RArray[i, 2] = Fast.Average;
			}
		}
	}
}
