/*
 * Oscillator comparing a short and a long exponential average of volume. Each change of a period
 * or of Percentage triggers a full recalculation, and Percentage also switches the area scale
 * between Percent and Free. Recalculate feeds each bar's volume into both summators and writes
 * (short - long) / short, multiplied by 100 in percent mode.
 */
using System.ComponentModel;
using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Volume Oscillator", "VOSC", "Volumes", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class VolumeOscillator : Indicator
	{
		private int _ShortPeriod = 14;
		private int _LongPeriod = 28;
		private bool _Percentage = true;
		EMASummator _Fast = new EMASummator();
		EMASummator _Slow = new EMASummator();
		
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "VOSC", (ChartStyle)System.Drawing.Color.ForestGreen));
			}
		}

		[Browsable(true)]
		[Category("Periods")]
		[Description("Short Period - Period for shorter Moving Average")]
		[XmlSerializable]
		public int ShortPeriod
		{
			get
			{
				return _ShortPeriod;
			}
			set
			{
				// Setting the same value again does not trigger a recalculation.
				if (_ShortPeriod != value)
				{
					_ShortPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		[Browsable(true)]
		[Category("Periods")]
		[Description("Long Period - Period for longer Moving Average")]
		[XmlSerializable]
		public int LongPeriod
		{
			get
			{
				return _LongPeriod;
			}
			set
			{
				if (_LongPeriod != value)
				{
					_LongPeriod = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>
		/// Percent / Points. If Percentage is selected, the data will be displayed as a percentage.
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description("The Volume Oscillator can display the difference between the two moving averages as either points or percentages")]
		[XmlSerializable]
		public bool Percentage
		{
			get
			{
				return _Percentage;
			}
			set
			{
				if (_Percentage != value)
				{
					_Percentage = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		
		protected internal override AreaScale Scale
		{
			get{return Percentage ? AreaScale.Percent : AreaScale.Free;}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			//Formula
			// ShortMA = EMA of Volume for the short period
			// LongMA = EMA of Volume for the long period
			// VolumeOsc. =  ShortMA - LongMA / ShortMA
			
			int StartFast = _Fast.Start(arg.Start, ShortPeriod);
			int StartSlow = _Slow.Start(arg.Start, LongPeriod);

			for ( int i = StartFast; i < arg.End; i++ )
			{
				double VolumeCurrent = arg.Volume[i, SeriesOrder.Direct];
				_Fast.Add(i, VolumeCurrent);
				_Slow.Add(i, VolumeCurrent);
				
				double Value = 0;
				if (_Fast.Average != 0.0)
				{
					// The result is relative to the short average, for example (120 - 100) / 120 =
					// 0.1667, or 16.67 in percent mode; when the short average is zero the result
					// is 0 instead of a division by zero.
					Value =  (_Fast.Average - _Slow.Average) / _Fast.Average;
				}
				if(Percentage)
				{
					Value *= 100;
				}

				arg.RArray[i, 0] = Value;					
				}
		}
	}
}
