/*
 * Session values are the single bits 1, 2 and 4; every other name aliases one of them or
 * Unspecified.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum TradingSession {
		Unspecified		= 0,
		Main			= 0x0001,
		PreMarket		= 0x0002,
		AfterHours		= 0x0004,
		None			= Unspecified,
		ExtendedAM		= PreMarket,
		PRE_OPEN		= PreMarket,
		ExtendedPM		= AfterHours,
		POST_CLOSE		= AfterHours
	}

}
