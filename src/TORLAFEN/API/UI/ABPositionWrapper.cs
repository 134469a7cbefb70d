using System;

using TORLAFEN.Data;

namespace TORLAFEN.API.UI {
    /// <summary>
    /// Wrapper for an aggregated block position. Identity is the contract, not the position
    /// instance.
    /// </summary>
    public class ABPositionWrapper : OrdinaryPositionWrapper {

        private readonly int _hashCode;

        public ABPositionWrapper(IAccountOrBlock aob, ABAggregatedPosition position) : base(aob, position) {
            // The hash uses the symbol, so equal contracts must have equal symbols.
            _hashCode = position.Contract.Symbol.GetHashCode();
        }

        public override int GetHashCode() {
            return _hashCode;
        }

        public override bool Equals(object obj) {
            return obj is ABPositionWrapper position && position.Contract == Contract;
        }

        public override int CompareTo(IPositionWrapper y) {
            if (y is IPositionWrapper otherPosition) {
                int result = Singleton<ContractComparer>.Instance.Compare(Contract, otherPosition.Contract);
                if (result == 0)
                    result = DisplayContractSymbol.CompareTo(otherPosition.DisplayContractSymbol);
                // Ties between wrappers that are not equal never return 0, so sorted sets keep
                // distinct wrappers for the same contract. This also means the comparison is not symmetric.
                if (result == 0 && !Equals(otherPosition))
                    result = 1;
                return result;
            }
            return -1;
        }
    }

}
