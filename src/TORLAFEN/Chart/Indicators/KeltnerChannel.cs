/*
 * Draws a channel around a moving average of the typical price. The middle line is the average,
 * and the top and bottom lines sit NumDev times the average true range above and below it.
 * Recalculate first runs an inner AverageTrueRange with the same Window into a local buffer. It
 * then feeds the typical price into the summator chosen by AverageType.
 */
using System;



using System.Drawing;
using System.ComponentModel;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using System.Xml.Serialization;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Keltner Channel", "Keltner", "Channels", AreaScale.Price, SourceScale = AreaScale.Stock)]
	public class KeltnerChannel : PeriodicIndicator
	{
		/// <summary>
		/// These constants match the Top, Middle, Bottom order in DefaultSubseries.
		/// </summary>
		const int MiddleIndex = 1;
		const int TopIndex = 0;
		const int BottomIndex = 2;
		double _NumDev = 1.5;
		SummatorType _AverageType = SummatorType.Exponential;

		public KeltnerChannel()
		{
			Window = 20;
		}

		[XmlSerializable]
		[Category("Data")]
		[DisplayName("# deviations")]
		[Browsable(true)]
		public double NumDev
		{
			get { return _NumDev; }
			set
			{
				if (_NumDev != value)
				{
					_NumDev = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		AverageTrueRange _ATR = new AverageTrueRange();
		ISummator _TypicalMA = new EMASummator();

		[XmlSerializable]
		[Category("Data")]
		[DisplayName("Moving Average")]
		[Browsable(true)]
		public SummatorType AverageType
		{
			get { return _AverageType; }
			set
			{
				if (value != _AverageType)
				{
					_AverageType = value;
					// Changing the type replaces the summator, so its accumulated state starts
					// fresh. A type not listed here keeps the old summator even though the stored
					// type changes.
					switch (_AverageType)
					{
						case SummatorType.Exponential: _TypicalMA = new EMASummator(); break;
						case SummatorType.Simple: _TypicalMA = new Summator(); break;
						case SummatorType.Smoothed: _TypicalMA = new SmoothedSummator(); break;
					}
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries[]
				{
					new DataSeries(this, "Top", System.Drawing.Color.DarkGray),
					new DataSeries(this, "Middle", System.Drawing.Color.Gray),
					new DataSeries(this, "Bottom", System.Drawing.Color.DarkGray)
				};
			}
		}

		/// <summary>
		/// Whenever styles change, the bottom line is given the top line's colour before the base
		/// handling runs.
		/// </summary>
		protected internal override void OnStyleChanged()
		{
			SubSeries[BottomIndex].Style.Color = SubSeries[TopIndex].Style.Color;
			base.OnStyleChanged();
		}

		public override void  Recalculate(RecalculateArg arg)
		{
			// Calculate internal Average True Range
			_ATR.Window = Window;
			// The buffer is handed to the inner ATR as a SimpleSeries starting at arg.Start and is
			// read back at i - arg.Start. This keeps the ATR values out of this indicator's own
			// output.
			double[] atr = new double[arg.End - arg.Start + 1];
			_ATR.Recalculate(new RecalculateArg(arg.Input, new SimpleSeries(atr, arg.Start), arg.Stock, arg.Start, arg.End));

			int iStart = _TypicalMA.Start(arg.Start, Window);
			for (int i = iStart; i < arg.End; i++)
			{
    				double typicalPrice = TypicalPrice.Calculate(arg.Stock, i);
				_TypicalMA.Add(i, typicalPrice);
				double current = _TypicalMA.Average;
				arg.RArray[i, MiddleIndex] = current;
				double _atr = atr[i - arg.Start];
				// For example, an average of 100, an ATR of 2 and NumDev 1.5 give a top of 103 and
				// a bottom of 97.
				arg.RArray[i, TopIndex] = current + NumDev * _atr;
				arg.RArray[i, BottomIndex] = current - NumDev * _atr;
			}
		}
	}
}
