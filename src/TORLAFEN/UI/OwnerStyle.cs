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
		WindowManager,
		// Other spellings: the main form, or the window the user works in.
		MainForm = Main,
		App = Main,
		Application = Main,
		TORLAFEN = Main,
		ActiveWindow = LastFocused,
		Window = LastFocused,
		OwnerForm = LastFocused,
		Alert = LastFocused
	}
}
