/*
 * Strategy states spaced by 100, from Initiated at 0 to Held at 500.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ServerStrategyState {
		Initiated = 0,
		Confirmed = 100,
		Started = 200,
		Stopping = 300,
		Stopped = 400,
		Held = 500
	}
}
