using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Extended data of an order in text form (e.g. GtxOrderExtData.Serialize).
	/// </summary>
	public class OrderExtendedData {
		[Tag(1)]
		public int OrderID;
		[Tag(2)]
		public string Data;
	}
}
