using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// A create, modify or cancel command sent for an order, with its result.
	/// </summary>
	public class OrderCommand : IDChildEntity {
		[Tag(2)]
		public int OrderID;
		[Tag(3)]
		public CommandType Type;
		[Tag(4)]
		public CommandState State;
		[Tag(5)]
		public int VersionID;
		[Tag(6)]
		public DateTime Timestamp;
		[Tag(7)]
		public DateTime ResultTimestamp;
		[Tag(8)]
		public string ResultComments;
		[Tag(9)]
		public string ExchangeOrderID;

		public override int ParentKey {
			get { return OrderID; }
		}
	}
}
