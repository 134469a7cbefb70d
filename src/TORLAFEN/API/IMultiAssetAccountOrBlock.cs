using System.Collections.Generic;
using TORLAFEN.API.UI;

namespace TORLAFEN.API
{
	/// <summary>The accounts or blocks chosen for trading, one for each asset class they cover.</summary>
	public interface IMultiAssetAccountOrBlock
	{
		/// <summary>The one for the asset class, or null.</summary>
		IAccountOrBlock this[AssetClass assetClass] { get; }
		/// <summary>The one for the contract's asset class, or null.</summary>
		IAccountOrBlock this[Contract contract] { get; }
		IEnumerable<IAccountOrBlock> AccountOrBlocks { get; }
		/// <summary>The first of them.</summary>
		IAccountOrBlock Any { get; }
		Account Account { get; }
		AllocationBlock AllocationBlock { get; }
		IPositionWrapperList AvgPositions { get; }
		IPositionWrapperList SummaryPositions { get; }
		/// <summary>The smallest quantity an order may have: a block's total lots (at least 1), else 1.</summary>
		int GetMinQty(AssetClass assetClass);
		int GetMinQty(Contract contract);
		int GetMinQty(OrderDraft draft);
		/// <summary>Whether the account or block is one of them.</summary>
		bool Test(IAccountOrBlock accountOrBlock);
	}
}
