using System;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// A bar of a stock series. Its Y values in order: High 0, Low 1, Open 2, Close 3, Volume 4;
    /// the close is its key value.
    /// </summary>
    public class StockPoint : DataPoint
    {
        private static readonly string[] Names = { "High", "Low", "Open", "Close", "Volume" };

        private readonly DateTime _Timestamp = DateTime.MaxValue;
        public DateTime CloseTimestamp = DateTime.MaxValue;
        public double High;
        public double Low;
        public double Open;
        public double Close;
        public int Volume;

        public StockPoint(DataSeries Series, IndexPoint X, int LocalX)
            : base(Series, X, LocalX)
        {
        }

        public StockPoint(DataSeries Series, DateTime Timestamp, DateTime CloseTimestamp, int LocalX)
            : base(Series, null, LocalX)
        {
            _Timestamp = Timestamp;
            this.CloseTimestamp = CloseTimestamp;
        }

        /// <summary>
        /// The open time of the bar; a point made from an index takes the index's time.
        /// </summary>
        public override DateTime Timestamp
        {
            get { return _Timestamp == DateTime.MaxValue && IndexX != null ? IndexX.Timestamp : _Timestamp; }
        }

        protected override int KeyIndex
        {
            get { return 3; }
        }

        public override double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return High;
                    case 1: return Low;
                    case 2: return Open;
                    case 3: return Close;
                    default: return Volume;
                }
            }
            set
            {
                switch (index)
                {
                    case 0: High = value; break;
                    case 1: Low = value; break;
                    case 2: Open = value; break;
                    case 3: Close = value; break;
                    default: Volume = (int)value; break;
                }
            }
        }

        /// <summary>
        /// Index of the named value, or -1 for an unknown name.
        /// </summary>
        public static int IndexOf(string Name)
        {
            for (int i = 0; i < Names.Length; i++)
                if (string.Equals(Names[i], Name, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        /// <summary>
        /// Copies the prices, volume, close time and empty flag into another point.
        /// </summary>
        public void CopyTo(StockPoint dp)
        {
            dp.High = High;
            dp.Low = Low;
            dp.Open = Open;
            dp.Close = Close;
            dp.Volume = Volume;
            dp.CloseTimestamp = CloseTimestamp;
            dp.Empty = Empty;
        }
    }
}
