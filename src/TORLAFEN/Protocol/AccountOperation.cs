/*
 * Account operation codes with explicit values 0 to 10, hidden from editor completion.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum AccountOperation {
		/// <summary>
		/// None is zero, so an enum field left at its default reads as None.
		/// </summary>
		None					= 0,
		CreateOrUpdate			= 1,
		Change					= 2,
		Delete					= 3,
		Recreate				= 4,
		ResetBalance			= 5,
		AdjustBalance			= 6,
		SetMargins				= 7,
		ZeroOutBalance			= 8,
		ZeroOutPositions		= 9,
		UpdateCurrencyRate		= 10,
	}

}
