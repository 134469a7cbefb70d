/*
 * Monitoring scope, hidden from editor completion; the default zero value is Selected.
 */
using System.ComponentModel;

namespace TORLAFEN.Data.Monitoring {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Scope {
		Selected,
		AnyAccount,
		AnyTrader
	}

}
