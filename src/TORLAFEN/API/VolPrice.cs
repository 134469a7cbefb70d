using System;

namespace TORLAFEN.API
{
	/// <summary>A volume at a price, as of a time.</summary>
	public class VolPrice
	{
		public VolPrice(int volume, double price)
		{
			Volume = volume;
			Price = price;
		}

		public int Volume { get; }
		public double Price { get; }
		public DateTime TimeStamp { get; internal set; }
	}
}
