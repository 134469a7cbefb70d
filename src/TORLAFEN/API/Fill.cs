/*
 * Wraps one execution, tying it to its order and contract. Every other figure is read from the
 * held data record when asked for, so assigning a new record changes them all at once.
 */
using System;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>An execution of an order.</summary>
	public class Fill
	{
		internal Data.Fill data;

		internal Fill(Order order, Contract contract, Data.Fill data)
		{
			Order = order;
			Contract = contract;
			this.data = data;
		}

		public int ID => data.ID;
		public Order Order { get; }
		public Contract Contract { get; }
		public int Quantity => data.Quantity;
		public double Price => data.Price;
		public DateTime Timestamp => data.Timestamp;
		public Data.FillType Type => data.Type;
		public bool Active => data.Active;
		public double Commission => data.Commission;
		public string Comments => data.Comments;

		public override string ToString()
		{
			// With a contract, the price is written in the contract's own format; without one, it
			// falls back to double.ToString in the current culture, e.g. "5 @ 101.25".
			return Quantity + " @ " + (Contract != null ? Contract.PriceToString(Price) : Price.ToString());
		}
	}
}
