/*
 * Contracts for DDE tables: tables and contract subobjects take and drop advised values and report
 * emptiness, a lookup resolves an account id, cells and subobjects refresh, and subobjects can
 * switch contracts.
 */
namespace TORLAFEN.DDE.Tables
{
    internal interface IExtTable
    {
        void Add(AdvisedValue value);
        void Remove(AdvisedValue value);
        bool IsEmpty { get; }
        string Name { get; }
    }

    internal interface IFindAccount
    {
        API.IAccountOrBlock Find(string accountId);
    }

    public interface IContractSubobjectCell
    {
        void Refresh();
    }

    public interface IContractSubobject
    {
        bool Changed { get; set; }
        bool IsEmpty { get; }
        void Refresh();
        void Add(AdvisedValue AdvisedValue);
        void Remove(AdvisedValue AdvisedValue);
        void ReplaceContract(API.Contract newContract);
    }
}
