/*
 * Refuses conversion from strings. When converting to any type, it returns the value's ToString
 * text passed through Resources.LocalizeIf with the value's runtime type, and null converts to
 * null.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TORLAFEN.UI
{
	[Localized]
	public class ToolStripTypeConverter : TypeConverter
	{
		public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType != typeof(String) && base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return null;
			return Resources.LocalizeIf(value.GetType(), value.ToString());
		}
	}
}
