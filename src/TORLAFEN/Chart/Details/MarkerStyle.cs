namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// Specifies a shape of the <see cref="DataSeriesT{PointType}"/> points markers. 
    /// </summary>
    public enum MarkerStyle
    {
        /// <summary>
        /// Default is listed apart from None, which means no marker at all.
        /// </summary>
        Default,
        None,
        Square,
        Circle,
        Diamond,
        Triangle,
        Cross,
        Star4,
        Star5,
        Star6,
        Star10
    }
}
