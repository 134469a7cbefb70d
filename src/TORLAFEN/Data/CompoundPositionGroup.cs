using System.Collections.Generic;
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

		/// <summary>
		/// The position rows of the group's legs: the account's positions in the contracts of the
		/// compound's legs, as the client holds them.
		/// </summary>
		public IEnumerable<TORLAFEN.API.IPositionWrapper> Positions {
			get {
				var client = TORLAFEN.API.TORLAFENClient.Global;
				var account = client != null ? client.Accounts[AccountID] : null;
				var contract = client != null ? client.Contracts[ContractID] : null;
				if (account == null || contract == null)
					yield break;
				foreach (var leg in contract.Legs) {
					var position = leg.Contract != null ? account.AvgPositions[leg.Contract] : null;
					if (position != null)
						yield return new TORLAFEN.API.UI.OrdinaryPositionWrapper(position);
				}
			}
		}
	}
}
