namespace TORLAFEN.UI.View
{
    /// <summary>
    /// Font style of a cell; Default leaves the list's font as it is.
    /// </summary>
    [System.Flags]
    public enum FontStyle
    {
        Default = 0,
        Regular = 1,
        Bold = 2,
        Italic = 4,
        Underline = 8,
        Strikeout = 16,
    }
}
