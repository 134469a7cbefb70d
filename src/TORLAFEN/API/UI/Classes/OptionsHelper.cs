/*
 * Maps a contract to a short kind code for display. The Contract and PrefContract overloads unwrap
 * to the BaseContract overload, which decides in order. Compound contracts give "S", options give
 * "EqO" for equity options or "O" otherwise, and the remaining kinds are looked up in a switch. A
 * null argument at any level gives an empty string.
 */
using System;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Classes
{
    public static class OptionsHelper
    {
        public static string GetContractKindString(Contract contract)
        {
            if (contract == null)
                return String.Empty;
            // Compound is tested on the wrapper first, so a compound Contract gives "S" without
            // its BaseContract being read.
            if (contract.IsCompound)
                return "S";
            return GetContractKindString(contract.BaseContract);
        }

        public static string GetContractKindString(BaseContract contract)
        {
            if (contract == null)
                return String.Empty;
            if (contract.IsCompound)
            {
                return "S";
            }
            if (contract.IsOption)
            {
                return contract.ContractKind == ContractKind.EquityOption ? "EqO" : "O";
            }
            switch (contract.ContractKind)
            {
                case ContractKind.Fx:
                    return "Fx";
                case ContractKind.FxForward:
                    return "FxFwd";
                case ContractKind.Equity:
                    return "Eq";
                case ContractKind.Index:
                    return "EqIdx";
                case ContractKind.MutualFund:
                    return "MutFund";
                case ContractKind.Bond:
                    return "Bond";
                // Any kind not listed here falls back to "F".
                default:
                    return "F";
            }
        }

        public static string GetContractKindString(PrefContract prefContract)
        {
            if (prefContract == null || prefContract.BaseContract == null)
                return String.Empty;

            return GetContractKindString(prefContract.BaseContract);
        }
    }
}
