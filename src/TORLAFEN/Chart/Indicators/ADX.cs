/*
 * Computes the Average Directional Index from bar prices. For each bar it derives the upward and
 * downward moves and the true range, and smooths each with a SmoothedSummator. It turns the
 * smoothed moves into +DI and -DI percentages of the smoothed range, then smooths their normalized
 * spread into the ADX line. The four smoothers keep state between calls, so a pass resumes at the
 * index MainEMA.Start returns.
 */
using System;
using System.ComponentModel;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using System.Drawing;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// Average Directioal Index.
	/// </summary>
	[TimeSeries("Average Directional Index", "ADX", "Oscillator", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class ADX: Indicator
	{
		SmoothedSummator PlusMA = new SmoothedSummator();
		SmoothedSummator MinusMA = new SmoothedSummator();
		SmoothedSummator TrMA = new SmoothedSummator();
		SmoothedSummator MainEMA = new SmoothedSummator();
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				return new DataSeries[]
				{
					new DataSeries(this, "ADX", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Black)),
					new DataSeries(this, "+DI", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.YellowGreen)),
					new DataSeries(this, "-DI", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Brown))
				};
			}
		}
		/// <summary>
		/// Period of calculation
		/// </summary>
		[XmlSerializable]
		[Category("Periods")]
		[Description("Period of calculation")]
		public int Period
		{
			get { return _Period; }
			set
			{
				if(_Period != value)
				{
					_Period = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}
		int _Period = 14;
		protected internal override int MinPointCount
		{
			get
			{
				return Period + 2;
			}
		}
		public override void Recalculate(RecalculateArg arg)
		{
			// All four smoothers get the same start and window, so they reset together whenever
			// arg.Start falls before the last index they were fed.
			int ii = MainEMA.Start(arg.Start,Period);
			int ee = arg.End;
			PlusMA.Start(arg.Start,Period);
			MinusMA.Start(arg.Start,Period);
			TrMA.Start(arg.Start,Period);
			for(int i=ii;i<ee;i++)
			{
				// At index 0 the previous bar is clamped to the bar itself, so both differences
				// are zero and the true range is the bar's own spread.
				double phigh	= arg.Stock[Math.Max(0,i-1),0];
				double plow		= arg.Stock[Math.Max(0,i-1),1];
				double pclose	= arg.Stock[Math.Max(0,i-1),3];
				double high		= arg.Stock[i,0];
				double low		= arg.Stock[i,1];
				double diffhigh = high - phigh;
				double difflow	= plow - low;
				double plus		=0;
				double minus	=0;
				// Only the larger move counts, and only on one side: diffhigh 2 with difflow 1
				// gives plus 2 and minus 0. Equal moves, or both negative, give zero to both.
				if((diffhigh < 0 && difflow < 0) || difflow == diffhigh) plus = minus = 0;
				else
				{
					if(diffhigh > difflow) plus = diffhigh;
					else minus = difflow;
				}
				double tr1 = Math.Abs(high - low);
				double tr2 = Math.Abs(high - pclose);
				double tr3 = Math.Abs(low-pclose);
				double tr = Math.Max(tr1,tr2);
				tr = Math.Max(tr,tr3);
				// The smoothers are fed before the empty-input check, so their running state stays
				// continuous across empty bars, which only get NaN output.
				TrMA.Add(i,tr);
				PlusMA.Add(i,plus);
				MinusMA.Add(i,minus);
				if(arg.Input.IsEmpty(i))
				{
					arg.RArray[i,0] = double.NaN;
					arg.RArray[i,1] = double.NaN;
					arg.RArray[i,2] = double.NaN;
					continue;
				}
				double plusdi = PlusMA.Average;
				double minusdi = MinusMA.Average;
				tr = TrMA.Average;
				// A zero smoothed range would divide by zero, so both DIs fall to 0.
				if(TORLAFEN.UI.Tools.EqualDouble(tr,0))
				{
					plusdi = minusdi = 0;
				}
				else
				{
					plusdi = 100 * plusdi / tr;
					minusdi = 100 * minusdi / tr;
				}
				arg.RArray[i,1] = plusdi;
				arg.RArray[i,2] = minusdi;
				// For example, +DI 30 and -DI 10 give 100 * 20 / 40 = 50. A zero sum leaves the
				// result at 0 instead of NaN.
				double sum = Math.Abs(plusdi + minusdi);
				double difference = Math.Abs(minusdi - plusdi);
				double result = 0;
				if(!TORLAFEN.UI.Tools.EqualDouble(sum,0))
				{
					result = 100 * difference / sum;
				}
				MainEMA.Add(i,result);
				arg.RArray[i,0] = MainEMA.Average;
			}
		}
	}
}
