using System.ComponentModel;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Plural forms of a number, as a language's plural rules name them; the description is the
	/// form's name in resource keys.
	/// </summary>
	public enum PluralCategories
	{
		[Description("one")] One,
		[Description("few")] Few,
		[Description("many")] Many,
		[Description("other")] Other
	}
}
