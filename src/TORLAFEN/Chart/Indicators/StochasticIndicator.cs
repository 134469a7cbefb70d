/*
 * Computes the stochastic oscillator over a range of stock bars. %K places each close within the
 * high-low range of the last PeriodK bars as a percentage, and %D is the PeriodD-bar average of
 * %K. Recalculate keeps a running window high, low and %K sum instead of rescanning for every bar.
 * The helpers rescan only to seed these values at the start of the range, or when an extreme value
 * leaves the window. Changing either period raises a Replace change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.UI;
namespace TORLAFEN.Chart.Indicators
{
    [TimeSeries("Stochastic", "Stoch", "Oscillator", 
        AreaScale.Percent, SourceScale = AreaScale.Stock)]
    public class StochasticIndicator : Indicator
    {
        #region Members

        private int _PeriodK = 14;
        private int _PeriodD = 3;

        /// <summary>
        /// Column numbers in RArray where %K and %D are written. The default subseries list %K
        /// first and %D second, in the same order.
        /// </summary>
        const int KIndex = 0;
        const int DIndex = 1;


        #endregion

        #region Overrides

        protected internal override TORLAFEN.Chart.Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new TORLAFEN.Chart.Details.DataSeries[] { 
          new TORLAFEN.Chart.Details.DataSeries(this, "%K",new TORLAFEN.Chart.Details.ChartStyle(TORLAFEN.Chart.Details.SeriesChartType.Line, System.Drawing.Color.Brown)),
          new TORLAFEN.Chart.Details.DataSeries(this, "%D",new TORLAFEN.Chart.Details.ChartStyle(TORLAFEN.Chart.Details.SeriesChartType.Line, System.Drawing.Color.BurlyWood))
        };
            }
        }

        #endregion

        #region Properties
        [XmlSerializable()]
        [System.ComponentModel.Browsable(true)]
        [DisplayName("%K")]
        [Category("Periods")]
        public int PeriodK
        {
            get { return _PeriodK; }
            set
            {
                // Setting the same value raises no change, while a new period signals a Replace.
                if (_PeriodK != value)
                {
                    _PeriodK = value;
                    OnChanged(DataChangedMode.Replace);
                }
            }
        }
        [DisplayName("%D")]
        [Category("Periods")]
        [System.ComponentModel.Browsable(true)]
        [XmlSerializable()]
        public int PeriodD
        {
            get { return _PeriodD; }
            set
            {
                if (_PeriodD != value)
                {
                    _PeriodD = value;
                    OnChanged(DataChangedMode.Replace);
                }
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Fills RArray for bars from Start up to, but not including, End. When Start is above
        /// zero, the %K values of the PeriodD-1 bars before Start must already be in RArray,
        /// because the %D sum is seeded from them.
        /// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
            double oldHigh = Double.NaN;
            double oldLow = Double.NaN;
            double sumR = 0;
            for (int i = arg.Start; i < arg.End; i++)
            {
                // The first bar of the range seeds the window extremes with a full scan of the
                // PeriodK bars ending at that bar.
                if (i == arg.Start)
                {
                    oldHigh = GetHighest(arg.Stock, i);
                    oldLow = GetLowest(arg.Stock, i);
                }
                else
                {
                    // The bar at i - PeriodK has just left the window. A rescan is needed only if
                    // that bar held the current high or low; otherwise the old extreme still
                    // stands. Before bar PeriodK, no bar has left the window yet.
                    if (i - this.PeriodK >= 0)
                    {
                        double H = arg.High[i - this.PeriodK];
                        double L = arg.Low[i - this.PeriodK];
                        if (TORLAFEN.UI.Tools.EqualDouble(H, oldHigh))
                            oldHigh = GetHighest(arg.Stock, i);
                        if (TORLAFEN.UI.Tools.EqualDouble(L, oldLow))
                            oldLow = GetLowest(arg.Stock, i);
                    }
                    // Merges the new bar into the window. After a rescan this changes nothing,
                    // because the scan already included bar i.
                    oldHigh = Math.Max(oldHigh, arg.High[i]);
                    oldLow = Math.Min(oldLow, arg.Low[i]);
                }
                //compute R
                double C = arg.Close[i];
                // A flat window, where high equals low, gives 50 and avoids dividing by zero. For
                // example, high 12, low 8 and close 11 give (11-8)/(12-8)*100 = 75.
                double R = 50;
                if (oldHigh != oldLow)
                    R = ((C - oldLow) / (oldHigh - oldLow)) * 100;
                arg.RArray[i, KIndex] = R;
                //compute SMA R
                if (i == arg.Start)
                    sumR = GetSum(arg.RArray[KIndex], arg.Start);
                else
                {
                    // Slides the %K sum by adding the new value and dropping the one PeriodD bars
                    // back.
                    sumR += R;
                    if (i - this.PeriodD >= 0)
                        sumR -= arg.RArray[i - this.PeriodD, KIndex];
                }
                // Dividing by the smaller of PeriodD and i+1 averages only the bars that exist.
                // With PeriodD 3, bar 1 divides the sum of its two values by 2.
                arg.RArray[i, DIndex] = sumR / Math.Min(this.PeriodD, (i + 1));
            }
        }
        #region Helper Methods

        /// <summary>
        /// Sums the %K value at cur and up to PeriodD-1 values before it, stopping at index 0.
        /// </summary>
        private double GetSum(Series resultArray, int cur)
        {
            double a = resultArray[cur];
            for (int j = Math.Max((cur - this.PeriodD + 1), 0); j < cur; j++)
                a = a + resultArray[j];
            return a;

        }
        /// <summary>
        /// Scans the PeriodK-bar window ending at cur, stopping at index 0, for the largest value
        /// in column 0 of the stock array. GetLowest does the same for the smallest value in column
        /// 1.
        /// </summary>
        private double GetHighest(StockArray inputArray, int cur)
        {
            double a = inputArray[cur, 0];
            for (int j = Math.Max((cur - this.PeriodK + 1), 0); j < cur; j++)
                a = Math.Max(a, inputArray[j, 0]);
            return a;
        }
        private double GetLowest(StockArray inputArray, int cur)
        {
            double a = inputArray[cur, 1];
            for (int j = Math.Max((cur - this.PeriodK + 1), 0); j < cur; j++)
                a = Math.Min(a, inputArray[j, 1]);
            return a;
        }
        #endregion


        #endregion
    }
}
