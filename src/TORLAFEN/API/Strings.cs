using System;
using System.Globalization;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>How prices, times, sides and quantities are written.</summary>
	public static class Strings
	{
		const string DefaultTimeText = "default";

		/// <summary>Patterns of each order type (by its value) around the price and the second price.</summary>
		public static readonly string[] OrderTypeFmts = WithOtherOrderTypes(new[]
		{
			"MKT", "LMT {0}", "STP {0}", "STL {0} {1}", "MIT {0}", "MTL", "MOO", "MOC", "MOPO", "MOPC",
			"TSTP {0}", "TSTL {0} {1}", "ICE {0}",
		}, true);

		/// <summary>Names of the order types, by value.</summary>
		public static readonly string[] OrderTypeNames = WithOtherOrderTypes(new[]
		{
			"Market", "Limit", "Stop", "Stop Limit", "Market If Touched", "Market To Limit", "Market On Open",
			"Market On Close", "Market On Pit Open", "Market On Pit Close", "Trailing Stop", "Trailing Stop Limit",
			"Iceberg",
		}, false);

		/// <summary>
		/// The texts of the basic order types followed by those of the further types (by value):
		/// the type's name spelled out, with the places of its prices for a pattern.
		/// </summary>
		static string[] WithOtherOrderTypes(string[] basic, bool pattern)
		{
			int max = 0;
			foreach (OrderType type in Enum<OrderType>.GetValues())
				max = Math.Max(max, (int)type);
			var texts = new string[max + 1];
			basic.CopyTo(texts, 0);
			for (int value = basic.Length; value <= max; value++)
			{
				string name = System.Enum.GetName(typeof(OrderType), value);
				if (name == null)
					continue;
				string text = Tools.ExpandCamelCasing(name.Replace('_', ' '));
				if (pattern)
				{
					int prices = OrderDraft.GetPriceCount((OrderType)value);
					if (prices > 0) text += " {0}";
					if (prices > 1) text += " {1}";
				}
				texts[value] = text;
			}
			return texts;
		}

		/// <summary>Names of the contract types, by value.</summary>
		public static readonly string[] ContractTypeName = { "Electronic", "Pit", "Routed", "Side by Side" };

		public static readonly KiloNumberFormatter KiloNumberFormatter = new KiloNumberFormatter();

		/// <summary>
		/// A price in its contract's format: a format of 0 or more is the number of decimals, a
		/// negative one writes whole units and the ticks past them, each unit holding 1/tickSize.
		/// </summary>
		public static string PriceToString(int priceFormat, int priceMultiplier, double tickSize, double price)
		{
			if (priceMultiplier > 1)
				price *= priceMultiplier;
			else if (priceMultiplier < -1)
				price /= -priceMultiplier;
			if (priceFormat >= 0)
				return price.ToString("F" + priceFormat, CultureInfo.InvariantCulture);
			double whole = Math.Floor(price);
			int ticks = (int)Math.Round((price - whole) / tickSize);
			return string.Format(CultureInfo.InvariantCulture, "{0}'{1}", whole, ticks.ToString("D" + TickDigits(tickSize)));
		}

		/// <summary>An average price: two decimals more than the contract's prices, as it falls between ticks.</summary>
		public static string AvgPriceToString(int priceFormat, int priceMultiplier, double tickSize, double price)
		{
			return PriceToString(priceFormat >= 0 ? priceFormat + 2 : priceFormat, priceMultiplier, tickSize / 100, price);
		}

		/// <summary>What a price of the format looks like, e.g. "0.00" or "0'00".</summary>
		public static string GetPriceMask(int priceFormat, double tickSize)
		{
			if (priceFormat > 0)
				return "0." + new string('0', priceFormat);
			if (priceFormat == 0)
				return "0";
			return "0'" + new string('0', TickDigits(tickSize));
		}

		static int TickDigits(double tickSize)
		{
			return Math.Max(1, (int)Math.Ceiling(Math.Log10(1 / tickSize)));
		}

		public static string MoneyToString(string currency, double amount)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:#,0.00} {1}", amount, currency).TrimEnd();
		}

		/// <summary>An order's start or end that was left to the server's default (a draft's are Version.MinimumStart and MaximumEnd).</summary>
		public static bool IsDefaultTime(DateTime time)
		{
			return time <= Version.MinimumStart || time >= Version.MaximumEnd;
		}

		/// <summary>An execution time (UTC) in local time, or "default".</summary>
		public static string ExecutionTimeToText(DateTime utc)
		{
			return IsDefaultTime(utc) ? DefaultTimeText : utc.ToLocalTime().ToString("G", CultureInfo.CurrentCulture);
		}

		public static string UTCExecutionTimeToText(DateTime utc)
		{
			return ExecutionTimeToText(utc);
		}

		/// <summary>
		/// Reads a time as ExecutionTimeToText writes it; "default" or nothing gives the default, and a
		/// bare time of day earlier than the minimum means that time on the next day.
		/// </summary>
		public static DateTime TextToExecutionTime(string text, DateTime defaultValue, DateTime minimum)
		{
			if (string.IsNullOrWhiteSpace(text) || string.Equals(text.Trim(), DefaultTimeText, StringComparison.OrdinalIgnoreCase))
				return defaultValue;
			DateTime time = DateTime.Parse(text, CultureInfo.CurrentCulture);
			if (time < minimum && time.Date == DateTime.Today && !text.Contains(minimum.ToString("d", CultureInfo.CurrentCulture)))
				time = time.AddDays(1);
			return time;
		}

		/// <summary>The side of an order as its contract's traders say it (equities: sell short, buy to cover).</summary>
		public static string FormatSide(Contract contract, OrderSide side)
		{
			if (contract != null && contract.IsEquityAsset)
				return contract.IsOption ? FormatEquityOptionSide(side) : FormatEquitySide(side);
			return side.ToString();
		}

		static string FormatEquitySide(OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Short:
				case OrderSide.SellShort:
					return "Sell Short";
				case OrderSide.Cover:
				case OrderSide.BuyToCover:
					return "Buy to Cover";
				default:
					return side.ToString();
			}
		}

		public static string FormatShortEquitySide(OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Buy:
					return "B";
				case OrderSide.Sell:
					return "S";
				case OrderSide.Short:
				case OrderSide.SellShort:
					return "SS";
				case OrderSide.Cover:
				case OrderSide.BuyToCover:
					return "BC";
				default:
					return side.ToString();
			}
		}

		/// <summary>Option sides: buying or selling to open a position or to close it.</summary>
		public static string FormatEquityOptionSide(OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Buy:
					return "Buy to Open";
				case OrderSide.Sell:
					return "Sell to Close";
				case OrderSide.Short:
				case OrderSide.SellShort:
					return "Sell to Open";
				case OrderSide.Cover:
				case OrderSide.BuyToCover:
					return "Buy to Close";
				default:
					return side.ToString();
			}
		}

		public static string FormatShortEquityOptionSide(OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Buy:
					return "BTO";
				case OrderSide.Sell:
					return "STC";
				case OrderSide.Short:
				case OrderSide.SellShort:
					return "STO";
				case OrderSide.Cover:
				case OrderSide.BuyToCover:
					return "BTC";
				default:
					return side.ToString();
			}
		}

		/// <summary>Quantities of forex (counted in units of currency) are written in thousands.</summary>
		public static bool QuantityFormattingRequired(Contract contract)
		{
			return contract != null && contract.IsForex;
		}
	}
}
