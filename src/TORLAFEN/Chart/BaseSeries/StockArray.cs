/*
 * Groups the open, high, low, close and volume series of the stock data behind a reference. The
 * constructor first walks from any indicator down to the base time series and keeps its main
 * series. It then builds one InputSeries per Y index. Lookups by number switch on the index
 * constants, lookups by name go through StockPoint.IndexOf, and timestamps and point styles come
 * from Close.
 */
using System;
using System.Drawing;
using TORLAFEN.Data;
using TORLAFEN.UI;
using System.Xml.Serialization;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.BaseSeries
{
    public class StockArray : SeriesArray
    {

        /// <summary>
        /// Y-value positions within a stock data point: high 0, low 1, open 2, close 3, volume 4.
        /// </summary>
        public const int OpenIndex = 2;
        public const int HighIndex = 0;
        public const int LowIndex = 1;
        public const int CloseIndex = 3;
        public const int VolumeIndex = 4;
        readonly SeriesReference _SeriesReference;
        #region Locating Underlying stock series

        static SeriesReference Rewind(SeriesReference SeriesRef)
        {
            var sr = SeriesRef;
            TimeSeriesBase src;
            // Empty-body loop that follows Indicator.Source until a non-indicator is reached; an
            // indicator built on another indicator on a price series resolves to the price series'
            // MainSeries.
            for (src = sr.TimeSeries; src is Indicator; src = (src as Indicator).Source) ;
            return new SeriesReference(src.MainSeries);
        }
        #endregion

        public StockArray(SeriesReference SeriesRef)
        {
            // Must run before the GetStockSubseries calls, which read _SeriesReference.
            this._SeriesReference = Rewind(SeriesRef);
            Open = GetStockSubseries(OpenIndex);
            High = GetStockSubseries(HighIndex);
            Low = GetStockSubseries(LowIndex);
            Close = GetStockSubseries(CloseIndex);
            Volume = GetStockSubseries(VolumeIndex);
        }

        #region Overridable properties
        public Series Open { get; protected set; }

        public Series High { get; protected set; }

        public Series Low { get; protected set; }

        public Series Close { get; protected set; }

        public Series Volume { get; protected set; }

        public SeriesReference SeriesRef
        {
            get { return _SeriesReference; }
        }
        #endregion

        /// <summary>
        /// Virtual and called from the constructor, so an override runs before a derived
        /// constructor's body.
        /// </summary>
        protected virtual Series GetStockSubseries(int indx)
        {
            return new InputSeries(new SeriesReference(this._SeriesReference.DataSeries, indx));
        }

        #region ISeriesArray Members

        public Series this[int Subseries]
        {
            get
            {
                switch (Subseries)
                {
                    case OpenIndex: return Open;
                    case HighIndex: return High;
                    case LowIndex: return Low;
                    case CloseIndex: return Close;
                    case VolumeIndex: return Volume;
                    // Any index outside the five constants gives null.
                    default: return null;
                }
            }
        }

        public int SubseriesCount
        {
            get { return 5; }
        }

        public Series this[string subseries]
        {
            get { return this[this.IndexOf(subseries)]; }
        }

        public double this[int BarDirectIndex, int Subseries]
        {
            get
            {
                return this[Subseries][BarDirectIndex, SeriesOrder.Direct];
            }
            set
            {
                this[Subseries][BarDirectIndex, SeriesOrder.Direct] = value;
            }
        }

        public ITimeArr Timestamps
        {
            get { return Close.Timestamps; }
        }
        #endregion

        #region SeriesArray Members

        public int IndexOf(string subseries)
        {
            return StockPoint.IndexOf(subseries);
        }

        #endregion

        public PointStyles DataPointStyle
        {
            get { return Close.PointStyles; }
        }

        internal void SetColor(int Index, Color color)
        {
            // Sets the color of the Close style at a direct index.
            DataPointStyle[Index, SeriesOrder.Direct].Color = color;
        }
    }
}
