/*
 * Triangular moving average: a simple average of the input over about half the window, averaged
 * again over the same span, written to output column 0.
 */
using System.Drawing;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Indicators
{
    [TimeSeries("Triangular Moving Average", "TRIMA", "Moving Averages", AreaScale.Any)]
    public class TriangularMovingAverage : PeriodicIndicator
    {
        private Summator _First = new Summator();
        private Summator _Second = new Summator();

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries[] { new DataSeries(this, "TRIMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Green)) };
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            base.Recalculate(arg);

            // The second summator backs up over its window; the first backs up further from there,
            // so every second-stage input is a full first-stage average.
            int start = _First.Start(_Second.Start(arg.Start, Window % 2 == 0 ? Window / 2 : (Window + 1) / 2), Window % 2 == 0 ? Window / 2 + 1 : (Window + 1) / 2);
            
            for (int i = start; i < arg.End; i++)
            {
                _First.Add(i, arg.Input[i, BaseSeries.SeriesOrder.Direct]);
                _Second.Add(i, _First.Average);
                // Bars before arg.Start only warm up the summators; their outputs are left as they
                // were.
                if (i >= arg.Start)
                    arg.RArray[i, 0] = _Second.Average;
            }
        }
    }
}
