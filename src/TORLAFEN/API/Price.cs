using System;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// The contract's current quote, merged from the server's quote updates; Fields tells which
	/// values the server has given (an unset value reads 0).
	/// </summary>
	public class Price
	{
		internal Price(Contract contract)
		{
			Contract = contract;
		}

		public Contract Contract { get; }
		public Data.PriceFields Fields { get; private set; }
		public double LastPrice { get; private set; }
		public int LastVol { get; private set; }
		public DateTime LastDateTime { get; private set; }
		public int TotalVol { get; private set; }
		public double AskPrice { get; private set; }
		public int AskVol { get; private set; }
		public double BidPrice { get; private set; }
		public int BidVol { get; private set; }
		public double OpenPrice { get; private set; }
		public double HighPrice { get; private set; }
		public double LowPrice { get; private set; }
		public double Change { get; private set; }
		public double ChangePercent { get; private set; }
		public double Settlement { get; private set; }
		/// <summary>The previous session's close: its settlement.</summary>
		public double PrevPrice => Settlement;
		public int OpenInterest { get; private set; }
		public double TheoreticalPrice { get; private set; }
		/// <summary>An option's implied volatility and sensitivities (the Greeks), as the server computes them.</summary>
		public double ImpliedVolatility { get; private set; }
		public double Delta { get; private set; }
		public double Gamma { get; private set; }
		public double Vega { get; private set; }
		public double Theta { get; private set; }
		public double Rho { get; private set; }
		/// <summary>The price is hours old.</summary>
		public bool Hidden { get; private set; }
		/// <summary>Nobody has subscribed to the contract: the price is kept for the P/L of its positions only.</summary>
		public bool PnLOnly => !TORLAFENClient.Global.IsSubscribed(Contract);

		/// <summary>Takes the quote's values; returns whether it carried a trade (last price and time).</summary>
		internal bool Update(Data.Quote quote)
		{
			Set(quote.LastPrice, Data.PriceFields.LastPrice, v => LastPrice = v);
			Set(quote.LastVol, Data.PriceFields.LastVol, v => LastVol = v);
			Set(quote.LastDateTime, Data.PriceFields.LastDateTime, v => LastDateTime = v);
			Set(quote.TotalVol, Data.PriceFields.TotalVol, v => TotalVol = v);
			Set(quote.AskPrice, Data.PriceFields.AskPrice, v => AskPrice = v);
			Set(quote.AskVol, Data.PriceFields.AskVol, v => AskVol = v);
			Set(quote.BidPrice, Data.PriceFields.BidPrice, v => BidPrice = v);
			Set(quote.BidVol, Data.PriceFields.BidVol, v => BidVol = v);
			Set(quote.OpenPrice, Data.PriceFields.OpenPrice, v => OpenPrice = v);
			Set(quote.HighPrice, Data.PriceFields.HighPrice, v => HighPrice = v);
			Set(quote.LowPrice, Data.PriceFields.LowPrice, v => LowPrice = v);
			Set(quote.Change, Data.PriceFields.Change, v => Change = v);
			Set(quote.ChangePercent, Data.PriceFields.ChangePercent, v => ChangePercent = v);
			Set(quote.Settlement, Data.PriceFields.Settlement, v => Settlement = v);
			Set(quote.OpenInterest, Data.PriceFields.OpenInterest, v => OpenInterest = v);
			Set(quote.TheoreticalPrice, Data.PriceFields.TheoreticalPrice, v => TheoreticalPrice = v);
			Set(quote.ImpliedVolatility, Data.PriceFields.ImpliedVolatility, v => ImpliedVolatility = v);
			Set(quote.Delta, Data.PriceFields.Delta, v => Delta = v);
			Set(quote.Gamma, Data.PriceFields.Gamma, v => Gamma = v);
			Set(quote.Vega, Data.PriceFields.Vega, v => Vega = v);
			Set(quote.Theta, Data.PriceFields.Theta, v => Theta = v);
			// Rho has no field of its own: it comes with the other Greeks.
			Set(quote.Rho, Data.PriceFields.None, v => Rho = v);
			Hidden = quote.Hidden;
			Fields &= ~quote.Cleared;
			return quote.HasTickFields;
		}

		void Set<T>(T? value, Data.PriceFields field, Action<T> set) where T : struct
		{
			if (value == null) return;
			set(value.Value);
			Fields |= field;
		}

		public override string ToString()
		{
			return Contract.Symbol + " " + Contract.PriceToString(LastPrice);
		}
	}
}
