using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Root order of an allocation block; its ChildABOrders name it by ID.
	/// </summary>
	public class RootABOrder : IDEntity {
		[Tag(2)]
		public AllocationRule AllocationRule;
		[Tag(3)]
		public string Name;
	}
}
