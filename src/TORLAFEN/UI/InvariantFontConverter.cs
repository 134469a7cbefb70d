/*
 * Font converter that reads font strings written with either ru-RU or invariant formatting, and
 * writes strings in the invariant form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace TORLAFEN.UI
{
	public class InvariantFontConverter : FontConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			try {
				var text = value as String;
				if (text != null) {
					CultureInfo ruCulture = new CultureInfo("ru-RU");
					// Text containing the ru-RU list separator is parsed with ru-RU rules and any
					// other text with invariant rules, whatever culture the caller passed.
					var numberCulture = text.Contains(ruCulture.TextInfo.ListSeparator) ? ruCulture : CultureInfo.InvariantCulture;
					return base.ConvertFrom(context, numberCulture, text);
				}
				return base.ConvertFrom(context, culture, value);
			}
			catch (ArgumentException) {
				// Text the base converter rejects with an ArgumentException yields the system
				// default font instead of failing.
				return SystemFonts.DefaultFont;
			}
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return base.ConvertTo(context, destinationType == typeof(string) ? CultureInfo.InvariantCulture : culture, value, destinationType);
		}
	}
}
