/*
 * PrefContract stores one per-base-symbol preference: a selection type, a default quantity and a
 * parameter string that holds either a nearest-contract count or comma-terminated month/year
 * tokens. PrefContracts keeps these keyed by base symbol in a sorted list, keeps the first entry
 * for any duplicate symbol, and publishes the most recently constructed collection as the static
 * Instance. CheckDefault seeds or refreshes entries from the global base contracts. LoadContracts
 * requests contract data for each entry. GetContracts expands preferences into concrete contracts
 * through BaseContract.GetContracts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    public class PrefContract : ICloneable, IComparable<PrefContract>
    {
        public enum PrefType { All, Nearest, Reserved, Custom };
        /// <summary>
        /// Display names indexed by PrefType value; the entry at Reserved's position is empty.
        /// </summary>
        public static string[] TypeNames = new string[] { "All", "Nearest", "", "Custom" };
        
        [DefaultValue(PrefType.Nearest), XmlSerializable]
        public PrefType Type = PrefType.Nearest;

        [XmlSerializable]
        public string BaseSymbol;

        [XmlSerializable, DefaultValue(0)]
        public int DefQuantity;

        /// <summary>
        /// With Type Nearest this holds a count such as "1"; with Type Custom it holds tokens such
        /// as "m3,m6,y5,", each ending in a comma.
        /// </summary>
        [DefaultValue("1"), XmlSerializable]
        public string _AdditionalParameters = "1";

        BaseContract _baseContract;
        public BaseContract BaseContract
        {
            get
            {
                // Looks the contract up again whenever nothing is cached or BaseSymbol has changed
                // since caching, so a new BaseSymbol takes effect on the next read.
                if (_baseContract == null || _baseContract.Symbol != BaseSymbol)
                    _baseContract = TORLAFENClient.Global.BaseContracts[BaseSymbol];
                return _baseContract;
            }
            set { _baseContract = value; }
        }

        public int NearestNumber
        {
            get { return GetNearestNumber(); }
            // Setting replaces the whole parameter string, which drops any month or year tokens.
            set { _AdditionalParameters = value.ToString(); }
        }

        public List<int> Months
        {
            get
            { return GetMonthYear("m"); }
        }

        public List<int> Years
        {
            get
            { return GetMonthYear("y"); }
        }

        internal void RefreshContract()
        {
            // Clears the cache, so the next BaseContract read looks up the global table again.
            _baseContract = null;
        }

        public void ClearMonthYears()
        {
            // After this, GetNearestNumber cannot parse the empty string and falls back to 1.
            _AdditionalParameters = "";
        }

        public void AddMonth(int month)
        {
            AddMonthYear("m" + month);
        }

        public void AddYear(int year)
        {
            AddMonthYear("y" + year);
        }

        public void AddMonthYear(string val)
        {
            // The comma is part of the search, so adding "m1" is not blocked by an existing
            // "m12,".
            if (_AdditionalParameters.IndexOf(val + ',') == -1)
                _AdditionalParameters += val + ',';
        }

        List<int> GetMonthYear(string pref)
        {
            List<int> l = new List<int>();
            if (Type == PrefType.Custom)
            {
                // The trailing comma leaves an empty final piece, which fails StartsWith; tokens
                // whose remainder is not an integer are dropped. For example, "m3,m6,y5," with
                // prefix "m" gives [3, 6]; with Type other than Custom the result is always empty.
                foreach (string s in _AdditionalParameters.Split(','))
                {
                    if (s.StartsWith(pref))
                    {
                        try
                        {
                            l.Add(int.Parse(s.Substring(pref.Length)));
                        }
                        catch { }
                    }
                }
            }
            return l;
        }

        int GetNearestNumber()
        {
            int q = 0;
            // Types other than Nearest give 0. Nearest maps unparsable text or 0 to 1, so "0" and
            // "m3," both give 1, while "-2" stays -2.
            if (Type == PrefType.Nearest)
            {
                try
                {
                    q = int.Parse(_AdditionalParameters);
                }
                catch
                {
                    q = 1;
                }
                if (q == 0)
                    q = 1;
            }
            return q;
        }

        public static string GetAvailableMonths(BaseContract contract)
        {
            // Keyed by month character to remove duplicates and sort; contracts with characters H,
            // M, H give "HM".
            SortedList l = new SortedList();
            foreach (Contract c in contract.Contracts)
            {
                char month = c.MonthChar;
                l[month] = month;
            }

            string s = "";
            foreach (char key in l.Keys)
                s += key.ToString();
            return s;
        }

        public static SortedList<string, Contract> GetAvailableContracts(BaseContract contract)
        {
            // Keyed by MonthYear, so a later contract with the same key replaces the earlier one.
            var l = new SortedList<string, Contract>();
            foreach (Contract c in contract.Contracts)
            {
                l[c.MonthYear] = c;
            }
            return l;
        }
        /// <summary>
        /// Both fields are filled by PrefContracts.CheckDefault.
        /// </summary>
        public SortedList<string, Contract> AvailableContracts = new SortedList<string, Contract>();
        public string AvailableMonths = "";

        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: the clone shares AvailableContracts and the cached base contract with
            // the original.
            return MemberwiseClone();
        }

        #endregion

        #region IComparable<PrefContract> Members

        public int CompareTo(PrefContract other)
        {
            // Ordering depends only on BaseSymbol.
            return BaseSymbol.CompareTo(other.BaseSymbol);
        }

        #endregion
    }

    public class PrefContracts : ICollection<PrefContract>, ICloneable
    {
        #region ICloneable Members

        public object Clone()
        {
            // Building a new PrefContracts here also makes the copy the static Instance.
            PrefContracts pcs = new PrefContracts();
            foreach (PrefContract pc in this)
                pcs.Add(pc.Clone() as PrefContract);
            return pcs;
        }

        #endregion

        public static PrefContracts Instance { get; private set; }

        /// <summary>
        /// Keyed by BaseSymbol, so enumeration, CopyTo and GetContracts() all follow sorted symbol
        /// order.
        /// </summary>
        SortedList<string, PrefContract> _index = new SortedList<string, PrefContract>();

        public PrefContract this[string baseSymbol]
        {
            get
            {
                PrefContract pc;
                // Gives null for an unknown symbol instead of throwing.
                _index.TryGetValue(baseSymbol, out pc);
                return pc;
            }
        }

        public PrefContracts()
        {
            // Each construction, including the one inside Clone, replaces Instance.
            Instance = this;
        }

        #region ICollection<PrefContract> Members

        public void Add(PrefContract pc)
        {
            // A second entry with the same symbol is ignored, and the first one stays.
            if (!_index.ContainsKey(pc.BaseSymbol))
                _index.Add(pc.BaseSymbol, pc);
        }

        public void Add(object pc)
        {
            Add(pc as PrefContract);
        }

        public void Assign(PrefContracts other)
        {
            // Copies the symbol-to-entry pairs into a new list; the PrefContract objects stay
            // shared with other.
            _index = new SortedList<string, PrefContract>(other._index);
        }

        public void Clear()
        {
            _index.Clear();
        }

        public bool Contains(PrefContract item)
        {
            return _index.ContainsKey(item.BaseSymbol);
        }

        public void CopyTo(PrefContract[] array, int arrayIndex)
        {
            _index.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _index.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Matching is by BaseSymbol, so a different object with the same symbol is removed too;
        /// Contains matches the same way.
        /// </summary>
        public bool Remove(PrefContract item)
        {
            return _index.Remove(item.BaseSymbol);
        }

        #endregion

        #region IEnumerable<PrefContract> Members

        public IEnumerator<PrefContract> GetEnumerator()
        {
            return _index.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (_index.Values as IEnumerable).GetEnumerator();
        }

        #endregion

        /// <summary>
        /// An empty collection is seeded with one nearest-1 preference per base contract that is
        /// neither an option nor compound, unless Global is null or NoDefault is set. A non-empty
        /// collection has each entry's cache and available months and contracts refreshed. The
        /// finally block then runs even after the early return or an exception.
        /// </summary>
        public void CheckDefault()
        {
            try
            {
                if (Count == 0)
                {
                    if (TORLAFENClient.Global == null || NoDefault)
                        return;
                    foreach (BaseContract contract in TORLAFENClient.Global.BaseContracts)
                    {
                        if (!contract.IsOption && !contract.IsCompound)
                        {
                            PrefContract pc = new PrefContract();
                            pc.BaseSymbol = contract.Symbol;
                            pc.DefQuantity = Global.DefaultQuantity;
                            pc.NearestNumber = 1;

                            pc.AvailableMonths = PrefContract.GetAvailableMonths(contract);
                            pc.AvailableContracts = PrefContract.GetAvailableContracts(contract);
                            Add(pc);
                        }
                    }
                }
                else
                {
                    foreach (PrefContract pc in this)
                    {
                        pc.RefreshContract();
                        BaseContract contract = pc.BaseContract;
                        if (contract != null)
                        {
                            pc.AvailableMonths = PrefContract.GetAvailableMonths(contract);
                            pc.AvailableContracts = PrefContract.GetAvailableContracts(contract);
                        }
                    }
                }
                // Entries are pruned only once fully connected. The filter result is copied to a
                // list first, because removing during enumeration of _index.Values would
                // invalidate the enumerator.
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    foreach (PrefContract pc in new List<PrefContract>(Tools.Filter(this, delegate(PrefContract pc) { return pc.BaseContract == null; })))
                        Remove(pc);
                }
            }
            finally { 
                // This is an equality test, not a bit test, so forex seeding runs only when the
                // entitlement is exactly FX. NoDefault is not checked here.
                if (Count == 0 && TORLAFENClient.Global != null && AssetClassConditions.EntitledAssetClasses == AssetClass.FX)
                {
                    foreach (BaseContract contract in TORLAFENClient.Global.BaseContracts)
                    {
                        if (contract.ContractKind == ContractKind.Forex)
                        {
                            PrefContract pc = new PrefContract();
                            pc.BaseSymbol = contract.Symbol;
                            pc.DefQuantity = Global.DefaultQuantity;
                            pc.NearestNumber = 1;

                            // Forex preferences get no month characters.
                            pc.AvailableMonths = string.Empty;
                            pc.AvailableContracts = PrefContract.GetAvailableContracts(contract);
                            Add(pc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns defQty when the contract is null or has no preference; otherwise it returns the
        /// stored DefQuantity, even when that is 0.
        /// </summary>
        public int GetDefaultQty(Contract contract, int defQty)
        {
            if (contract == null)
                return defQty;
            PrefContract pc = this[contract.BaseSymbol];
            if (pc == null)
                return defQty;
            return pc.DefQuantity;
        }

        public void LoadContracts()
        {
            foreach (PrefContract pc in this)
            {
                BaseContract bc = pc.BaseContract;
                if (bc != null)
                {
                    // Entries whose symbol does not resolve are skipped.
                    TORLAFENClient.Global.RequestContracts(bc);
                }
            }
        }

        public List<Contract> GetContracts()
        {
            // Passing -1 means using the stored preferences.
            return GetContracts(_index.Keys, -1);
        }

        public List<Contract> GetContracts(IEnumerable<string> baseSymbols, int months)
        {
            List<Contract> l = new List<Contract>();
            foreach (string specificBaseContract in baseSymbols)
            {

                // Only -1 consults stored preferences. Any other value builds a temporary
                // preference: 3 gives Nearest with 3 contracts, and 0 or a negative gives All. A
                // stored symbol missing under -1 also gives All.
                var pc = months == -1 ? this[specificBaseContract] : null;

                if (pc == null)
                {
                    pc = new PrefContract { Type = months <= 0 ? PrefContract.PrefType.All : PrefContract.PrefType.Nearest, NearestNumber = months, BaseSymbol = specificBaseContract };
                }
                // Nearest passes its count and other types pass 0; only Custom passes its month
                // and year lists, and other types pass null. Unresolved symbols add nothing.
                if (pc.BaseContract != null)
                    l.AddRange(pc.BaseContract.GetContracts(pc.Type == PrefContract.PrefType.Nearest ? pc.NearestNumber : 0, pc.Type == PrefContract.PrefType.Custom ? pc.Months : null, pc.Type == PrefContract.PrefType.Custom ? pc.Years : null));
            }
            return l;
           
        }

        /// <summary>
        /// Suppresses only the first seeding pass in CheckDefault, not the FX-only seeding.
        /// </summary>
        public static bool NoDefault = false;
    }
}
