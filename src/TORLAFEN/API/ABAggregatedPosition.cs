using System;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>An allocation block's position in a contract: its accounts' average positions added up.</summary>
	public class ABAggregatedPosition
	{
		internal ABAggregatedPosition(AllocationBlock block, Contract contract)
		{
			AllocationBlock = block;
			Contract = contract;
		}

		public AllocationBlock AllocationBlock { get; }
		public Contract Contract { get; }
		/// <summary>The accounts' positions it adds up.</summary>
		public List<Position> Positions { get; } = new List<Position>();

		/// <summary>
		/// Each read goes over Positions again, so it always reflects the list as it is now.
		/// </summary>
		public VolPrice Net => Add(p => p.Net);
		public VolPrice Long => Add(p => p.Long);
		public VolPrice Short => Add(p => p.Short);
		public VolPrice Prev => Add(p => p.Prev);
		/// <summary>
		/// The latest date among the positions; DateTime.MinValue when there are none.
		/// </summary>
		public DateTime Date
		{
			get
			{
				var date = DateTime.MinValue;
				foreach (var position in Positions)
					if (position.Date > date) date = position.Date;
				return date;
			}
		}
		public double RealizedCommissions => Sum(p => p.RealizedCommissions);
		public double OpenCommissions => Sum(p => p.OpenCommissions);
		public double CurrencyNetGain => Sum(p => p.CurrencyNetGain);
		public double CurrencyOTE => Sum(p => p.CurrencyOTE);
		public double CurrencySettlePnL => Sum(p => p.CurrencySettlePnL);
		public double CurrencyInitialMargin => Sum(p => p.CurrencyInitialMargin);
		public double CurrencyMaintenanceMargin => Sum(p => p.CurrencyMaintenanceMargin);

		double Sum(System.Func<Position, double> figure)
		{
			double sum = 0;
			foreach (var position in Positions)
				sum += figure(position);
			return sum;
		}

		/// <summary>The volumes added up at their average price.</summary>
		VolPrice Add(System.Func<Position, VolPrice> side)
		{
			// Volume-weighted average: 2 at 100 and 3 at 110 give volume 5, amount 530, price 106.
			// A total volume of 0, such as +2 and -2, gives price 0 rather than dividing by zero.
			int volume = 0;
			double amount = 0;
			foreach (var position in Positions)
			{
				var part = side(position);
				volume += part.Volume;
				amount += part.Volume * part.Price;
			}
			return new VolPrice(volume, volume != 0 ? amount / volume : 0) { TimeStamp = Date };
		}

		public override string ToString()
		{
			return AllocationBlock.Name + " " + Contract.Symbol + " " + Net.Volume;
		}
	}
}
