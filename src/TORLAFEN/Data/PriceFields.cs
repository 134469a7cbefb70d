namespace TORLAFEN.Data {

	/// <summary>
	/// Quote fields as bit flags (Quote.Cleared, price field masks); Last is the last trade as a whole.
	/// </summary>
	[System.Flags]
	public enum PriceFields {
		None				= 0,
		LastPrice			= 1 << 0,
		LastVol				= 1 << 1,
		LastDateTime		= 1 << 2,
		TotalVol			= 1 << 3,
		AskPrice			= 1 << 4,
		AskVol				= 1 << 5,
		BidPrice			= 1 << 6,
		BidVol				= 1 << 7,
		OpenPrice			= 1 << 8,
		HighPrice			= 1 << 9,
		LowPrice			= 1 << 10,
		Change				= 1 << 11,
		ChangePercent		= 1 << 12,
		Settlement			= 1 << 13,
		OpenInterest		= 1 << 14,
		CumLastVol			= 1 << 15,
		PendingSettlement	= 1 << 16,
		Vega				= 1 << 17,
		Theta				= 1 << 18,
		Gamma				= 1 << 19,
		Delta				= 1 << 20,
		ImpliedVolatility	= 1 << 21,
		TheoreticalPrice	= 1 << 22,
		Last				= LastPrice | LastVol | LastDateTime,
	}

}
