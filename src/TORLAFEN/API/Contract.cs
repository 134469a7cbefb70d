using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A contract of the session: the server's contract joined to its base contract.</summary>
	public partial class Contract : IDObject<int>, INamed, IKeyed<ContractSortKey>, IComparable<Contract>
	{
		internal Data.Contract Item { get; private set; }

		internal Contract(Data.Contract item, BaseContract baseContract)
		{
			Item = item;
			ID = item.ID;
			BaseContract = baseContract;
		}

		/// <summary>The description: its product's name (a ticket's header adds the expiry).</summary>
		public string Name { get { return BaseContract.Name; } }
		public string Symbol { get { return Item.Symbol; } }
		public string BaseSymbol { get { return Item.BaseSymbol; } }
		public BaseContract BaseContract { get; private set; }
		public double TickSize { get { return Item.TickSize; } }
		public double ContractSize { get { return Item.ContractSize; } }
		public DateTime ExpirationDate { get { return Item.ExpirationDate; } }
		public int ExpirationMonth { get { return Item.ExpirationMonth; } }
		public ExpirationType ExpirationType { get { return Item.ExpirationType; } }
		public Tenor Tenor { get { return Item.Tenor; } }
		public int Month { get { return ExpirationMonth % 100; } }
		public int Year { get { return ExpirationMonth / 100 % 100; } }
		/// <summary>The month's letter (F for January … Z for December), a blank when there is none.</summary>
		public char MonthChar { get { return Month > 0 ? Data.Contract.Months[Month - 1] : ' '; } }
		public string MonthYear { get { return Item.MonthYear; } }
		public double Strike { get { return Item.Strike; } }
		public bool Put { get { return Item.Put; } }

		public ContractType Type { get { return BaseContract.Type; } }
		public CompoundType CompoundType { get { return IsCompound ? Item.Compound.CompoundType : BaseContract.CompoundType; } }
		public int PriceFormat { get { return BaseContract.PriceFormat; } }
		public int PriceMultiplier { get { return BaseContract.PriceMultiplier; } }
		public TimeSpan StartTime { get { return BaseContract.StartTime; } }
		public TimeSpan StopTime { get { return BaseContract.StopTime; } }
		public Exchange Exchange { get { return BaseContract.Exchange; } }
		public ContractGroup ContractGroup { get { return BaseContract.ContractGroup; } }
		public RiskLimitsTypeList RiskLimitsTypes { get { return new RiskLimitsTypeList(this); } }
		public KeyedList<CommissionType, Commission> Commissions { get { return BaseContract.Commissions; } }
		public Currency Currency { get { return TORLAFENClient.Global.Currencies[Item.CurrencyID] ?? BaseContract.Currency; } }

		public bool IsFuture { get { return Item.ContractKind == ContractKind.Future; } }
		public bool IsOption { get { return Item.ContractKind == ContractKind.Option || Item.ContractKind == ContractKind.EquityOption || Item.ContractKind == ContractKind.FuturesOption; } }
		public bool IsForex { get { return Item.ContractKind == ContractKind.Forex || Item.ContractKind == ContractKind.ForexForward; } }
		public bool IsEquityAsset { get { return Item.ContractKind >= ContractKind.Equity && Item.ContractKind <= ContractKind.Bond && Item.ContractKind != ContractKind.Forex; } }
		public bool IsCompound { get { return Item.Compound != null; } }
		public bool IsContinuous { get { return Item.ContractKind == ContractKind.Continuous; } }
		public bool HasExpiration { get { return ExpirationMonth != 0; } }
		/// <summary>The base contract's first contract that has not expired.</summary>
		public bool IsFrontMonth { get { return this == BaseContract.First; } }

		/// <summary>The contract an option is written on.</summary>
		public Contract ParentContract { get { return TORLAFENClient.Global.Contracts[Item.ParentID]; } }
		/// <summary>The options written on this contract that the session knows.</summary>
		public List<Contract> Options
		{
			get { return TORLAFENClient.Global.Contracts.Where(c => c.IsOption && c.Item.ParentID == ID).ToList(); }
		}
		public bool HasOptions { get { return Item.FirstChildOptionsID != 0 || Options.Count > 0; } }

		/// <summary>The legs of a compound contract; none for a plain one.</summary>
		public List<Leg> Legs
		{
			get
			{
				if (!IsCompound || Item.Compound.Legs == null)
					return new List<Leg>();
				return Item.Compound.Legs.Select(l => new Leg(TORLAFENClient.Global.Contracts[l.ContractID], l.Quantity)).ToList();
			}
		}

		/// <summary>The contract a position in this one is kept under.</summary>
		public Contract PositionContract { get { return this; } }
		public string PositionSymbol { get { return PositionContract.Symbol; } }

		public ContractSortKey Key
		{
			get { return new ContractSortKey(BaseSymbol ?? Symbol, ExpirationMonth, ID); }
		}

		string IKeyed<string>.Key
		{
			get { return Symbol; }
		}

		public int CompareTo(Contract other)
		{
			return other == null ? 1 : Key.CompareTo(other.Key);
		}

		/// <summary>The price written the way the contract's price format says.</summary>
		public string PriceToString(double price)
		{
			return Strings.PriceToString(PriceFormat, PriceMultiplier, TickSize, price);
		}

		public override string ToString()
		{
			return Symbol;
		}

		/// <summary>The server's contract, under its base contract, in place of the one the session made under a local ID (a custom compound).</summary>
		internal void Replace(Data.Contract item, BaseContract baseContract)
		{
			Item = item;
			ID = item.ID;
			BaseContract = baseContract ?? BaseContract;
		}
	}
}
