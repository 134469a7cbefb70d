using System;
using System.Globalization;

namespace TORLAFEN.API
{
	/// <summary>Writes large quantities with K and M (100000 as "100K") and reads them back.</summary>
	public class KiloNumberFormatter
	{
		public string Format(double value)
		{
			double abs = Math.Abs(value);
			if (abs >= 1000000 && abs % 1000000 == 0)
				return (value / 1000000).ToString(CultureInfo.InvariantCulture) + "M";
			if (abs >= 1000 && abs % 1000 == 0)
				return (value / 1000).ToString(CultureInfo.InvariantCulture) + "K";
			return value.ToString("#,0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>The number the text says, null when it says none.</summary>
		public double? Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return null;
			text = text.Trim().Replace(",", "");
			double factor = 1;
			char last = char.ToUpperInvariant(text[text.Length - 1]);
			if (last == 'K' || last == 'M')
			{
				factor = last == 'K' ? 1000 : 1000000;
				text = text.Substring(0, text.Length - 1);
			}
			double value;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value * factor : (double?)null;
		}
	}
}
