/*
 * Loads the global contract collection once at construction, when a global client exists. This
 * class subscribes to no events.
 */
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    internal class ContractList : ExtList<Contract>
    {
        public ContractList() {
            if (TORLAFENClient.Global != null) {
                Load(TORLAFENClient.Global.Contracts);
            }
        }
    }
}
