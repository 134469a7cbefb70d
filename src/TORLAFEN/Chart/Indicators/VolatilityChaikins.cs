/*
 * Holds two indicators built from bar high, low and volume. VolatilityChaikins smooths each bar's
 * high-low range with an EMA and reports its percent change against the EMA from Window bars
 * earlier. EaseOfMovement relates the move of the bar midpoint to volume per unit of range.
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
	/// Volatility Chaikins.
	/// </summary>
	[TimeSeries("Volatility Chaikins", "CHV", "Volatility", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class VolatilityChaikins: PeriodicIndicator
	{
		int _AveragePeriod = 10;
		EMASummator _EMA = new EMASummator();
		/// <summary>
		/// Holds the EMA for each index and outlives a single Recalculate, so a resumed pass can
		/// still look back Window bars.
		/// </summary>
		double[] _CalculatedEMAs = new double[0];
		public VolatilityChaikins()
		{
			Window = 10;
		}
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "CHV", System.Drawing.Color.BurlyWood));
			}
		}
		/// <summary>
		/// Moving Average Period, used to calculate the Exponential Moving Average of high - low price difference
		/// </summary>
		[XmlSerializable]
		[Category("Periods")]
		[Browsable(true)]
		[Description("Moving Average Period, used to calculate the Exponential Moving Average of high - low price difference")]
		public int AveragePeriod
		{
			get { return _AveragePeriod; }
			set 
			{
				if(_AveragePeriod != value)
				{
					_AveragePeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		public override void Recalculate(RecalculateArg arg)
		{
			if(arg.End != _CalculatedEMAs.Length)
			{
				// Array.Resize keeps the existing entries, so EMAs from earlier passes remain
				// available when resuming.
				Array.Resize(ref _CalculatedEMAs, arg.End);
			}
			int ii = _EMA.Start(arg.Start,AveragePeriod);
			for(int i= ii;i< arg.End;i++)
			{
				double high = arg.Stock[i,0];
				double low = arg.Stock[i,1];
				_EMA.Add(i, high - low);
				_CalculatedEMAs[i] = _EMA.Average;
				double result = 0;
				// Before index Window, the comparison uses index 0, and a zero past EMA yields 0.
				// Example: a past EMA of 2 and a current one of 2.5 give 100 * 0.5 / 2 = 25.
				double past = _CalculatedEMAs[Math.Max(0,i - Window)];
				if(past != 0)
				{
					result = 100 * (_EMA.Average - past)/ past;
				}
				arg.RArray[i,0] = result;
			}
		}
	}
	[TimeSeries("Ease of Movement", "EMV", "Volumes", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class EaseOfMovement : Indicator
	{
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "EMV", System.Drawing.Color.DarkOliveGreen));
			}
		}
		public override void Recalculate(RecalculateArg arg)
		{
			for(int i = arg.Start;i < arg.End;i++)
			{
				double high = arg.Stock.High[i,SeriesOrder.Direct];
				double low = arg.Stock.Low[i,SeriesOrder.Direct];
				// At index 0 the previous bar is the bar itself, so the midpoint move is 0.
				double pasthigh = arg.Stock.High[Math.Max(0,i-1),SeriesOrder.Direct];
				double pastlow = arg.Stock.Low[Math.Max(0,i-1),SeriesOrder.Direct];
				double vol = arg.Stock.Volume[i,SeriesOrder.Direct];
				double distance = (high + low)/2;
				double pastdistance = (pasthigh + pastlow)/2;
				double ret = distance - pastdistance;
				// Example: High 11 and Low 9 after 10 and 8, with volume 1000, give a move of 1, a
				// box of 500 and a result of 0.002. A zero range or a zero box yields 0.
				double box = (high - low) != 0 ? vol / (high - low) : 0;
				double res = box != 0 ? ret / box : 0;
				arg.RArray[i, 0] = res;
			}
		}
	}
}
