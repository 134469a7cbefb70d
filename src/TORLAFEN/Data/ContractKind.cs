using System.ComponentModel;

namespace TORLAFEN.Data {
	/// <summary>
	/// Simple kinds sit below 0x100. The compound kinds use 0x100 plus an index, so a test against
	/// 0x100 separates them.
	/// </summary>
	public enum ContractKind {
		Unknown,
		Future						= 1,
		Option						= 3,
		/// <summary>
		/// Hidden from IntelliSense but still a valid value on the wire.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]Equity	= 4,
		Stock						= Equity,
		Forex						= 5,
		[EditorBrowsable(EditorBrowsableState.Never)]EquityOption=6,
		[EditorBrowsable(EditorBrowsableState.Never)]EquityIndex=7,
		[EditorBrowsable(EditorBrowsableState.Never)]MutualFund=8,
		[EditorBrowsable(EditorBrowsableState.Never)]Bond		=9,
		[EditorBrowsable(EditorBrowsableState.Never)]ForexForward	=10,
		Continuous					= 11,
		GenericCompound				= 0x100,
		FutureCompound				= 0x101,
		OptionsCompound				= 0x102,
		CustomCompound				= 0x103,
		CalendarSpread				= 0x104,
		TimeSpread					= 0x105,
		BoxSpread					= 0x106,
		// Other spellings of the kinds above.
		Futures						= Future,
		Call						= Option,
		Put							= Option,
		Security					= Equity,
		EQ							= Equity,
		Normal						= Equity,
		Fx							= Forex,
		FxSPT						= Forex,
		Currency					= Forex,
		Currencies					= Forex,
		Index						= EquityIndex,
		Forward						= ForexForward,
		FxForward					= ForexForward,
		FxFwd						= ForexForward,
		Compound					= GenericCompound,
		Spread						= GenericCompound,
		Strategy					= GenericCompound,
		FutureSpread				= FutureCompound,
		FutomSpread					= OptionsCompound,
		// Further simple kinds (a spread of one is Spread | kind) ...
		FuturesOption				= 2,
		FutureOption				= FuturesOption,
		TimeAndSales				= 12,
		External					= 13,
		Com							= 14,
		Metal						= 15,
		Base						= Metal,
		Rate						= 16,
		CFDFuture					= 17,
		CFDInverseFuture			= 18,
		CFDIndex					= 19,
		FutureStrategy				= 20,
		FutureStrip					= 21,
		// ... and compound kinds that only the compound order panel lists; it offers the kinds from
		// CompoundCondition up, so that one is the first compound kind.
		CompoundCondition			= GenericCompound,
		CompoundPosition			= 0x108,
		CompoundRatio				= 0x109,
		Straddle					= 0x10A,
	}

}
