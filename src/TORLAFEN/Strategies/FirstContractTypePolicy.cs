/*
 * Tests a contract's kind and put flag to decide whether it may serve as the first contract.
 * ContractType copies those two fields out of an IContract once, in its constructor. Each nested
 * class implements IFirstContractTypePolicy with a single IsValid test on that value.
 */
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    /// <summary>
    /// Its readonly fields are set only in the constructor, so a policy sees the kind and put flag
    /// as they were when the value was built.
    /// </summary>
    internal struct ContractType
    {
        public readonly ContractKind Kind;
        public readonly bool Put;

        public ContractType(IContract contract)
        {
            Kind = contract.Kind;
            Put = contract.Put;
        }
    }

    internal abstract class FirstContractTypePolicy
    {
        public class AnyOptions : IFirstContractTypePolicy
        {
            public bool IsValid(ContractType contractType)
            {
                // Accepts three option-like kinds and ignores Put, so puts and calls both pass.
                return contractType.Kind == ContractKind.Option || contractType.Kind == ContractKind.FuturesOption || contractType.Kind == ContractKind.OptionsCompound;
            }
        }

        public class Futures : IFirstContractTypePolicy
        {
            public bool IsValid(ContractType contractType)
            {
                return contractType.Kind == ContractKind.Future;
            }
        }

        public class Stock : IFirstContractTypePolicy
        {
            #region IFirstContractTypePolicy Members

            public bool IsValid(ContractType contractType)
            {
                return contractType.Kind == ContractKind.Stock;
            }

            #endregion
        }

        public class OptionPut : IFirstContractTypePolicy
        {
            public bool IsValid(ContractType contractType)
            {
                // Only the plain Option kind qualifies, so a put on FuturesOption or
                // OptionsCompound fails here.
                return contractType.Kind == ContractKind.Option && contractType.Put;
            }
        }
        public class OptionCall : IFirstContractTypePolicy
        {
            public bool IsValid(ContractType contractType)
            {
                return contractType.Kind == ContractKind.Option && contractType.Put == false;
            }
        }
    }
}
