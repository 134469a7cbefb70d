using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Marks an order (by ID) as not sent to an exchange.
	/// </summary>
	public class FakeOrder : IDEntity {
	}
}
