/*
 * Combines two CommodityChannelIndex instances with different windows into one indicator with a
 * Slow line and a Fast line. Each period is stored directly as its inner indicator's Window, and
 * each recalculation runs both over the same input and range, each writing through its own
 * ResultArray.
 */
using System;
using System.ComponentModel;
using TORLAFEN.Chart;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using System.Drawing;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// Woody's CCI.
	/// </summary>
	[TimeSeries("Woodies CCI", "WCCI", "Oscillator", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class WoodyCCI : Indicator
	{
		public WoodyCCI()
		{
			// These assignments go through the setters, so they also raise the change
			// notification.
			SlowPeriod = 14;
			FastPeriod = 6;
		}

		CommodityChannelIndex _Slow = new CommodityChannelIndex();
		CommodityChannelIndex _Fast = new CommodityChannelIndex();
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries[]
				{
					new DataSeries(this, "Slow", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)),
					new DataSeries(this, "Fast", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue))
				};
			}
		}
		/// <summary>
		/// Slow period.
		/// </summary>
		[XmlSerializable]
		[Category("Periods")]
		[Description("Slow")]
		public int SlowPeriod
		{
			get { return _Slow.Window; }
			set
			{
				if(_Slow.Window != value)
				{
					_Slow.Window = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		/// <summary>
		/// Fast period.
		/// </summary>
		[XmlSerializable]
		[Category("Periods")]
		[Description("Fast")]
		public int FastPeriod
		{
			get { return _Fast.Window; }
			set
			{
				if(FastPeriod != value)
				{
					_Fast.Window = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		protected internal override int MinPointCount
		{
			get
			{
				return Math.Max(SlowPeriod, FastPeriod);
			}
		}
		public override void Recalculate(RecalculateArg arg)
		{
			base.Recalculate(arg);
			// The slow line uses the plain ResultArray and the fast line index 1, matching the
			// order of the Slow and Fast subseries.
			RecalculateArg argslow = new RecalculateArg(arg.Input, new ResultArray(this), arg.Stock, arg.Start, arg.End);
			_Slow.Recalculate(argslow);
			RecalculateArg argfast = new RecalculateArg(arg.Input, new ResultArray(this,1), arg.Stock, arg.Start, arg.End);
			_Fast.Recalculate(argfast);
		}
	}
}
