namespace TORLAFEN.API.Bases
{
	/// <summary>An object whose key is its name.</summary>
	public interface INamed : IKeyed<string>
	{
	}
}
