using System;
using System.Collections.Generic;
using System.Linq;
using Data = TORLAFEN.Data;
using CheckResult = TORLAFEN.Data.PostAllocationCheckResult;

namespace TORLAFEN.API
{
	/// <summary>
	/// How an order's fills in one contract are allocated after the trade: lots to accounts, each at
	/// a fill's price, or (APS) at prices averaging the fills' price.
	/// </summary>
	public class PostAllocationBlock
	{
		readonly bool aps;

		public PostAllocationBlock(bool aps)
		{
			this.aps = aps;
		}

		public List<PostAllocationBlockItem> Items { get; } = new List<PostAllocationBlockItem>();
		public int TotalLots => Items.Sum(i => i.Lots);

		public void Add(Account account, int lots, double price)
		{
			Items.Add(new PostAllocationBlockItem(account, null, lots, price));
		}

		public void Add(ExternalAccount account, int lots, double price)
		{
			Items.Add(new PostAllocationBlockItem(null, account, lots, price));
		}

		/// <summary>
		/// Whether the block allocates the done order's fills in the contract: every lot, none to an
		/// account twice nor less than one; at each fill price the lots of the fills at that price
		/// (APS: the lots' prices averaging the fills').
		/// </summary>
		public CheckResult CheckPostAllocationInstructions(Order order, Contract contract)
		{
			if (!order.IsFinalState)
				return CheckResult.OrderShouldBeComplete;
			var fills = order.Fills.Where(f => f.Active && f.Contract == contract).ToList();
			int filled = fills.Sum(f => f.Quantity);
			if (TotalLots < filled)
				return CheckResult.Incomplete;
			if (TotalLots > filled)
				return CheckResult.QuantityNotMatched;
			if (Items.Any(i => i.Lots <= 0 || i.Account == null && i.ExternalAccount == null))
				return CheckResult.InvalidDistribution;
			if (Items.Where(i => i.Account != null).GroupBy(i => i.Account).Any(g => g.Right.Count() > 1))
				return CheckResult.InvalidDistribution;
			double eps = contract.TickSize / 100;
			if (aps)
				return Math.Abs(Items.Sum(i => i.Lots * i.AllocationPrice) - fills.Sum(f => f.Quantity * f.Price)) <= eps * filled
					? CheckResult.OK : CheckResult.PriceNotMatched;
			foreach (var fill in fills)
				if (Items.Where(i => Math.Abs(i.AllocationPrice - fill.Price) <= eps).Sum(i => i.Lots) != fills.Where(f => Math.Abs(f.Price - fill.Price) <= eps).Sum(f => f.Quantity))
					return CheckResult.PriceNotMatched;
			return CheckResult.OK;
		}

		internal Data.PostAllocationBlock ToData()
		{
			return new Data.PostAllocationBlock
			{
				AllocationRule = aps ? Data.AllocationRule.PostAllocationAPS : Data.AllocationRule.PostAllocation,
				AllocationMap = Items.Select(i => new Data.PostAllocationPair
				{
					AccountID = i.Account != null ? i.Account.ID : 0, Weight = i.Lots, Price = i.AllocationPrice,
					ExternalSpec = i.ExternalAccount?.Spec, ExternalClearingHouseID = i.ExternalAccount?.ClearingHouse?.ID ?? 0, ExternalFirmID = i.ExternalAccount?.FirmID,
				}).ToList(),
			};
		}

		internal static PostAllocationBlock FromData(Data.PostAllocationBlock data, TORLAFENClient client)
		{
			var block = new PostAllocationBlock(data.AllocationRule == Data.AllocationRule.PostAllocationAPS);
			foreach (var pair in data.AllocationMap ?? new List<Data.PostAllocationPair>())
				block.Items.Add(new PostAllocationBlockItem(client.FindAccount(pair.AccountID),
					pair.AccountID == 0 ? new ExternalAccount(pair.ExternalSpec, client.ClearingHouses[pair.ExternalClearingHouseID], pair.ExternalFirmID) : null,
					pair.Weight, pair.Price));
			return block;
		}
	}
}
