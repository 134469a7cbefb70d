using System;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A create, modify or cancel command sent for an order, with the server's answer.</summary>
	public partial class Command
	{
		internal Data.OrderCommand data;

		internal Command(Order order, Data.OrderCommand data)
		{
			Order = order;
			this.data = data;
		}

		public int ID => data.ID;
		public Order Order { get; }
		/// <summary>The version the command made or sent.</summary>
		public Version Version { get; internal set; }
		public Data.CommandType Type => data.Type;
		public Data.CommandState State => data.State;
		public DateTime Timestamp => data.Timestamp;
		public DateTime ResultTimestamp => data.ResultTimestamp;
		public string ResultComments => data.ResultComments;
		public string ExchangeOrderID => data.ExchangeOrderID;
		public string TypeState => Type + " " + State;

		public override string ToString()
		{
			return TypeState;
		}
	}
}
