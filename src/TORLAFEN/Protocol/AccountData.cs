/*
 * Message classes for account data, encoded through ProtoSharp. Each Tag number identifies a field
 * in the encoded form, so renumbering a field breaks exchange with any peer that still uses the
 * old numbers. AccountData gathers account, balance, position, margin, rate and related lists into
 * one message. AuditData lists per-account margin and purchasing-power figures.
 */
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.Data;
using ProtoSharp.Core;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AccountData {
		[Tag(100)]
		public List<Account> Accounts;
		[Tag(101)]
		public List<Balance> Balances;
		[Tag(102)]
		public List<Position> Positions;
		[Tag(103)]
		public List<ClearingHouse> ClearingHouses;
		[Tag(104)]
		public List<Margin> Margins;
		[Tag(105)]
		public List<ExternalAccountCredentials> ExternalAccountCredentials;
		[Tag(106)]
		public List<CurrencyRate> CurrencyRates;
		[Tag(107)]
		public List<CompoundPositionGroup> CompoundPositionGroups;
		[Tag(108)]
		public int CompoundPositionGroupMaxID;
		[Tag(109)]
		public List<PortfolioMargin> PortfolioMargins;
		[Tag(110)]
		public List<ContractMargin> ContractMargins;
		/// <summary>
		/// Has the same element type as CurrencyRates but is a separate field under its own tag.
		/// </summary>
		[Tag(111)]
		public List<CurrencyRate> CurrencyRateChanges;
		[Tag(112)]
		public List<InterestRate> InterestRates;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AuditData {
		[Tag(1)]
		public List<BalanceAuditData> Balances;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BalanceAuditData {
		[Tag(1)]
		public string AccountSpec;
		[Tag(2)]
		public double TotalMarginReqs;
		[Tag(3)]
		public double PurchasingPower;
		[Tag(4)]
		public string Currency;

	}
}
