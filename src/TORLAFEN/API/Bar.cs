using System;

namespace TORLAFEN.API
{
	/// <summary>One bar of prices: open, high, low, close and volume over [Timestamp, CloseTimestamp].</summary>
	public class Bar
	{
		internal Bar(Data.Bar bar)
		{
			Timestamp = bar.Timestamp;
			CloseTimestamp = bar.CloseTimestamp;
			Open = bar.Open;
			High = bar.High;
			Low = bar.Low;
			Close = bar.Close;
			Volume = (int)bar.Volume;
		}

		public DateTime Timestamp { get; }
		public DateTime CloseTimestamp { get; }
		public double Open { get; }
		public double High { get; }
		public double Low { get; }
		public double Close { get; }
		public int Volume { get; }
	}
}
