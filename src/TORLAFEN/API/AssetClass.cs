using System;

namespace TORLAFEN.API
{
	/// <summary>The kinds of assets accounts are entitled to and contracts belong to (a set of flags).</summary>
	[Flags]
	public enum AssetClass
	{
		None = 0,
		Futures = 1,
		Future = Futures,
		Forex = 2,
		FX = Forex,
		Equity = 4,
		EQ = Equity,
		/// <summary>Futures and their options: the class of a futures account and contract.</summary>
		FutureOption = Futures,
		/// <summary>Equities and their (single) options: the class of an equity account and contract.</summary>
		SingleOption = Equity,
		SecurityFuture = 32,
		PreciousMetal = 64,
		FORTS = 128,
		FuturePair = 256,
		FutureAndForex = Futures | Forex,
		All = Futures | Forex | Equity | SecurityFuture | PreciousMetal | FORTS | FuturePair,
		NonFX = All & ~Forex,
	}
}
