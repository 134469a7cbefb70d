using System;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>What a risk limit applies to (the provider, account, contract, exchange …) and of which type it is.</summary>
	public class RiskLimitKey : IComparable<RiskLimitKey>
	{
		internal RiskLimitKey(Protocol.RiskLimit limit)
		{
			ProviderID = limit.ProviderId;
			AccountID = limit.AccountId;
			AccountType = limit.AccountType;
			ContractID = limit.ContractId;
			ContractKind = limit.ContractKind;
			ExchangeID = limit.ExchangeId;
			Underlying = limit.Underlying;
			TraderCategoryID = limit.UserCategory;
			Type = limit.LimitType;
		}

		public int ProviderID { get; }
		public int? AccountID { get; }
		public AccountType? AccountType { get; }
		public int? ContractID { get; }
		public ContractKind? ContractKind { get; }
		public int? ExchangeID { get; }
		public string Underlying { get; }
		public int? TraderCategoryID { get; }
		public LimitType Type { get; }

		/// <summary>By provider, then type, then what the limit applies to.</summary>
		public int CompareTo(RiskLimitKey other)
		{
			int cmp = ProviderID.CompareTo(other.ProviderID);
			if (cmp == 0)
				cmp = Type.CompareTo(other.Type);
			if (cmp == 0)
				cmp = string.CompareOrdinal(Scope, other.Scope);
			return cmp;
		}

		string Scope
		{
			get { return string.Join("|", AccountID, AccountType, ContractID, ContractKind, ExchangeID, Underlying, TraderCategoryID); }
		}
	}
}
