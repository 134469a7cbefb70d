/*
 * Peg rounding direction; None, value zero, is the default, then MoreAggressive and MorePassive.
 */
namespace TORLAFEN.Data {
    public enum PegRoundDirection {
		None,
		MoreAggressive,
		MorePassive
	}
}
