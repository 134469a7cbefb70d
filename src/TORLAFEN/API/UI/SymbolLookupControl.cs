/*
 * Looks up symbols for a text box that drops down matching contracts. ContractLookupProvider first
 * takes matching favorites. If they fill the record limit it reports them at once. Otherwise it
 * sends a server lookup that can carry an Or branch. Each reply whose ID matches is merged with
 * earlier replies, deduplicated, ranked by how well the symbol or name matches the text, put
 * behind the favorites and trimmed. SymbolLookupCriteria holds the filters and the local matching
 * rules. SymbolLookupControl hands its coloring callback to the drop-down's column each time the
 * list opens.
 */
namespace TORLAFEN.API.UI
{
  using System;
  using System.Collections.Generic;
  using BRIRETO.Filtering.Filters;
  using TORLAFEN.API.UI.Views;
  using TORLAFEN.Data;
  using TORLAFEN.UI;
  using TORLAFEN.UI.View;
  using Contract = TORLAFEN.API.Contract;
  using BaseContract = TORLAFEN.API.BaseContract;
  using Exchange = TORLAFEN.API.Exchange;
  using ContractGroup = TORLAFEN.API.ContractGroup;

  internal class ContractLookupProvider : ILookupProvider<Contract>
  {
    /// <summary>
    /// Identifies the request whose replies are accepted; when it is null, every reply is ignored
    /// and the next DoRequest reattaches the handler.
    /// </summary>
    private TORLAFEN.API.SymbolLookupCriteria _lastRequest;
    private Action<IEnumerable<Contract>> _lookupResultAvailableCallback;
    /// <summary>
    /// Contracts from earlier replies to the current request; the list is cleared whenever a new
    /// request is sent.
    /// </summary>
    private List<Contract> _lastList = new List<Contract>();
    /// <summary>
    /// Caps both the favorites lookup and the server's desired result count; the default is 10.
    /// </summary>
    private readonly int _maxRecords = 10;
    private SymbolLookupCriteria _criteria = new SymbolLookupCriteria();
    private List<Contract> _favContracts;

    public ContractLookupProvider() { }

    public ContractLookupProvider(int maxRecords)
    {
      this._maxRecords = maxRecords;
    }

    public SymbolLookupCriteria Criteria
    {
      get { return _criteria; }
      // Null assignments are ignored, so Criteria is never null.
      set { if (null != value) _criteria = value; }
    }

    public void DoRequest()
    {
      if (null == this._lastRequest)
      {
        // Detaching before attaching keeps this handler attached at most once, however often this
        // runs.
        TORLAFENClient.Global.OnSymbolLookupReceived -= Global_OnSymbolLookupReceived;
        TORLAFENClient.Global.OnSymbolLookupReceived += Global_OnSymbolLookupReceived;
      }

      // Favorites are looked up by text, then filtered with the full local criteria, including the
      // Or branch.
      _favContracts =
          new List<Contract>(Global.GlobalConfig.Favorites.LookupContracts(
              Criteria.SearchText, _maxRecords)).FindAll(
                  c => Criteria.IsMatch(c));

      // The server is skipped only when the favorites reach the limit exactly. Clearing
      // _lastRequest makes replies to older requests be ignored.
      if (_maxRecords - _favContracts.Count == 0)
      {
          this._lastRequest = null;
          ResultAvailable(_favContracts);
      }
      else
      {
          this._lastRequest = CreateServerCriteria(Criteria);
          if (Criteria.Or != null)
          {
              // The Or branch is converted with its own filters but takes the main search text,
              // and it travels inside the main request as an Or expression.
              TORLAFEN.API.SymbolLookupCriteria slc = CreateServerCriteria(Criteria.Or);
              slc.SearchText = this._lastRequest.SearchText;
              this._lastRequest.AdditionalExpression = new SymbolLookupExpression
                  { Operator = SymbolLookupOperator.Or, Operand = slc.ToData() };
          }
          // Accumulated results belong to the previous request and must not mix with replies to
          // this one.
          _lastList.Clear();
          TORLAFENClient.Global.SymbolLookup(this._lastRequest);
      }
    }

