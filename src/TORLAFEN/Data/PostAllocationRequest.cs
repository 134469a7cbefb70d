using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Asks to post-allocate an order's fills in one contract; the answer carries the check result.
	/// </summary>
	public class PostAllocationRequest {
		[Tag(1)]
		public int OrderID;
		[Tag(2)]
		public int ContractID;
		[Tag(3)]
		public PostAllocationBlock Block;
		[Tag(4)]
		public PostAllocationCheckResult Result;
	}
}
