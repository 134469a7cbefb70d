/*
 * Explicit codes 0 to 7 name each strategy parameter's value type, Container included, and are
 * hidden from completion.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ServerStrategyParamType {
		Integer = 0,
		Long = 1,
		Double = 2,
		Bool = 3,
		String = 4,
		DateTime = 5,
		Enum = 6,
		Container = 7,
	}
}