    private TORLAFEN.API.SymbolLookupCriteria CreateServerCriteria(SymbolLookupCriteria criteria)
    {
        TORLAFEN.API.SymbolLookupCriteria slc = new TORLAFEN.API.SymbolLookupCriteria
                                       {
                                           SearchText = criteria.SearchText,
                                           DesiredResultCount = _maxRecords,
                                           ContractGroup = criteria.ContractGroup,
                                           Exchange = criteria.Exchange,
                                           ContractType = criteria.ContractType,
                                           OptionsRequired = criteria.OptionsRequired,
                                           OptionType = criteria.OptionType,
                                           ParentContract = criteria.ParentContract,
                                           BaseContract = criteria.BaseContract,
                                           CompoundType = criteria.CompoundType,
                                           LockingType = criteria.LockingType
                                       };
        // Strike bounds are copied only when set, so the server criteria keep their own values
        // otherwise; contract kinds are appended, not assigned.
        if (criteria.MinStrikePrice.HasValue) slc.MinStrikePrice = criteria.MinStrikePrice.Value;
        if (criteria.MaxStrikePrice.HasValue) slc.MaxStrikePrice = criteria.MaxStrikePrice.Value;
        if (criteria.ContractKinds != null) slc.ContractKinds.AddRange(criteria.ContractKinds);
        return slc;
    }

    public void DoRequest(SymbolLookupCriteria criteria)
    {
      Criteria = criteria;
      DoRequest();
    }

    public void DoRequest(SymbolLookupCriteria criteria,
                          Action<IEnumerable<Contract>> lookupResultAvailableCallback)
    {
      this._lookupResultAvailableCallback = lookupResultAvailableCallback;
      this.DoRequest(criteria);
    }

    public void DoRequest(string searchText, SymbolLookupCriteria criteria,
                          Action<IEnumerable<Contract>> lookupResultAvailableCallback)
    {
      // Changes the criteria object passed in, which then becomes the provider's Criteria.
      criteria.SearchText = searchText;
      this.DoRequest(criteria, lookupResultAvailableCallback);
    }

    #region ILookupProvider<Contract> Members

    public Filter<Contract> Filter { get; set; }

      public List<Contract> ExcludeContracts { get; set; }

    #endregion

    public void StopRequireLookup()
    {
      // Clearing _lastRequest also makes the next DoRequest reattach the handler that is detached
      // here.
      this._lastRequest = null;
      TORLAFENClient.Global.OnSymbolLookupReceived -= this.Global_OnSymbolLookupReceived;
    }

    public void SetLookupCallback(Action<IEnumerable<Contract>> lookupResultAvailableCallback)
    {
      this._lookupResultAvailableCallback = lookupResultAvailableCallback;
    }

    /// <summary>
    /// Requires the lookup.
    /// </summary>
    /// <param name="searchText">The search text.</param>
    public void RequireLookup(string searchText)
    {
      Criteria.SearchText = searchText;
      this.DoRequest();
    }

