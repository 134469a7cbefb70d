using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// How a block's fills go to its accounts; each rule travels as the wire's rule of the same
	/// number, which the server allocates by.
	/// </summary>
	public enum AllocationRule
	{
		/// <summary>Every fill split by the accounts' lots, an odd lot to the first account.</summary>
		Block = Data.AllocationRule.LowestLowest,
		/// <summary>Every fill split by the accounts' weights, an odd lot to the last account.</summary>
		Percent = Data.AllocationRule.LowestHighest,
		GiveUpTrading = Data.AllocationRule.LowAcctLowPrice,
		Parent = Data.AllocationRule.LowAcctHighPrice,
		/// <summary>The accounts filled one after the other in the block's order, each up to its lots' share.</summary>
		Account = Data.AllocationRule.APS,
		/// <summary>The fills are allocated afterwards (post allocation).</summary>
		Client = Data.AllocationRule.PostAllocation,
	}
}
