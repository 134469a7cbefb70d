/*
 * Computes On Balance Volume from stock data into one deep pink sub-series. It is 0 at index 0,
 * and each later bar adds its volume when the close rose, subtracts it when it fell and keeps it
 * when Tools.EqualDouble finds both closes equal. Example: OBV 100, volume 50, close 10 after 9
 * gives 150.
 */
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
   [TimeSeries("On Balance Volume", "OBV", "Volumes", AreaScale.Volume, SourceScale = AreaScale.Stock)]
   public class OnBalanceVolume : TORLAFEN.Chart.Indicator
   {

      protected internal override DataSeries[] DefaultSubseries
      {
         get
         {
            return Tools.ToArray(new DataSeries(this, "OBV", System.Drawing.Color.DeepPink));
         }
      }         
      public override void Recalculate(RecalculateArg arg)
      {
         for (int i = arg.Start; i < arg.End; i++)
         {
            if (i == 0)
            {
               arg.RArray[0, 0] = 0;
               continue;
            }
            // Reads the previous result, so a run starting after index 0 relies on results already
            // held in RArray.
            double prevOBV = arg.RArray[i - 1, 0];
            double volume = arg.Stock.Volume[i, SeriesOrder.Direct];
            double closePrice = arg.Stock.Close[i, SeriesOrder.Direct];
            double prevClosePrice = arg.Stock.Close[i - 1, SeriesOrder.Direct];
            int sign = 0;

            if (TORLAFEN.UI.Tools.EqualDouble(prevClosePrice, closePrice))
                sign = 0;
            else if (prevClosePrice < closePrice)
                sign = 1;
            else
                sign = -1;

            prevOBV += sign * volume;
            arg.RArray[i, 0] = prevOBV;

         }
      }
   }
}
