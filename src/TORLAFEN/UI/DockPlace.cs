namespace TORLAFEN.UI
{
	/// <summary>
	/// Where a dropped control goes relative to the site's owner.
	/// </summary>
	public enum DockPlace
	{
		Left,
		Right,
		Top,
		Bottom,
		Tab
	}
}
