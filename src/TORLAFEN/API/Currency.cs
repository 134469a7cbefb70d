using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class Currency : NamedObject
	{
		internal Currency(Data.Currency item)
		{
			ID = item.ID;
			Name = item.Name;
		}

		/// <summary>The rate to the base currency, from the server's currency rates.</summary>
		public double CurrentPrice { get; internal set; }

		/// <summary>
		/// The currency the rates are quoted in (the one whose rate is 1), or the first currency.
		/// </summary>
		public static Currency Default
		{
			get
			{
				var currencies = TORLAFENClient.Global?.Currencies;
				if (currencies == null)
					return null;
				foreach (Currency currency in currencies)
					if (currency.CurrentPrice == 1.0)
						return currency;
				return currencies.First;
			}
		}

		public bool IsDefault => this == Default;
	}
}
