namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// How a tool strip shows an action that has cases: as a drop-down menu or as a combo box.
	/// </summary>
	public enum ListStyle
	{
		Menu,
		Combo,
	}
}
