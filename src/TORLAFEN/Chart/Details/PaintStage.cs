namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// Stages at which custom painting can hook in, given in drawing order.
    /// </summary>
    public enum PaintStage
    {
        /// <summary>
        /// Represents the stage that occurs before the grid is drawn. 
        /// </summary>
        PreGrid,
        
        /// <summary>
        /// Represents the stage that occurs after the grid is drawn. 
        /// </summary>
        PostGrid,
        
        /// <summary>
        /// Represents the stage that occurs after all the objects, including the axis and labels,
        /// are drawn into the memory buffer. 
        /// </summary>
        PostBuffer,
        
        /// <summary>
        /// Represents the stage that occurs just before the mouse cursor, tooltip, and live prachige are drawn. 
        /// </summary>
        PreQuick,
        
        /// <summary>
        /// Represents the stage that occurs just after the mouse cursor, tooltip, and live prachige are drawn. 
        /// </summary>
        PostQuick,

        OutOfModelRefresh = PostBuffer
    }
}
