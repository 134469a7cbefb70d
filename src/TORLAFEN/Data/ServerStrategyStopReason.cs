using System.ComponentModel;

namespace TORLAFEN.Data {
	/// <summary>
	/// ServerFailure is 0, so an unset reason reads as a server failure.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ServerStrategyStopReason {
		ServerFailure = 0,
		InvalidParams = 1,
		StrategyFailure = 2,
		ExecutionCompleted = 3,
		ClientRequest = 4,
		ExecutionDelegated = 5,
		/// <summary>
		/// Stopped from outside the strategy, by the program that runs it.
		/// </summary>
		External = 6,
	}
}
