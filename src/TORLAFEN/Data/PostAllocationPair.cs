using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// One account's share of a post-allocated fill (Weight: its lots) and the price it gets; an
	/// account outside the system (AccountID 0) is named by its spec, clearing house and firm.
	/// </summary>
	public class PostAllocationPair {
		[Tag(1)]
		public int AccountID;
		[Tag(2)]
		public int Weight;
		[Tag(3)]
		public int ChildOrderID;
		[Tag(4)]
		public double Price;
		[Tag(5)]
		public string ExternalSpec;
		[Tag(6)]
		public int ExternalClearingHouseID;
		[Tag(7)]
		public string ExternalFirmID;
	}
}
