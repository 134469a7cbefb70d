/*
 * Shared enumerations and event delegate signatures for the chart. Several enums give extra names
 * to existing members, so each extra name compares equal to the member it aliases.
 */
using System;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart
{
    #region Enums

    public enum AreaScale
    {
        Price,
        Volume,
        Percent,
        Free,
        Value,
        Any,
        Stock,
        Filtered,
        None,
        /// <summary>
        /// Financial is not a separate scale: it has Price's value, so one switch statement cannot
        /// use both as case labels.
        /// </summary>
        Financial = Price
    }

    internal enum BackTestMode
    {
        None, OnOpen
    }

    public enum BarUnit
    {
        Ticks,
        Minutes,
        Hours,
        Days,
        Range
    }

    public enum ContextAxisY
    {
        None,
        Values,
        PnL,
        All
    }

    public enum CrosshairOnMouse
    {
        Hidden,
        Free,
        Mouse,
        StickyClick,
        Sticky,
        // Other spellings of the modes above.
        NoCrosshair = Hidden,
        ChartMouseDown = Mouse,
        Drawing = Mouse,
        StickyChatMouse = Sticky,
        ChartMouseUp = Free,
        StickyChartMouseUp = StickyClick
    }

    public enum HistogramNumberAlignment
    {
        Axis,
        Opposite,
        Center,
        HistogramLeft = Axis,
        HistogramRight = Opposite,
        /// <summary>
        /// HistogramLeft, HistogramRight and Centered equal Axis, Opposite and Center, so turning
        /// one of these values back into text may give either name.
        /// </summary>
        Centered = Center
    }

    public enum IncrementalCalculation
    {
        FromLastNAN,
        FromLastCalculated,
        FromFirst
    }

    public enum LoadingStatus { Requested, Loading, Finished }

    #endregion

    #region Delegates

    public delegate void AreaEvent (AreaProfile AreaProfile);


    internal delegate void IndexPointChangedEvent (StockPoint sp);
    /// <summary>
    /// Carries the symbol, timeframe, current timestamp and LoadingStatus of a load.
    /// </summary>
    public delegate void LoadingEvent (string Symbol, Timeframe Timeframe, DateTime Current, LoadingStatus LoadingStatus);


    public delegate void TimeSeriesDataEvent (TimeSeriesBase TimeSeries, DataChangedMode Mode);

    public delegate void TimeSeriesEvent (TimeSeriesBase TimeSeries);

    #endregion
}
