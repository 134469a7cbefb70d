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
	}

}
