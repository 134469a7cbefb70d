using System;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A contract of the session: the server's contract joined to its base contract.</summary>
	public partial class Contract : NamedObject
	{
		internal Data.Contract Item { get; private set; }

		internal Contract(Data.Contract item, BaseContract baseContract)
		{
			Item = item;
			ID = item.ID;
			Name = item.Symbol;
			BaseContract = baseContract;
		}

		public string Symbol { get { return Item.Symbol; } }
		public string BaseSymbol { get { return Item.BaseSymbol; } }
		public BaseContract BaseContract { get; private set; }
		public double TickSize { get { return Item.TickSize; } }
		public double ContractSize { get { return Item.ContractSize; } }
		public DateTime ExpirationDate { get { return Item.ExpirationDate; } }
		public int ExpirationMonth { get { return Item.ExpirationMonth; } }
		public double Strike { get { return Item.Strike; } }
		public bool Put { get { return Item.Put; } }

		public int PriceFormat { get { return BaseContract.PriceFormat; } }
		public int PriceMultiplier { get { return BaseContract.PriceMultiplier; } }
		public Exchange Exchange { get { return BaseContract.Exchange; } }
		public Currency Currency { get { return TORLAFENClient.Global.Currencies[Item.CurrencyID] ?? BaseContract.Currency; } }

		public override string Key
		{
			get { return Symbol; }
		}

		/// <summary>The price written the way the contract's price format says.</summary>
		public string PriceToString(double price)
		{
			return Strings.PriceToString(PriceFormat, PriceMultiplier, TickSize, price);
		}
	}
}
