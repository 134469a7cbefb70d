/*
 * Holds the summary positions of the selected account, at most one per contract symbol, and
 * resolves item ids to positions. Ids are either "idN", counted from 1 in load order, or
 * "account_symbol", looked up through the hub and the global contracts. Assigning a different
 * Account reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TORLAFEN.API.UI;

namespace TORLAFEN.DDE
{
	internal class PositionList
	{
		public void Load()
		{
			m_List.Clear();
			m_Contracts.Clear();
			if (Account!=null)
				foreach(API.IPositionWrapper p in Account.SummaryPositions)
					TryAdd(p);
		}

		private bool Filter(API.IPositionWrapper pos)
		{
			return true;
		}

		public bool TryAdd(API.IPositionWrapper pos)
		{
			// The first position seen for a symbol wins, and later ones are rejected.
			if (Filter(pos) && !m_Contracts.Contains(pos.Contract.Symbol))
			{
				m_List.Add(pos);
				m_Contracts.Add(pos.Contract.Symbol,pos);

				return true;
			}
			return false;
		}

		public int Count{
			get{ return m_List.Count; }
		}

		public API.IPositionWrapper this[string id]
		{
			get
			{
				if (id.StartsWith("id"))
				{
					// "id1" maps to index 0. Numbers past Count return null.
					int i = int.Parse(id.Substring(2))-1;
					if (i>=m_List.Count)
						return null;
					return m_List[i];
				}
					
				// account_symbol

				int pos = id.IndexOf("_");
				// Splits at the first underscore, so "A1_ES_Z" gives account "A1" and symbol
				// "ES_Z".
				if (pos==-1)
					return null;
				string account = id.Substring(0,pos);
				
				API.IAccountOrBlock ACC = Hub.Instance.FindAccount(account);
				if (ACC!=null)
				{
					string symbol = id.Substring(pos+1);
					API.Contract c = API.TORLAFENClient.Global.Contracts[symbol];
					if (c!=null)
					{
						return ACC.AvgPositions[c];
					}
				}
				
				return null;
			}
		}


		// filter:

		private API.IMultiAssetAccountOrBlock _Account;
		public API.IMultiAssetAccountOrBlock Account
		{
			get{ return _Account; }
			set
			{
				// Assigning the same account does not reload. Null leaves the list empty.
				if (_Account!=value)
				{
					_Account = value;
					Load();
				}
			}
		}

		private List<API.IPositionWrapper> m_List = new List<API.IPositionWrapper>();
        private SortedList m_Contracts = new SortedList();
    }
}
