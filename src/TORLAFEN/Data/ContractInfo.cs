/*
 * Abstract base that formats a contract as a string. It has empty abstract subclasses for futures,
 * options and compound contracts.
 */
namespace TORLAFEN.Data
{
    public abstract class ContractInfo
    {
        public abstract string ContractToString(Contract contract);
    }

    public abstract class FuturesContractInfo : ContractInfo
    {
    }

    public abstract class OptionsContractInfo : ContractInfo
    {
    }

    public abstract class CompoundContractInfo : ContractInfo
    {
    }
}
