using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Rate of a currency against the base currency on a date.
	/// </summary>
	public class CurrencyRate {
		[Tag(1)]
		public int CurrencyID;
		[Tag(2)]
		public double Rate;
		[Tag(3)]
		public DateTime Date;
	}
}
