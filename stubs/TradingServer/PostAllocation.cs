// Stand-in for the trading server's post-allocation (the real one can't be had here): a done
// order's fills in a contract are given out to the accounts named, each share an order of its
// account filled at its price, moved out of the order's own account into theirs by the ledger.
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	partial class Session
	{
		/// <summary>The instructions of each order and contract post-allocated.</summary>
		static readonly Dictionary<(int order, int contract), Wire.PostAllocationInstructions> postAllocations = new Dictionary<(int, int), Wire.PostAllocationInstructions>();

		/// <summary>
		/// Checks the block against the order's fills; an accepted one places a filled order for
		/// each account's lots (their block goes with the order, as a block order's does), and the
		/// answer carries the check's result.
		/// </summary>
		partial void HandlePostAllocation(Wire.PostAllocationRequest request)
		{
			lock (OrderBook.Sync)
			{
				ServerOrder root;
				OrderBook.Orders.TryGetValue(request.OrderID, out root);
				request.Result = Check(root, request);
				var reply = new List<OrderRequest>();
				var shares = new List<ServerOrder>();
				if (request.Result == Wire.PostAllocationCheckResult.OK)
				{
					var now = DateTime.UtcNow;
					foreach (var pair in request.Block.AllocationMap.Where(p => p.AccountID != 0))
					{
						var order = new Wire.Order
						{
							ID = OrderBook.NextID(), AccountID = pair.AccountID, ContractID = request.ContractID,
							Side = root.Order.Side, TraderID = root.Order.TraderID, Timestamp = now
						};
						order.TicketNumber = order.ID.ToString();
						var version = new Wire.OrderVersion { ID = OrderBook.NextID(), OrderID = order.ID, Type = root.Version.Type, Quantity = pair.Weight, Price = pair.Price, Timestamp = now };
						var fill = new Wire.Fill { ID = OrderBook.NextID(), OrderID = order.ID, ContractID = request.ContractID, Quantity = pair.Weight, Price = pair.Price, Timestamp = now, Active = true };
						var share = new ServerOrder { Order = order, Version = version, Session = this, State = Wire.OrderState.Filled };
						share.Report(reply, new OrderRequest { Order = order, Version = version, Fill = fill, State = NewState(order.ID, share.State, null) });
						pair.ChildOrderID = order.ID;
						shares.Add(share);
					}
					var block = request.Block.CreateAllocationBlock();
					block.OrderID = root.Order.ID;
					BlockBook.Orders[root] = new KeyValuePair<Wire.AllocationBlock, List<ServerOrder>>(block, shares);
					reply.Add(new OrderRequest { AllocBlock = block });
					postAllocations[(request.OrderID, request.ContractID)] = new Wire.PostAllocationInstructions
					{
						OrderID = request.OrderID, ContractID = request.ContractID, State = Wire.PostAllocationState.Complete, Block = request.Block
					};
				}
				Send(new ClientResponse { Order = new OrderRequest { OrderRequests = reply, PostAllocation = request } });
				bool buy = root != null && (root.Order.Side == Wire.OrderSide.Buy || root.Order.Side == Wire.OrderSide.Cover || root.Order.Side == Wire.OrderSide.BuyToCover);
				foreach (var share in shares)
				{
					var fill = share.History.Fills[0];
					OnFill(new Wire.Fill { ID = OrderBook.NextID(), OrderID = root.Order.ID, ContractID = fill.ContractID, Quantity = fill.Quantity, Price = fill.Price, Timestamp = fill.Timestamp },
						new Wire.Order { ID = root.Order.ID, AccountID = root.Order.AccountID, Side = buy ? Wire.OrderSide.Sell : Wire.OrderSide.Buy });
					OnFill(fill, share.Order);
				}
			}
		}

		/// <summary>A done order of the user's, not yet allocated in the contract, whose fills there the block's lots add up to, given to known accounts.</summary>
		Wire.PostAllocationCheckResult Check(ServerOrder root, Wire.PostAllocationRequest request)
		{
			if (root == null || !User.AccountIDs.Contains(root.Order.AccountID) || request.Block == null || request.Block.AllocationMap == null)
				return Wire.PostAllocationCheckResult.InvalidAllocationBlock;
			if (root.IsWorking || root.State == Wire.OrderState.Held)
				return Wire.PostAllocationCheckResult.OrderShouldBeComplete;
			if (postAllocations.ContainsKey((request.OrderID, request.ContractID)))
				return Wire.PostAllocationCheckResult.TooLate;
			int filled = root.History.Fills.Where(f => f.Active && f.ContractID == request.ContractID).Sum(f => f.Quantity);
			var pairs = request.Block.AllocationMap;
			if (pairs.Sum(p => p.Weight) != filled)
				return Wire.PostAllocationCheckResult.QuantityNotMatched;
			if (pairs.Any(p => p.Weight <= 0 || (p.AccountID != 0 ? !ServerData.Current.Accounts.Any(a => a.ID == p.AccountID) : string.IsNullOrEmpty(p.ExternalSpec))))
				return Wire.PostAllocationCheckResult.InvalidAccount;
			return Wire.PostAllocationCheckResult.OK;
		}

		/// <summary>The instructions of the user's orders post-allocated.</summary>
		partial void SnapshotPostAllocation(APIData snapshot)
		{
			lock (OrderBook.Sync)
				snapshot.PostAllocationInstructions = postAllocations.Values.Where(p => OrderBook.Orders.ContainsKey(p.OrderID) && User.AccountIDs.Contains(OrderBook.Orders[p.OrderID].Order.AccountID)).ToList();
		}
	}
}
