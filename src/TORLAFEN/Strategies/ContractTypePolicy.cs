/*
 * Two contract-kind rules, Option and Futures, each implementing IContractKindPolicy. GetValues
 * lazily yields the one kind the rule offers, and IsValid checks a given kind against the rule.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    #region ContractTypePolicy

    /// <summary>
    /// Contract kind rules for a leg: each nested class lists one kind; Option also validates
    /// futures options.
    /// </summary>
    internal class ContractTypePolicy
    {
        #region Option

        public class Option : IContractKindPolicy
        {
            #region IContractKindPolicy Members

            public IEnumerable<ContractKind> GetValues
            {
                get
                {
                    yield return ContractKind.Option;
                }
            }

            public bool IsValid(ContractKind kind)
            {
                // GetValues and IsValid differ here: a FuturesOption contract passes this check,
                // but GetValues never produces FuturesOption.
                return kind == ContractKind.Option || kind == ContractKind.FuturesOption;
            }

            #endregion
        }

        #endregion

        #region Futures

        public class Futures : IContractKindPolicy
        {
            #region IContractKindPolicy Members

            public IEnumerable<ContractKind> GetValues
            {
                get
                {
                    yield return ContractKind.Future;
                }
            }

            public bool IsValid(ContractKind kind)
            {
                // Only Future is accepted, so a FuturesOption contract fails this rule even though
                // it passes Option.
                return kind == ContractKind.Future;
            }

            #endregion
        }

        #endregion
    }

    #endregion
}
