/*
 * Computes an exponential moving average of the input with a window of 14 by default. An
 * EMASummator is fed the points in order and keeps the running average. The result goes into a
 * single blue line subseries named EMA.
 */
using System.Drawing;

using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.BaseSeries;

namespace TORLAFEN.Chart.Indicators
{
    [TimeSeries("Exponential Moving Average", "EMA", "Moving Averages", AreaScale.Any)]
    public class ExponentialMovingAverage : PeriodicIndicator 
    {
        EMASummator _Summator = new EMASummator();
        
        #region Ctor
        public ExponentialMovingAverage()
        {
            Window = 14;
        }
        #endregion

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return Tools.ToArray<DataSeries>(new DataSeries(this, "EMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)));
            }
        }
        public override void Recalculate(RecalculateArg arg)
        {
            // Work resumes from the index the summator returns for arg.Start and Window, not
            // always from zero.
            for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                _Summator.Add(i, arg.Input[i, SeriesOrder.Direct]);
                // Each point's current running average goes into result column 0.
                arg.RArray[i, 0] = _Summator.Average;
            }
        }
    }
}
