namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// How an action with cases appears on a tool strip: a combo box or a drop-down menu.
	/// </summary>
	public enum ListStyle
	{
		Combo,
		Menu
	}
}
