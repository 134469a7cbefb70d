namespace TORLAFEN.Data {

	/// <summary>
	/// Market is 0, so an unset order type reads as Market.
	/// </summary>
	public enum OrderType {
		Market,
		Limit,
		Stop,
		StopLimit,
		MarketIfTouched,
		MarketToLimit,
		MarketOnOpen,
		MarketOnClose,
		MarketOnPitOpen,
		MarketOnPitClose,
		TrailingStopLoss,
		TrailingStopLimit,
		Iceberg

	}

}
