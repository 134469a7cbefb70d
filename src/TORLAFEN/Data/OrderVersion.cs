/*
 * Stores one version of an order's terms as ProtoSharp-tagged fields; ParentKey returns OrderID,
 * grouping all versions under their order.
 */
using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// One version of an order's terms; a modify adds a version.
	/// </summary>
	public class OrderVersion : IDChildEntity {
		[Tag(2)]
		public int OrderID;
		[Tag(3)]
		public OrderType Type;
		[Tag(4)]
		public int Quantity;
		[Tag(5)]
		public double Price;
		[Tag(6)]
		public double Price2;
		[Tag(7)]
		public DateTime Timestamp;
		[Tag(8)]
		public string Comments;
		/// <summary>
		/// A single OrderFlags value, not a bit set: that enum has no Flags attribute and its
		/// values run from 0 to 14.
		/// </summary>
		[Tag(9)]
		public OrderFlags Flags;
		[Tag(10)]
		public DateTime Start;
		[Tag(11)]
		public DateTime End;
		[Tag(12)]
		public ExecInst ExecInst;
		[Tag(13)]
		public TradingSession TradingSession;

		public override int ParentKey {
			get { return OrderID; }
		}
	}
}
