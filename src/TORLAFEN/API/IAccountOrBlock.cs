using System;
using TORLAFEN.API.UI;

namespace TORLAFEN.API
{
	/// <summary>An account or an allocation block, where either may be traded (TORLAFEN.API.UI's AccountOrBlock).</summary>
	public interface IAccountOrBlock : IComparable<IAccountOrBlock>, TORLAFEN.API.Bases.INamed
	{
		/// <summary>The account's spec or the block's name: what tells one from another.</summary>
		string Spec { get; }
		string DisplayName { get; }
		/// <summary>The account, or null for a block.</summary>
		Account Account { get; }
		/// <summary>The block, or null for an account.</summary>
		AllocationBlock AllocationBlock { get; }
		IPositionWrapperList AvgPositions { get; }
		IPositionWrapperList SummaryPositions { get; }
		Balance TotalBalance { get; }
		BalanceList Balances { get; }
	}
}
