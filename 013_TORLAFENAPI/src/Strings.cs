using System;
using System.Globalization;

namespace TORLAFEN.API
{
	/// <summary>How prices, times and quantities are written.</summary>
	public static class Strings
	{
		/// <summary>
		/// A price in its contract's format: a format of 0 or more is the number of decimals, a
		/// negative one writes whole units and the ticks past them, each unit holding 1/tickSize.
		/// </summary>
		public static string PriceToString(int priceFormat, int priceMultiplier, double tickSize, double price)
		{
			if (priceMultiplier > 1)
				price *= priceMultiplier;
			if (priceFormat >= 0)
				return price.ToString("F" + priceFormat, CultureInfo.InvariantCulture);
			double whole = Math.Floor(price);
			int ticks = (int)Math.Round((price - whole) / tickSize);
			int width = (int)Math.Ceiling(Math.Log10(1 / tickSize));
			return string.Format(CultureInfo.InvariantCulture, "{0}'{1}", whole, ticks.ToString("D" + Math.Max(width, 1)));
		}
	}
}
