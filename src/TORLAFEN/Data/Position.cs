using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// A position of an account in a contract; Quantity is signed, negative for short.
	/// </summary>
	public class Position : IDEntity {
		[Tag(2)]
		public int AccountID;
		[Tag(3)]
		public int ContractID;
		[Tag(4)]
		public int Quantity;
		[Tag(5)]
		public double Price;
		[Tag(6)]
		public DateTime Date;
	}
}
