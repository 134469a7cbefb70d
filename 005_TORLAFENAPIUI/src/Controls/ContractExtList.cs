using System.Collections.Generic;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.Controls
{
    /// <summary>
    /// Contract list sorted by contract sort key, refreshed whenever login completes.
    /// </summary>
    public class ContractExtList : ExtList<Contract>
    {
        /// <summary>
        /// Cache shared by all instances: the last unfiltered source and the list built from it.
        /// </summary>
        static IEnumerable<Contract> m_LoadedSource = null;
        static List<Contract> m_LoadedList = null;

        public ContractExtList(): this(ExtList<Contract>.NoFilter)
        {
        }
        public ContractExtList(Filter<Contract> filter)
            : base(filter)
        {
            m_Comparer = TORLAFEN.Singleton<KeyComparer<Contract, ContractSortKey>>.Instance;
            if (TORLAFENClient.Global != null)
            {
                // Unhooked in Dispose; otherwise the client keeps this list alive and reloads it
                // after disposal.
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

        public override void Reload()
        {
            if (TORLAFENClient.Global != null)
            {
                // Before the connection is complete the previous source is kept, and only the base
                // reload runs.
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    // Preferred contracts win; an empty or absent preference list falls back to
                    // all contracts.
                    List<Contract> contracts = PrefContracts.Instance != null ? PrefContracts.Instance.GetContracts() : null;
                    if (contracts != null && contracts.Count > 0)
                        m_Source = contracts;
                    else
                        m_Source = TORLAFENClient.Global.Contracts;
                }
                base.Reload();
            }
        }

        public override void Load(IEnumerable<Contract> list)
        {
            // Unfiltered lists over the same source share one cached list instead of rebuilding
            // it.
            if (m_LoadedSource == list && Filter == ExtList<Contract>.NoFilter)
            {
                m_List = m_LoadedList;
                return;
            }
            m_List = new List<Contract>();
            base.Load(list);
            // Filtered results depend on the filter, so only unfiltered loads are cached.
            if (Filter == ExtList<Contract>.NoFilter)
            {
                m_LoadedSource = list;
                m_LoadedList = m_List;
            }
        }
        void Global_OnLoginComplete()
        {
            Reload();
        }
    }
}
