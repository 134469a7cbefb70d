/*
 * Turns cell values into display text and, where supported, back into values. Formatter sets the
 * base rules, and a string converts implicitly into a StringFormatter. Subclasses wrap .NET format
 * strings, append a currency, localize through Resources or map values to names. EnumFormatter
 * rebuilds its names whenever the current culture changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.UI.View
{
    public class Formatter<T> : Field<T, string>
    {
        public sealed override string Get(T item)
        {
            return Format(item);
        }
        public virtual string Format(T item)
        {
            if (item == null)
                return string.Empty;
            // An enum value shows by its own name, not one of its other spellings.
            if (item is Enum)
                return EnumNames.Get(item.GetType(), item);
            return item.ToString();
        }

        public virtual T Parse(string item)
        {
            // Parsing goes through the TypeDescriptor converter for T, so it follows whatever
            // converter T has, and text that converter can't read fails here.
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(item);
        }


        /// <summary>
        /// Lets a plain format string stand where a Formatter is expected; for example "#,0"
        /// becomes a StringFormatter using {0:#,0}.
        /// </summary>
        public static implicit operator Formatter<T>(string format)
        {
            return new StringFormatter<T>(format);
        }
    }

    [LocalizedAttribute]
    public class LocalizedFormatter<T> : Formatter<T>
    {
        public override string Format(T item)
        {
            if (item == null)
                return string.Empty;
            else
                return Resources.Localize(item);
        }
    }

    public class StringFormatter<T> : Formatter<T>
    {
        private readonly string m_Format;
        public StringFormatter()
            : this(string.Empty)
        { }

        public StringFormatter(string Format)
            : base()
        {
            // An empty format prints the value as is; otherwise the format becomes a composite
            // format item, e.g. "N2" gives {0:N2}, so 3.14159 shows as 3.14.
            if (Format == string.Empty)
                m_Format = "{0}";
            else
                m_Format = "{0:" + Format + "}";
        }

        public override string Format(T item)
        {
            return string.Format(m_Format, item);
        }
    }
    public class ThousandFormatter<T> : StringFormatter<T>
        where T : struct
    {
        public ThousandFormatter()
            : base("#,0")
        { }
    }

    public class FractionalFormatter : StringFormatter<double>
    {
        /// <summary>
        /// Groups thousands and keeps up to four decimals, dropping trailing zeros: 1234.5 shows as
        /// 1,234.5 in a culture that groups with commas.
        /// </summary>
        public FractionalFormatter()
            : base("#,#0.####")
        { }

        public static string Do(double a)
        {
            return Formatter.Format(a);
        }

        /// <summary>
        /// Do and this property share one instance from Singleton.
        /// </summary>
        public static Formatter<double> Formatter
        {
            get { return Singleton<FractionalFormatter>.Instance; }
        }
    }

    public class CurrencyFormatter : Formatter<double>
    {
        private readonly string m_Currency;
        public CurrencyFormatter(string Currency)
            : base()
        {
            m_Currency = Currency;
        }
        public override string Format(double item)
        {
            // The dollar sign is literal in the pattern, and the currency text follows after a
            // space: 1234.5 with "EUR" gives "$1,234.50 EUR" under an English culture.
            return item.ToString("$#,0.00") + " " + m_Currency;
        }
    }

    public class CamelFormatter<T> : Formatter<T>
    {
        public override string Format(T item)
        {
            return Resources.Localize(item);
        }
    }

    [LocalizedAttribute]
    public class NamedFormatter<T> : Formatter<T>
    {
        protected IDictionary<T, string> m_Names;
        private readonly bool _localizeNames;

        public NamedFormatter(IDictionary<T, string> names, bool localizeNames = false)
        {
            m_Names = names;
            _localizeNames = localizeNames;
        }

        public override string Format(T item)
        {
            // Values without an entry fall back to the base rules, and either text then goes
            // through the optional localization.
            return Localize(m_Names.ContainsKey(item) ? m_Names[item] : base.Format(item));
        }

        public override T Parse(string item)
        {
            // Reverses the mapping by comparing the text with each localized name; the first
            // matching key wins, and no match throws.
            foreach (KeyValuePair<T, string> pair in m_Names)
                if (Localize(pair.Value) == item)
                    return pair.Key;

            throw new Exception(
                string.Format("value {0} not found in {1}", item, this.GetType().Name));
        }

        private string Localize(string item)
        {
            if (!_localizeNames)
                return item;
            return Resources.Localize(typeof(T), item);
        }
    }

    [LocalizedAttribute]
    public class EnumFormatter<T> : NamedFormatter<T>
    {
        System.Globalization.CultureInfo _Culture;
        public EnumFormatter() : base(GetNames(), false) { UpdateCulture(); }

        public override string Format(T item)
        {
            // Names are rebuilt whenever the culture seen at the last build is no longer current,
            // so the same instance follows language switches.
            if (!CultureManager.IsCurrentCulture(_Culture))
            {
                m_Names = GetNames();
                UpdateCulture();
            }

            return base.Format(item);
        }
        private void UpdateCulture() { _Culture = System.Globalization.CultureInfo.CurrentCulture; }

        private static IDictionary<T, string> GetNames()
        {
            // The names come from the localizing enum converter, so the dictionary already holds
            // the converter's display text.
            LocalizedEnumConverter c = new LocalizedEnumConverter(typeof(T));

            SortedList<T, string> sl = new SortedList<T, string>();
            foreach (T t in Enum<T>.GetValues())
                sl.Add(t, c.ConvertToString(t));

            return sl;
        }
    }

	public class ShortDateFormatter : Formatter<System.DateTime>
	{
		public override string Format(System.DateTime value)
		{
			return value.ToShortDateString();
		}
	}
}
