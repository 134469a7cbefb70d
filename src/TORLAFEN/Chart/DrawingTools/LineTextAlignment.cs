namespace TORLAFEN.Chart.DrawingTools
{
    /// <summary>
    /// Specifies lower or upper position of the <see cref="Drawing.Text"/>. 
    /// </summary>
    public enum LineTextAlignment
    {
        /// <summary>
        /// Upper Line Text Alignment.
        /// </summary>
        Upper,

        /// <summary>
        /// Lower Line Text Alignment.
        /// </summary>
        Lower
    }

    /// <summary>
    /// Specifies type of text displaying on the <see cref="Drawing.TORLAFEN.Chart.DrawingTools.Rectangle"/>. 
    /// </summary>
    public enum LineTextMode
    {
        /// <summary>
        /// Hidden shows no text at all on the object.
        /// </summary>
        Hidden, 
        /// <summary>
        /// Show the current value of object. 
        /// </summary>
        CurrentValue, 
        /// <summary>
        /// Show custom text of the object. 
        /// </summary>
        CustomText,
        /// <summary>
        /// Show the custom text and current value. 
        /// </summary>
        CustomTextAndCurrentValue
    }
}
