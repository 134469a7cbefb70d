using System;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The volume traded at each price, prices ascending.</summary>
	public class Histogram
	{
		readonly List<double> prices;
		readonly List<int> volumes;
		readonly double tickSize;

		internal Histogram(Data.Histogram histogram, double tickSize)
		{
			prices = histogram.Prices ?? new List<double>();
			volumes = histogram.Volumes ?? new List<int>();
			this.tickSize = tickSize;
		}

		public int Count => prices.Count;
		public double GetPriceAt(int index) => prices[index];
		public int GetVolumeAt(int index) => volumes[index];

		/// <summary>The volume at the price nearest the one given (within half a tick), else 0.</summary>
		public int GetVolumeAtPrice(double price)
		{
			for (int i = 0; i < prices.Count; i++)
				if (Math.Abs(prices[i] - price) <= tickSize / 2)
					return volumes[i];
			return 0;
		}

		public int MaxVolume
		{
			get
			{
				int max = 0;
				foreach (int volume in volumes) max = Math.Max(max, volume);
				return max;
			}
		}

		public int TotalVolume
		{
			get
			{
				int total = 0;
				foreach (int volume in volumes) total += volume;
				return total;
			}
		}

		/// <summary>The volume-weighted average price.</summary>
		public double WeighedAverage
		{
			get
			{
				double sum = 0;
				for (int i = 0; i < prices.Count; i++) sum += prices[i] * volumes[i];
				return TotalVolume == 0 ? 0 : sum / TotalVolume;
			}
		}
	}
}
