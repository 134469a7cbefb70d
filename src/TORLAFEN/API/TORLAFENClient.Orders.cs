using System;
using System.Collections.Generic;
using System.Threading;
using TORLAFEN.Protocol;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// The session's orders. A new order, version or command gets a negative local ID until the
	/// server answers with its own: the order's confirmation carries ReplaceLocalID; a version or
	/// command from the server takes the place of the order's local one of its kind.
	/// </summary>
	public partial class TORLAFENClient
	{
		/// <summary>
		/// Starts at 0 and only goes down, so local IDs run -1, -2, -3, and so on. The code below
		/// tells a local ID from a server one by its sign.
		/// </summary>
		int lastLocalID;

		public OrderList Orders { get; } = new OrderList();

		public event OnOrderStateChangedEvent OnOrderStateChanged;
		public event OnCommandUpdatedEvent OnCommandUpdated;
		public event OnOrderFilledEvent OnOrderFilled;
		public event OnOrderConfirmedEvent OnOrderConfirmed;

		public NewOrderDraft CreateDraft()
		{
			return new NewOrderDraft();
		}

		/// <summary>A draft from the text (string)draft gives.</summary>
		public NewOrderDraft CreateDraft(string text)
		{
			return NewOrderDraft.Parse(this, text);
		}

		public ModifyOrderDraft CreateDraft(Order order)
		{
			return new ModifyOrderDraft(order);
		}

		public Order SendOrder(OrderDraft draft)
		{
			return SendOrder(draft, false);
		}

		/// <summary>Places the order; a fake one is marked so that the server keeps it from the market.</summary>
		public Order SendOrder(OrderDraft draft, bool fake)
		{
			Order order;
			// The order is already in Orders when this returns, so the server's answer can find it
			// by its local ID.
			var request = NewOrderRequest(draft, out order);
			if (fake)
				request.FakeOrder = new Data.FakeOrder { ID = order.ID };
			Send(new ClientRequest { Order = request });
			return order;
		}

		/// <summary>Orders of which the first to fill cancels the others.</summary>
		public Order[] SendOCOOrders(params OrderDraft[] drafts)
		{
			var batch = new OrderRequest { OrderRequests = new List<OrderRequest>() };
			var orders = new Order[drafts.Length];
			for (int i = 0; i < drafts.Length; i++)
				batch.OrderRequests.Add(NewOrderRequest(drafts[i], out orders[i]));
			// With first 0, every draft joins one OCO ring. For three orders the links are 0→1,
			// 1→2 and 2→0.
			LinkOCO(batch, orders, 0);
			Send(new ClientRequest { Order = batch });
			return orders;
		}

		/// <summary>
		/// The main order and the orders linked to it, which the server holds until the main one
		/// fills; two or more linked orders cancel each other as OCO. Returns the main order first.
		/// </summary>
		public Order[] SendLinkedOrders(OrderDraft main, params OrderDraft[] linked)
		{
			return SendLinkedOrders(main, Data.OSOGroupingMethod.OCO, linked);
		}

		/// <summary>The main order and the orders linked to it, grouped as OCO or each on its own.</summary>
		public Order[] SendLinkedOrders(OrderDraft main, Data.OSOGroupingMethod grouping, params OrderDraft[] linked)
		{
			var batch = new OrderRequest { OrderRequests = new List<OrderRequest>() };
			var orders = new Order[linked.Length + 1];
			// The main order goes first, so orders[0] is always the main one and the links below
			// can use its local ID.
			batch.OrderRequests.Add(NewOrderRequest(main, out orders[0]));
			for (int i = 0; i < linked.Length; i++)
			{
				batch.OrderRequests.Add(NewOrderRequest(linked[i], out orders[i + 1]));
				// Each link follows its child's request in the batch, and both ends are still
				// local IDs.
				batch.OrderRequests.Add(new OrderRequest { OrderLink = new Data.OrderLink { ParentOrderID = orders[0].ID, ChildOrderID = orders[i + 1].ID } });
				orders[i + 1].Parent = orders[0];
			}
			if (linked.Length > 0)
				orders[0].Linked = orders[1];
			// The ring starts at index 1, so the main order never takes part in the OCO.
			if (linked.Length > 1 && grouping == Data.OSOGroupingMethod.OCO)
				LinkOCO(batch, orders, 1);
			Send(new ClientRequest { Order = batch });
			return orders;
		}

		public Order ModifyOrder(OrderDraft draft)
		{
			// Throws InvalidCastException for any draft that is not a ModifyOrderDraft.
			var modify = (ModifyOrderDraft)draft;
			var order = modify.Order;
			var data = modify.ToVersion(NextLocalID(), order.ID);
			data.Price = modify.SentPrice;
			data.Price2 = modify.SentPrice2;
			var command = AddCommand(order, Data.CommandType.Modify);
			// The new version is not added to order.Versions here. It waits on the command until
			// UpdateVersion receives the server's version.
			command.Version = new Version(order, data);
			order.ExtData = modify.ExtData;
			Send(new ClientRequest { Order = new OrderRequest { Version = data, Command = command.data } });
			return order;
		}

		public void CancelOrder(Order order)
		{
			var command = AddCommand(order, Data.CommandType.Cancel);
			Send(new ClientRequest { Order = new OrderRequest { Command = command.data } });
		}

		internal Fill FindFill(int id)
		{
			foreach (var order in Orders)
			{
				// Scans every order and returns the first fill with this ID, or null.
				var fill = order.Fills[id];
				if (fill != null)
					return fill;
			}
			return null;
		}

		int NextLocalID()
		{
			// Interlocked keeps IDs distinct when orders are sent from several threads at once.
			return Interlocked.Decrement(ref lastLocalID);
		}

		OrderRequest NewOrderRequest(OrderDraft draft, out Order order)
		{
			// Without an account the allocation block's wash account is used; without a contract a
			// compound one is built.
			var account = draft.Account ?? WashAccount(draft.AllocationBlock);
			var contract = draft.Contract ?? CompoundContract(draft.CustomCompound);
			var data = new Data.Order
			{
				ID = NextLocalID(), AccountID = account.ID, ContractID = contract.ID,
				Side = draft.Side, Timestamp = DateTime.UtcNow
			};
			order = new Order(data, account, contract) { ExtData = draft.ExtData, AllocationBlock = draft.AllocationBlock };
			order.FromDraft(draft);
			// The version takes the next local ID, after the order's own.
			var version = new Version(order, draft.ToVersion(NextLocalID(), data.ID));
			order.Versions.Add(version);
			var command = AddCommand(order, Data.CommandType.Create);
			command.Version = version;
			// Added before the request goes out, so that the confirmation's ReplaceLocalID finds
			// it.
			Orders.Add(order);
			return new OrderRequest { Order = data, Version = version.data, Command = command.data, AllocBlock = draft.AllocationBlock?.ToOrderBlock(data.ID) };
		}

		Command AddCommand(Order order, Data.CommandType type)
		{
			var command = new Command(order, new Data.OrderCommand
			{
				ID = NextLocalID(), OrderID = order.ID, Type = type, State = Data.CommandState.Sent, Timestamp = DateTime.UtcNow
			});
			order.Commands.Add(command);
			return command;
		}

		/// <summary>Links each order from the first given to the next, round, as OCO.</summary>
		static void LinkOCO(OrderRequest batch, Order[] orders, int first)
		{
			int count = orders.Length - first;
			for (int i = 0; i < count; i++)
			{
				Order order = orders[first + i], next = orders[first + (i + 1) % count];
				order.OCO = next;
				batch.OrderRequests.Add(new OrderRequest { OCOOrderLink = new Data.OCOOrderLink { OrderID = order.ID, OCOOrderID = next.ID } });
			}
		}

		partial void InitOrders(APIData data)
		{
			Orders.Clear();
			// Orders come first because everything after looks up its order. Links come last
			// because both ends must exist. No events are raised for this snapshot.
			ForEach(data.Orders, o => UpdateOrder(o, 0, false));
			ForEach(data.Versions, v => UpdateVersion(v));
			ForEach(data.Commands, c => UpdateCommand(c, false));
			ForEach(data.States, s => UpdateState(s, false));
			ForEach(data.Fills, f => UpdateFill(f, false));
			ForEach(data.OrderLinks, UpdateLink);
			ForEach(data.OCOOrderLinks, UpdateOCOLink);
		}

		partial void ProcessOrder(OrderRequest response)
		{
			// Nested requests are handled before this request's own parts.
			if (response.OrderRequests != null)
				foreach (var request in response.OrderRequests)
					ProcessOrder(request);
			if (response.Order != null)
				UpdateOrder(response.Order, response.ReplaceLocalID, true);
			if (response.Version != null)
				UpdateVersion(response.Version);
			if (response.Command != null)
				UpdateCommand(response.Command, true);
			if (response.Fill != null)
				UpdateFill(response.Fill, true);
			if (response.State != null)
				UpdateState(response.State, true);
			if (response.OrderLink != null)
				UpdateLink(response.OrderLink);
			if (response.OCOOrderLink != null)
				UpdateOCOLink(response.OCOOrderLink);
			if (response.OsmOrderLink != null)
				UpdateOsmLink(response.OsmOrderLink);
			if (response.AllocBlock != null)
				UpdateOrderBlock(response.AllocBlock);
			ProcessOrderMisc(response);
			if (response.PostAllocation != null)
				ProcessPostAllocation(response.PostAllocation);
		}

		partial void ProcessOrderMisc(OrderRequest response);
		partial void ProcessPostAllocation(Data.PostAllocationRequest response);

		partial void ResetOrders()
		{
			Orders.Clear();
		}

		static void ForEach<T>(List<T> list, Action<T> action)
		{
			if (list != null)
				list.ForEach(action);
		}

		/// <summary>The server's order: the confirmation of a local one (localID), or one new to the session.</summary>
		void UpdateOrder(Data.Order data, int localID, bool raise)
		{
			// A localID of 0 means nothing to confirm. Then a server order is added only if it is
			// not known yet, so repeats are ignored.
			var order = localID != 0 ? Orders[localID] : null;
			if (order != null)
			{
				order.data = data;
				// Commands sent under the local order ID now point to the server's ID.
				foreach (var command in order.Commands)
					command.data.OrderID = data.ID;
				if (raise)
					Raise(() => OnOrderConfirmed?.Invoke(order, localID));
			}
			else if (Orders[data.ID] == null)
				Orders.Add(new Order(data, FindAccount(data.AccountID), FindContract(data.ContractID)));
		}

		void UpdateVersion(Data.OrderVersion data)
		{
			var order = Orders[data.OrderID];
			if (order == null || order.Versions[data.ID] != null)
				return;
			// The version the client sent, still under its local ID: the current one of a new
			// order, or the pending command's.
			Version version = null;
			var current = order.Versions.Current;
			// A current version with a negative ID is a new order's version that the server has
			// not confirmed yet.
			if (current != null && current.ID < 0)
				version = current;
			else
				foreach (var command in order.Commands)
					if (command.State == Data.CommandState.Sent && command.Version != null && command.Version.ID < 0)
						version = command.Version;
			if (version != null)
			{
				version.data = data;
				// A modify's version was never in Versions, so it joins now. The current version
				// is already there.
				if (version != current)
					order.Versions.Add(version);
			}
			else
				order.Versions.Add(new Version(order, data));
		}

		void UpdateCommand(Data.OrderCommand data, bool raise)
		{
			var order = Orders[data.OrderID];
			if (order == null)
				return;
			var command = order.Commands[data.ID];
			// An unknown server command takes the place of the first local command of the same
			// type.
			if (command == null)
				foreach (var sent in order.Commands)
					if (sent.ID < 0 && sent.Type == data.Type)
					{
						command = sent;
						break;
					}
			if (command == null)
				order.Commands.Add(command = new Command(order, data));
			command.data = data;
			// The earlier version is kept when the server's VersionID is not known.
			command.Version = order.Versions[data.VersionID] ?? command.Version;
			if (raise)
				Raise(() => OnCommandUpdated?.Invoke(order, command));
		}

		void UpdateState(Data.State data, bool raise)
		{
			var order = Orders[data.OrderID];
			if (order == null || order.States[data.ID] != null)
				return;
			// Read before the new state is added, so handlers get the previous state.
			var old = order.CurrentState;
			order.States.Add(new State(data));
			if (raise)
				Raise(() => OnOrderStateChanged?.Invoke(order, old));
		}

		void UpdateFill(Data.Fill data, bool raise)
		{
			var order = Orders[data.OrderID];
			if (order == null)
				return;
			if (order.Fills[data.ID] != null)
			{
				// A fill that is already known is updated in place and raises no event.
				order.Fills[data.ID].data = data;
				return;
			}
			var fill = new Fill(order, FindContract(data.ContractID), data);
			order.Fills.Add(fill);
			if (raise)
				Raise(() => OnOrderFilled?.Invoke(order, fill));
		}

		void UpdateLink(Data.OrderLink link)
		{
			Order parent = Orders[link.ParentOrderID], child = Orders[link.ChildOrderID];
			if (parent == null || child == null)
				return;
			child.Parent = parent;
			// Only the first child becomes Linked. Later links only set Parent.
			if (parent.Linked == null)
				parent.Linked = child;
		}

		void UpdateOCOLink(Data.OCOOrderLink link)
		{
			Order order = Orders[link.OrderID], oco = Orders[link.OCOOrderID];
			if (order != null && oco != null)
				order.OCO = oco;
		}
	}
}
