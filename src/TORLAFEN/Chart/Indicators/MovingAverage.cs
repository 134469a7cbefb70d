/*
 * Computes a simple moving average of the input into one red line sub-series named SMA, with a
 * default window of 14. Recalculate asks the Summator for the index to start from, given the
 * requested start and Window, then writes its running average at each index up to End. A NaN input
 * is not added and gives NaN at that index.
 */
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Indicators;
using TORLAFEN.Chart.Details;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
   [TimeSeries("Simple Moving Average", "SMA", "Moving Averages", AreaScale.Any)]
   public class MovingAverage : PeriodicIndicator
   {
       private Summator _Summator = new Summator();
       
       public MovingAverage()
       {
         this.Window = 14;
       }
       
       
       protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
       {
           get { 
               DataSeries result = new DataSeries(this, "SMA",
                   new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red));
               return Tools.ToArray(result);
           }
       }

       public override void Recalculate(RecalculateArg arg)
       {
           int startIndex = _Summator.Start(arg.Start, Window);                      
           for (int i = startIndex; i < arg.End; i++)
           {
               double Input = arg.Input[i, SeriesOrder.Direct];
               if (!double.IsNaN(Input))
               {
                   _Summator.Add(i, Input);
                   arg.RArray[i,0] = _Summator.Average;
               }
               else
                   arg.RArray[i,0] = double.NaN;
           }
       }

   }
}
