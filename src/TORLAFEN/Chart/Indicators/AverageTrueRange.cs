/*
 * Averages each bar's true range with a Summator started with Window and writes the Average to the
 * single ATR subseries. The static helpers compute a bar's true range and true low from the stock
 * array.
 */
using System;



using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Average True Range", "ATR", "Volatility", AreaScale.Free, SourceScale = AreaScale.Stock)]
	public class AverageTrueRange : PeriodicIndicator
	{
		Summator _Summator = new Summator();

		public AverageTrueRange()
		{
			Window = 14;
		}

		protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
		{
			get
			{
				return Tools.ToArray(new DataSeries(this, "ATR", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Brown)));
			}
		}

		public override void Recalculate(RecalculateArg arg)
		{
			int iStart = _Summator.Start(arg.Start, Window);
			for (int i = iStart; i < arg.End; i++)
			{
				double tr = Calculate(arg.Stock, i);
				_Summator.Add(i, tr);
				arg.RArray[i, 0] = _Summator.Average;
			}
		}

		/// <summary>
		/// For bars after the first, the true range is the largest of high - low, |prev close -
		/// high| and |prev close - low|. For example, high 12, low 10 and previous close 8 give
		/// max(2, 4, 2) = 4. Bar 0 has no previous close and uses high - low.
		/// </summary>
		public static double Calculate(StockArray Stock, int Index)
		{
			double current_high = Stock.High[Index, SeriesOrder.Direct];
			double current_low = Stock.Low[Index, SeriesOrder.Direct];
			double hml = current_high - current_low;
			if (Index > 0)
			{
				double prev_close = Stock.Close[Index - 1, SeriesOrder.Direct];
				hml = Math.Max(hml, Math.Abs(prev_close - current_high));
				hml = Math.Max(hml, Math.Abs(prev_close - current_low));
			}
			return hml;
		}

		/// <summary>
		/// Returns the lower of the bar's low and the previous close; bar 0 returns its own low.
		/// For example, low 10 with a previous close of 8 gives 8.
		/// </summary>
		static internal double CalculateTrueLow(StockArray Stock, int i)
		{
			double current_low = Stock.Low[i, SeriesOrder.Direct];
			if (i > 0)
			{
				double prev_close = Stock.Close[i - 1, SeriesOrder.Direct];
				current_low = Math.Min(prev_close, current_low);
			}
			return current_low;
		}
	}
}
