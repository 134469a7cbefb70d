namespace TORLAFEN.UI
{
	/// <summary>
	/// TORLAFEN.Singleton as the UI names it: the same one shared instance per type.
	/// </summary>
	public static class Singleton<T> where T : new()
	{
		public static readonly T Instance = TORLAFEN.Singleton<T>.Instance;
	}
}
