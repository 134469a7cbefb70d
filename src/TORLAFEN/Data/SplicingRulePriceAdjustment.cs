/*
 * Splicing price adjustments; None is the zero default, then Backward, Forward and Additive.
 */
namespace TORLAFEN.Data {
	public enum SplicingRulePriceAdjustment {
		None,
		Backward,
		Forward,
		Additive
	}
}
