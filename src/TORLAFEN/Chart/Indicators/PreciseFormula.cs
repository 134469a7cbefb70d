/*
 * Defines indicators that map each bar to a single price computed from that bar's High, Low and
 * Close. PriceOperator runs the loop and writes one output column, and each subclass only supplies
 * Operation.
 */
using System;
using System.ComponentModel;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart;
using TORLAFEN.Chart.BaseSeries;
using System.Drawing;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// High, low or close.
	/// </summary>
	public abstract class PriceOperator: Indicator
	{
		protected abstract double Operation(StockArray InputArray, int indx);
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				// The series is named after the TimeSeries attribute's short name and colored by
				// DefaultColor, which subclasses may override.
				DataSeries small = new DataSeries(this, Attribute.ShortName, new ChartStyle(SeriesChartType.Line, DefaultColor));
				return Tools.ToArray(small);
			}
		}
		[Browsable(false)]
		internal virtual Color DefaultColor
		{
			get{return System.Drawing.Color.Chocolate;}
		}
		public override void Recalculate(RecalculateArg arg)
		{
			// Each bar depends only on itself, so only the requested range from Start to End is
			// rewritten.
			for(int i=arg.Start;i<arg.End;i++)
			{
				arg.RArray[i,0] = Operation(arg.Stock, i);
			}
		}
	}
	[TimeSeries("Median Price", "Median", "Prices", AreaScale.Price, SourceScale = AreaScale.Stock)]
	public class MedianPrice: PriceOperator
	{
		protected override double Operation(StockArray InputArray, int indx)
		{
			return Calculate(InputArray, indx);
		}
		/// <summary>
		/// Static, so the same price can be computed without an indicator instance.
		/// </summary>
		public static double Calculate(StockArray InputArray, int indx)
		{
			return (InputArray.High[indx,SeriesOrder.Direct] + InputArray.Low[indx,SeriesOrder.Direct])/2;
		}
	}
	[TimeSeries("Typical Price", "Typical", "Prices", AreaScale.Price, SourceScale = AreaScale.Stock)]
	public class TypicalPrice: PriceOperator
	{
		protected override double Operation(StockArray InputArray, int indx)
		{
			return Calculate(InputArray, indx);
		}
		public static double Calculate(StockArray InputArray, int indx)
		{
			return (InputArray.High[indx,SeriesOrder.Direct] + InputArray.Low[indx,SeriesOrder.Direct] + InputArray.Close[indx,SeriesOrder.Direct]) / 3;
		}
	}
	[TimeSeries("Weighted Close", "WghtClose", "Prices", AreaScale.Price, SourceScale = AreaScale.Stock)]
	public class WeightedClose: PriceOperator
	{
		protected override double Operation(StockArray InputArray, int indx)
		{
			// Close counts twice: High 12, Low 8 and Close 11 give (12 + 8 + 22) / 4 = 10.5.
			return (InputArray.High[indx,SeriesOrder.Direct] + InputArray.Low[indx,SeriesOrder.Direct] +2 * InputArray.Close[indx,SeriesOrder.Direct]) / 4;
		}
	}
}
