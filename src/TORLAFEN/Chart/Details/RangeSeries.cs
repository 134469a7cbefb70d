/*
 * Internal data series in which each point holds two Y values and is created as a RangePoint.
 */
namespace TORLAFEN.Chart.Details
{
    internal class RangeSeries : DataSeriesT<RangePoint>
    {
        public RangeSeries(TimeSeriesBase TimeSeries, string Name) : base(TimeSeries, Name)
        {
        }

        public RangeSeries(TimeSeriesBase TimeSeries, string Name, ChartStyle Style) : base(TimeSeries, Name, Style)
        {
        }

        protected internal override DataPoint CreateEmptyPoint(IndexPoint X, int LocalX)
        {
            return new RangePoint(this, X, LocalX);
        }

        public override int CountY
        {
            get { return 2; }
        }

        public override string[] YValueNames
        {
            // Builds the value names by splitting Name on commas, so a name like "Low,High" gives
            // two; a name with no comma gives only one.
            get { return Name.Split(','); }
        }
    }
}
