/*
 * Combinable bit flags: None is zero, and the others take the distinct bits 1, 2 and 4.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.Data.Monitoring {

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Flags]
	public enum Level {
		None				= 0,
		Warning				= 1,
		LiquidationOnly		= 2,
		AutoLiquidation		= 4,
	}

}
