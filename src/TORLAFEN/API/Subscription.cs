using System;

namespace TORLAFEN.API
{
	/// <summary>
	/// A request for ticks, bars or a histogram of a contract: updated as the market moves when
	/// Updatable (a Subscribe call), answered once otherwise (a Request call).
	/// </summary>
	public class Subscription
	{
		internal Subscription(int id, Contract contract, Data.SubscriptionType type, int interval, DateTime start, DateTime end, bool updatable)
		{
			ID = id;
			Contract = contract;
			Type = type;
			IntInterval = interval;
			Start = start;
			End = end;
			Updatable = updatable;
		}

		public int ID { get; }
		public Contract Contract { get; }
		public Data.SubscriptionType Type { get; }
		/// <summary>Minutes, seconds or days of a time bar; ticks, lots or ticks of range of the others.</summary>
		public int IntInterval { get; }
		public DateTime Start { get; }
		public DateTime End { get; }
		public bool Updatable { get; }

		public override string ToString()
		{
			return Contract.Symbol + " " + Type + " " + IntInterval;
		}
	}
}
