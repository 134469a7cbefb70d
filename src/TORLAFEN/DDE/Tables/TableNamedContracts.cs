/*
 * Named contract table. It resolves each row name by upper-casing it with
 * TableContracts.CheckOptions and looking it up in the global contracts, and NamedExtTable reports
 * names with no match.
 */
using BRIRETO.CommLib;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    internal class TableNamedContracts : NamedExtTable<Contract, BaseExtList<Contract>, ContractsView>
    {
        public TableNamedContracts(string name, IOnLoginCompleteEvent onLoginCompleteEvent)
            : base(name, onLoginCompleteEvent)
        {
        }
        protected override Maybe<Contract> Find(string id)
        {
            return TORLAFENClient.Global.Contracts[TableContracts.CheckOptions(id)].ToMaybe();
        }
    }
}
