/*
 * Adapts an account filter to position rows, so that a row passes when its own account passes, or
 * when any account in a relevant allocation block passes.
 */
using System.Xml.Serialization;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.Panels.Positions
{
	public class PositionAccountFilter: Filter<IPositionWrapper>
	{
		private readonly Filter<Account> _accountFilter;

		public PositionAccountFilter(Filter<Account> accountFilter)
		{
			_accountFilter = accountFilter;
		}

		public override bool Test(IPositionWrapper item)
		{
			// The row's own block is checked first, then its parent's block, and only then the
			// plain account; a block passes if any of its item accounts passes.
			if (item.Account.AllocationBlock != null)
				return CheckAllocationBlock(item.Account.AllocationBlock);

			if (item.Parent != null && item.Parent.Account.AllocationBlock != null)
				return CheckAllocationBlock(item.Parent.Account.AllocationBlock);

			return _accountFilter.Test(item.Account.Account);
		}

		private bool CheckAllocationBlock(AllocationBlock allocationBlock)
		{
			return Tools.Any(allocationBlock.Items, abItem => _accountFilter.Test(abItem.Account));
		}
	}
}
