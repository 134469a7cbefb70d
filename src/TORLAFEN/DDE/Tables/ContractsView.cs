/*
 * Contract view whose nested Symbol column shows the contract itself, formatted through a shared
 * named style keyed by ContractSortKey.
 */
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    public class ContractsView : ExtView< Contract>
    {
        public class SymbolColumn : ThisColumn<Contract>
        {
            public SymbolColumn() : base("Symbol", Singleton<NamedStyle<Contract, ContractSortKey>>.Instance) { }
        }
    }
}
