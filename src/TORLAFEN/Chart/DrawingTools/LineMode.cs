namespace TORLAFEN.Chart.DrawingTools
{
    /// <summary>
    /// An user argument (enum type) of the Line objects. Line can be finite, 
    /// infinite in both ends, and infinite in one end, i.e. an infinite ray. 
    /// </summary>
    public enum LineMode
    {
        /// <summary>
        /// Line is finite, when it is only limited with two lines defined with Pin 1 and Pin 2 user arguments.
        /// </summary>
        Finite, 
        /// <summary>
        /// Infinite extends past both pins; Ray extends past one end only.
        /// </summary>
        Infinite, Ray
    }
}
