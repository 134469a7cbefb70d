/*
 * Provider loading phases; None is zero, then PreLoad and PostLoad.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ProviderLoadingState {
		None,
		PreLoad,
		PostLoad,
	}
}
