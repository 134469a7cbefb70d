using Data = TORLAFEN.Data;

namespace TORLAFEN.API.Strategies
{
	/// <summary>The server has taken a strategy: it now has its server ID, localID is its local one.</summary>
	public delegate void OnServerStrategyConfirmedEvent(ServerStrategy strategy, int localID);

	public delegate void OnServerStrategyStartedEvent(ServerStrategy strategy);

	public delegate void OnServerStrategyStoppedEvent(ServerStrategy strategy, Data.ServerStrategyStopReason reason);

	/// <summary>The strategy's state (other than started or stopped) or its orders have changed.</summary>
	public delegate void OnServerStrategyChangedEvent(ServerStrategy strategy);
}
