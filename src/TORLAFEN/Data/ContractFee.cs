using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// A fee charged per lot of a contract.
	/// </summary>
	public class ContractFee {
		[Tag(1)]
		public int ContractID;
		[Tag(2)]
		public FeeType Type;
		[Tag(3)]
		public double Amount;
		[Tag(4)]
		public int CurrencyID;
	}
}
