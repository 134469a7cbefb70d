/*
 * Chooses the display wrapper for a contract by testing kind flags in a fixed order, where the
 * first match wins: option, compound, equity, forex, forward, continuous, and otherwise futures. A
 * continuous forex contract, for example, gets the forex wrapper because forex is tested first.
 */
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
    public static class BrowsableContractFactory
    {
        public static BrowsableContract CreateBrowsableContract(Contract contract)
        {
            if (contract.IsOption)
                return new BrowsableOptionContract(contract);

            if (contract.IsCompound)
                return new BrowsableCompoundContract(contract);

            if (contract.IsEquityAsset)
                return new BrowsableEquityContract(contract);
            if (contract.BaseContract.ContractKind == ContractKind.Forex)
                return new BrowsableForexContract(contract);
            if (contract.BaseContract.ContractKind == ContractKind.Forward)
                return new BrowsableForexForwardContract(contract);
            if (contract.IsContinuous)
                return new BrowsableContinuousContract(contract);

            return new BrowsableFuturesContract(contract);
        }
    }
}
