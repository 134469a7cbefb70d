/*
 * Shows each source bar's volume as green columns, and only accepts sources that expose a "VOLUME"
 * reference.
 */
using System;
using TORLAFEN.Chart.Details;
using System.Drawing;

namespace TORLAFEN.Chart
{
    [TimeSeries("Volume", "Vol", "Data", AreaScale.Volume, SourceScale = AreaScale.Stock)]
    public class VolumeSeries : Indicator
    {
        public override TimeSeriesBase Source
        {
            set
            {
                // The check runs before the base setter, so a rejected source leaves the current
                // source and its subscriptions unchanged.
                if (value != null && value.GetReference("VOLUME") == null)
                    throw new Exception("Source time series should contain bars with volumes");
                base.Source = value;
            }
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries[] { new DataSeries(this, "Vol",
					new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Green))
				};
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Copies the Volume of each point in [Start, End) from the source's main series, read
            // as a StockDataSeries.
            StockDataSeries st = Source.MainSeries as StockDataSeries;
            for (int i = arg.Start; i < arg.End; i++)
                arg.RArray[i, 0] = st[i].Volume;
        }
    }
}
