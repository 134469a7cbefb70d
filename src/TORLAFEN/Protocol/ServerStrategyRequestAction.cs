/*
 * Strategy request actions numbered implicitly from StartStrategy at zero to ResumeStrategy at
 * six; reordering them changes their values.
 */
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ServerStrategyRequestAction {
		StartStrategy,
		ModifyStrategyParams,
		StopStrategy,
		AbortStrategy,
		StoreStrategy,
		HoldStrategy,
		ResumeStrategy,
	}
}
