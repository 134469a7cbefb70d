/*
 * Provides a contract picker whose entries read "symbol - name". FillItems reloads the backing
 * ContractExtList, combines a text search on m_Column with the list's own filter, and keeps at
 * most m_MaxItems matches. When a search or filter finds nothing there, it tries the client's
 * global contracts instead. The SelectedValue setter adds a missing value to m_Values and reloads
 * before selecting it.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.Controls
{
    public class ContractCombo: ExtListCombo<Contract,ContractExtList>
    {
        private class ContractSelectorFormatter : Formatter<Contract>
        {
            public override string Format(Contract value)
            {
                return string.Format("{0} - {1}", value.Symbol, value.Name);
            }
        }

        public ContractCombo()
            : base(Singleton<ContractSelectorFormatter>.Instance)
        {
            // Caps FillItems at 1000 entries, both from the list and from the global fallback.
            m_MaxItems = 1000;
        }
        public ContractExtList List
        {
            get { return m_List; }
        }
        protected override void FillItems()
        {
            m_List.Reload();
            Filter<Contract> filter = new ColumnStringFilter<Contract>(m_Column, new SearchFilter<string>(m_SearchText, m_Anywhere));
            if (m_List.Filter != null)
                filter = m_List.Filter.And(filter);
            m_Values = new List<Contract>(Tools.Head(Tools.Filter<Contract>(m_List, filter.Test), m_MaxItems));
            // The global fallback runs only while searching or filtering, and only when the list
            // produced no matches.
            if (m_SearchText != string.Empty || m_List.Filter != null)
            {
                if (m_Values.Count == 0)
                    m_Values = new List<Contract>(Tools.Head(Tools.Filter<Contract>(TORLAFENClient.Global.Contracts.Values, filter.Test), m_MaxItems));
            }
            LoadList();
        }

        public override Contract SelectedValue
        {
            set
            {
                if (value != null && !m_Values.Contains(value))
                {
                    m_Values.Insert(0, value);
                    LoadList();
                }
                base.SelectedValue = value;
                // If the base still reports no selection, the value is appended and the list
                // reloaded before one more attempt.
                if (SelectedValue == null && value != null)
                {
                    m_Values.Add(value);
                    LoadList();
                    base.SelectedValue = value;
                }
            }
        }
    }
}
