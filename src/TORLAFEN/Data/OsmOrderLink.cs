using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Links an order to the root order of its OSM algorithm.
	/// </summary>
	public class OsmOrderLink {
		[Tag(1)]
		public int RootOrderID;
		[Tag(2)]
		public int ChildOrderID;
	}
}
