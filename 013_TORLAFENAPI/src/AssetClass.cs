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
		FutureOption = 8,
		SingleOption = 16,
		SecurityFuture = 32,
		PreciousMetal = 64,
		FORTS = 128,
		FuturePair = 256,
		FutureAndForex = Futures | Forex,
		All = Futures | Forex | Equity | FutureOption | SingleOption | SecurityFuture | PreciousMetal | FORTS | FuturePair,
		NonFX = All & ~Forex,
	}
}
