using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Option market values carried with an equity balance.
	/// </summary>
	public class EquityBalance {
		[Tag(1)]
		public double LongCallOptionsValue;
		[Tag(2)]
		public double LongPutOptionsValue;
		[Tag(3)]
		public double ShortCallOptionsValue;
		[Tag(4)]
		public double ShortPutOptionsValue;
	}
}
