/*
 * Five fee categories, numbered 0 to 4; the default zero value is Clearing.
 */
namespace TORLAFEN.Data {

	public enum FeeType {
		Clearing,
		Brokerage,
		Exchange,
		Electronic,
		NFA
	}

}
