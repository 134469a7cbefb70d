/*
 * Signal statuses New through Ignore, numbered zero to three, hidden from completion.
 */
using System.ComponentModel;

namespace TORLAFEN.Data.Monitoring {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum SignalStatus {
		New,
		Owned,
		Resolved,
		Ignore
	}

}
