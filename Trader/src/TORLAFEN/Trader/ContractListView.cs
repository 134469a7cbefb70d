using System;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// The contracts the logged user can trade, one a line; the list follows the contracts the
    /// server sends.
    /// </summary>
    public class ContractExtList : ExtList<Contract>
    {
        /// <summary>
        /// With no global client, the list stays empty and no events are subscribed.
        /// </summary>
        public ContractExtList()
        {
            TORLAFENClient client = TORLAFENClient.Global;
            if (client == null)
                return;
            client.OnLoginComplete += Reload;
            // Any contract change reloads the whole list, and the contract passed in is ignored.
            client.OnContractsChanged += baseContract => Reload();
            Reload();
        }

        private void Reload()
        {
            Load(TORLAFENClient.Global.Contracts);
        }
    }

    public class ContractView : ExtView<Contract>
    {
        public ContractView()
        {
            AddColumns(
                new Column<string>("Symbol", c => c.Symbol),
                new Column<string>("Base", c => c.BaseSymbol),
                new Column<string>("Exchange", c => c.Exchange != null ? c.Exchange.Name : string.Empty),
                new Column<string>("Month", c => c.MonthYear),
                new Column<string>("Expiration", c => c.ExpirationDate == DateTime.MinValue ? string.Empty : c.ExpirationDate.ToShortDateString()),
                new Column<string>("Tick size", c => c.TickSize.ToString()));
        }
    }

    public class ContractListView : ExtListView<Contract, ContractExtList, ContractView>
    {
    }
}
