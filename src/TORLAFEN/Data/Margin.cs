using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Margin requirement of an account in one currency.
	/// </summary>
	public class Margin {
		[Tag(1)]
		public int AccountID;
		[Tag(2)]
		public int CurrencyID;
		[Tag(3)]
		public double Initial;
		[Tag(4)]
		public double Maintenance;
	}
}
