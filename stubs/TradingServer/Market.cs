// Stand-in for the trading server's market feed (it can't be had here): each contract's price
// wanders deterministically from its starting price in the data file, one step a second (a custom
// compound's with its legs), and a timer tells the sessions when a price moved.
using System;
using System.Collections.Generic;
using System.Threading;
using Data = TORLAFEN.Data;

namespace TradingServer
{
	static class Market
	{
		/// <summary>One step of the walk; ticks and bars are made of these steps.</summary>
		public static readonly TimeSpan Step = TimeSpan.FromSeconds(1);
		static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		static readonly Dictionary<int, double> published = new Dictionary<int, double>();
		static readonly Timer timer = new Timer(Move, null, Step, Step);

		/// <summary>Raised with the contract's ID and the step each time its last price changes.</summary>
		public static event Action<int, long> PriceMoved;

		public static long StepAt(DateTime utc)
		{
			return (utc - Epoch).Ticks / Step.Ticks;
		}

		public static DateTime TimeOf(long step)
		{
			return Epoch + TimeSpan.FromTicks(step * Step.Ticks);
		}

		public static Data.Contract Contract(int id)
		{
			return ServerData.Current.Contracts.Find(c => c.ID == id) ?? CustomCompounds.Find(id);
		}

		public static double TickSize(int id)
		{
			var contract = Contract(id);
			return contract != null && contract.TickSize > 0 ? contract.TickSize : 0.01;
		}

		/// <summary>The last price at a step: the starting price plus a whole number of ticks.</summary>
		public static double PriceAt(int id, long step)
		{
			return PriceAt(id, step, ServerData.Current.StartPrice(id), TickSize(id));
		}

		public static double PriceAt(int id, long step, double start, double tick)
		{
			return Walk(id, start, tick)(step);
		}

		/// <summary>A contract's price by step, its compound (if it is one) looked up once for a long run of steps.</summary>
		public static Func<long, double> Walk(int id, double start, double tick)
		{
			Data.Contract compound = CustomCompounds.Find(id);
			if (compound != null)
				return step => CustomCompounds.PriceAt(compound, step);
			return step => Wander(id, step, start, tick);
		}

		static double Wander(int id, long step, double start, double tick)
		{
			double wander = 8 * Math.Sin(step / 29.0 + id) + 5 * Math.Sin(step / 7.3 + 2 * id) + 3 * Math.Sin(step / 131.0 + 3 * id);
			return Math.Round(Math.Max(tick, start + Math.Round(wander) * tick), 8);
		}

		/// <summary>The volume traded at a step, 1 to 10 lots.</summary>
		public static int VolumeAt(int id, long step)
		{
			ulong x = (ulong)step * 0x9E3779B97F4A7C15UL ^ (ulong)id * 0xC2B2AE3D27D4EB4FUL;
			x ^= x >> 29;
			x *= 0xBF58476D1CE4E5B9UL;
			x ^= x >> 32;
			return 1 + (int)(x % 10);
		}

		public static double Last(int id)
		{
			return PriceAt(id, StepAt(DateTime.UtcNow));
		}

		public static double Bid(int id)
		{
			return Math.Round(Last(id) - TickSize(id), 8);
		}

		public static double Ask(int id)
		{
			return Math.Round(Last(id) + TickSize(id), 8);
		}

		static void Move(object state)
		{
			var data = ServerData.Current;
			if (data == null) return;
			long step = StepAt(DateTime.UtcNow);
			var moved = new List<int>();
			lock (published)
			{
				foreach (var contract in data.Contracts)
				{
					double price = PriceAt(contract.ID, step), old;
					if (published.TryGetValue(contract.ID, out old) && old == price) continue;
					published[contract.ID] = price;
					moved.Add(contract.ID);
				}
			}
			moved.AddRange(CustomCompounds.Having(moved));
			var handler = PriceMoved;
			if (handler != null) foreach (int id in moved) handler(id, step);
		}
	}
}
