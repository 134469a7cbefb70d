using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Links an order to the order it was routed from.
	/// </summary>
	public class RoutedChildOrderLink {
		[Tag(1)]
		public int ParentOrderID;
		[Tag(2)]
		public int ChildOrderID;
	}
}
