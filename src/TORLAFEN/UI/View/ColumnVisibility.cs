namespace TORLAFEN.UI.View
{
    /// <summary>
    /// The values of InverseColumnState.Visibility: how a row of an inverse list shows.
    /// </summary>
    public static class ColumnVisibility
    {
        public const string Normal = "Normal";
        public const string Bold = "Bold";
        public const string Hidden = "Hidden";
    }
}
