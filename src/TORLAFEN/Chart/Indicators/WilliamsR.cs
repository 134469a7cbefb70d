/*
 * Computes Williams %R: where the close sits between the highest high and the lowest low of the
 * window, scaled from 0 down to -100. Two HighestLowest trackers are started with Window and fed
 * each bar's high and low.
 */
using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("William's %R", "%R", "Oscillator", AreaScale.Percent, SourceScale = AreaScale.Stock)]
	public class WilliamsR : PeriodicIndicator
	{
		HighestLowest _Highest = new HighestLowest(HighestLowest.CompareMode.Highest);
		HighestLowest _Lowest = new HighestLowest(HighestLowest.CompareMode.Lowest);

		public WilliamsR()
		{
			Window = 14;
		}

		protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "%R", System.Drawing.Color.Brown));
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			int iStart = _Highest.Start(arg.Start, Window);
			_Lowest.Start(arg.Start, Window);
			for (int i = iStart; i < arg.End; i++)
			{
				_Highest.Add(i, arg.Stock.High[i, SeriesOrder.Direct]);
				_Lowest.Add(i, arg.Stock.Low[i, SeriesOrder.Direct]);
				// A flat window whose highest and lowest are equal gives 0 instead of dividing by
				// zero. For example, a highest of 20, a lowest of 10 and a close of 12 give (20 -
				// 12) / 10 * -100 = -80.
				if (TORLAFEN.UI.Tools.EqualDouble(_Highest.Result,_Lowest.Result))
				{
					arg.RArray[i, 0] = 0;
				}
				else arg.RArray[i, 0] = (_Highest.Result - arg.Stock.Close[i, SeriesOrder.Direct]) / (_Highest.Result - _Lowest.Result) * -100;
			}
		}
	}
}
