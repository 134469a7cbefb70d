// Stand-in for the trading server's order handling (the real one can't be had here): takes new
// orders (on its contracts or the custom compounds made for them), modifies and cancels, answers
// each with the command's result and the order's state, and fills working orders at the market's
// prices (Market) when they are marketable.
using System;
using System.Collections.Generic;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	/// <summary>An order the server has taken, with the session it reports to.</summary>
	class ServerOrder
	{
		public Wire.Order Order;
		public Wire.OrderVersion Version;
		public Wire.OrderState State;
		public Session Session;
		/// <summary>Orders held until this one fills, then sent to work.</summary>
		public readonly List<ServerOrder> Linked = new List<ServerOrder>();
		/// <summary>Orders cancelled when this one fills.</summary>
		public readonly HashSet<ServerOrder> OCO = new HashSet<ServerOrder>();
		/// <summary>What the client has been told of the order, for the next log-on's snapshot.</summary>
		public readonly APIData History = new APIData
		{
			Versions = new List<Wire.OrderVersion>(), Commands = new List<Wire.OrderCommand>(),
			States = new List<Wire.State>(), Fills = new List<Wire.Fill>()
		};

		/// <summary>Adds the report to the reply and to the order's history.</summary>
		public void Report(List<OrderRequest> reply, OrderRequest report)
		{
			reply.Add(report);
			if (report.Version != null)
				History.Versions.Add(report.Version);
			if (report.Command != null)
				History.Commands.Add(report.Command);
			if (report.State != null)
				History.States.Add(report.State);
			if (report.Fill != null)
				History.Fills.Add(report.Fill);
		}

		public bool IsWorking => State == Wire.OrderState.Working;
	}

	/// <summary>The server's orders; one lock for all of them.</summary>
	static class OrderBook
	{
		internal static readonly object Sync = new object();
		internal static readonly Dictionary<int, ServerOrder> Orders = new Dictionary<int, ServerOrder>();
		static int lastID;

		static OrderBook()
		{
			Market.PriceMoved += (contractID, step) =>
			{
				lock (Sync)
					foreach (var order in new List<ServerOrder>(Orders.Values))
						if (order.IsWorking && order.Order.ContractID == contractID)
							order.Session.TryFill(order);
			};
		}

		internal static int NextID()
		{
			return ++lastID;
		}

		/// <summary>
		/// The price an order fills at now, or null while the market doesn't reach it: buys at the
		/// ask, sells at the bid; a stop or touched order first needs its trigger (Price) reached,
		/// a stop limit then fills only within its limit (Price2).
		/// </summary>
		internal static double? FillPrice(ServerOrder order)
		{
			int contractID = order.Order.ContractID;
			var side = order.Order.Side;
			bool buy = side == Wire.OrderSide.Buy || side == Wire.OrderSide.Cover || side == Wire.OrderSide.BuyToCover;
			double price = buy ? Market.Ask(contractID) : Market.Bid(contractID);
			var version = order.Version;
			Func<double, bool> within = limit => buy ? price <= limit : price >= limit;
			Func<double, bool> triggered = trigger => buy ? price >= trigger : price <= trigger;
			switch (version.Type)
			{
				case Wire.OrderType.Limit:
				case Wire.OrderType.Iceberg:
					return within(version.Price) ? price : (double?)null;
				case Wire.OrderType.Stop:
				case Wire.OrderType.TrailingStopLoss:
					return triggered(version.Price) ? price : (double?)null;
				case Wire.OrderType.StopLimit:
				case Wire.OrderType.TrailingStopLimit:
					return triggered(version.Price) && within(version.Price2) ? price : (double?)null;
				case Wire.OrderType.MarketIfTouched:
					return within(version.Price) ? price : (double?)null;
				default:
					return price;
			}
		}
	}

	partial class Session
	{
		/// <summary>Called on each fill; the position and the balance change by it.</summary>
		partial void OnFill(Wire.Fill fill, Wire.Order order);

		/// <summary>The user's orders with their history; from now on they report to this session.</summary>
		partial void Snapshot(APIData snapshot)
		{
			lock (OrderBook.Sync)
			{
				snapshot.Orders = new List<Wire.Order>();
				snapshot.Versions = new List<Wire.OrderVersion>();
				snapshot.Commands = new List<Wire.OrderCommand>();
				snapshot.States = new List<Wire.State>();
				snapshot.Fills = new List<Wire.Fill>();
				snapshot.OrderLinks = new List<Wire.OrderLink>();
				snapshot.OCOOrderLinks = new List<Wire.OCOOrderLink>();
				foreach (var order in OrderBook.Orders.Values)
					if (User.AccountIDs.Contains(order.Order.AccountID))
					{
						order.Session = this;
						snapshot.Orders.Add(order.Order);
						snapshot.Versions.AddRange(order.History.Versions);
						snapshot.Commands.AddRange(order.History.Commands);
						snapshot.States.AddRange(order.History.States);
						snapshot.Fills.AddRange(order.History.Fills);
						foreach (var linked in order.Linked)
							snapshot.OrderLinks.Add(new Wire.OrderLink { ParentOrderID = order.Order.ID, ChildOrderID = linked.Order.ID });
						foreach (var oco in order.OCO)
							snapshot.OCOOrderLinks.Add(new Wire.OCOOrderLink { OrderID = order.Order.ID, OCOOrderID = oco.Order.ID });
					}
			}
		}

		partial void HandleOrder(OrderRequest request)
		{
			lock (OrderBook.Sync)
			{
				var taken = new List<ServerOrder>();
				var reply = new OrderRequest { OrderRequests = new List<OrderRequest>() };
				// The orders linked to another one in the same request wait for it.
				var held = new HashSet<int>();
				var local = new Dictionary<int, ServerOrder>();
				var requests = request.OrderRequests ?? new List<OrderRequest> { request };
				foreach (var r in requests)
					if (r.OrderLink != null)
						held.Add(r.OrderLink.ChildOrderID);
				foreach (var r in requests)
				{
					if (r.Order != null && r.Command != null && r.Command.Type == Wire.CommandType.Create)
					{
						// Place gives the order the server's ID; the links of the request name its
						// local one.
						int localID = r.Order.ID;
						var order = Place(r, held.Contains(localID), reply.OrderRequests);
						local[localID] = order;
						taken.Add(order);
					}
					else if (r.Command != null && r.Command.State == Wire.CommandState.Sent)
						Change(r, reply.OrderRequests);
					if (r.OrderLink != null)
						local[r.OrderLink.ParentOrderID].Linked.Add(local[r.OrderLink.ChildOrderID]);
					if (r.OCOOrderLink != null)
					{
						ServerOrder order = local[r.OCOOrderLink.OrderID], oco = local[r.OCOOrderLink.OCOOrderID];
						order.OCO.Add(oco);
						oco.OCO.Add(order);
					}
				}
				foreach (var r in requests)
				{
					if (r.OrderLink != null)
						reply.OrderRequests.Add(new OrderRequest { OrderLink = new Wire.OrderLink { ParentOrderID = local[r.OrderLink.ParentOrderID].Order.ID, ChildOrderID = local[r.OrderLink.ChildOrderID].Order.ID } });
					if (r.OCOOrderLink != null)
						reply.OrderRequests.Add(new OrderRequest { OCOOrderLink = new Wire.OCOOrderLink { OrderID = local[r.OCOOrderLink.OrderID].Order.ID, OCOOrderID = local[r.OCOOrderLink.OCOOrderID].Order.ID } });
				}
				Send(new ClientResponse { Order = reply });
				foreach (var order in taken)
					TryFill(order);
				if (request.Command != null && request.Command.Type == Wire.CommandType.Modify)
				{
					ServerOrder order;
					if (OrderBook.Orders.TryGetValue(request.Command.OrderID, out order))
						TryFill(order);
				}
			}
		}

		/// <summary>Takes a new order under the server's IDs: its command is executed, it works (or is held).</summary>
		ServerOrder Place(OrderRequest r, bool held, List<OrderRequest> reply)
		{
			var now = DateTime.UtcNow;
			var order = r.Order;
			int localID = order.ID;
			order.ID = OrderBook.NextID();
			order.TicketNumber = order.ID.ToString();
			order.Timestamp = now;
			order.ContractID = ServerContractID(order.ContractID);
			var version = r.Version;
			version.ID = OrderBook.NextID();
			version.OrderID = order.ID;
			version.Timestamp = now;
			// An order on a contract the server has not (a compound it refused), or of no quantity, is rejected and not kept.
			string refused = Market.Contract(order.ContractID) == null ? "Unknown contract" : version.Quantity <= 0 ? "Invalid quantity" : null;
			var taken = new ServerOrder { Order = order, Version = version, Session = this, State = refused != null ? Wire.OrderState.Rejected : held ? Wire.OrderState.Held : Wire.OrderState.Working };
			if (refused == null)
				OrderBook.Orders[order.ID] = taken;
			taken.Report(reply, new OrderRequest
			{
				Order = order, ReplaceLocalID = localID, Version = version,
				Command = Executed(r.Command, order.ID, version.ID),
				State = NewState(order.ID, taken.State, refused)
			});
			if (r.AllocBlock != null)
				PlaceBlock(taken, r.AllocBlock, reply);
			return taken;
		}

		/// <summary>A modify takes the new version; a cancel ends the order. Either fails on an order that no longer works.</summary>
		void Change(OrderRequest r, List<OrderRequest> reply)
		{
			ServerOrder order;
			OrderBook.Orders.TryGetValue(r.Command.OrderID, out order);
			var command = r.Command;
			command.ID = OrderBook.NextID();
			command.ResultTimestamp = DateTime.UtcNow;
			if (order == null || order.State >= Wire.OrderState.Filled)
			{
				command.State = Wire.CommandState.Failed;
				command.ResultComments = "The order is not working";
				reply.Add(new OrderRequest { Command = command });
				return;
			}
			if (command.Type == Wire.CommandType.Modify && r.Version != null)
			{
				var version = r.Version;
				version.ID = OrderBook.NextID();
				version.OrderID = order.Order.ID;
				version.Timestamp = DateTime.UtcNow;
				order.Version = version;
				order.Report(reply, new OrderRequest { Version = version, Command = Executed(command, order.Order.ID, version.ID) });
			}
			else if (command.Type == Wire.CommandType.Cancel)
			{
				order.Report(reply, new OrderRequest { Command = Executed(command, order.Order.ID, order.Version.ID) });
				Cancel(order, null, reply);
			}
		}

		/// <summary>Ends the order and the orders held for it.</summary>
		static void Cancel(ServerOrder order, string comments, List<OrderRequest> reply)
		{
			order.State = Wire.OrderState.Cancelled;
			order.Report(reply, new OrderRequest { State = NewState(order.Order.ID, order.State, comments) });
			foreach (var linked in order.Linked)
				if (linked.State == Wire.OrderState.Held)
					Cancel(linked, "The main order is cancelled", reply);
		}

		/// <summary>
		/// Fills the working order whole when the market reaches it; then its OCO orders are
		/// cancelled and the orders linked to it start to work.
		/// </summary>
		internal void TryFill(ServerOrder order)
		{
			if (!order.IsWorking)
				return;
			var price = OrderBook.FillPrice(order);
			if (price == null)
				return;
			var fill = new Wire.Fill
			{
				ID = OrderBook.NextID(), OrderID = order.Order.ID, ContractID = order.Order.ContractID,
				Quantity = order.Version.Quantity, Price = price.Value, Timestamp = DateTime.UtcNow, Active = true
			};
			order.State = Wire.OrderState.Filled;
			var reply = new List<OrderRequest>();
			order.Report(reply, new OrderRequest { Fill = fill, State = NewState(order.Order.ID, order.State, null) });
			foreach (var oco in order.OCO)
				if (oco.IsWorking || oco.State == Wire.OrderState.Held)
					Cancel(oco, "OCO", reply);
			foreach (var linked in order.Linked)
				if (linked.State == Wire.OrderState.Held)
				{
					linked.State = Wire.OrderState.Working;
					linked.Report(reply, new OrderRequest { State = NewState(linked.Order.ID, linked.State, null) });
				}
			Send(new ClientResponse { Order = new OrderRequest { OrderRequests = reply } });
			if (!Allocate(order, fill))
				OnFill(fill, order.Order);
			foreach (var linked in order.Linked)
				TryFill(linked);
		}

		static Wire.OrderCommand Executed(Wire.OrderCommand command, int orderID, int versionID)
		{
			if (command.ID <= 0)
				command.ID = OrderBook.NextID();
			command.OrderID = orderID;
			command.VersionID = versionID;
			command.State = Wire.CommandState.Executed;
			command.ResultTimestamp = DateTime.UtcNow;
			return command;
		}

		static Wire.State NewState(int orderID, Wire.OrderState state, string comments)
		{
			return new Wire.State { ID = OrderBook.NextID(), OrderID = orderID, OrderState = state, Timestamp = DateTime.UtcNow, Comments = comments };
		}
	}
}
