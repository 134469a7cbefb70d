using System;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A state an order has passed to.</summary>
	public class State
	{
		/// <summary>
		/// Internal and writable, so every property follows whatever data it now holds.
		/// </summary>
		internal Data.State data;

		internal State(Data.State data)
		{
			this.data = data;
		}

		public int ID => data.ID;
		public Data.OrderState OrderState => data.OrderState;
		public DateTime Timestamp => data.Timestamp;
		public string Comments => data.Comments;
	}
}
