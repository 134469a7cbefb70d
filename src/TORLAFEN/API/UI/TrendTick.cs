/*
 * Pairs a tick with its trend relative to the previous tick. The first tick is Flat, a higher
 * price is TurnUp, and a lower price is TurnDown. An equal price continues the earlier direction,
 * so a turn becomes Up or Down. For example, prices 10, 11, 11, 10, 10 give Flat, TurnUp, Up,
 * TurnDown, Down.
 */
using System;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	public class TrendTick : IComparable<TrendTick>
	{
		#region Fields

		public readonly Tick Tick;
		public readonly TrendType Trend;

		#endregion

		#region Constructors

		public TrendTick(Tick tick, TrendTick lastTick)
		{
			Tick = tick;

			if (lastTick == null)
			{
				Trend = TrendType.Flat;
			}
			else if (tick.Price > lastTick.Tick.Price)
			{
				Trend = TrendType.TurnUp;
			}
			else if (tick.Price < lastTick.Tick.Price)
			{
				Trend = TrendType.TurnDown;
			}
			else if (lastTick.Trend == TrendType.TurnDown)
			{
				Trend = TrendType.Down;
			}
			else if (lastTick.Trend == TrendType.TurnUp)
			{
				Trend = TrendType.Up;
			}
			else
			{
				Trend = lastTick.Trend;
			}
		}

		#endregion

		#region Methods

		public enum TrendType { TurnUp, Up, TurnDown, Down, Flat };

		public override int GetHashCode()
		{
			return (int)Tick.Timestamp.Ticks;
		}

		#endregion

		#region IComparable<TrendTick> Members

		public int CompareTo(TrendTick other)
		{
			// Ordering is by tick timestamp through the shared TickComparer.
			return Singleton<TickComparer>.Instance.Compare(Tick, other.Tick);
		}

		#endregion
	}
}
