// Stand-in for the trading server (it can't be had here): the algo (OSM) list, the margin
// calculator and the server strategies of the data file, for one client connection.
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.API;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	/// <summary>The users' strategies, shared by all sessions.</summary>
	static class StrategyBook
	{
		internal static readonly List<Wire.ServerStrategy> Strategies = new List<Wire.ServerStrategy>();
		internal static readonly List<Wire.ServerStrategyParams> Params = new List<Wire.ServerStrategyParams>();
		internal static readonly List<Wire.ServerStrategyLink> Links = new List<Wire.ServerStrategyLink>();
	}

	partial class Session
	{
		/// <summary>The strategy types on offer and the user's strategies with their parameters and orders.</summary>
		partial void SnapshotAlgo(APIData snapshot)
		{
			snapshot.ServerStrategyInfoList = Data.StrategyInfos;
			lock (StrategyBook.Strategies)
			{
				snapshot.ServerStrategies = StrategyBook.Strategies.Where(s => s.UserID == User.ID).ToList();
				var ids = snapshot.ServerStrategies.Select(s => s.ID).ToList();
				snapshot.ServerStrategyParamsList = StrategyBook.Params.Where(p => ids.Contains(p.StrategyID)).ToList();
				snapshot.ServerStrategyLinks = StrategyBook.Links.Where(l => ids.Contains(l.StrategyID)).ToList();
			}
		}

		partial void HandleOsmAlgoList(OsmAlgoListRequest request)
		{
			Send(new ClientResponse { OsmAlgoList = new Wire.OsmAlgoList { Text = Data.OsmAlgoList } });
		}

		/// <summary>
		/// Each contract's margin is that of the most lots the account may come to hold either way:
		/// the position's net range pushed out by the buy and the sell orders. What the orders add
		/// is the cash they need first; the value of those lots at the last price is the risk.
		/// </summary>
		partial void HandleMarginCalculator(Wire.MarginCalculator request)
		{
			var positions = request.Positions ?? new List<Wire.MarginCalculator.HypoPosition>();
			var orders = request.Orders ?? new List<Wire.MarginCalculator.HypoOrder>();
			var reply = new Wire.MarginCalculator { RequestID = request.RequestID, AccountID = request.AccountID };
			foreach (int id in positions.Select(p => p.ContractID).Union(orders.Select(o => o.ContractID)))
			{
				Wire.ContractMargin margin = Data.ContractMargins.First(m => m.ContractID == id);
				Wire.Contract contract = Data.FindContract(id);
				int maxNet = positions.Where(p => p.ContractID == id).Sum(p => p.MaxHypoNet);
				int minNet = positions.Where(p => p.ContractID == id).Sum(p => p.MinHypoNet);
				int buys = orders.Where(o => o.ContractID == id && o.Side.IsBuySide()).Sum(o => o.Qty);
				int sells = orders.Where(o => o.ContractID == id && !o.Side.IsBuySide()).Sum(o => o.Qty);
				int held = Math.Max(Math.Max(maxNet, 0), Math.Max(-minNet, 0));
				int lots = Math.Max(Math.Max(maxNet + buys, 0), Math.Max(sells - minNet, 0));
				reply.InitialMarginRequirements += lots * margin.Initial;
				reply.MaintenanceMarginRequirements += lots * margin.Maintenance;
				reply.PreTradeCashRequirements += (lots - held) * margin.Initial;
				reply.RiskValue += lots * Market.Last(id) * contract.ContractSize;
			}
			Send(new ClientResponse { Account = new AccountRequest { MarginCalculator = reply } });
		}

		partial void HandleStrategy(ServerStrategyMessage.StrategyRequest request)
		{
			switch (request.Action)
			{
				case ServerStrategyRequestAction.StartStrategy:
					StartStrategy(request);
					break;
				case ServerStrategyRequestAction.StopStrategy:
				case ServerStrategyRequestAction.AbortStrategy:
					Wire.ServerStrategy strategy;
					lock (StrategyBook.Strategies)
						strategy = StrategyBook.Strategies.FirstOrDefault(s => s.ID == request.Strategy.ID && s.UserID == User.ID);
					if (strategy != null && strategy.State != Wire.ServerStrategyState.Stopped)
						Stop(strategy, Wire.ServerStrategyStopReason.ClientRequest, null);
					break;
			}
		}

		/// <summary>Confirms the strategy under the server's ID, places its root order and starts it; a type not on offer stops at once.</summary>
		void StartStrategy(ServerStrategyMessage.StrategyRequest request)
		{
			var strategy = request.Strategy;
			int localID = strategy.ID;
			strategy.ID = OrderBook.NextID();
			strategy.UserID = User.ID;
			strategy.State = Wire.ServerStrategyState.Confirmed;
			var param = request.Params ?? new Wire.ServerStrategyParams { StrategyType = strategy.Type };
			param.StrategyID = strategy.ID;
			lock (StrategyBook.Strategies)
			{
				StrategyBook.Strategies.Add(strategy);
				StrategyBook.Params.Add(param);
			}
			Send(new ClientResponse
			{
				Strategy = new ServerStrategyMessage.StrategyResponse { Action = ServerStrategyResponseAction.StrategyConfirmed, Strategy = strategy, LocalID = localID, Params = param }
			});
			if (!Data.StrategyInfos.Any(i => i.Type == strategy.Type))
			{
				Stop(strategy, Wire.ServerStrategyStopReason.InvalidParams, "No strategy of this type");
				return;
			}
			var links = new List<Wire.ServerStrategyLink>();
			if (request.RootOrder != null)
			{
				HandleOrder(request.RootOrder);
				links.Add(new Wire.ServerStrategyLink { StrategyID = strategy.ID, OrderID = request.RootOrder.Order.ID, RootOrder = true });
				lock (StrategyBook.Strategies)
					StrategyBook.Links.AddRange(links);
			}
			strategy.State = Wire.ServerStrategyState.Started;
			Send(new ClientResponse
			{
				Strategy = new ServerStrategyMessage.StrategyResponse
				{
					Action = ServerStrategyResponseAction.StrategyStateChanged, Strategy = strategy, Data = new ServerStrategyData { StrategyLinks = links }
				}
			});
		}

		void Stop(Wire.ServerStrategy strategy, Wire.ServerStrategyStopReason reason, string comments)
		{
			strategy.State = Wire.ServerStrategyState.Stopped;
			Send(new ClientResponse
			{
				Strategy = new ServerStrategyMessage.StrategyResponse
				{
					Action = ServerStrategyResponseAction.StrategyStateChanged, Strategy = strategy, StopReason = reason, StopComments = comments
				}
			});
		}
	}
}
