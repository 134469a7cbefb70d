/*
 * Picks a plural category for a number by culture and returns the localized resource text stored
 * under a category-prefixed key. The static constructor creates every non-abstract
 * IPluralFormatter in the declaring assembly and registers it by culture. GetFormatter resolves a
 * culture against that registry, and Format combines the chosen formatter's category with this
 * instance's ResourcePrefix. Instances also act as an IFormatProvider, so a composite format
 * item's format string serves as the resource key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TORLAFEN.UI
{
	public class LocalizedPluralFormatter : IPluralFormatter, IFormatProvider, ICustomFormatter
	{
		protected CultureInfo _Culture;

		protected virtual string ResourcePrefix
		{
			get { return "Plural_{0}:"; }
		}

		private static readonly Dictionary<CultureInfo, IPluralFormatter> _FormattersCache;

		static LocalizedPluralFormatter()
		{
			_FormattersCache = new Dictionary<CultureInfo, IPluralFormatter>();
			// Each such type needs a public parameterless constructor and a distinct culture, or
			// type initialization throws. The base class, built without a culture, registers under
			// the invariant culture.
			foreach (var formatterType in typeof(IPluralFormatter).Assembly.GetTypes()) {
				if (formatterType.IsAbstract || !typeof(IPluralFormatter).IsAssignableFrom(formatterType))
					continue;
				var formatter = (IPluralFormatter)Activator.CreateInstance(formatterType);
				if (_FormattersCache.ContainsKey(formatter.Culture))
					throw new Exception("Plural formatter for culture \"" + formatter.Culture + "\" already declared.");
				_FormattersCache.Add(formatter.Culture, formatter);
			}
		}

		public LocalizedPluralFormatter()
		{
		}

		public LocalizedPluralFormatter(CultureInfo culture)
		{
			_Culture = culture;
			this.ValidateCulture();
		}

		public LocalizedPluralFormatter(string cultureName)
		{
			try {
				// An empty or unknown culture name leaves the culture unset, which ValidateCulture
				// then rejects.
				if (!string.IsNullOrEmpty(cultureName))
					_Culture = System.Globalization.CultureInfo.GetCultureInfo(cultureName);
			}
			catch (ArgumentException) { }
			this.ValidateCulture();
		}

		public CultureInfo Culture
		{
			get { return _Culture ?? CultureInfo.InvariantCulture; }
		}

		public virtual PluralCategories GetCategoryByNumber(object number)
		{
			return PluralCategories.Other;
		}

		public virtual string Format(object number, string resourceKey)
		{
			// The category comes from the formatter registered for Culture, not from this
			// instance's own rule, while the key prefix is this instance's.
			return this.Format(this.GetFormatter(this.Culture).GetCategoryByNumber(number), resourceKey);
		}

		public virtual string Format(PluralCategories category, string resourceKey)
		{
			if (string.IsNullOrEmpty(resourceKey))
				throw new ArgumentNullException("resourceKey", "Plural resource key cannot be null.");
			// With the default prefix, category C and key "Files" look up "Plural_" + C's
			// description + ":Files", and the prefix is then removed from whatever text comes
			// back.
			var categoryKey = string.Format(ResourcePrefix, category.ToDescriptionString());
			return Resources.Localize(categoryKey + resourceKey).Replace(categoryKey, "");
		}

		public virtual string Format(string format, object arg, IFormatProvider formatProvider)
		{
			// Example: String.Format(formatter, "{0:Files}", 3) arrives here with format "Files"
			// and arg 3 and returns the plural text for 3. Without a format, other arguments are
			// formatted normally.
			if (!string.IsNullOrEmpty(format)) {
				if (arg is PluralCategories)
					return this.Format((PluralCategories)arg, format);
				if (Resources.IsNumber(arg))
					return this.Format(arg, format);
			}
			var formattable = arg as IFormattable;
			if (formattable != null)
				return formattable.ToString(format, formatProvider);
			if (arg == null)
				return string.Empty;
			return arg.ToString();
		}

		public object GetFormat(Type formatType)
		{
			if (formatType != typeof(System.ICustomFormatter))
				return null;
			return this;
		}

		protected IPluralFormatter GetFormatter(CultureInfo culture)
		{
			// An invariant or missing culture resolves to the current culture; a culture with no
			// registered formatter takes its parent's (es-ES takes es), and with neither uses this
			// instance, whose rule always gives Other.
			if (culture == null || culture.Equals(CultureInfo.InvariantCulture))
				culture = CultureInfo.CurrentCulture;
			IPluralFormatter result;
			if (!_FormattersCache.TryGetValue(culture, out result) && !_FormattersCache.TryGetValue(culture.Parent, out result)) {
				// take default
				return this;
			}
			return result;
		}

		private void ValidateCulture()
		{
			// Every subclass must name a concrete, non-invariant culture; only the parameterless
			// base constructor skips this check.
			if (_Culture == null || _Culture.Equals(CultureInfo.InvariantCulture))
				throw new Exception("Plural formatter for invariant culture already declared.");
		}
	}

	public abstract class CommonPluralFormatter : LocalizedPluralFormatter
	{
		protected CommonPluralFormatter(CultureInfo culture) : base(culture) { }
		protected CommonPluralFormatter(string cultureName) : base(cultureName) { }
		public override PluralCategories GetCategoryByNumber(object number)
		{
			// Exactly 1 is One, and 0, 2 and every other number is Other. Convert.ToInt32 rounds
			// fractions, so 1.2 counts as One.
			var val = Convert.ToInt32(number);
			return val == 1 ? PluralCategories.One : PluralCategories.Other;
		}
	}

	public sealed class EnglishPluralFormatter : CommonPluralFormatter
	{
		public EnglishPluralFormatter()
			: base("en-US")
		{
		}
	}

	public sealed class SpanishPluralFormatter : CommonPluralFormatter
	{
		public SpanishPluralFormatter()
			: base("es")
		{
		}
	}

	public sealed class TurkishPluralFormatter : LocalizedPluralFormatter
	{
		/// <summary>
		/// No override, so every number falls in Other.
		/// </summary>
		public TurkishPluralFormatter()
			: base("tr-TR")
		{
		}
	}

	public sealed class RussianPluralFormatter : LocalizedPluralFormatter
	{
		public RussianPluralFormatter()
			: base("ru-RU")
		{
		}
		public override PluralCategories GetCategoryByNumber(object number)
		{
			// Last two digits 11 to 19 give Many; otherwise the last digit decides: 1 is One, 2 to
			// 4 Few, the rest Many. Examples: 21 gives One, 112 Many, 23 Few, 25 Many.
			var val = Convert.ToInt32(number) % 100;
			if (val > 10 && val < 20)
				return PluralCategories.Many;
			var lastNumber = val % 10;
			if (lastNumber > 1 && lastNumber < 5)
				return PluralCategories.Few;
			return lastNumber == 1 ? PluralCategories.One : PluralCategories.Many;
		}
	}
}
