/*
 * Holds one execution as ProtoSharp-tagged fields; ParentKey returns OrderID, so every fill is
 * keyed under the order it executed, beside that order's versions and commands.
 */
using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// An execution of an order.
	/// </summary>
	public class Fill : IDChildEntity {
		[Tag(2)]
		public int OrderID;
		[Tag(3)]
		public int ContractID;
		[Tag(4)]
		public int Quantity;
		[Tag(5)]
		public double Price;
		[Tag(6)]
		public DateTime Timestamp;
		[Tag(7)]
		public FillType Type;
		[Tag(8)]
		public bool Active;
		[Tag(9)]
		public double Commission;
		[Tag(10)]
		public string Comments;

		public override int ParentKey {
			get { return OrderID; }
		}
	}
}
