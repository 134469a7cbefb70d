using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Post-allocation of an order's fills in one contract, and how far it has got.
	/// </summary>
	public class PostAllocationInstructions {
		[Tag(1)]
		public int OrderID;
		[Tag(2)]
		public int ContractID;
		[Tag(3)]
		public PostAllocationState State;
		[Tag(4)]
		public PostAllocationBlock Block;
	}
}
