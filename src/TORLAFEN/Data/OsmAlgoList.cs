using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// The OSM algorithms the server offers, in text form (as ConfigData.OsmAlgoList).
	/// </summary>
	public class OsmAlgoList {
		[Tag(1)]
		public string Text;
	}
}
