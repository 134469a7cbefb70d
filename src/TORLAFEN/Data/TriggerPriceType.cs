/*
 * Market is BestBid + 1, so 3; None equals Unspecified, zero.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum TriggerPriceType {
		Unspecified,
		BestOffer,
		BestBid,
		None = Unspecified,
		Market = BestBid + 1
	}

}
