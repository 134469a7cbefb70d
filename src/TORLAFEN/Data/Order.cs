using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// An order's identity; its versions, commands, states and fills refer to it by ID.
	/// </summary>
	public class Order : IDEntity {
		[Tag(2)]
		public int AccountID;
		[Tag(3)]
		public int ContractID;
		[Tag(4)]
		public OrderSide Side;
		[Tag(5)]
		public int TraderID;
		[Tag(6)]
		public DateTime Timestamp;
		[Tag(7)]
		public string TicketNumber;
		[Tag(8)]
		public int ClearingID;
	}
}
