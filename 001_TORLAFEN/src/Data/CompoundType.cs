namespace TORLAFEN.Data {

	/// <summary>
	/// Values are carried as numbers on the wire, so an existing member must never be renumbered.
	/// Unknown is 0, the value of an uninitialised field.
	/// </summary>
	public enum CompoundType {
		Unknown,
		Generic								= 1,
		PerformanceIndexBasket				= 2,
		NonPerformanceIndexBasket			= 3,
		Straddle							= 4,
		Strangle							= 5,
		FutureTimeSpread					= 6,
		OptionTimeSpread					= 7,
		PriceSpread							= 8,
		SyntheticUnderlying					= 9,
		StraddleTimeSpread					= 10,
		RatioSpread							= 11,
		RatioFutureTimeSpread				= 12,
		RatioOptionTimeSpread				= 13,
		PutCallSpread						= 14,
		RatioPutCallSpread					= 15,	
		Ladder								= 16,	
		Box									= 17,
		Butterfly							= 18,
		Condor								= 19,
		IronButterfly						= 20,
		DiagonalSpread						= 21,
		RatioDiagonalSpread					= 22,
		StraddleDiagonalSpread				= 23,
		ConversionReversal					= 24,
		CoveredOption						= 25,
		/// <summary>
		/// The two reserved slots keep 26 and 27 taken, so later members keep their numbers.
		/// </summary>
		reserved1							= 26,
		reserved2							= 27,
		CurrencyFutureSpread				= 28,
		RateFutureSpread					= 29,
		IndexFutureSpread					= 30,
		FutureButterfly						= 31,
		FutureCondor						= 32,
		Strip								= 33,
		Pack								= 34,
		Bundle								= 35,
		BondDeliverableBasket				= 36,
		StockBasket							= 37,
		PriceSpreadVsOption					= 38,
		StraddleVsOption					= 39,
		BondSpread							= 40,
		ExchangeSpread						= 41,
		FuturePackSpread					= 42,
		FuturePackButterfly					= 43,
		WholeSale							= 44,
		CommoditySpread						= 45,
		JellyRoll							= 46,
		IronCondor							= 47,
		OptionsStrip						= 48,
		ContingentOrders					= 49,
		InterproductSpread					= 50,
		PseudoStraddle                      = 51,
		TailorMade							= 52,
		FuturesGeneric						= 53,
		OptionsGeneric						= 54,
		BasisTrade							= 55,
		FutureTimeSpreadReducedTickSize     = 56,

		/// <summary>
		/// The VS members are the plain kind plus 10000, e.g. StrangleVS 10005 pairs with Strangle
		/// 5.
		/// </summary>
		GenericVolaStrategyVS				= 10001,
		StraddleVolaStrategyVS				= 10004,
		StrangleVS							= 10005,
		OptionTimeSpreadVS					= 10007,
		PriceSpreadVS						= 10008,
		RatioSpreadVS						= 10011,
		PutCallSpreadVS						= 10014,
		LadderVS							= 10016,
		PriceSpreadVsOptionVS				= 10038,

		/// <summary>
		/// 64 &lt;&lt; 10 is 65536, so this block starts far above both ranges above. Each member
		/// ORs a small index into it, e.g. Call_1X2 is 65536 | 0x13 = 65555.
		/// </summary>
		Collar					= 64 << 10,
		Combo					= 64 << 10 | 0x0001,
		ProtectivePut			= 64 << 10 | 0x0002,	
		Spread					= 64 << 10 | 0x0003,
		StraddleCalendarSpread	= 64 << 10 | 0x0004,
		SyntheticUnderlyingLong	= 64 << 10 | 0x0005,
		SyntheticUnderlyingShort= 64 << 10 | 0x0006,
		FutureDoubleButterfly	= 64 << 10 | 0x0007,
		FutureReverseSpread		= 64 << 10 | 0x0008,
		Synthetic				= 64 << 10 | 0x0009,
		SyntheticLong			= 64 << 10 | 0x000A,
		CallVertical			= 64 << 10 | 0x000B,
		PutVertical				= 64 << 10 | 0x000C,
		CallButterfly			= 64 << 10 | 0x000D,
		PutButterfly			= 64 << 10 | 0x000E,
		CallHorizontal			= 64 << 10 | 0x000F,
		PutHorizontal			= 64 << 10 | 0x0010,
		CallDiagonal			= 64 << 10 | 0x0011,
		PutDiagonal				= 64 << 10 | 0x0012,
		Call_1X2				= 64 << 10 | 0x0013,
		Put_1X2					= 64 << 10 | 0x0014,
		ButterflySpreadCallLong	= 64 << 10 | 0x0015,
		ButterflySpreadPutLong	= 64 << 10 | 0x0016,
		IronButterflyLong		= 64 << 10 | 0x0017,
		CalendarCallSpread		= 64 << 10 | 0x0018,
		CalendarPutSpread		= 64 << 10 | 0x0019,
		DiagonalCalendarCallSpread	= 64 << 10 | 0x001A,
		DiagonalCalendarPutSpread	= 64 << 10 | 0x001B,
		RatioCallSpread			= 64 << 10 | 0x001C,
		RatioPutSpread			= 64 << 10 | 0x001D,
		StraddleLong			= 64 << 10 | 0x001E,
		StrangleLong			= 64 << 10 | 0x001F,
		BearPutSpread			= 64 << 10 | 0x0020,
		BullCallSpread			= 64 << 10 | 0x0021,


	};
}
