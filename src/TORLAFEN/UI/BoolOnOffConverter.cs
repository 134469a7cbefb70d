using System;
using System.ComponentModel;
using System.Globalization;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Shows a boolean as localized "On" / "Off".
	/// </summary>
	[Localized]
	public class BoolOnOffConverter : BooleanConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is bool)
				return Resources.Localize((bool)value ? "On" : "Off");
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var s = value as string;
			if (s != null)
			{
				// Only the exact localized texts match; anything else, such as "True", goes to
				// BooleanConverter.
				if (s == Resources.Localize("On")) return true;
				if (s == Resources.Localize("Off")) return false;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
