using System;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A product (base contract) and the contracts of it the session knows.</summary>
	public class BaseContract : NamedObject
	{
		internal Data.BaseContract Item { get; private set; }

		internal BaseContract(Data.BaseContract item)
		{
			Item = item;
			ID = item.ID;
			Name = item.Name;
		}

		public string Symbol { get { return Item.Symbol; } }
		public ContractType Type { get { return Item.Type; } }
		public ContractKind ContractKind { get { return Item.ContractKind; } }
		public CompoundType CompoundType { get { return Item.CompoundType; } }
		public double TickSize { get { return Item.TickSize; } }
		public double ContractSize { get { return Item.ContractSize; } }
		public int PriceFormat { get { return Item.PriceFormat; } }
		public int PriceMultiplier { get { return Item.PriceMultiplier; } }
		public TimeSpan StartTime { get { return Item.StartTime; } }
		public TimeSpan StopTime { get { return Item.StopTime; } }
		public Exchange Exchange { get { return TORLAFENClient.Global.Exchanges[Item.ExchangeID]; } }
		public Currency Currency { get { return TORLAFENClient.Global.Currencies[Item.CurrencyID]; } }
		public ContractGroup ContractGroup { get { return TORLAFENClient.Global.ContractGroups[Item.GroupID]; } }
		public NamedList<Contract> Contracts { get; } = new NamedList<Contract>();

		public override string Key
		{
			get { return Symbol; }
		}
	}
}
