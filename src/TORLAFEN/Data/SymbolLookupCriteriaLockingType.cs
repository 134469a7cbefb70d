/*
 * Locking filter for symbol lookup; Off equals All, the zero default.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum SymbolLookupCriteriaLockingType {
		All,
		LockedOnly,
		UnlockedOnly,
		Off = All
	}
}
