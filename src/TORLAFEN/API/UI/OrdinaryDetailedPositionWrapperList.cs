using System.Collections.Generic;

namespace TORLAFEN.API.UI {
	/// <summary>
	/// The detailed (one a fill) positions of an account, or of every account of a block, each
	/// wrapped once and reused, as OrdinaryPositionWrapperList does for the average positions.
	/// </summary>
	public class OrdinaryDetailedPositionWrapperList : OrdinaryPositionWrapperList {
		// Detailed positions of one contract and account stand side by side, so they are told
		// apart by instance, not by contract and account as the average ones are.
		readonly Dictionary<Position, IPositionWrapper> _detailed = new Dictionary<Position, IPositionWrapper>();

		public OrdinaryDetailedPositionWrapperList(IAccountOrBlock accountOrBlock) : base(accountOrBlock) {
		}

		/// <summary>
		/// The first detailed position of this contract.
		/// </summary>
		public override IPositionWrapper this[Contract contract] {
			get {
				foreach (Account account in Accounts) {
					PositionList positions = account.DetailedPositions[contract];
					if (positions != null && positions.Count > 0)
						return GetDetailed(positions[0]);
				}
				return null;
			}
		}

		IPositionWrapper GetDetailed(Position position) {
			IPositionWrapper wrapper;
			if (!_detailed.TryGetValue(position, out wrapper)) {
				wrapper = new OrdinaryPositionWrapper(IAccountOrBlock, position);
				_detailed.Add(position, wrapper);
			}
			return wrapper;
		}

		IEnumerable<Account> Accounts {
			get {
				if (IAccountOrBlock.Account != null) {
					yield return IAccountOrBlock.Account;
					yield break;
				}
				foreach (AllocationBlockItem item in IAccountOrBlock.AllocationBlock.Items)
					yield return item.Account;
			}
		}

		protected override IEnumerable<IPositionWrapper> GetEnumeration() {
			foreach (Account account in Accounts)
				foreach (PositionList positions in account.DetailedPositions)
					foreach (Position position in positions)
						yield return GetDetailed(position);
		}
	}
}
