/*
 * Named entity that adds a Location string, serialized under tag 10.
 */
using TORLAFEN.Data;
using TORLAFEN.Utils;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class GeoIPLocation : NamedEntity {
		[Tag(10)]
		public string Location;
	}
}
