/*
 * Two exit methods, hidden from editor completion; the default zero value is Basic.
 */
using System.ComponentModel;

namespace TORLAFEN.Data.Monitoring {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ExitMethod {
		Basic,
		Strategy
	}

}
