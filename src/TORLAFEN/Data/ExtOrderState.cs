using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// An order state reported by the exchange in its own words.
	/// </summary>
	public class ExtOrderState {
		[Tag(1)]
		public int OrderID;
		[Tag(2)]
		public string State;
		[Tag(3)]
		public DateTime Timestamp;
	}
}
