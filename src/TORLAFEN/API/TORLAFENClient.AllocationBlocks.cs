using System.Collections.Generic;
using TORLAFEN.API.Bases;
using TORLAFEN.Protocol;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	public delegate void OnAllocationBlocksChangedEvent(AllocationBlockList allocationBlocks);

	/// <summary>
	/// The user's allocation blocks as the server keeps them, the wash accounts block orders are
	/// placed in, and the block orders' links to the orders of the block's accounts.
	/// </summary>
	public partial class TORLAFENClient
	{
		public AllocationBlockList AllocationBlocks { get; private set; } = new AllocationBlockList();
		/// <summary>The accounts block orders are placed in, one a clearing house (not among Accounts).</summary>
		public NamedList<Account> WashAccounts { get; } = new NamedList<Account>();

		public event OnAllocationBlocksChangedEvent OnAllocationBlocksChanged;

		/// <summary>Sends the user's blocks, all of them; the server answers with the list it keeps.</summary>
		public void SubmitAllocationBlocks(AllocationBlockList blocks)
		{
			var list = new Data.UserAllocationBlockList { Items = new List<Data.AllocationBlockDesc>() };
			foreach (var block in blocks)
				list.Items.Add(block.ToDesc());
			Send(new ClientRequest { AllocationBlocks = list });
		}

		partial void InitAllocationBlocks(APIData data)
		{
			AllocationBlocks = ToBlocks(data.AllocationBlocks);
			ForEach(data.AllocBlocks, UpdateOrderBlock);
		}

		partial void ProcessAllocationBlocks(Data.UserAllocationBlockList response)
		{
			var blocks = ToBlocks(response);
			AllocationBlocks = blocks;
			Raise(() => OnAllocationBlocksChanged?.Invoke(blocks));
		}

		AllocationBlockList ToBlocks(Data.UserAllocationBlockList list)
		{
			var blocks = new AllocationBlockList();
			if (list == null || list.Items == null)
				return blocks;
			foreach (var desc in list.Items)
			{
				var block = new AllocationBlock(desc.Name, (AllocationRule)desc.AllocationRule);
				var unknown = new List<string>();
				foreach (var item in desc.AllocationMap ?? new List<Data.AllocationBlockItemDesc>())
				{
					var account = FindAccount(item.AccountId);
					if (account == null)
						unknown.Add(item.AccountId.ToString());
					block.Items.Add(new AllocationBlockItem(item.AccountId, account, item.Weight));
				}
				if (unknown.Count > 0)
					block.Warning = "Accounts not found: " + string.Join(", ", unknown);
				blocks.Add(block);
			}
			return blocks;
		}

		/// <summary>The wash account of the clearing house of the block's first account.</summary>
		internal Account WashAccount(AllocationBlock block)
		{
			var first = block.Items.First;
			foreach (var account in WashAccounts)
				if (first != null && first.Account != null && account.CH == first.Account.CH)
					return account;
			return null;
		}

		/// <summary>A block order's block, with the orders the server placed for the block's accounts.</summary>
		void UpdateOrderBlock(Data.AllocationBlock data)
		{
			var order = Orders[data.OrderID];
			if (order == null)
				return;
			if (order.AllocationBlock == null)
			{
				order.AllocationBlock = new AllocationBlock(data.Name, (AllocationRule)data.AllocationRule);
				foreach (var pair in data.AllocationMap ?? new List<Data.AllocationPair>())
					order.AllocationBlock.Items.Add(new AllocationBlockItem(pair.AccountID, FindAccount(pair.AccountID), pair.Weight));
			}
			var children = new OrderList();
			foreach (var pair in data.AllocationMap ?? new List<Data.AllocationPair>())
			{
				var child = Orders[pair.ChildOrderID];
				if (child == null)
					continue;
				child.ABParent = order;
				children.Add(child);
			}
			order.ABChildren = children;
		}
	}
}
