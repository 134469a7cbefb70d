/*
 * Holds a snapshot of a contract's identity and option fields, copied once from a Contract into
 * private-set properties; FakeContract is a shared empty instance with blank symbols and the
 * Compound kind.
 */
using System;

using TORLAFEN.Data;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI {

    internal sealed class CompoundContract : IContract {
        internal static CompoundContract FakeContract = new CompoundContract();

        public int ID { get; private set; }
        public string BaseSymbol { get; private set; }
        public int ParentID { get; private set; }
        public string UnderlyingBaseSymbol { get; private set; }
        public ContractKind Kind { get; private set; } = ContractKind.Compound;

        public DateTime ExpirationDate { get; private set; }
        public int ExpirationMonth { get; private set; }

        public bool Put { get; private set; }
        public double Strike { get; private set; }
        public double TickSize { get; private set; }

        /// <summary>
        /// Symbols start empty rather than null; other fields keep their defaults.
        /// </summary>
        private CompoundContract() {
            BaseSymbol = string.Empty;
            UnderlyingBaseSymbol = string.Empty;
        }

        /// <summary>
        /// Returns null for a null contract; without a parent contract ParentID becomes 0 and
        /// UnderlyingBaseSymbol empty. Kind comes from the base contract, replacing the Compound
        /// default.
        /// </summary>
        public static CompoundContract FromContract(Contract contract) {
            if (contract == null)
                return null;
            var parent = contract.ParentContract;
            return new CompoundContract {
                ID = contract.ID,
                Kind = contract.BaseContract.ContractKind,
                BaseSymbol = contract.BaseSymbol,
                ParentID = parent?.ID ?? 0,
                UnderlyingBaseSymbol = parent != null ? parent.BaseSymbol : string.Empty,
                ExpirationMonth = contract.ExpirationMonth,
                ExpirationDate = contract.ExpirationDate,
                Put = contract.Put,
                Strike = contract.Strike,
                TickSize = contract.TickSize
            };
        }
    }
}
