namespace TORLAFEN.UI
{
	/// <summary>
	/// Edits any object's properties in a modal property grid with OK and Cancel (the chart's
	/// property dialog, without its chart options).
	/// </summary>
	public static class PropertyDialog
	{
		/// <summary>
		/// True when the user accepted the edit with OK.
		/// </summary>
		public static bool Edit(object obj, string title)
		{
			return TORLAFEN.Chart.Dialogs.PropertyDialog.Edit(obj, title);
		}

		/// <summary>
		/// The title is localized first, then formatted with the arguments.
		/// </summary>
		public static bool EditLocalized(object obj, string title, params object[] args)
		{
			return Edit(obj, Resources.Localize(title, args));
		}
	}
}
