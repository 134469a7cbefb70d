using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// One account's share of a post-allocated fill.
	/// </summary>
	public class PostAllocationPair {
		[Tag(1)]
		public int AccountID;
		[Tag(2)]
		public int Weight;
		[Tag(3)]
		public int ChildOrderID;
	}
}
