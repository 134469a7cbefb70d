using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Extended data of a fill in text form.
	/// </summary>
	public class FillExtendedData {
		[Tag(1)]
		public int FillID;
		[Tag(2)]
		public string Data;
	}
}
