/*
 * Style classes for chart series. ChartStyle adds a chart type and a marker style to line
 * properties and raises Changed when either value changes. StockSeriesStyle adds up and down price
 * colours, and SubseriesDef pairs a subseries name with a ChartStyle.
 */
using System.Windows.Forms.Design;
using TORLAFEN.UI;
using System.Drawing;

namespace TORLAFEN.Chart.Details
{
    [XmlSerializable]
    public class ChartStyle : LineProperties
    {
        /// <summary>
        /// New styles draw as a line unless a constructor sets another type.
        /// </summary>
        private SeriesChartType _ChartType = SeriesChartType.Line;

        public ChartStyle() : base() { }

        public ChartStyle(SeriesChartType SeriesChartType, Color Color) : base(Color)
        {
            _ChartType = SeriesChartType;
        }
        public ChartStyle(SeriesChartType SeriesChartType, Color Color, int Width, System.Drawing.Drawing2D.DashStyle dashStyle) : base(Color, Width, dashStyle)
        {
            _ChartType = SeriesChartType;
        }
        /// <summary>
        /// This overload always uses a solid dash style.
        /// </summary>
        public ChartStyle(SeriesChartType SeriesChartType, Color Color, int Width, MarkerStyle markerStyle) : base(Color, Width, System.Drawing.Drawing2D.DashStyle.Solid)
        {
            _ChartType = SeriesChartType;
            _MarkerStyle = markerStyle;
        }

        [XmlSerializable]
        public SeriesChartType ChartType
        {
            get
            {
                return _ChartType;
            }
            set
            {
                if (_ChartType != value)
                {
                    // Stock is stored as OHLC, so reading the property back after setting Stock
                    // returns OHLC.
                    if (value == SeriesChartType.Stock) value = SeriesChartType.OHLC;
                    _ChartType = value;
                    RaiseChanged();
                }
            }
        }


        private MarkerStyle _MarkerStyle = MarkerStyle.Square;
        [XmlSerializable]
        public MarkerStyle MarkerStyle
        {
            get
            {
                return _MarkerStyle;
            }
            set
            {
                if (_MarkerStyle != value)
                {
                    _MarkerStyle = value;
                    RaiseChanged();
                }
            }
        }


        /// <summary>
        /// Lets a plain Color be used wherever a ChartStyle is expected, which gives a line style
        /// in that colour.
        /// </summary>
        public static implicit operator ChartStyle(Color Color)
        {
            return new ChartStyle(SeriesChartType.Line, Color);
        }

        public ChartStyle Clone()
        {
            // Calls DestroyGDI on this instance, then makes a shallow MemberwiseClone, so
            // reference fields such as colours are shared with the original.
            base.DestroyGDI();
            return this.MemberwiseClone() as ChartStyle;
        }
    }

    [XmlSerializable]
    public class StockSeriesStyle : ChartStyle
    {
        /// <summary>
        /// Both colours default to Transparent; their setters raise no change notification.
        /// </summary>
        private StoredColor _PriceDownColor = new StoredColor(System.Drawing.Color.Transparent);
		private StoredColor _PriceUpColor = new StoredColor(System.Drawing.Color.Transparent);

        public StockSeriesStyle() : base() { }
        public StoredColor PriceDownColor
        {
            get
            {
                return _PriceDownColor;
            }
            set
            {
                _PriceDownColor = value;
            }
        }

        public StoredColor PriceUpColor
        {
            get
            {
                return _PriceUpColor;
            }
            set
            {
                _PriceUpColor = value;
            }
        }
    }

    [XmlSerializable]
    public class SubseriesDef
    {
        public string Name = string.Empty;
        public ChartStyle Properties = new ChartStyle();

        public SubseriesDef() { }
        public SubseriesDef(string Name, ChartStyle ChartStyle)
        {
            this.Name = Name;
            this.Properties = ChartStyle;
        }
        public SubseriesDef(DataSeries ds)
        {
            Name = ds.Name;
            // Shares the series' style object rather than copying it, so edits show up in both.
            this.Properties = ds.Style;
        }

        public SeriesChartType ChartType
        {
            get
            {
                // Goes through ChartStyle, so the Stock-to-OHLC mapping also applies here.
                return Properties.ChartType;

            }
            set
            {
                Properties.ChartType = value;
            }
        }
        public SubseriesDef Clone()
        {
            // The copy gets a cloned style, so edits to it do not reach the original.
            return new SubseriesDef(this.Name, this.Properties.Clone());
        }
    }
}
