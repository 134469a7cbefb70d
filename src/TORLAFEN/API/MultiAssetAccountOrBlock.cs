using System;
using System.Collections.Generic;
using TORLAFEN.API.UI;

namespace TORLAFEN.API
{
	/// <summary>One account or block, standing for the asset classes it is entitled to.</summary>
	public class MultiAssetAccountOrBlock : IMultiAssetAccountOrBlock
	{
		readonly IAccountOrBlock accountOrBlock;
		readonly AssetClass assetClass;

		MultiAssetAccountOrBlock(IAccountOrBlock accountOrBlock)
		{
			this.accountOrBlock = accountOrBlock;
			// The asset classes are worked out once, when the object is made.
			assetClass = AssetClassConditions.GetAssetClass(accountOrBlock);
		}

		/// <summary>The account or block as the choice for its asset classes; null for null.</summary>
		public static IMultiAssetAccountOrBlock Get(IAccountOrBlock accountOrBlock)
		{
			return accountOrBlock != null ? new MultiAssetAccountOrBlock(accountOrBlock) : null;
		}

		/// <summary>The account as the choice for its asset classes; null for null.</summary>
		public static IMultiAssetAccountOrBlock Get(Account account)
		{
			return account != null ? Get(new AccountOrBlock(account)) : null;
		}

		/// <summary>
		/// The classes are tested as bit flags: any shared flag returns the account or block, and
		/// no shared flag returns null.
		/// </summary>
		public IAccountOrBlock this[AssetClass assetClass] => (this.assetClass & assetClass) != 0 ? accountOrBlock : null;
		public IAccountOrBlock this[Contract contract] => this[AssetClassConditions.GetAssetClass(contract)];
		/// <summary>
		/// Always exactly one element.
		/// </summary>
		public IEnumerable<IAccountOrBlock> AccountOrBlocks => new[] { accountOrBlock };
		public IAccountOrBlock Any => accountOrBlock;
		public Account Account => accountOrBlock.Account;
		public AllocationBlock AllocationBlock => accountOrBlock.AllocationBlock;
		public IPositionWrapperList AvgPositions => accountOrBlock.AvgPositions;
		public IPositionWrapperList SummaryPositions => accountOrBlock.SummaryPositions;

		public int GetMinQty(AssetClass assetClass)
		{
			return MinQty(this[assetClass]);
		}

		public int GetMinQty(Contract contract)
		{
			return MinQty(this[contract]);
		}

		public int GetMinQty(OrderDraft draft)
		{
			return GetMinQty(draft.Contract);
		}

		/// <summary>
		/// A block needs at least its total lots, floored at 1 (TotalLots 0 gives 1, 5 gives 5). An
		/// account, or a class it is not entitled to, gives 1.
		/// </summary>
		static int MinQty(IAccountOrBlock accountOrBlock)
		{
			return accountOrBlock == null || accountOrBlock.AllocationBlock == null ? 1 : Math.Max(accountOrBlock.AllocationBlock.TotalLots, 1);
		}

		/// <summary>
		/// The two are compared by Spec, not by reference, so separate wrappers of one account
		/// still match.
		/// </summary>
		public bool Test(IAccountOrBlock accountOrBlock)
		{
			return accountOrBlock != null && accountOrBlock.Spec == this.accountOrBlock.Spec;
		}

		public override string ToString()
		{
			return accountOrBlock.ToString();
		}
	}
}
