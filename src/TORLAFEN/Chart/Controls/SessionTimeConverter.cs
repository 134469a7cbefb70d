using System;
using System.ComponentModel;
using System.Globalization;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Shows a session as its localized text ("24 hours", "09:30-16:00"); it is edited through
	/// SessionTimeEditor only.
	/// </summary>
	public class SessionTimeConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is SessionTime)
				return Resources.Localize(value.ToString());
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
