using System.Collections.Generic;
using System.Threading;
using TORLAFEN.API.Bases;
using TORLAFEN.Protocol;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API.Strategies
{
	/// <summary>
	/// The strategies the server runs for the user and the strategy types it offers. A strategy
	/// started here has a negative local ID until the server confirms it.
	/// </summary>
	public class ServerStrategyManager
	{
		readonly TORLAFENClient m_client;
		/// <summary>
		/// Starts at 0 and only falls, so local IDs run -1, -2, and so on, and Reset never reuses
		/// them.
		/// </summary>
		int m_lastLocalID;

		internal ServerStrategyManager(TORLAFENClient client)
		{
			m_client = client;
		}

		/// <summary>The strategy types the server offers, found by type.</summary>
		public KeyedList<string, Info.ServerStrategy> InfoStrategies { get; } = new KeyedList<string, Info.ServerStrategy>();
		public ServerStrategyList Strategies { get; } = new ServerStrategyList();

		public event OnServerStrategyConfirmedEvent OnServerStrategyConfirmed;
		public event OnServerStrategyStartedEvent OnServerStrategyStarted;
		public event OnServerStrategyStoppedEvent OnServerStrategyStopped;
		public event OnServerStrategyChangedEvent OnServerStrategyChanged;

		/// <summary>Asks the server to run a strategy of the type from the initial order (its root order).</summary>
		public ServerStrategy StartStrategy(string type, ServerStrategyParamList paramList, OrderDraft initialOrder)
		{
			// Interlocked keeps local IDs distinct when several threads start strategies at once.
			var strategy = new ServerStrategy(new Data.ServerStrategy { ID = Interlocked.Decrement(ref m_lastLocalID), Type = type, State = Data.ServerStrategyState.Initiated });
			var request = new ServerStrategyMessage.StrategyRequest
			{
				Action = ServerStrategyRequestAction.StartStrategy,
				Strategy = strategy.data,
				Params = paramList.ToData(type),
			};
			if (initialOrder != null)
			{
				Order root;
				// The root order and the strategy point at each other before the request leaves.
				request.RootOrder = m_client.NewStrategyRootOrder(initialOrder, out root);
				strategy.RootOrder = root;
				root.ServerStrategy = strategy;
			}
			// Listed before Send so a confirmation that arrives at once finds it by its local ID.
			Strategies.Add(strategy);
			m_client.Send(new ClientRequest { Strategy = request });
			return strategy;
		}

		public void StopStrategy(ServerStrategy strategy)
		{
			m_client.Send(new ClientRequest
			{
				Strategy = new ServerStrategyMessage.StrategyRequest { Action = ServerStrategyRequestAction.StopStrategy, Strategy = strategy.data }
			});
		}

		internal void Init(APIData data)
		{
			Reset();
			if (data.ServerStrategyInfoList != null)
				foreach (var info in data.ServerStrategyInfoList)
					InfoStrategies.Add(info.Type, new Info.ServerStrategy(info));
			if (data.ServerStrategies != null)
				foreach (var item in data.ServerStrategies)
					Strategies.Add(new ServerStrategy(item));
			// Links are made last, once the strategies they name are listed.
			Link(data.ServerStrategyLinks);
		}

		internal void Reset()
		{
			InfoStrategies.Clear();
			Strategies.Clear();
		}

		internal void Process(ServerStrategyMessage.StrategyResponse response)
		{
			ServerStrategy strategy = null;
			// A confirmation is looked up by its local ID first, since the strategy is still
			// listed under its negative ID.
			if (response.Action == ServerStrategyResponseAction.StrategyConfirmed)
				strategy = Strategies[response.LocalID];
			if (strategy == null)
				strategy = Strategies[response.Strategy.ID];
			// A strategy unknown by either ID, such as one started elsewhere, is added.
			if (strategy == null)
				Strategies.Add(strategy = new ServerStrategy(response.Strategy));
			// The old state is taken before the data is replaced, so Started and Stopped fire only
			// on a real change.
			var old = strategy.data.State;
			// For a confirmation this swaps the local ID for the server's.
			strategy.data = response.Strategy;
			if (response.Data != null)
				Link(response.Data.StrategyLinks);
			// Confirmation wins: a strategy confirmed already Started raises only the confirmed
			// event.
			if (response.Action == ServerStrategyResponseAction.StrategyConfirmed)
				m_client.Raise(() => OnServerStrategyConfirmed?.Invoke(strategy, response.LocalID));
			else if (strategy.State == Data.ServerStrategyState.Started && old != strategy.State)
				m_client.Raise(() => OnServerStrategyStarted?.Invoke(strategy));
			else if (strategy.State == Data.ServerStrategyState.Stopped && old != strategy.State)
				m_client.Raise(() => OnServerStrategyStopped?.Invoke(strategy, response.StopReason));
			else
				m_client.Raise(() => OnServerStrategyChanged?.Invoke(strategy));
		}

		/// <summary>Joins the orders to their strategies.</summary>
		void Link(List<Data.ServerStrategyLink> links)
		{
			if (links != null)
				foreach (var link in links)
				{
					ServerStrategy strategy = Strategies[link.StrategyID];
					Order order = m_client.Orders[link.OrderID];
					// Links naming an unknown strategy or order are skipped.
					if (strategy == null || order == null)
						continue;
					order.ServerStrategy = strategy;
					if (link.RootOrder)
						strategy.RootOrder = order;
					else if (strategy.Orders[order.ID] == null)
						strategy.Orders.Add(order);
				}
		}
	}
}
