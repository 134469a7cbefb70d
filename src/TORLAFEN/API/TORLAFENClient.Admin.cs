using System;
using System.Collections.Generic;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	/// <summary>
	/// The user's sessions, risk limits, entitlements and commissions, and what an administrator
	/// does to the orders of others (accept, reject, complete; accept or reject a command; cancel a fill).
	/// </summary>
	public partial class TORLAFENClient
	{
		/// <summary>
		/// Created on first use by the Administrator property.
		/// </summary>
		Administrator m_administrator;

		public LoggedUserClientList LoggedUserClients { get; private set; } = new LoggedUserClientList();
		public RiskLimitDataList RiskLimits { get; private set; } = new RiskLimitDataList();
		public List<DataFeedEntitlement> DataFeedEntitlements { get; private set; } = new List<DataFeedEntitlement>();
		public Administrator Administrator
		{
			get { return m_administrator ?? (m_administrator = new Administrator(this)); }
		}

		public event OnLoggedUserClientsChangedEvent OnLoggedUserClientsChanged;
		public event OnRiskLimitDetailsReceivedEvent OnRiskLimitDetailsReceived;

		/// <summary>Asks the server to end another session of the user.</summary>
		public void DisconnectClient(LoggedUserClient client)
		{
			Send(new ClientRequest { LoggedUserSessionCommand = new Data.LoggedUserSessionCommand { Type = Data.LoggedUserSessionCommandType.Disconnect, SessionID = client.ID } });
		}

		public void AcceptOrder(Order order)
		{
			// Accepting an order moves it to Working.
			SendState(order, Data.OrderState.Working, null);
		}

		public void RejectOrder(Order order, string reason)
		{
			SendState(order, Data.OrderState.Rejected, reason);
		}

		public void CompleteOrder(Order order, string comments)
		{
			SendState(order, Data.OrderState.Completed, comments);
		}

		public void AcceptCommand(Command command)
		{
			SendCommandResult(command, Data.CommandState.Executed, null);
		}

		public void RejectCommand(Command command, string reason)
		{
			SendCommandResult(command, Data.CommandState.Failed, reason);
		}

		/// <summary>Asks the server to take back the fill; the order's fill turns inactive when it answers.</summary>
		public void CancelFill(Fill fill)
		{
			// Only a copy with Active false is sent; the held fill stays as it is here.
			Data.Fill data = fill.data;
			Send(new ClientRequest
			{
				Order = new OrderRequest
				{
					Fill = new Data.Fill
					{
						ID = data.ID, OrderID = data.OrderID, ContractID = data.ContractID, Quantity = data.Quantity, Price = data.Price,
						Timestamp = data.Timestamp, Type = data.Type, Active = false, Commission = data.Commission, Comments = data.Comments
					}
				}
			});
		}

		void SendState(Order order, Data.OrderState state, string comments)
		{
			// Timestamped in UTC at the moment of sending.
			Send(new ClientRequest { Order = new OrderRequest { State = new Data.State { OrderID = order.ID, OrderState = state, Timestamp = DateTime.UtcNow, Comments = comments } } });
		}

		void SendCommandResult(Command command, Data.CommandState state, string comments)
		{
			// The command is echoed with every field as held, plus its result and a UTC result
			// time.
			Data.OrderCommand data = command.data;
			Send(new ClientRequest
			{
				Order = new OrderRequest
				{
					Command = new Data.OrderCommand
					{
						ID = data.ID, OrderID = data.OrderID, Type = data.Type, VersionID = data.VersionID, Timestamp = data.Timestamp,
						ExchangeOrderID = data.ExchangeOrderID, State = state, ResultTimestamp = DateTime.UtcNow, ResultComments = comments
					}
				}
			});
		}

		partial void InitAdmin(APIData data)
		{
			// Each list is built fresh and then assigned, so readers see the old list or the new
			// one.
			LoggedUserClients = ToClients(data.LoggedUserClients);
			// Emptied first so the merge in AddRiskLimits starts from nothing.
			RiskLimits = new RiskLimitDataList();
			if (data.RiskLimits != null)
				AddRiskLimits(data.RiskLimits);
			var entitlements = new List<DataFeedEntitlement>();
			ForEach(data.DataFeedEntitlements, e => entitlements.Add(new DataFeedEntitlement(e)));
			DataFeedEntitlements = entitlements;
			// Commissions from an earlier load are cleared; entries for unknown base contracts are
			// dropped.
			foreach (BaseContract baseContract in BaseContracts)
				baseContract.Commissions.Clear();
			ForEach(data.Commissions, c =>
			{
				BaseContract baseContract = BaseContracts[c.BaseContractID];
				if (baseContract != null)
					baseContract.Commissions.Add(c.Type, new Commission(c));
			});
		}

		partial void ProcessLoggedUserClients(List<Data.LoggedUserSession> clients)
		{
			// Handlers get the same list that was just stored.
			LoggedUserClientList list = LoggedUserClients = ToClients(clients);
			Raise(() => OnLoggedUserClientsChanged?.Invoke(list));
		}

		partial void ProcessRisk(RiskRequest response)
		{
			RiskLimitDataList list = AddRiskLimits(response);
			Raise(() => OnRiskLimitDetailsReceived?.Invoke(list));
		}

		static LoggedUserClientList ToClients(List<Data.LoggedUserSession> clients)
		{
			var list = new LoggedUserClientList();
			ForEach(clients, c => list.Add(new LoggedUserClient(c)));
			return list;
		}

		/// <summary>The limits the server sent take the place of those of the same key; those deleted go.</summary>
		RiskLimitDataList AddRiskLimits(RiskRequest response)
		{
			var received = new RiskLimitDataList();
			// The first present of Response, DetailsRequest and ProviderRequest supplies the
			// limits; with none the set is empty.
			IEnumerable<RiskLimit> limits = response.Response != null ? response.Response.Limits
				: response.DetailsRequest != null ? response.DetailsRequest.Limits
				: response.ProviderRequest != null ? response.ProviderRequest.Limits : new RiskLimit[0];
			// Works on a copy swapped in at the end, so readers never see a half-merged set.
			var all = new RiskLimitDataList();
			all.AddRange(RiskLimits);
			foreach (RiskLimit limit in limits)
			{
				var item = new RiskLimitData(limit);
				// An old limit with the same key always goes; a deleted one is then not put back.
				all.RemoveAll(r => r.Key.CompareTo(item.Key) == 0);
				if (!limit.IsDeleted)
					all.Add(item);
				// Deleted limits are reported too, so handlers see removals.
				received.Add(item);
			}
			RiskLimits = all;
			return received;
		}
	}
}
