namespace TORLAFEN.UI.ExtListView
{
    /// <summary>
    /// Returns the parent of an item in a tree list, or null for a top item.
    /// </summary>
    public delegate T GetParent<T>(T item);
}
