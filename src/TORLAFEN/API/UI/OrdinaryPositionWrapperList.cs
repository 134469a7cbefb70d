namespace TORLAFEN.API.UI {
	using System;
    using System.Collections.Generic;
	using CommLib;

	/// <summary>
	/// Wrapper for positionwrappers. A new positionwrapper is only created when it is requested. The reason for this is that in case a listviewitem is bound to a positionwrapper, the content of this listviewitem will not be updated if the positionwrapper is not added to the collection in which the content of the listviewitem is bound to.
	/// Example when using this class:
	/// PositionWrapper pw = new PositionWrapper(accountOrBlock[someContract]); // in this class, the positionwrapper is created by accessing this[position]
	/// _lvu.ItemCollection.Add(pw); // IPositionWrapper is IMessageProvider, so the lvu will be updated when this positionwrapper fires change events.
	/// </summary>
	public class OrdinaryPositionWrapperList: IPositionWrapperList {
		protected TORLAFEN.API.IAccountOrBlock IAccountOrBlock;
		/// <summary>
		/// Keys are ordered and matched by contract, then account ID, so two Position objects with
		/// the same contract and account share one wrapper.
		/// </summary>
		protected SortedList<TORLAFEN.API.Position, TORLAFEN.API.IPositionWrapper> Ordinaries = new SortedList<TORLAFEN.API.Position, TORLAFEN.API.IPositionWrapper>(TORLAFEN.Singleton<AccountPositionComparer>.Instance);

		public OrdinaryPositionWrapperList(TORLAFEN.API.IAccountOrBlock accountOrBlock) {
			IAccountOrBlock = accountOrBlock;
		}

		/// <summary>
		/// Get the ordinary position for this contract
		/// </summary>
		public virtual TORLAFEN.API.IPositionWrapper this[TORLAFEN.API.Contract contract] => Get(IAccountOrBlock.Account.AvgPositions[contract]);
        public TORLAFEN.API.IPositionWrapper this[TORLAFEN.API.Position position] => Get(position);

        protected TORLAFEN.API.IPositionWrapper Get(TORLAFEN.API.Position pos) {
			// A null position yields null and is never stored.
			if (pos == null) return null;
			TORLAFEN.API.IPositionWrapper retVal;
			// A wrapper is made only on first request and reused afterwards, so a list item bound
			// to it keeps receiving its change events.
			if (!Ordinaries.TryGetValue(pos, out retVal)) {
				retVal = new OrdinaryPositionWrapper(pos);
				Ordinaries.Add(pos, retVal);
			}
			return retVal;
		}


		protected virtual IEnumerable<TORLAFEN.API.IPositionWrapper> GetEnumeration() {
			// Enumeration walks the account's current average positions, so wrappers are created
			// lazily here too and stay in Ordinaries after the position disappears.
			foreach (TORLAFEN.API.Position position in IAccountOrBlock.Account.AvgPositions) yield return Get(position);			
		}

		public virtual IEnumerator<TORLAFEN.API.IPositionWrapper> GetEnumerator() {
			return GetEnumeration().GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumeration().GetEnumerator();
		}
	}

    internal class AccountPositionComparer: IComparer<TORLAFEN.API.Position> {
		public int Compare(TORLAFEN.API.Position x, TORLAFEN.API.Position y) {
            var result = Singleton<ContractComparer>.Instance.Compare(x.Contract, y.Contract);
			// Equal contracts fall back to account ID; both positions must have a non-null
			// Account.
			return result != 0 ? result : x.Account.ID.CompareTo(y.Account.ID);
		}
	}
}
