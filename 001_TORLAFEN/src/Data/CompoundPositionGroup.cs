using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Groups an account's positions that make up one compound (strategy) contract.
	/// </summary>
	public class CompoundPositionGroup : IDEntity {
		[Tag(2)]
		public int AccountID;
		[Tag(3)]
		public int ContractID;
	}
}
