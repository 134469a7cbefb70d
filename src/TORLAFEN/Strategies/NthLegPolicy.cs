/*
 * Checks and describes a non-first leg of a compound strategy against leg 0, using three
 * dependency policies supplied as type parameters: contract, quantity and side. IsValid runs them
 * in that order and returns the first failure, so a leg failing both contract and side reports
 * InvalidContract. Describe and GetDetails let the contract policy produce the sibling entries,
 * then overwrite each one's contract kind, quantity and side from the first entry.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
    // Operating on N-th leg (not first).
    internal sealed class NthLegPolicy<TContractDependencyP, TQtyDependencyP, TSideDependencyP>
        : INthLegPolicy
        where TContractDependencyP : IContractDependencyPolicy, new()
        where TQtyDependencyP : IQtyDependencyPolicy, new()
        where TSideDependencyP : ISideDependencyPolicy, new()
    {
        public LegValidationResult IsValid<T>(
            T[] legs, int index,
            Dictionary<int, LegValidationResult> invalidLegs)
            where T : ICompoundLeg
        {
            var dp = Singleton<TContractDependencyP>.Instance;
            if (!dp.IsValid(legs, index, invalidLegs))
                return LegValidationResult.InvalidContract;

            var qr = Singleton<TQtyDependencyP>.Instance;
            // Only magnitudes are compared, so the sign of a weight does not affect the quantity
            // check; weights -2 and 1 are passed as 2 and 1.
            if (!qr.IsValid(Math.Abs(legs[0].Weight), Math.Abs(legs[index].Weight)))
                return LegValidationResult.InvalidQty;

            var sd = Singleton<TSideDependencyP>.Instance;
            // The expected side is derived from the first leg's side and must match the N-th leg's
            // side exactly.
            if (sd.ShouldBe(legs[0].Side) != legs[index].Side)
                return LegValidationResult.InvalidSide;

            return LegValidationResult.Valid;
        }

        public bool ShouldBeSkipped { get { return false; } }

        public IEnumerable<LegDescription> Describe(LegDescription[] descriptions)
        {
            var firstLeg = descriptions[0];
            int count = descriptions.Length;
            // Enumeration is deferred, so siblings are mutated only as the caller iterates; count
            // is the full array length, including the first entry.
            foreach (var sibling in Singleton<TContractDependencyP>.Instance.Describe(descriptions, count))
            {
                sibling.ContractKind = firstLeg.ContractKind;
                sibling.QtyRule = Singleton<TQtyDependencyP>.Instance.GetRule(count);
                sibling.Side = Singleton<TSideDependencyP>.Instance.ShouldBe(firstLeg.Side);
                yield return sibling;
            }
        }
        public IEnumerable<LegDetails> GetDetails(LegDetails[] details)
        {
            var firstLeg = details[0];
            int count = details.Length;
            foreach (var sibling in Singleton<TContractDependencyP>.Instance.GetDetails(details, count))
            {
                sibling.ContractKind = firstLeg.ContractKind;
                // A first leg with no quantity value is treated as quantity 1 when deriving the
                // sibling's range.
                sibling.QuantityRange = Singleton<TQtyDependencyP>.Instance.ShouldBe(firstLeg.QuantityRange.Value ?? 1);
                sibling.Side = Singleton<TSideDependencyP>.Instance.ShouldBe(firstLeg.Side);
                yield return sibling;
            }
        }

        public IContractDependencyPolicy GetContractDependencyPolicy()
        {
            return Singleton<TContractDependencyP>.Instance;
        }
        public IQtyDependencyPolicy GetQtyDependencyPolicy()
        {
            return Singleton<TQtyDependencyP>.Instance;
        }
        public ISideDependencyPolicy GetSideDependencyPolicy()
        {
            return Singleton<TSideDependencyP>.Instance;
        }
    }
}
