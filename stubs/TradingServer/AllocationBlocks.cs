// Stand-in for the trading server's allocation blocks (the real one can't be had here): keeps each
// user's blocks; a block order gets an order for each of the block's accounts, its share of the
// quantity, and the block order's fills are split over those orders by the block's rule, each
// account's position and balance changed by its share.
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	/// <summary>The users' blocks and the block orders with the orders of their accounts.</summary>
	static class BlockBook
	{
		/// <summary>Each user's blocks, by the user's ID.</summary>
		internal static readonly Dictionary<int, Wire.UserAllocationBlockList> Blocks = new Dictionary<int, Wire.UserAllocationBlockList>();
		/// <summary>Each block order's block (with its accounts' order IDs) and its accounts' orders in the block's order.</summary>
		internal static readonly Dictionary<ServerOrder, KeyValuePair<Wire.AllocationBlock, List<ServerOrder>>> Orders = new Dictionary<ServerOrder, KeyValuePair<Wire.AllocationBlock, List<ServerOrder>>>();
		static int lastID;

		internal static int NextID()
		{
			return ++lastID;
		}

		/// <summary>
		/// The quantity split over the accounts, none above its room (null: no limit). APS fills the
		/// accounts one after the other in the block's order; the other rules split by the weights,
		/// the odd lots going to the first accounts (the last ones under LowestHighest).
		/// </summary>
		internal static int[] Split(int quantity, Wire.AllocationRule rule, List<int> weights, int[] room)
		{
			int n = weights.Count, total = weights.Sum(), given = 0;
			var shares = new int[n];
			if (total <= 0)
				return shares;
			Func<int, int> cap = i => room != null ? room[i] : int.MaxValue;
			if (rule == Wire.AllocationRule.APS && room != null)
			{
				for (int i = 0; i < n; i++)
					given += shares[i] = Math.Min(cap(i), quantity - given);
				return shares;
			}
			for (int i = 0; i < n; i++)
				given += shares[i] = Math.Min(cap(i), (int)((long)quantity * weights[i] / total));
			var order = Enumerable.Range(0, n).ToList();
			if (rule == Wire.AllocationRule.LowestHighest)
				order.Reverse();
			for (bool any = true; given < quantity && any; )
			{
				any = false;
				foreach (int i in order)
					if (given < quantity && weights[i] > 0 && shares[i] < cap(i))
					{
						shares[i]++;
						given++;
						any = true;
					}
			}
			return shares;
		}
	}

	partial class Session
	{
		/// <summary>The user's blocks, all of them, take the place of those kept; the answer is the list kept.</summary>
		partial void HandleAllocationBlocks(Wire.UserAllocationBlockList request)
		{
			lock (BlockBook.Blocks)
			{
				request.UserId = User.ID;
				foreach (var block in request.Items ?? (request.Items = new List<Wire.AllocationBlockDesc>()))
				{
					block.Id = BlockBook.NextID();
					block.UserId = User.ID;
				}
				BlockBook.Blocks[User.ID] = request;
			}
			Send(new ClientResponse { AllocationBlocks = request });
		}

		/// <summary>The user's blocks, and the user's block orders with their accounts' orders.</summary>
		partial void SnapshotAllocationBlocks(APIData snapshot)
		{
			lock (BlockBook.Blocks)
				BlockBook.Blocks.TryGetValue(User.ID, out snapshot.AllocationBlocks);
			lock (OrderBook.Sync)
			{
				snapshot.AllocBlocks = new List<Wire.AllocationBlock>();
				foreach (var entry in BlockBook.Orders)
					if (User.AccountIDs.Contains(entry.Key.Order.AccountID))
					{
						foreach (var child in entry.Value.Value)
						{
							child.Session = this;
							snapshot.Orders.Add(child.Order);
							snapshot.Versions.AddRange(child.History.Versions);
							snapshot.States.AddRange(child.History.States);
							snapshot.Fills.AddRange(child.History.Fills);
						}
						snapshot.AllocBlocks.Add(entry.Value.Key);
					}
			}
		}

		/// <summary>Places the block order's share for each of the block's accounts; the block, with their IDs, goes last.</summary>
		void PlaceBlock(ServerOrder root, Wire.AllocationBlock block, List<OrderRequest> reply)
		{
			var pairs = block.AllocationMap ?? (block.AllocationMap = new List<Wire.AllocationPair>());
			var version = root.Version;
			var shares = BlockBook.Split(version.Quantity, Wire.AllocationRule.LowestLowest, pairs.Select(p => p.Weight).ToList(), null);
			var children = new List<ServerOrder>();
			for (int i = 0; i < pairs.Count; i++)
			{
				var order = new Wire.Order
				{
					ID = OrderBook.NextID(), AccountID = pairs[i].AccountID, ContractID = root.Order.ContractID,
					Side = root.Order.Side, TraderID = root.Order.TraderID, Timestamp = root.Order.Timestamp
				};
				order.TicketNumber = order.ID.ToString();
				var share = new Wire.OrderVersion
				{
					ID = OrderBook.NextID(), OrderID = order.ID, Type = version.Type, Quantity = shares[i], Price = version.Price,
					Price2 = version.Price2, Comments = version.Comments, Flags = version.Flags, Start = version.Start, End = version.End,
					ExecInst = version.ExecInst, TradingSession = version.TradingSession, Timestamp = version.Timestamp
				};
				var child = new ServerOrder { Order = order, Version = share, Session = this, State = Wire.OrderState.Working };
				child.Report(reply, new OrderRequest { Order = order, Version = share, State = NewState(order.ID, child.State, null) });
				pairs[i].ChildOrderID = order.ID;
				children.Add(child);
			}
			block.OrderID = root.Order.ID;
			BlockBook.Orders[root] = new KeyValuePair<Wire.AllocationBlock, List<ServerOrder>>(block, children);
			reply.Add(new OrderRequest { AllocBlock = block });
		}

		/// <summary>
		/// Splits a block order's fill over its accounts' orders by the block's rule; each account's
		/// position and balance change by its share. False for an order that is not a block's.
		/// </summary>
		bool Allocate(ServerOrder root, Wire.Fill fill)
		{
			KeyValuePair<Wire.AllocationBlock, List<ServerOrder>> entry;
			if (!BlockBook.Orders.TryGetValue(root, out entry))
				return false;
			var children = entry.Value;
			var room = children.Select(c => c.Version.Quantity - c.History.Fills.Sum(f => f.Quantity)).ToArray();
			var shares = BlockBook.Split(fill.Quantity, entry.Key.AllocationRule, entry.Key.AllocationMap.Select(p => p.Weight).ToList(), room);
			var reply = new List<OrderRequest>();
			var fills = new List<Wire.Fill>();
			for (int i = 0; i < children.Count; i++)
			{
				if (shares[i] == 0)
					continue;
				var child = children[i];
				var share = new Wire.Fill
				{
					ID = OrderBook.NextID(), OrderID = child.Order.ID, ContractID = fill.ContractID, Quantity = shares[i],
					Price = fill.Price, Timestamp = fill.Timestamp, Active = true
				};
				child.State = shares[i] == room[i] ? Wire.OrderState.Filled : Wire.OrderState.PartiallyFilled;
				child.Report(reply, new OrderRequest { Fill = share, State = NewState(child.Order.ID, child.State, null) });
				fills.Add(share);
			}
			Send(new ClientResponse { Order = new OrderRequest { OrderRequests = reply } });
			foreach (var share in fills)
				OnFill(share, children.First(c => c.Order.ID == share.OrderID).Order);
			return true;
		}
	}
}
