/*
 * Payload classes for account operations. AccountRequest names an operation and carries whichever
 * single objects or lists that operation needs, leaving the rest unset. Tags are unique within
 * each class only, so the same number can mean a different field here than in AccountData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.Data;
using ProtoSharp.Core;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AccountRequest {
		[Tag(1)]
		public AccountOperation Operation;
		[Tag(2)]
		public Data.Account Account;
		[Tag(3)]
		public Data.Balance Balance;
		[Tag(4)]
		public Data.Position Position;
		[Tag(5)]
		public Data.Account OldAccount;
		[Tag(6)]
		public Data.CurrencyRate CurrencyRate;
		[Tag(7)]
		public Data.CompoundPositionGroup CompoundPositionGroup;
		[Tag(10)]
		public ProviderLoadingState LoadingState;
		[Tag(104)]
		public List<Margin> Margins;
		[Tag(105)]
		public ExternalAccountCredentials ExternalAccountCredentials;
		[Tag(108)]
		public int ContractID;
		[Tag(109)]
		public List<ContractMargin> ContractMargins;
		/// <summary>
		/// Nullable, so leaving the time out stays distinct from sending a time.
		/// </summary>
		[Tag(110)]
		public DateTime? CashAdjustmentRevertTime;
		[Tag(1000)]
		public AccountData AccountData;
		[Tag(1001)]
		public Data.PortfolioMargin SpanMargin;
		[Tag(1002)]
		public Data.MarginCalculator MarginCalculator;
		[Tag(1003)]
		public BalanceSheet BalanceSheet;
		[Tag(1005)]
		public bool DisableAutoreconnect;
		[Tag(1006)]
		public List<InterestRate> InterestRates;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BalanceSheet {
		[Tag(1)]
		public List<TORLAFEN.Data.Balance> Balances;
		[Tag(2)]
		public List<TORLAFEN.Data.Position> Positions;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PositionBalanceUpdate {
		[Tag(1)]
		public Balance Balance;
		[Tag(2)]
		public Position Position;
	}
}
