/*
 * Lists server strategies in a grid. StrategyList loads strategies with positive IDs from the
 * global client's strategy manager and subscribes to login and strategy lifecycle events. A login
 * reloads the whole list, while each strategy event marks that one strategy as changed.
 * StrategyView defines the columns, and StrategyManagerListView binds the list and the view
 * together. Dispose must run to detach the handlers, or the manager's events keep holding the
 * list.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;
using TORLAFEN.UI.View;
using TORLAFEN.API.Strategies;
using ServerStrategy = TORLAFEN.API.Strategies.ServerStrategy;
using TORLAFEN.API;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// View class for Strategy Managers.
    /// </summary>
    public class StrategyManagerListView : ExtListView<ServerStrategy, StrategyList, StrategyView>
    {
        public StrategyManagerListView() 
		{
		}

    }

    public class StrategyList : ExtList<ServerStrategy>
    {
        public StrategyList() : base(FilteredExtList<ServerStrategy>.NoFilter)
        {
			// Without a global client nothing is subscribed and the list stays empty. Dispose
			// checks the same condition before it unsubscribes.
			if (TORLAFENClient.Global != null)
			{
				TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyConfirmed += new TORLAFEN.API.Strategies.OnServerStrategyConfirmedEvent(ServerStrategyManager_OnServerStrategyConfirmed);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyStarted += new TORLAFEN.API.Strategies.OnServerStrategyStartedEvent(ServerStrategyManager_OnServerStrategyStarted);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyStopped += new TORLAFEN.API.Strategies.OnServerStrategyStoppedEvent(ServerStrategyManager_OnServerStrategyStopped);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyChanged += new TORLAFEN.API.Strategies.OnServerStrategyChangedEvent(ServerStrategyManager_OnServerStrategyChanged);
	            
				// Initial fill. If the client is not fully connected yet, Strategies yields
				// nothing, and the login handler fills the list later.
				this.Load(Strategies);
			}
        }

		public IEnumerable<ServerStrategy> Strategies
		{
			get
			{
                // Yields lazily, so each Load or Reload reads the manager again. Strategies with
                // an ID of 0 or below are skipped.
                if (TORLAFENClient.Global.CompleteConnected)
                    foreach (ServerStrategy strat in TORLAFENClient.Global.ServerStrategyManager.Strategies)
                        if (strat.ID > 0)
                            yield return strat;
			}
		}

		public override void Dispose()
		{
			if (TORLAFENClient.Global != null)
			{
				// Removing a new delegate works because delegates compare equal by target and
				// method. This detaches the handlers the constructor added.
				TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Global_OnLoginComplete);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyConfirmed -= new TORLAFEN.API.Strategies.OnServerStrategyConfirmedEvent(ServerStrategyManager_OnServerStrategyConfirmed);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyStarted -= new TORLAFEN.API.Strategies.OnServerStrategyStartedEvent(ServerStrategyManager_OnServerStrategyStarted);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyStopped -= new TORLAFEN.API.Strategies.OnServerStrategyStoppedEvent(ServerStrategyManager_OnServerStrategyStopped);
				TORLAFENClient.Global.ServerStrategyManager.OnServerStrategyChanged -= new TORLAFEN.API.Strategies.OnServerStrategyChangedEvent(ServerStrategyManager_OnServerStrategyChanged);
			}
			base.Dispose();
		}

		private void Global_OnLoginComplete()
		{
			// Rebuilds the whole list after login, which is when Strategies can start yielding
			// items.
			this.Reload();
		}

		private void ServerStrategyManager_OnServerStrategyStopped(ServerStrategy strategy, TORLAFEN.Data.ServerStrategyStopReason reason)
		{
			RefreshStrategy(strategy);
		}

		private void ServerStrategyManager_OnServerStrategyStarted(ServerStrategy strategy)
		{
			RefreshStrategy(strategy);
		}

		private void ServerStrategyManager_OnServerStrategyConfirmed(ServerStrategy strategy, int localID)
		{
			RefreshStrategy(strategy);
		}

		private void ServerStrategyManager_OnServerStrategyChanged(ServerStrategy strategy)
		{
			RefreshStrategy(strategy);
		}

		/// <summary>
		/// All four strategy events end here. Only the affected strategy is passed to Changed,
		/// rather than reloading the list.
		/// </summary>
		private void RefreshStrategy(ServerStrategy strategy)
		{
			this.Changed(strategy);
		}
    }

    public class StrategyView : ExtView<ServerStrategy>
    {
        /// <summary>
        /// Total orders counts the child orders plus one for a root order, e.g. 3 orders and a root
        /// give 4, and a null order list counts as 0. Root ID is blank when there is no root order.
        /// </summary>
        public StrategyView()
            : base(ThisColumn,
                new Column<int>("ID"),
                new Column<string>("Type"),
                new Column<ServerStrategyState>("State"),
                new Column<int>("Total orders", new Field<ServerStrategy, int>.ReadCallback(delegate(ServerStrategy s) { return (s.Orders == null ? 0 : s.Orders.Count) + (s.RootOrder == null ? 0 : 1); })),
                new Column<string>("Root ID", new Field<ServerStrategy, string>.ReadCallback(delegate(ServerStrategy s) { return s.RootOrder != null ? s.RootOrder.ID.ToString() : string.Empty; }))
                )
        { }
    }
}
