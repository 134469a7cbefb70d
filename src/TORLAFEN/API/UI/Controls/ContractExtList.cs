/*
 * Holds contracts sorted by ContractSortKey and refills itself from the global client. Once the
 * client is fully connected it loads the preferred contracts, or all global contracts when there
 * are none. It reloads again on each login completion until Dispose unsubscribes.
 */
using System.Collections.Generic;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.Controls
{
    public class ContractExtList : ExtList<Contract>
    {
        public ContractExtList(): this(ExtList<Contract>.NoFilter)
        {
        }
        public ContractExtList(Filter<Contract> filter)
            : base(filter, TORLAFEN.Singleton<KeyComparer<Contract, ContractSortKey>>.Instance)
        {
            // Without a global client the list neither subscribes nor loads anything.
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
                Reload();
            }
        }
        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
                TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Global_OnLoginComplete);
            base.Dispose();
        }

        /// <summary>
        /// Hides rather than overrides the base Reload, so callers holding an
        /// ExtList&lt;Contract&gt; reference get the base version.
        /// </summary>
        public new void Reload()
        {
            if (TORLAFENClient.Global != null)
            {
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    List<Contract> contracts = PrefContracts.Instance != null ? PrefContracts.Instance.GetContracts() : null;
                    if (contracts != null && contracts.Count > 0)
                        Load(contracts);
                    else
                        Load(TORLAFENClient.Global.Contracts);
                    // Skips base.Reload once contracts come from the client.
                    return;
                }
                base.Reload();
            }
        }
        void Global_OnLoginComplete()
        {
            Reload();
        }
    }
}
