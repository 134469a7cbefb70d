/*
 * A mutable struct holding a provider ID, a base contract ID, and the provider's symbol and
 * exchange; the strings default to null.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct ProviderContractMapKey {
		public int ProviderID;
		public int BaseContractID;
		public string ProviderSymbol;
		public string ProviderExchange;
	}

}
