/*
 * Name, text and color rows for showing data values. HeaderDataPair is a caption and
 * DateTimeDataPair the timestamp at a position. UpdateDateTimeDataPair is a history series' last
 * update time, and SeriesNamedDataPair one Y value of a data series at a position. Formatted gives
 * an empty string whenever no value applies.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.UI;
using System.Xml.Serialization;
using TORLAFEN.Data;
using System.Drawing;

namespace TORLAFEN.Chart.Details
{
    internal abstract class NamedDataPair 
    {
        public abstract string Name { get; }
        public abstract string Formatted { get; }
        public abstract Color Color { get; }
    }

    internal class HeaderDataPair : NamedDataPair
    {
        private readonly string Header;
        public HeaderDataPair(string Header)
        {
            this.Header = Header;
        }

        public override string Name
        {
            get { return Header; }
        }
        public override string Formatted
        {
            // Headers carry no value text.
            get { return string.Empty; }
        }

        public override Color Color
        {
            get { return Color.FromKnownColor(KnownColor.WindowText); }
        }
    }

    /// <summary>
    /// Shows the timestamp of the data point at Position. Position is cut to an int, so 12.7 reads
    /// point 12.
    /// </summary>
    internal class DateTimeDataPair : NamedDataPair
    {
        private Color _Color;
        readonly StockDataSeries DataSeries;
        private readonly double Position;
        private readonly bool ShowTime;
        public DateTimeDataPair(StockDataSeries DataSeries, double Position, bool ShowTime, Color Color)
        {
            this.DataSeries = DataSeries;
            this.Position = Position;
            this.ShowTime = ShowTime;
            _Color = Color;
        }

        public override string Name
        {
            get { return "Date/Time"; }
        }

        public override string Formatted
        {
            get
            {
                if (0 <= Index && Index < DataSeries.Count)
                {
                    // With time: hours, minutes, month and day; without: short month name and day.
                    string _fmt = ShowTime ? "HH:mm MM/dd" : "MMM dd";
                    return DataSeries[Index].Timestamp.ToString(_fmt);
                }
                return string.Empty;
            }
        }

        public override Color Color
        {
            get { return _Color; }
        }

        int Index { get { return (int)Position; } }
    }

    internal class UpdateDateTimeDataPair  : NamedDataPair
    {
        readonly HistoryTimeSeries TimeSeries;
        private Color _Color;
        public UpdateDateTimeDataPair(HistoryTimeSeries TimeSeries) 
        {
            this.TimeSeries = TimeSeries;
            // The color is read once here and not updated later.
            _Color = (Color)TimeSeries.Color;
        }

        public override string Name
        {
            get { return "Last update"; }
        }

        public override string Formatted
        {
            get
            {
                // DateTime.MinValue stands for no update yet and shows as empty.
                if (TimeSeries == null || TimeSeries.LastUpdate == DateTime.MinValue)
                    return string.Empty;
                return TimeSeries.LastUpdate.ToString("HH:mm.ss");
            }
        }

        public override Color Color
        {
            get { return _Color; }
        }
    }

    /// <summary>
    /// Shows Y value _YValue of the point that _DataSeries.Find locates for _Position.
    /// </summary>
    internal class SeriesNamedDataPair : NamedDataPair
    {
        private readonly int _YValue;
        private readonly int _Position;
        DataSeries _DataSeries;
        public SeriesNamedDataPair(DataSeries dataSeries, int YValue, int Position)
        {
            _DataSeries = dataSeries;
            _YValue = YValue;
            _Position = Position;
        }

        public TimeSeriesBase TimeSeries { get { return _DataSeries.TimeSeries; } }

        public override string Name
        {
            get { return _DataSeries.YValueNames[_YValue]; }
        }

        public double Data
        {
            get
            {
                // NaN when the position has no point in range or the point is empty.
                if (0 <= Index && Index < _DataSeries.Count)
                {
                    var dp = _DataSeries[Index];
                    if (!dp.Empty)
                        return dp[_YValue];
                }
                return double.NaN;
            }
        }

        public override string Formatted
        {
            get
            {
                // Needs an assigned area, because its Y axis does the formatting. The second
                // Format argument is false only for volume series.
                if (_DataSeries.AssignedArea != null && Index < _DataSeries.Count && Index > -1 && !double.IsNaN(Data))
                    return _DataSeries.AssignedArea.AxisY.Format(Data, !(TimeSeries is VolumeSeries));
                return string.Empty;
            }
        }

        public override Color Color
        {
            get
            {
                // A transparent series color on a history series falls back to the bearish candle
                // color, then to the bullish one.
                Color _cl = (Color)_DataSeries.Style.Color;
                if (_cl == Color.Transparent && TimeSeries is HistoryTimeSeries)
                {
                    _cl = (Color)(TimeSeries as HistoryTimeSeries).BearishCandle;
                    if (_cl == Color.Transparent)
                        _cl = (Color)(TimeSeries as HistoryTimeSeries).BullishCandle;
                }
                return _cl;
            }
        }

        private int Index
        {
            get
            {
                // Recomputed on every access: LocalX of the found point, or -1 when Find returns
                // null.
                DataPoint _dp = _DataSeries.Find(_Position, false);
                if (_dp == null)
                    return -1;
                return _dp.LocalX;
            }
        }
    }

    internal class NamedDataPairs : List<NamedDataPair>
    {
    }
}
