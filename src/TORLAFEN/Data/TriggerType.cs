/*
 * Trigger price source; Default equals Last, the zero value.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum TriggerType {
		Last,
		Bid,
		Ask,
		Default = Last
	}

}
