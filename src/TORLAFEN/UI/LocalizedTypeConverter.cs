using System;
using System.ComponentModel;
using System.Globalization;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A type converter whose text is localized.
	/// </summary>
	[Localized]
	public class LocalizedTypeConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			object result = base.ConvertTo(context, culture, value, destinationType);
			return destinationType == typeof(string) ? Resources.LocalizeIf(result as string) : result;
		}
	}
}
