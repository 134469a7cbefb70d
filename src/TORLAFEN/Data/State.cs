using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// A state an order has passed to.
	/// </summary>
	public class State : IDChildEntity {
		[Tag(2)]
		public int OrderID;
		[Tag(3)]
		public OrderState OrderState;
		[Tag(4)]
		public DateTime Timestamp;
		[Tag(5)]
		public string Comments;

		public override int ParentKey {
			get { return OrderID; }
		}
	}
}
