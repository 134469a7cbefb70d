namespace TORLAFEN.UI.Actions.Properties
{
	/// <summary>
	/// Texts of the actions, looked up by their English text.
	/// </summary>
	internal static class Resources
	{
		internal static string Localize(string engstr)
		{
			return TORLAFEN.UI.Resources.Localize(typeof(Resources), engstr);
		}

		internal static string LocalizeIf(string engstr)
		{
			return TORLAFEN.UI.Resources.LocalizeIf(typeof(Resources), engstr);
		}
	}
}
