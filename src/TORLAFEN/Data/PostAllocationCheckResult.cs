/*
 * Outcome of a post-allocation check; OK is zero, and the other ten values each name a distinct
 * result.
 */
namespace TORLAFEN.Data {

	public enum PostAllocationCheckResult {
		OK,
		Incomplete,
		QuantityNotMatched,
		PriceNotMatched,
		InvalidAllocationBlock,
		InvalidDistribution,
		InvalidAccount,
		TooLate,
		OrderShouldBeComplete,
		InvalidAccountTypes,
		InvalidAPSAccount
	}

}
