using Data = TORLAFEN.Data;

namespace TORLAFEN.API.Strategies
{
	/// <summary>A strategy the server runs for the user: its state, the order it started from and the orders it placed.</summary>
	public class ServerStrategy
	{
		internal Data.ServerStrategy data;

		internal ServerStrategy(Data.ServerStrategy data)
		{
			this.data = data;
		}

		/// <summary>Negative (the client's own) until the server confirms the strategy.</summary>
		public int ID => data.ID;
		public string Type => data.Type;
		public Data.ServerStrategyState State => data.State;
		public Order RootOrder { get; internal set; }
		/// <summary>The orders the strategy placed besides its root order.</summary>
		public OrderList Orders { get; } = new OrderList();

		public override string ToString()
		{
			return string.Format("#{0} {1} {2}", ID, Type, State);
		}
	}
}
