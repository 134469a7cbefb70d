/*
 * Computes Bollinger Band lines over a sliding window of the input. Each point gets the window
 * average plus and minus NumStdDev standard deviations. The two results go into a single range
 * subseries whose parts are named Top and Bottom. A StdDevSummator keeps the running average and
 * standard deviation as points are added.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using TORLAFEN.Chart.BaseSeries;

namespace TORLAFEN.Chart.Indicators
{
    [TimeSeries("Bollinger Band", "BBand", "Channels", AreaScale.Any)]
    public class BolingerBand : PeriodicIndicator
    {
        StdDevSummator _Summator = new StdDevSummator();
        double _NumStdDev = 2;

        #region Ctor
        public BolingerBand()
        {
            Window = 14;
        }
        #endregion

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return Tools.ToArray<RangeSeries>(new RangeSeries(this, "Top,Bottom", new ChartStyle(SeriesChartType.Range, System.Drawing.Color.LightBlue)));
            }
        }

        #region Data
        /// <summary>
        /// Changing the multiplier calls OnChanged with Insert, so a recalculation can follow.
        /// </summary>
        [XmlSerializable]
        [Category("Data")]
        [DisplayName("# stdev")]
        [Browsable(true)]
        public double NumStdDev { get { return _NumStdDev; } set { _NumStdDev = value; OnChanged(DataChangedMode.Insert); } }
        #endregion

        public override void Recalculate(RecalculateArg arg)
        {
            Series a = arg.Result;
            // The top line goes to arg.Result and the bottom line to the second result series.
            Series b = arg.RArray[1];

            double value, stddev;
            // The loop begins at the index that the summator's Start returns for arg.Start and
            // Window, then adds one input point per step.
            for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                value = arg.Input[i, SeriesOrder.Direct];
                _Summator.Add(i, value);

                value = _Summator.Average;
                stddev = NumStdDev * _Summator.StdDev;

                // For example, with an average of 10, a standard deviation of 1.5 and NumStdDev 2,
                // the top is 13 and the bottom is 7.
                a[i, SeriesOrder.Direct] = value + stddev;
                b[i, SeriesOrder.Direct] = value - stddev;
            }
        }
    }
}
