using System;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>Trades side by side: the i-th trade is Prices[i] at Timestamps[i] (UTC) for Volumes[i].</summary>
	public class Ticks
	{
		internal Ticks(List<Data.Tick> ticks)
		{
			Prices = ticks.ConvertAll(t => t.Price).ToArray();
			Timestamps = ticks.ConvertAll(t => t.Timestamp).ToArray();
			Volumes = ticks.ConvertAll(t => t.Volume).ToArray();
			Volumes32 = ticks.ConvertAll(t => t.Volume32).ToArray();
		}

		public float[] Prices { get; }
		public DateTime[] Timestamps { get; }
		public ushort[] Volumes { get; }
		public uint[] Volumes32 { get; }
	}
}
