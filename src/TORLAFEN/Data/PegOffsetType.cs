/*
 * Units for a peg offset: Price, the zero default, then Ticks and PnL.
 */
namespace TORLAFEN.Data {
	public enum PegOffsetType {
		Price,
		Ticks,
		PnL
	}
}
