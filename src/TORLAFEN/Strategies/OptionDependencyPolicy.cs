/*
 * Rule for an option leg that depends on an earlier reference leg. It adds two checks to the
 * inherited contract dependency rule: the put/call relation and the strike relation. Every
 * component policy is a generic argument, resolved through Singleton<T>.Instance so that one
 * shared instance of each is used. Describe and GetDetails work out the reference index, then
 * yield every combination of the component policies' outputs. Each therefore needs the referenced
 * leg's entry already filled in, because its IsPut value drives the put/call choices.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    #region OptionDependencyPolicy

    internal class OptionDependencyPolicy<TLegReference, TBaseContractPolicy, TExpirationDatePolicy, TOptionTypeDependencyP, TStrikePolicy>
        : ContractDependencyPolicy<TLegReference, TBaseContractPolicy, TExpirationDatePolicy>
        where TLegReference : ILegReference, new()
        where TBaseContractPolicy : IBaseContractPolicy, new()
        where TExpirationDatePolicy : IExpirationPolicy, new()
        where TOptionTypeDependencyP : OptionTypeDependencyPolicy, new()
        where TStrikePolicy : IStrikeDependencyPolicy, new()
    {
        #region Overriden

        /// <summary>
        /// Checks run left to right and stop at the first false. If the inherited expiration or
        /// base-contract checks fail, the put/call and strike policies are never consulted.
        /// </summary>
        protected override bool IsValid(ICompoundLeg legReference, ICompoundLeg leg)
        {
            return
                base.IsValid(legReference, leg) &&
                    Singleton<TOptionTypeDependencyP>.Instance.ShouldBe(legReference.Contract.Put, leg.Contract.Put) &&
                    Singleton<TStrikePolicy>.Instance.IsValid(legReference, leg)
                ;
        }

        public override IEnumerable<LegDescription> Describe(LegDescription[] descriptions, int index)
        {
            // The result is used directly as an index into descriptions, so it must refer to an
            // entry that is already in range and already populated.
            int reference = Singleton<TLegReference>.Instance.GetIndex(index);
            // One description is yielded per combination. For example, 2 base rules × 1 expiration
            // rule × 2 put values × 1 strike rule give 4 descriptions. If any policy yields
            // nothing, no description is produced.
            foreach (string baseContractRule in Singleton<TBaseContractPolicy>.Instance.GetRule(index, reference))
                foreach (string expirationDateRule in Singleton<TExpirationDatePolicy>.Instance.GetRule(index, reference))
                    foreach (bool? isPutRule in Singleton<TOptionTypeDependencyP>.Instance.GetValues(descriptions[reference].IsPut))
                        foreach (string strikeRule in Singleton<TStrikePolicy>.Instance.GetRule(index, reference))
                            yield return
                                new LegDescription
                                    {
                                        BaseContractRule = baseContractRule,
                                        ExpirationDateRule = expirationDateRule,
                                        IsPut = isPutRule,
                                        StrikeRule = strikeRule,
                                   };
        }

        /// <summary>
        /// Follows the same nesting as Describe, but takes the expiration and strike details as
        /// PolicyDetails rather than rule strings.
        /// </summary>
        public override IEnumerable<LegDetails> GetDetails(LegDetails[] details, int index)
        {
            int reference = Singleton<TLegReference>.Instance.GetIndex(index);
            // Base-contract rules only multiply the output here; their text is discarded. Each
            // base rule therefore repeats the same set of details.
            foreach (var ignore in Singleton<TBaseContractPolicy>.Instance.GetRule(index, reference))
                foreach (PolicyDetails expirationDetails in Singleton<TExpirationDatePolicy>.Instance.GetDetails(index, reference))
                    foreach (bool? isPutRule in Singleton<TOptionTypeDependencyP>.Instance.GetValues(details[reference].IsPut))
                        foreach (PolicyDetails strikeDetails in Singleton<TStrikePolicy>.Instance.GetDetails(index, reference))
                            yield return
                                new LegDetails
                                    {
                                        IsPut = isPutRule,
                                        ExpirationDetails = expirationDetails,
                                        StrikeDetails = strikeDetails
                                   };
        }

        /// <summary>
        /// Returns the shared singleton, not a new instance, so callers see the same strike policy
        /// object that IsValid uses.
        /// </summary>
        public override IStrikeDependencyPolicy GetStrikeDependencyPolicy()
        {
            return Singleton<TStrikePolicy>.Instance;
        }

        #endregion
    }

    #endregion
}
