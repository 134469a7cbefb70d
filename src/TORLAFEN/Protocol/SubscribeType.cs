/*
 * Subscription request codes with explicit values, from None at zero through GetInfo at five.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum SubscribeType {
		None			= 0,
        Subscribe       = 1,
        Unsubscribe     = 2,
        Reset           = 3,
        Load            = 4,

		GetInfo			= 5,
	}

}
