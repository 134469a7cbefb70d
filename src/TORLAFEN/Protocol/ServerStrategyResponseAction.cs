/*
 * StrategyConfirmed is fixed at zero; the rest follow implicitly, up to StrategyHoldingFailed at
 * five.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ServerStrategyResponseAction {
		StrategyConfirmed = 0,
		StrategyStateChanged,
		StrategyDataLoaded,
		StrategyListPublished,
		StrategyOnHold,
		StrategyHoldingFailed,
	}
}
