/*
 * Two notification states; the default zero value is Trade, then EndTrade.
 */
namespace TORLAFEN.Data {
	public enum ExchangeNotificationState {
		Trade,
		EndTrade
	}
}
