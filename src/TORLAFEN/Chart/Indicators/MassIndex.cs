/*
 * Computes the Mass Index. For each bar it takes the high-low range, smooths it with an EMA over
 * AveragePeriod and smooths that EMA again. It then sums the ratio of the two EMAs over the last
 * Window bars (25 by default) into output column 0.
 */
using System;
using System.ComponentModel;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{
    [TimeSeries("Mass Index", "MASS", "Trend Followers", AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class MassIndex : PeriodicIndicator
    {
        private Summator _Sum = new Summator();

        public MassIndex()
        {
            Window = 25;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return Tools.ToArray(new DataSeries(this, "MASS", System.Drawing.Color.DarkSalmon)); }
        }

        [XmlSerializable]
        [DisplayName("EMA")]
        [Browsable(true)]
        [Description("Period, used to calculate EMA")]
        [Category("Periods")]
        public int AveragePeriod { get { return _AveragePeriod; } set { if (_AveragePeriod != value) { _AveragePeriod = value; this.OnChanged(DataChangedMode.Insert); } } }
        private int _AveragePeriod = 9;

        public override void Recalculate(RecalculateArg arg)
        {
            int start = _Sum.Start(arg.Start, Window);
            _EMA.Start(arg.Start, AveragePeriod);
            _DoubleEMA.Start(arg.Start, AveragePeriod);

            for (int i = start; i < arg.End; i++)
            {
                double range = arg.High[i, TORLAFEN.Chart.BaseSeries.SeriesOrder.Direct] - arg.Low[i, TORLAFEN.Chart.BaseSeries.SeriesOrder.Direct];
                _EMA.Add(i, range);
                _DoubleEMA.Add(i, _EMA.Average);

                // A zero double EMA, as with a run of bars whose high equals low, gives ratio 0
                // rather than a division by zero; EMA 2.0 over double EMA 1.6 gives 1.25.
                double ratio = _DoubleEMA.Average == 0 ? 0 : _EMA.Average / _DoubleEMA.Average;
                _Sum.Add(i, ratio);
                arg.RArray[i, 0] = _Sum.Sum;
            }
        }

        private EMASummator _EMA = new EMASummator();
        private EMASummator _DoubleEMA = new EMASummator();
    }
}
