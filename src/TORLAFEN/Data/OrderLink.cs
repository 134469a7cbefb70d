using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Links a child order to the parent order that triggers it.
	/// </summary>
	public class OrderLink {
		[Tag(1)]
		public int ParentOrderID;
		[Tag(2)]
		public int ChildOrderID;
	}
}
