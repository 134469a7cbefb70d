namespace TORLAFEN.API.Bases
{
	/// <summary>The user's properties by name (entitlements such as "DDE" = "1"); a missing one is null.</summary>
	public class PropertyList : KeyedList<string, string>
	{
	}
}
