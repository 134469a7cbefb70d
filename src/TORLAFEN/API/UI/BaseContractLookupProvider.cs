/*
 * Supplies base-contract lookup results to a registered callback in two stages. DoRequest first
 * scans the client's locally held base contracts for symbol-prefix matches that pass the criteria,
 * and if those fill the record limit it hands them over at once. Otherwise it subscribes to the
 * symbol-lookup event and sends a server lookup. Global_OnSymbolLookupReceived merges each
 * matching reply with earlier ones, ranks the merged list, puts the local matches first and trims
 * the list to the desired count. ResultAvailable then drops excluded contracts and applies the
 * filter before calling the callback, which SetLookupCallback must set beforehand.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using TORLAFEN.API.UI;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    class BaseContractLookupProvider : ILookupProvider<BaseContract>
    {
        /// <summary>
        /// Non-null while a server lookup is pending. Its ID is matched against incoming replies,
        /// and whether it is null decides if DoRequest subscribes to the event.
        /// </summary>
        TORLAFEN.API.SymbolLookupCriteria _lastRequest;
        /// <summary>
        /// Merged results from earlier replies to the current request, so that later replies add to
        /// them; cleared whenever a new server request is sent.
        /// </summary>
        private List<BaseContract> _lastList = new List<BaseContract>();
        private Action<IEnumerable<BaseContract>> _lookupResultAvailableCallback;
        private List<BaseContract> _favContracts;
        private readonly int _maxRecords = 10;
        private BaseSymbolLookupCriteria _criteria = new BaseSymbolLookupCriteria();

        public BaseContractLookupProvider()
        {
        }
        public BaseContractLookupProvider(int maxRecords)
        {
            _maxRecords = maxRecords;
        }
        public BaseSymbolLookupCriteria Criteria
        {
            get { return _criteria; }
            set {
                if (value != null) _criteria = value;
            }
        }

        public void DoRequest()
        {
            // Subscribes only when no request is pending, so repeated calls don't attach the
            // handler twice.
            if (_lastRequest == null)
            {
                TORLAFENClient.Global.OnSymbolLookupReceived += Global_OnSymbolLookupReceived;
            }

            _favContracts = new List<BaseContract>();
            foreach (var b in TORLAFENClient.Global.BaseContracts)
            {
                // Only the search text is uppercased, not the symbol, so a symbol holding
                // lowercase letters can miss this local prefix match.
                string s = Criteria.SearchText.ToUpper();
                if (b.Symbol.StartsWith(s) && !_favContracts.Contains(b) && Criteria.IsMatch(b))
                {
                    _favContracts.Add(b);
                    if (_favContracts.Count == _maxRecords)
                        break;
                }
            }

            // With the default limit of 10 and ten local matches, no server request is made and
            // any pending subscription is dropped.
            if ((_maxRecords - _favContracts.Count) == 0)
            {
                StopRequireLookup();
                ResultAvailable(_favContracts);
                return;
            }

            _lastRequest = new TORLAFEN.API.SymbolLookupCriteria() { Mode = Data.SymbolLookupMode.AllResults, ByBaseContractsOnly = true, SearchText = Criteria.SearchText, DesiredResultCount = _maxRecords, ContractGroup = Criteria.ContractGroup, Exchange = Criteria.Exchange, ContractType = Criteria.ContractType };
            if (Criteria.ContractKinds != null)
            {
                _lastRequest.ContractKinds.AddRange(Criteria.ContractKinds);
            }
            // Starts a fresh accumulation, so replies to the new request don't merge with results
            // from an older search.
            _lastList.Clear();

            TORLAFENClient.Global.SymbolLookup(_lastRequest);
        }
        public void DoRequest(BaseSymbolLookupCriteria criteria)
        {
            Criteria = criteria;
            DoRequest();
        }
        public Filter<BaseContract> Filter { get; set; }
        public List<BaseContract> ExcludeContracts { get; set; }

        public void StopRequireLookup()
        {
            _lastRequest = null;
            TORLAFENClient.Global.OnSymbolLookupReceived -= Global_OnSymbolLookupReceived;
        }

        public void SetLookupCallback(Action<IEnumerable<BaseContract>> lookupResultAvailableCallback)
        {
            _lookupResultAvailableCallback = lookupResultAvailableCallback;
        }

        public void RequireLookup(string searchText)
        {
            Criteria.SearchText = searchText;
            DoRequest();
        }

        private void Global_OnSymbolLookupReceived(TORLAFEN.API.SymbolLookupCriteria symbolLookup, ContractList contracts)
        {
            // Ignores replies to a stopped or superseded request, and drops replies when no
            // callback has been set.
            if (_lastRequest == null || _lastRequest.ID != symbolLookup.ID || _lookupResultAvailableCallback == null)
                return;

            string searchText = symbolLookup.SearchText.ToUpper();

            List<BaseContract> results = new List<BaseContract>(_lastList);

            foreach (Contract c in contracts)
            {
                if (!results.Contains(c.BaseContract))
                {
                    results.Add(c.BaseContract);
                }
            }

            // Sorting with the default comparer puts equal entries side by side, so the backward
            // pass can drop repeated references; walking backward keeps indexes valid after
            // RemoveAt.
            results.Sort();
            for (int i = results.Count - 1; i >= 1; i--)
            {
                if (ReferenceEquals(results[i], results[i - 1])) results.RemoveAt(i);
            }

            // Ranks by match quality, then by ordinal symbol. When searching "AB", symbol "AB"
            // scores 0, "ABC" scores 1, a name starting with "AB" scores 2, and "XABX" scores 3.
            results.Sort((x, y) =>
            {
                int priorityCompare = GetSymbolLookupPriority(x, searchText).CompareTo(GetSymbolLookupPriority(y, searchText));
                if (priorityCompare != 0)
                    return priorityCompare;
                return String.CompareOrdinal(x.Symbol, y.Symbol);
            });

            // Local matches always lead; server results follow unless they are already present.
            List<BaseContract> finalRes = new List<BaseContract>(_favContracts);
            foreach (BaseContract b in results)
            {
                if (!finalRes.Contains(b))
                    finalRes.Add(b);
            }

            // With DesiredResultCount 10 and 14 entries, this removes the 4 entries from index 10
            // onward.
            if (_lastRequest.DesiredResultCount < finalRes.Count)
            {
                finalRes.RemoveRange(_lastRequest.DesiredResultCount, finalRes.Count - _lastRequest.DesiredResultCount);
            }

            _lastList = results;
            ResultAvailable(finalRes);
        }

        private void ResultAvailable(List<BaseContract> lst)
        {
            // Removes entries from the list passed in, so on the local path it also changes
            // _favContracts.
            ExcludeContracts?.ForEach(c =>
            {
                lst.Remove(c);
            });

            _lookupResultAvailableCallback(Filter == null ? lst : lst.FindAll(Filter.Test));
        }

        /// <summary>
        /// Lower values sort first. Returns 100 when the text occurs in neither the symbol nor the
        /// name; searchText must already be uppercase.
        /// </summary>
        static int GetSymbolLookupPriority(BaseContract bc, string searchText)
        {
            string symbol = bc.Symbol.ToUpper();
            if (symbol == searchText)
                return 0;
            if (symbol.StartsWith(searchText))
                return 1;

            string name = bc.Name.ToUpper();
            if (name.StartsWith(searchText))
                return 2;

            if (symbol.Contains(searchText))
                return 3;
            if (name.Contains(searchText))
                return 3;

            return 100;
        }
    }
}
