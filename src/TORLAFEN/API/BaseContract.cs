using System;
using System.Collections.Generic;
using System.Linq;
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
			ContinuousContractRule = new ContinuousContractRule(item.ContinuousContractRule, this);
			foreach (BaseContractExtendedParameter parameter in item.ExtParams ?? new List<BaseContractExtendedParameter>())
				if (parameter.Name != null)
					Properties[parameter.Name] = parameter.Value;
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
		public ContinuousContractRule ContinuousContractRule { get; internal set; }
		public KeyedList<CommissionType, Commission> Commissions { get; } = new KeyedList<CommissionType, Commission>();

		public bool IsFuture { get { return ContractKind == ContractKind.Future; } }
		public bool IsOption { get { return ContractKind == ContractKind.Option || ContractKind == ContractKind.EquityOption || ContractKind == ContractKind.FuturesOption; } }
		public bool IsCompound { get { return ContractKind >= ContractKind.GenericCompound; } }
		public bool HasOptionLegs { get { return IsCompound && ContractKind != ContractKind.FutureCompound; } }
		public bool HasOnlyFutureLegs { get { return ContractKind == ContractKind.FutureCompound || ContractKind == ContractKind.CalendarSpread; } }

		/// <summary>The first contract of the product that has not expired.</summary>
		public Contract First { get { return Live.FirstOrDefault(); } }

		public Contract GetNearestContract()
		{
			return First;
		}

		/// <summary>
		/// The product's contracts that have not expired, by expiration: the first count of them when
		/// count is above 0, else those in the months and years given (all when they are null).
		/// </summary>
		public List<Contract> GetContracts(int count, List<int> months, List<int> years)
		{
			IEnumerable<Contract> live = Live;
			if (count > 0)
				return live.Take(count).ToList();
			return live.Where(c => (months == null || months.Contains(c.Month)) &&
				(years == null || years.Contains(c.Year) || years.Contains(c.ExpirationMonth / 100))).ToList();
		}

		IEnumerable<Contract> Live
		{
			get { return Contracts.Where(c => !c.HasExpiration || c.ExpirationDate >= DateTime.Today).OrderBy(c => c.ExpirationDate); }
		}

		/// <summary>The base symbol of a contract symbol the session knows; else the symbol itself.</summary>
		public static string GetBaseNameBySymbol(string symbol)
		{
			Contract contract = symbol != null ? TORLAFENClient.Global.Contracts[symbol] : null;
			return contract != null ? contract.BaseSymbol : symbol;
		}

		public override string Key
		{
			get { return Symbol; }
		}

		/// <summary>The factor an option's strike is multiplied by to be shown; an unset factor (0) shows it as it is.</summary>
		public double StrikeDisplayFactor { get { return Item.StrikeDisplayFactor == 0 ? 1 : Item.StrikeDisplayFactor; } }

		/// <summary>Named properties of the product beyond its fields; one not given reads as null.</summary>
		public PropertyTable Properties { get; } = new PropertyTable();

		public class PropertyTable : Dictionary<string, string>
		{
			public new string this[string name]
			{
				get { string value; return TryGetValue(name, out value) ? value : null; }
				set { base[name] = value; }
			}
		}
	}
}
