namespace TORLAFEN.Chart.DrawingTools
{
    /// <summary>
    /// This is a user argument (enum type) associated with the <see cref="Arrow"/> object. 
    /// It is a strictly associated with triple argument of every <see cref="Simplified"/> object. 
    /// Specifies the style of an arrow. 
    /// </summary>
    public enum ArrowStyle
    {
        /// <summary>
        /// Has only one end as an arrowhead. 
        /// </summary>
        Simple,

        /// <summary>
        /// Has two ends, and each end is an arrowhead. 
        /// </summary>
        DoubleArrow,

        /// <summary>
        /// Has the arrowhead at the first end and simple line at the other. 
        /// </summary>
        Tailed,

        Arrow = Simple
    }
}
