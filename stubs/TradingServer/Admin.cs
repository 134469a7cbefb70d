// Stand-in for the trading server's risk, entitlement and commission settings and its
// administrator's order desk (the real one can't be had here): the limits, entitlements and
// commissions come from the data file; an administrator accepts, rejects or completes an order,
// accepts or rejects a command, or cancels a fill, and the order's session is told.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	partial class Session
	{
		/// <summary>The user's continuous contract rules, the risk limits on the user's accounts and on contracts, and the user's entitlements and commissions.</summary>
		partial void SnapshotAdmin(APIData snapshot)
		{
			XElement root = Data.Root;
			var limits = new List<RiskLimitValue>();
			foreach (XElement e in root.Elements("riskLimit"))
			{
				int? account = Number(e, "account");
				if (account == null || User.AccountIDs.Contains(account.Value))
					limits.Add(new RiskLimitValue
					{
						ProviderId = (int)Number(e, "provider"), AccountId = account, ContractId = Number(e, "contract"),
						Type = (Wire.LimitType)Enum.Parse(typeof(Wire.LimitType), (string)e.Attribute("type")),
						Value = double.Parse((string)e.Attribute("value"), CultureInfo.InvariantCulture), Status = Wire.RiskLimitStatus.Active,
					});
			}
			snapshot.UserContinuousContractRules = ContinuousRules.Of(User.ID);
			snapshot.RiskLimits = new RiskRequest { Response = new RiskResponse { Values = limits } };
			snapshot.DataFeedEntitlements = root.Elements("entitlement").Where(e => Number(e, "user") == User.ID)
				.Select(e => new Wire.DataFeedEntitlement { UserID = User.ID, ExchangeID = (int)Number(e, "exchange") }).ToList();
			snapshot.Commissions = root.Elements("commission").Where(e => Number(e, "user") == User.ID)
				.Select(e => new Wire.CommissionRecord
				{
					UserID = User.ID, BaseContractID = (int)Number(e, "base"), CurrencyID = (int)Number(e, "currency"),
					Type = (Wire.CommissionType)Enum.Parse(typeof(Wire.CommissionType), (string)e.Attribute("type")),
					Commissions = double.Parse((string)e.Attribute("value"), CultureInfo.InvariantCulture),
				}).ToList();
		}

		static int? Number(XElement e, string name)
		{
			var value = (string)e.Attribute(name);
			return value != null ? int.Parse(value, CultureInfo.InvariantCulture) : (int?)null;
		}

		/// <summary>
		/// An order's new state sent by an administrator, a command's result, or a fill taken back
		/// (inactive); the order's session and this one are told.
		/// </summary>
		partial void HandleAdminOrder(OrderRequest request)
		{
			lock (OrderBook.Sync)
				foreach (OrderRequest r in request.OrderRequests ?? new List<OrderRequest> { request })
				{
					ServerOrder order;
					var reply = new List<OrderRequest>();
					if (r.Order == null && r.State != null && OrderBook.Orders.TryGetValue(r.State.OrderID, out order))
					{
						order.State = r.State.OrderState;
						order.Report(reply, new OrderRequest { State = NewState(order.Order.ID, order.State, r.State.Comments) });
					}
					else if (r.Command != null && r.Command.State != Wire.CommandState.Sent && OrderBook.Orders.TryGetValue(r.Command.OrderID, out order))
					{
						Wire.OrderCommand command = order.History.Commands.FirstOrDefault(c => c.ID == r.Command.ID);
						if (command == null)
							continue;
						command.State = r.Command.State;
						command.ResultComments = r.Command.ResultComments;
						command.ResultTimestamp = DateTime.UtcNow;
						reply.Add(new OrderRequest { Command = command });
					}
					else if (r.Fill != null && !r.Fill.Active && OrderBook.Orders.TryGetValue(r.Fill.OrderID, out order))
					{
						Wire.Fill fill = order.History.Fills.FirstOrDefault(f => f.ID == r.Fill.ID);
						if (fill == null)
							continue;
						fill.Active = false;
						reply.Add(new OrderRequest { Fill = fill });
					}
					else
						continue;
					var response = new ClientResponse { Order = new OrderRequest { OrderRequests = reply } };
					Presence.Deliver(order.Session, response);
					if (order.Session != this)
						Send(response);
					if (order.IsWorking)
						order.Session.TryFill(order);
				}
		}
	}
}
