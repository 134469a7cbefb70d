using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// A chart time zone is an hour offset from UTC, shown as "UTC+3"; int.MaxValue keeps the
	/// times as they come and is shown as "None".
	/// </summary>
	public class TimeZoneConverter : Int32Converter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is int)
			{
				int hours = (int)value;
				if (hours == int.MaxValue)
					return Resources.Localize("None");
				// For example, 3 gives "UTC+3", -5 gives "UTC-5", and 0 gives "UTC+0".
				return "UTC" + (hours < 0 ? "-" : "+") + Math.Abs(hours);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				s = s.Trim();
				// Compared with the localized "None", the same text ConvertTo writes.
				if (s == Resources.Localize("None"))
					return int.MaxValue;
				// Accepts "UTC+3", "utc-5", "+3" and "3". "UTC" alone gives 0. int.Parse throws on
				// any other text.
				if (s.StartsWith("UTC", StringComparison.OrdinalIgnoreCase))
					s = s.Substring(3);
				if (s.StartsWith("+"))
					s = s.Substring(1);
				return s.Length == 0 ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<int> zones = new List<int>();
			// "None" comes first, then -12 to +14: 28 values in all. The list is exclusive, so
			// only these are offered.
			zones.Add(int.MaxValue);
			for (int hours = -12; hours <= 14; hours++)
				zones.Add(hours);
			return new StandardValuesCollection(zones);
		}
	}
}
