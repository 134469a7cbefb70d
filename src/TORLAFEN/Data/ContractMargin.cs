using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Margin requirement of one contract for an account.
	/// </summary>
	public class ContractMargin {
		[Tag(1)]
		public int AccountID;
		[Tag(2)]
		public int ContractID;
		[Tag(3)]
		public double Initial;
		[Tag(4)]
		public double Maintenance;
	}
}