    private void Global_OnSymbolLookupReceived(TORLAFEN.API.SymbolLookupCriteria symbolLookup, ContractList contracts)
    {
      // A reply is accepted only if it carries the latest request ID and a callback is there to
      // receive the result.
      if (this._lastRequest == null || this._lastRequest.ID != symbolLookup.ID)
        return;
      if (null == this._lookupResultAvailableCallback)
        return;

      // The text is upper-cased once, so ranking compares it case-insensitively against
      // upper-cased symbols and names.
      string searchText = symbolLookup.SearchText.ToUpper();

      List<Contract> lst = new List<Contract>(_lastList);
      lst.AddRange(contracts);
      // The default sort places equal contracts side by side, so the backward loop removes
      // duplicates by checking neighbours only. Walking from the end keeps the indexes valid after
      // RemoveAt.
      lst.Sort();
      for (int i = lst.Count - 1; i >= 1; i--)
        if (lst[i] == lst[i - 1]) lst.RemoveAt(i);

      lst.Sort(
        delegate(Contract x, Contract y)
          {
            // Ordering is by match priority, then base contract kind, then expiration month when
            // both are futures, options or compounds. Last comes an ordinal compare of the symbols
            // with each space swapped for a higher code point, so "AB C" sorts after "ABC".
            int value = GetSymbolLookupPriority(x, searchText).CompareTo(GetSymbolLookupPriority(y, searchText));
            if (0 == value)
            {
              value = x.BaseContract.ContractKind.CompareTo(y.BaseContract.ContractKind);
              if (0 == value)
              {
                if ((x.IsFuture || x.IsOption || x.IsCompound) && (y.IsFuture || y.IsOption || y.IsCompound))
                  value = x.ExpirationMonth.CompareTo(y.ExpirationMonth);
                if (0 == value)
                  value = string.CompareOrdinal(x.Symbol.Replace(' ', (char) 1103), y.Symbol.Replace(' ', (char) 1103));
              }
            }
            return value;
          }
      );

        // Favorites come first, in their own order, and server results follow, skipping any
        // contract already present.
        var lstResult = new List<Contract>(_favContracts);
        foreach (var contract in lst)
        {
            if (!lstResult.Contains(contract))
                lstResult.Add(contract);
        }

        // Example: a desired count of 10, with 3 favorites and 12 new server contracts, gives 15,
        // which is trimmed to the first 10.
        if (_lastRequest.DesiredResultCount < lstResult.Count)
        {
            lstResult.RemoveRange(_lastRequest.DesiredResultCount, lstResult.Count - _lastRequest.DesiredResultCount);
        }

      // The full merged list is kept, not the trimmed one, so a later reply to the same request
      // merges with everything seen so far.
      _lastList = lst;
      ResultAvailable(lstResult);
    }

    private void ResultAvailable(List<Contract> lst)
    {
        // Exclusions remove items from the list in place; Filter then yields a new list through
        // FindAll.
        if (ExcludeContracts != null)
        {
            ExcludeContracts.ForEach(delegate(Contract c)
                                         {
                                             lst.Remove(c);
                                         });
        }
        this._lookupResultAvailableCallback(null != this.Filter ? lst.FindAll(this.Filter.Test) : lst);
    }

    private static int GetSymbolLookupPriority(Contract c, string searchText)
    {
      // The 100 added for continuous contracts applies only to name and partial matches; exact and
      // prefix symbol matches rank 0 and 1 regardless.
      int v = (c.IsContinuous ? 100 : 0);
      string s = c.Symbol.ToUpper();
      // Example with the search "AB": symbol "AB" gives 0, "ABX" gives 1, name "ABACUS" gives 2,
      // symbol "XAB" gives 3, name "SLAB" gives 4, and anything else gives 100.
      if (s == searchText)
        return 0;
      if (s.StartsWith(searchText))
        return 1;
      string n = c.Name.ToUpper();
      if (n.StartsWith(searchText))
        return 2 + v;
      if (s.Contains(searchText))
        return 3 + v;
      if (n.Contains(searchText))
        return 4 + v;
      return 100 + v;
    }
  }

  public class SymbolLookupCriteria
  {
    public SymbolLookupCriteria()
    {
      // -1 marks "any" for these enums, and IsMatch skips the check while they hold it.
      this.ContractType = (ContractType) (-1);
      this.CompoundType = (CompoundType) (-1);
    }

    public string SearchText { get; set; }
    public List<ContractKind> ContractKinds { get; set; }
    public Exchange Exchange { get; set; }
    public ContractGroup ContractGroup { get; set; }
    public ContractType ContractType { get; set; }
    public bool OptionsRequired { get; set; }
    public SymbolLookupCriteriaOptionType OptionType { get; set; }
    public Contract ParentContract { get; set; }
    public BaseContract BaseContract { get; set; }
    public CompoundType CompoundType { get; set; }
    public SymbolLookupCriteria Or { get; set; }
    public SymbolLookupCriteriaLockingType LockingType { get; set; }
    public double? MinStrikePrice { get; set; }
    public double? MaxStrikePrice { get; set; }

