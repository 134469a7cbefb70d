/*
 * Peg price references; None is the zero default, then MidPrice, Market and Primary.
 */
namespace TORLAFEN.Data {
	public enum PegPriceType {
		None,
		MidPrice,
		Market,
		Primary,
	}
}
