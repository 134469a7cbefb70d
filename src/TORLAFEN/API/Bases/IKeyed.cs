namespace TORLAFEN.API.Bases
{
	/// <summary>An object known by a key (lists find it and sort by it).</summary>
	public interface IKeyed<TKey>
	{
		TKey Key { get; }
	}
}
