/*
 * Validates a compound's first leg by combining three policies passed as generic arguments:
 * contract kind, put flag and order side. Each policy is reached through Singleton<T>.Instance, so
 * the new() constraint lets it be created on demand. Describe and GetDetails enumerate every
 * combination of the three policies' GetValues, one entry per combination.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    internal class FirstLegPolicy<TKindPolicy, TOptionTypePolicy, TSidePolicy> : IFirstLegPolicy
        where TKindPolicy : IContractKindPolicy, new()
        where TOptionTypePolicy : IOptionTypePolicy, new()
        where TSidePolicy : IContractSidePolicy, new()
    {
        public LegValidationResult IsValid(ICompoundLeg leg)
        {
            return IsValid(leg, leg.Contract);
        }

        /// <summary>
        /// A null contract fails at once. Otherwise the checks short-circuit in the order kind, put
        /// flag, side, and any failure gives InvalidContract.
        /// </summary>
        private static LegValidationResult IsValid(ICompoundLeg leg, IContract contract)
        {
            if ((contract != null) && Singleton<TKindPolicy>.Instance.IsValid(contract.Kind)
                && Singleton<TOptionTypePolicy>.Instance.IsValid(contract.Put)
                && Singleton<TSidePolicy>.Instance.IsValid(leg.Side))
                return LegValidationResult.Valid;
            return LegValidationResult.InvalidContract;
        }

        public IEnumerable<LegDescription> Describe()
        {
            // The nested loops give the cross product, yielded lazily; for example, 2 kinds × 1
            // put value × 2 sides yields 4 descriptions.
            foreach (ContractKind kind in Singleton<TKindPolicy>.Instance.GetValues)
                foreach (bool? put in Singleton<TOptionTypePolicy>.Instance.GetValues)
                    foreach (OrderSide side in Singleton<TSidePolicy>.Instance.GetValues)
                        yield return new LegDescription() { ContractKind = kind, IsPut = put, Side = side };
        }

        public IEnumerable<LegDetails> GetDetails()
        {
            foreach (ContractKind kind in Singleton<TKindPolicy>.Instance.GetValues)
                foreach (bool? put in Singleton<TOptionTypePolicy>.Instance.GetValues)
                    foreach (OrderSide side in Singleton<TSidePolicy>.Instance.GetValues)
                        yield return new LegDetails() { ContractKind = kind, IsPut = put, Side = side, QuantityRange = new QuantityRange(1, 1) };
        }
    }
}