    public void SetStrikeRange(StrikeRange strikeRange)
    {
      this.MinStrikePrice = strikeRange.Min;
      this.MaxStrikePrice = strikeRange.Max;
    }

    public SymbolLookupCriteria Clone()
    {
      // The copy is shallow: ContractKinds, Or and the reference-typed filters are shared with the
      // original.
      return (SymbolLookupCriteria) MemberwiseClone();
    }

    public bool IsMatch(Contract c)
    {
      // A contract passes if it meets this criteria or, when Or is present, the Or criteria on its
      // own.
      return IsMatch(this, c) || (Or != null && IsMatch(Or, c));
    }

    private static bool IsMatch(SymbolLookupCriteria crit, Contract c)
    {
      // A clause passes when its filter is unset: a null reference, a -1 enum or OptionsRequired
      // false. ParentContract and option type are checked only for options; NoOption lets every
      // option through, while PutOnly and CallOnly test Put. Group and exchange are compared by
      // name.
      return
          ((crit.ContractKinds == null) || (crit.ContractKinds != null && crit.ContractKinds.Contains(c.BaseContract.ContractKind)))
          && ((crit.ParentContract == null) || (!c.IsOption) || (crit.ParentContract == c.ParentContract))
          && ((crit.BaseContract == null) || (crit.BaseContract == c.BaseContract))
          && ((!c.IsOption) || crit.OptionType == SymbolLookupCriteriaOptionType.NoOption
              || crit.OptionType == SymbolLookupCriteriaOptionType.PutOnly && c.Put
              || crit.OptionType == SymbolLookupCriteriaOptionType.CallOnly && !c.Put)
          && ((!crit.OptionsRequired) || c.HasOptions)
          && (crit.ContractType == (ContractType) (-1) || c.Type == crit.ContractType)
          && ((crit.ContractGroup == null) || (c.ContractGroup.Name == crit.ContractGroup.Name))
          && (crit.CompoundType == (CompoundType) (-1) || c.CompoundType == crit.CompoundType)
          && ((crit.Exchange == null) || (c.Exchange.Name == crit.Exchange.Name));
    }
  }

  public class LookupSymbolDropDownView : ExtView<Contract>
  {
    public LookupSymbolDropDownView()
    {
      this.AddColumns(
        new BaseQuotesView.SymbolColumn(),
        new Column<string>("Description", "Name"),
        new Column<string>("Class", delegate(Contract c) { return Enum<ContractKind>.GetName(c.BaseContract.ContractKind); })
      );
        // The default column gets a CustomColorColorer so that SymbolLookupControl can cast it and
        // plug in its callback.
        DefaultColumn.Style.Colorer = new CustomColorColorer<Contract>();
    }
  }

  public class SymbolLookupControl : LookupTextBox<Contract, LookupSymbolList, LookupSymbolDropDownView>
  {
      public CustomColorHandler<Contract> DropDownSymbolColorCallback { get; set; }

      private ICustomColorColorer<Contract> DefaultColumnColorer
      {
          // The cast relies on the default column's colorer implementing ICustomColorColorer, as
          // LookupSymbolDropDownView sets it up.
          get { return (ICustomColorColorer<Contract>) ColumnView.DefaultColumn.Style.Colorer; }
      }

    public SymbolLookupControl()
        : base(new ContractLookupProvider())
    {
        this.DropDownOpening += new EventHandler(SymbolLookupControl_DropDownOpening);
    }

    void SymbolLookupControl_DropDownOpening(object sender, EventArgs e)
    {
        // The callback is copied each time the list opens, so changes take effect at the next
        // drop-down, and null restores the colorer's inherited coloring.
        this.DefaultColumnColorer.CustomColorCallback = this.DropDownSymbolColorCallback;
    }
  }
}
