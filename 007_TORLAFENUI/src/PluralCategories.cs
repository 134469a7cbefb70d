namespace TORLAFEN.UI
{
	/// <summary>
	/// Plural forms of a number, as a language's plural rules name them.
	/// </summary>
	public enum PluralCategories
	{
		One,
		Few,
		Many,
		Other
	}
}
