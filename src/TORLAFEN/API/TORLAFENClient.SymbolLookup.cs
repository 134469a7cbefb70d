using System.Collections.Generic;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	public delegate void OnSymbolLookupEvent(SymbolLookupCriteria symbolLookup, ContractList contracts);

	/// <summary>Symbol lookup: the server finds contracts by text and the session learns them.</summary>
	public partial class TORLAFENClient
	{
		readonly Dictionary<int, SymbolLookupCriteria> m_lookups = new Dictionary<int, SymbolLookupCriteria>();

		public event OnSymbolLookupEvent OnSymbolLookupReceived;

		public void SymbolLookup(SymbolLookupCriteria criteria)
		{
			// Locked because answers remove entries while lookups may add them.
			lock (m_lookups)
				m_lookups[criteria.ID] = criteria;
			Send(new ClientRequest { Contracts = new ContractRequest { SymbolLookup = criteria.ToData() } });
		}

		/// <summary>Looks up one symbol, so that the contract joins Contracts.</summary>
		public void SymbolLookup(string symbol)
		{
			SymbolLookup(new SymbolLookupCriteria { SearchText = symbol, Mode = SymbolLookupMode.ExactMatch, DesiredResultCount = 1 });
		}

		void ProcessSymbolLookup(ContractMessage.SymbolLookupResponse response)
		{
			// Base contracts are added first so that AddContracts can attach the contracts to
			// them.
			foreach (Data.BaseContract item in response.BaseContracts ?? new List<Data.BaseContract>())
				if (BaseContracts[item.ID] == null)
					BaseContracts.Add(new BaseContract(item));
			var found = new ContractList();
			foreach (Data.Contract item in response.Contracts ?? new List<Data.Contract>())
			{
				if (Contracts[item.ID] == null)
					AddContracts(new List<Data.Contract> { item });
				// Checked again because AddContracts skips a contract whose base contract is
				// unknown.
				if (Contracts[item.ID] != null)
					found.Add(Contracts[item.ID]);
			}
			SymbolLookupCriteria criteria;
			lock (m_lookups)
			{
				// An answer without a request counts as ID 0. Unknown IDs raise no event, although
				// their contracts are still learned.
				int id = response.Request != null ? response.Request.ID : 0;
				if (!m_lookups.TryGetValue(id, out criteria))
					return;
				// Removed so each lookup is answered only once.
				m_lookups.Remove(id);
			}
			Raise(() => OnSymbolLookupReceived?.Invoke(criteria, found));
		}
	}
}
