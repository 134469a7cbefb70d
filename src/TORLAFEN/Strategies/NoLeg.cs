/*
 * Policy for a leg slot that must stay empty. It reports itself as skipped, describes nothing and
 * returns no dependency policies.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    internal class NoLeg : INthLegPolicy
    {
        #region INthLegPolicy Members

        public bool ShouldBeSkipped
        {
            get
            {
                return true;
            }
        }

        public IEnumerable<LegDescription> Describe(LegDescription[] descriptions)
        {
            yield break;
        }

        public IEnumerable<LegDetails> GetDetails(LegDetails[] details)
        {
            yield break;
        }

        /// <summary>
        /// The dependency getters all return null, so callers get no policy objects from this slot.
        /// </summary>
        public IContractDependencyPolicy GetContractDependencyPolicy()
        {
            return null;
        }

        public IQtyDependencyPolicy GetQtyDependencyPolicy()
        {
            return null;
        }

        public ISideDependencyPolicy GetSideDependencyPolicy()
        {
            return null;
        }

        public LegValidationResult IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg
        {
            // The result is Invalid whatever is passed; legs, index and invalidLegs are not read
            // and the dictionary is left unchanged.
            return LegValidationResult.Invalid;
        }

        #endregion
    }
}
