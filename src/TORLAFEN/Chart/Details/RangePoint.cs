namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// A point of a range series, holding the two Y values of the band.
    /// </summary>
    public class RangePoint : DataPoint
    {
        public RangePoint(DataSeries Series, IndexPoint X, int LocalX)
            : base(Series, X, LocalX)
        {
        }

        /// <summary>
        /// The second bound of the band.
        /// </summary>
        public double Y2
        {
            get { return this[1]; }
            set { this[1] = value; }
        }
    }
}
