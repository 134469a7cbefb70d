using System.Globalization;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Picks the plural form of a number for one culture and formats the matching resource text.
	/// </summary>
	public interface IPluralFormatter
	{
		CultureInfo Culture { get; }
		PluralCategories GetCategoryByNumber(object number);
	}
}
