using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Links two orders that cancel each other.
	/// </summary>
	public class OCOOrderLink {
		[Tag(1)]
		public int OrderID;
		[Tag(2)]
		public int OCOOrderID;
	}
}
