using System.Collections.Generic;
using TORLAFEN.API.Bases;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// Accounts traded as one: an order for the block fills in a wash account and its fills go to
	/// the block's accounts by their lots, as the block's rule says.
	/// </summary>
	public class AllocationBlock
	{
		readonly BalanceList balances = new BalanceList();
		BlockBalance total;

		public AllocationBlock(string name, AllocationRule rule)
		{
			Name = name;
			Rule = rule;
		}

		public string Name { get; private set; }
		public AllocationRule Rule { get; private set; }
		public AllocationBlockItemList Items { get; } = new AllocationBlockItemList();
		/// <summary>What the server found wrong with the block (e.g. accounts it doesn't know), or null.</summary>
		public string Warning { get; internal set; }

		public int TotalLots
		{
			get
			{
				int lots = 0;
				foreach (var item in Items)
					lots += item.Lots;
				return lots;
			}
		}

		/// <summary>A block with accounts, each known and with lots.</summary>
		public bool Valid
		{
			get
			{
				if (Items.Count == 0)
					return false;
				foreach (var item in Items)
					if (!item.Valid)
						return false;
				return true;
			}
		}

		public void Set(string name, AllocationRule rule)
		{
			Name = name;
			Rule = rule;
		}

		public AllocationBlockItem Add(Account account, int lots)
		{
			var item = new AllocationBlockItem(account.ID, account, lots);
			Items.Add(item);
			return item;
		}

		/// <summary>The accounts' balances added up, one a currency.</summary>
		public BalanceList Balances
		{
			get
			{
				foreach (var item in Items)
					if (item.Account != null)
						foreach (var balance in item.Account.Balances)
						{
							var currency = balance.Currency;
							((BlockBalance)balances.Get(null, currency, () => new BlockBalance(this, currency, false))).Add();
						}
				return balances;
			}
		}

		/// <summary>All the accounts' balances added up, in the first account's base currency.</summary>
		public Balance TotalBalance
		{
			get
			{
				if (total == null)
					total = new BlockBalance(this, Items.First != null && Items.First.Account != null ? Items.First.Account.BaseCurrency : null, true);
				total.Add();
				return total;
			}
		}

		readonly KeyedList<Contract, ABAggregatedPosition> avgPositions = new KeyedList<Contract, ABAggregatedPosition>();

		/// <summary>The block's positions: the accounts' average positions added up by contract.</summary>
		public KeyedList<Contract, ABAggregatedPosition> AvgPositions
		{
			get
			{
				lock (avgPositions)
				{
					var sums = new List<ABAggregatedPosition>();
					foreach (var item in Items)
						if (item.Account != null)
							foreach (var position in item.Account.AvgPositions)
							{
								var sum = sums.Find(s => s.Contract == position.Contract);
								if (sum == null)
								{
									// The same object for the contract each time, so views bound to it stay bound.
									sum = avgPositions[position.Contract] ?? new ABAggregatedPosition(this, position.Contract);
									sum.Positions.Clear();
									sums.Add(sum);
								}
								sum.Positions.Add(position);
							}
					avgPositions.Clear();
					foreach (var sum in sums)
						avgPositions.Add(sum.Contract, sum);
					return avgPositions;
				}
			}
		}

		/// <summary>The block's positions and, unless only the summary is asked, its accounts' own positions.</summary>
		public IEnumerable<object> GetAvgPositions(bool onlySummary)
		{
			foreach (var position in AvgPositions)
			{
				yield return position;
				if (!onlySummary)
					foreach (var own in position.Positions)
						yield return own;
			}
		}

		/// <summary>Blocks are one block when their names are.</summary>
		public override bool Equals(object obj)
		{
			return obj is AllocationBlock block && block.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name != null ? Name.GetHashCode() : 0;
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>The block as the user's list of blocks carries it.</summary>
		internal Data.AllocationBlockDesc ToDesc()
		{
			var desc = new Data.AllocationBlockDesc { Name = Name, AllocationRule = (Data.AllocationRule)Rule };
			foreach (var item in Items)
				desc.AllocationMap.Add(new Data.AllocationBlockItemDesc { AccountId = item.ID, Weight = item.Lots, Index = item.Index });
			return desc;
		}

		/// <summary>The block as an order for it carries it.</summary>
		internal Data.AllocationBlock ToOrderBlock(int orderID)
		{
			var data = new Data.AllocationBlock { OrderID = orderID, Name = Name, AllocationRule = (Data.AllocationRule)Rule, AllocationMap = new List<Data.AllocationPair>() };
			foreach (var item in Items)
				data.AllocationMap.Add(new Data.AllocationPair { AccountID = item.ID, Weight = item.Lots });
			return data;
		}

		/// <summary>The block's number (from 1) among the logged client's blocks, which are keyed by name; 0 if not there.</summary>
		public int ID
		{
			get
			{
				var client = TORLAFENClient.Global;
				return client != null ? client.AllocationBlocks.Values.IndexOf(this) + 1 : 0;
			}
		}
	}
}
