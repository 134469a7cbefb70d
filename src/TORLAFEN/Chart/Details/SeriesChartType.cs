namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// Members differ in how many Y values each bar needs.
    /// </summary>
    public enum SeriesChartType
    {
        None,

        /// <summary>
        /// One point per bar, square-shaped marker
        /// </summary>
        Point,

        /// <summary>
        /// One value per bar, like Point but joined by lines.
        /// </summary>
        Line,
        Column,

        /// <summary>
        /// Two points per bar, simple line
        /// </summary>
        Range, 
        Area, 
        Spline,
        
        StepLine,

        /// <summary>
        /// OHLC needs four values per bar and HLC three.
        /// </summary>
        OHLC,
        HLC,
        CandleStick,
        SplineArea,
        Stock
    }
}
