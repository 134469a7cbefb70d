namespace TORLAFEN.UI
{
	/// <summary>
	/// Which form owns a dialog: Main is the main form, LastFocused the last active one; the
	/// others show it unowned.
	/// </summary>
	public enum OwnerStyle
	{
		Default,
		Main,
		LastFocused,
		Owner,
		WindowManager
	}
}
