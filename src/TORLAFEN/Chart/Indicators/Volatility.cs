/*
 * Produces rolling volatility as the standard deviation divided by the average of the input values
 * over Window points. A StdDevSummator keeps these statistics between calls, and Recalculate
 * resumes from the index its Start returns.
 */
using TORLAFEN.Chart.Details;
using System.Drawing;
using TORLAFEN.UI;
using System.ComponentModel;
using System.Drawing.Design;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart;
using TORLAFEN.Chart.BaseSeries;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Volatility", "Volatility", "Volatility", AreaScale.Free, SourceScale = AreaScale.Price)]
	public class Volatility : Indicator
	{
		private int _Window = 20;

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries[] { new DataSeries(this, "Volatility", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)) };
			}
		}
		
		/// <summary>
		/// Sample window for calculation
		/// </summary>
		[Browsable(true)]
		[XmlSerializable]
		[DisplayName("Period")]
		[Category("Data")]
		public int Window
		{
			get
			{
				return _Window;
			}
			set
			{
				_Window = value;
				OnChanged(DataChangedMode.Insert);
			}
		}

		private StdDevSummator _Summator = new StdDevSummator();

		protected internal override int MinPointCount
		{
			get
			{
				// A Window of 20 means Refresh needs 21 input points before it computes anything.
				return Window + 1;
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
			{
				double v = arg.Input[i, SeriesOrder.Direct];
				_Summator.Add(i, v);
				double dev = _Summator.StdDev;
				double avr = _Summator.Average;
				// A zero average gives NaN instead of a division by zero.
				if (avr != 0)
					arg.RArray[i, 0] = dev / avr;
				else
					arg.RArray[i, 0] = double.NaN;
			}
		}
	}
}
