/*
 * Holds the search text and restrictions for a base-contract lookup, and tests whether a base
 * contract meets them. IsMatch applies the restrictions, while the provider uses the search text
 * and copies the other fields into its server request.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
    public class BaseSymbolLookupCriteria
    {
        public String SearchText { get; set; }
        public List<Data.ContractKind> ContractKinds { get; set; }
        public Exchange Exchange { get; set; }
        public ContractGroup ContractGroup { get; set; }
        public Data.ContractType ContractType { get; set; }
        /// <summary>
        /// True to only search for contracts with options
        /// </summary>
        [Obsolete]
        public Boolean OptionsRequired { get; set; }
        [Obsolete]
        public Data.SymbolLookupCriteriaOptionType OptionType { get; set; }

        [Obsolete]
        public Contract ParentContract { get; set; }

        /// <summary>
        /// Shallow copy: the ContractKinds list and the exchange and group objects stay shared with
        /// the original.
        /// </summary>
        public BaseSymbolLookupCriteria Clone()
        {
            return (BaseSymbolLookupCriteria)MemberwiseClone();
        }

        /// <summary>
        /// Null ContractKinds, ContractGroup or Exchange means no restriction on that field, but
        /// ContractType must always equal the contract's type. Groups and exchanges are compared by
        /// Name rather than by reference.
        /// </summary>
        public bool IsMatch(BaseContract c)
        {
            if (ContractKinds==null || (ContractKinds != null && ContractKinds.Contains(c.ContractKind)))
            {
                if (c.Type == ContractType)
                {
                    if (ContractGroup == null || c.ContractGroup.Name == ContractGroup.Name)
                    {
                        if (Exchange == null || c.Exchange.Name == Exchange.Name)
                        {
                            return true;
                        }
                    }
                }
            }
     
            return false;
        }
    }
}
