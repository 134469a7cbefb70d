using System;
using System.Globalization;

namespace TORLAFEN.API
{
	/// <summary>
	/// A price kept in a contract's format: written and read as the contract writes its prices,
	/// stepped up and down by its tick within a lowest and a highest value.
	/// </summary>
	public struct PriceIntern
	{
		readonly int m_priceFormat;
		readonly int m_priceMultiplier;
		readonly double m_tickSize;

		public PriceIntern(int priceFormat, int priceMultiplier, double tickSize, double value)
			: this(priceFormat, priceMultiplier, tickSize, value, double.MinValue, double.MaxValue)
		{
		}

		public PriceIntern(int priceFormat, int priceMultiplier, double tickSize, double value, double minValue, double maxValue)
		{
			m_priceFormat = priceFormat;
			m_priceMultiplier = priceMultiplier;
			m_tickSize = tickSize;
			Value = value;
			MinValue = minValue;
			MaxValue = maxValue;
		}

		public PriceIntern(Contract contract, double value, double minValue, double maxValue)
			: this(contract.PriceFormat, contract.PriceMultiplier, contract.TickSize, value, minValue, maxValue)
		{
		}

		public double Value { get; set; }
		public double MinValue { get; set; }
		public double MaxValue { get; set; }

		public void Inc()
		{
			Value = Math.Min(MaxValue, Value + m_tickSize);
		}

		public void Dec()
		{
			Value = Math.Max(MinValue, Value - m_tickSize);
		}

		public override string ToString()
		{
			return Strings.PriceToString(m_priceFormat, m_priceMultiplier, m_tickSize, Value);
		}

		/// <summary>Reads a price written the contract's way ("whole'ticks" or a decimal); false leaves the value.</summary>
		public bool fromString(string text)
		{
			double price;
			int mark = text != null ? text.IndexOf('\'') : -1;
			if (mark >= 0)
			{
				double whole, ticks;
				if (!double.TryParse(text.Substring(0, mark), NumberStyles.Float, CultureInfo.InvariantCulture, out whole)
					|| !double.TryParse(text.Substring(mark + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out ticks))
					return false;
				price = whole + ticks * m_tickSize;
			}
			else if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out price))
				return false;
			if (m_priceMultiplier > 1)
				price /= m_priceMultiplier;
			else if (m_priceMultiplier < -1)
				price *= -m_priceMultiplier;
			Value = price;
			return true;
		}
	}
}
