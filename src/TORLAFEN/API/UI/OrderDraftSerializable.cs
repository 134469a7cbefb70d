/*
 * Holds an order draft's settings in XML-serializable form, with contracts kept as symbol strings
 * and prices as text, and converts between it and live OrderDraft objects. FromDraft captures a
 * draft, and ToDraft or CreateDraft rebuild one by looking symbols, accounts, allocation blocks
 * and routes up again by name. After loading, ResolveContracts can ask the Hub to resolve symbols
 * that are not yet in the global contract table, so that ToDraft can attach the contracts and
 * custom compound legs. A semicolon-separated CSV form is also provided, with SerializeToCSV and
 * DeserializeFromCSV reading and writing the same field order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.Utils;
using System.Windows.Forms;
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
  [XmlSerializable]
  public class OrderDraftSerializable
  {
    #region ctor

    /// <summary>
    /// RelatedStart and RelatedEnd start at the date picker's limits, which SetRelatedTimeTo treats
    /// as "not set".
    /// </summary>
    public OrderDraftSerializable()
    {
      RelatedStart = DateTimePicker.MinimumDateTime;
      RelatedEnd = DateTimePicker.MaximumDateTime;
    }

    public OrderDraftSerializable(OrderDraft draft)
      : this()
    {
      FromDraft(draft);
    }

    #endregion ctor

    #region Properties

    /// <summary>
    /// The price is parsed from PriceString on every read, using the resolved contract's price
    /// format when one exists. The setter stores double.ToString(), so the value round-trips
    /// through text, and Equals compares the text.
    /// </summary>
    [XmlIgnore]
    public double Price
    {
      get { return ParsePrice(ResolvedContract, PriceString); }
      set { PriceString = value.ToString(); }
    }

    [XmlIgnore]
    public double Price2
    {
      get { return ParsePrice(ResolvedContract, PriceString2); }
      set { PriceString2 = value.ToString(); }
    }

    public string AccountOrBlockSpec { get; set; }
    public string PriceString { get; set; }
    public string PriceString2 { get; set; }
    public CustomCompoundSerializable CustomCompoundDefinition { get; set; }
    public string RouteName { get; set; }
    public double TrailingDelta { get; set; }
    public bool IsEquityTrailing { get; set; }
    public double EqTrailingAmount { get; set; }
    public double TrailingReference { get; set; }
    public bool IsEqTrailingAmountInPercent { get; set; }
    public TriggerType EqTrailingTriggerType { get; set; }
    public int IcebergVolume { get; set; }
    public string ExtendedData { get; set; }
    public string ExtendedData2 { get; set; }

    /// <summary>
    /// Looked up by Symbol on every read, so it becomes non-null only once the global contract
    /// table holds that symbol. An empty Symbol gives null, and setting null stores "".
    /// </summary>
    [XmlIgnore]
    public Contract ResolvedContract
    {
      get
      {
        if (string.IsNullOrEmpty(Symbol))
          return null;

        return TORLAFENClient.Global.Contracts[Symbol];
      }
      set { Symbol = value != null ? value.Symbol : ""; }
    }

    /// <summary>
    /// Yields {symbol, base symbol} pairs for the main symbol and for each compound leg that has a
    /// symbol but no contract yet. It yields nothing when everything already resolves.
    /// </summary>
    private IEnumerable<string[]> SymbolsToResolve
    {
      get
      {
        if (ResolvedContract == null && !string.IsNullOrEmpty(Symbol))
          yield return new string[] { Symbol, BaseSymbol };

        if (CustomCompoundDefinition != null)
        {
          foreach (CustomCompoundSerializable.CustomCompoundLegSerializable leg in CustomCompoundDefinition.Legs)
          {
            if (leg.ResolvedContract != null)
              continue;

            if (!string.IsNullOrEmpty(leg.Symbol))
              yield return new string[] { leg.Symbol, leg.BaseSymbol };
          }
        }
      }
    }

    // contracts are resolved correctly or no contracts are defined.
    private bool AreCustomCompoundLegsResolved
    {
      // True when there is no compound definition or every leg's symbol is found; one missing leg
      // makes it false.
      get
      {
        if (CustomCompoundDefinition != null)
          foreach (CustomCompoundSerializable.CustomCompoundLegSerializable leg in CustomCompoundDefinition.Legs)
            if (leg.ResolvedContract == null)
              return false;

        return true;
      }
    }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// The account spec prefers the allocation block's name over the account's spec. Extension data
    /// is tested as iceberg, trailing stop, equity trailing, then GTX, and the first type that
    /// matches fills its fields and returns. Fields belonging to the other types keep whatever
    /// values they had.
    /// </summary>
    public void FromDraft(OrderDraft draft)
    {
      AccountOrBlockSpec = draft.AllocationBlock != null ? draft.AllocationBlock.Name : draft.Account != null ? draft.Account.Spec : string.Empty;
      Symbol = (draft.Contract != null) ? draft.Contract.Symbol : string.Empty;
      BaseSymbol = (draft.Contract != null) ? draft.Contract.BaseSymbol : string.Empty;
      Side = draft.Side;
      Type = draft.Type;
      Quantity = draft.Quantity;
      Price = draft.Price;
      Price2 = draft.Price2;
      Flags = draft.Flags;
      // The compound is copied with absolute leg quantities; sides are kept separately.
      CustomCompoundDefinition = draft.CustomCompound != null ? new CustomCompoundSerializable(draft.CustomCompound) : null;
      ExecInst = draft.ExecInst;
      TradingSession = draft.TradingSession;
      Start = draft.Start;
      End = draft.End;
      RouteName = (draft.Route != null) ? draft.Route.Name : null;
      IsEquityTrailing = false;

      IcebergData iData = draft.ExtData as IcebergData;
      if (iData != null)
      {
        IcebergVolume = iData.ShowVolume;
        return;
      }
      TrailingStopData tsd = draft.ExtData as TrailingStopData;
      if (tsd != null)
      {
        TrailingDelta = tsd.Delta;
        TrailingReference = tsd.ReferencePrice;
        return;
      }
      EquityTrailingStopData etsd = draft.ExtData as EquityTrailingStopData;
      if (etsd != null)
      {
        IsEquityTrailing = true;
        EqTrailingAmount = etsd.Amount;
        IsEqTrailingAmountInPercent = etsd.IsPercentAmount;
        EqTrailingTriggerType = etsd.TriggerType;
        return;
      }

      GtxOrderExtData gTData = draft.ExtData as GtxOrderExtData;
      if (gTData != null)
      {
        GtxMinQty = gTData.MinQty;
        GtxIceQty = gTData.MaxFloor;
        GtxAvgPxLimitType = gTData.AvgPxLimit;
        GtxIsRightHand = gTData.RightHand;
      }
    }

    // Creates draft and initializes it to store the entire order properties.
    public NewOrderDraft CreateDraft()
    {
      NewOrderDraft draft = TORLAFENClient.Global.CreateDraft();
      ToDraft(draft);
      return draft;
    }

    // Initializes already created draft with the order properties.
    public void ToDraft(OrderDraft draft)
    {
      // These fields are copied to every kind of draft, including modify drafts.
      draft.Type = Type;
      draft.Quantity = Quantity;
      draft.Price = Price;
      draft.Price2 = Price2;
      draft.Flags = Flags;
      draft.ExecInst = ExecInst;
      draft.TradingSession = TradingSession;
      draft.Start = Start;
      draft.End = End;

      // Following assignments are not allowed for modify drafts.
      if (draft is ModifyOrderDraft)
        return;

      draft.Contract = ResolvedContract;
      draft.Side = Side;

      // The spec is first tried as an account; only if no account matches is it tried as an
      // allocation block name. If the block list is not loaded, the block is left null.
      if (!string.IsNullOrEmpty(AccountOrBlockSpec))
      {
        draft.Account = TORLAFENClient.Global.Accounts[AccountOrBlockSpec];

        if (draft.Account == null)
          draft.AllocationBlock = Hub.Instance.AllocationBlocks.Value != null ? Hub.Instance.AllocationBlocks.Value[AccountOrBlockSpec] : null;
      }

      if (!string.IsNullOrEmpty(RouteName))
        draft.Route = TORLAFENClient.Global.Routes[RouteName];

      // Extension data is chosen by the draft's type. Trailing types use either equity or price
      // trailing data depending on IsEquityTrailing.
      switch (draft.Type)
      {
        case OrderType.TrailingStopLimit:
        case OrderType.TrailingStopMarket:
          if (IsEquityTrailing)
            draft.SetEquityTSData(EqTrailingAmount, IsEqTrailingAmountInPercent, EqTrailingTriggerType);
          else
            draft.SetTSData(TrailingReference, TrailingDelta);
          break;
        case OrderType.Iceberg:
          draft.SetIcebergData(IcebergVolume);
          break;
        default: // no special data for this order type - use generic GTX properties
          // GTX data is set only if some GTX field differs from its default; otherwise any
          // existing extension data on the draft is cleared.
          if (GtxAvgPxLimitType == AvgPxLimitType.Limit || GtxIceQty > 0 || GtxMinQty > 0 || GtxIsRightHand)
            draft.SetGtxData(GtxMinQty, GtxIceQty, 0, PegScope.Exchange, TriggerPriceType.Market, GtxIsRightHand, GtxAvgPxLimitType);
          else
            draft.ClearExtData(); // no special data information for GTX propperties
          break;
      }

      // initialize custom compound draft
      if (CustomCompoundDefinition != null)
      {
        foreach (CustomCompoundSerializable.CustomCompoundLegSerializable leg in CustomCompoundDefinition.Legs)
        {
          // A single unresolved leg or a leg quantity below 1 drops the whole compound. It returns
          // early, so draft.Quantity stays at Quantity.
          if (leg.ResolvedContract == null || leg.Quantity < 1)
          {
            draft.CustomCompound = null;
            return;
          }
        }

        // Leg quantities are reduced by their greatest common divisor, which becomes the order
        // quantity; e.g. legs of 2, 4 and 6 give quantity 2 and leg ratios 1, 2 and 3.
        int gcd = MathExt.GCD(Tools.ToArray(Tools.Select(CustomCompoundDefinition.Legs, delegate(CustomCompoundSerializable.CustomCompoundLegSerializable leg) { return Math.Abs(leg.Quantity); })));
        draft.Quantity = gcd;
        draft.CustomCompound = TORLAFENClient.Global.CreateCustomCompound(CustomCompoundDefinition.CompoundType);
        foreach (CustomCompoundSerializable.CustomCompoundLegSerializable leg in CustomCompoundDefinition.Legs)
          draft.CustomCompound.AddLeg(leg.ResolvedContract, leg.Side, leg.Quantity / gcd);
      }
      else
        draft.CustomCompound = null;

    }

    /// <summary>
    /// Order fields are compared as stored, with prices compared as their text. Then compounds must
    /// both be absent, or both present with the same type, leg count, and per-leg symbol, side and
    /// quantity in the same order. A non-OrderDraftSerializable object falls through to false.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == this)
        return true;

      if (obj == null)
        return false;

      OrderDraftSerializable other = obj as OrderDraftSerializable;
      if (other != null)
      {
        if (
          Symbol != other.Symbol ||
          this.Side != other.Side ||
          this.Type != other.Type ||
          this.Quantity != other.Quantity ||
          this.PriceString != other.PriceString ||
          this.PriceString2 != other.PriceString2 ||
          this.Flags != other.Flags ||
          this.ExecInst != other.ExecInst ||
          this.TradingSession != other.TradingSession ||
          this.Start != other.Start ||
          this.End != other.End ||
          this.RouteName != other.RouteName ||
          ExtendedData != other.ExtendedData ||
          ExtendedData2 != other.ExtendedData2 ||

          TrailingDelta != other.TrailingDelta ||
          TrailingReference != other.TrailingReference ||
          IsEqTrailingAmountInPercent != other.IsEqTrailingAmountInPercent ||
          EqTrailingTriggerType != other.EqTrailingTriggerType ||
          EqTrailingAmount != other.EqTrailingAmount
          )
        {
          return false;
        }
      }

      if (other != null && this.CustomCompoundDefinition == null && other.CustomCompoundDefinition == null)
        return true;

      if (other != null && this.CustomCompoundDefinition != null && other.CustomCompoundDefinition != null)
      {
        if (this.CustomCompoundDefinition.CompoundType != other.CustomCompoundDefinition.CompoundType || this.CustomCompoundDefinition.Legs.Count != other.CustomCompoundDefinition.Legs.Count)
          return false;

        for (int i = 0; i < this.CustomCompoundDefinition.Legs.Count; i++)
        {
          CustomCompoundSerializable.CustomCompoundLegSerializable thisleg = this.CustomCompoundDefinition.Legs[i];
          CustomCompoundSerializable.CustomCompoundLegSerializable otherleg = other.CustomCompoundDefinition.Legs[i];

          if (thisleg.Symbol != otherleg.Symbol || thisleg.Side != otherleg.Side || thisleg.Quantity != otherleg.Quantity)
            return false;
        }
      }
      else
        return false;

      return true;
    }

    /// <summary>
    /// Combines the account/block spec and the symbol with XOR, treating null as "".
    /// </summary>
    public override int GetHashCode()
    {
      return (AccountOrBlockSpec ?? "").GetHashCode() ^
             (Symbol ?? "").GetHashCode();
    }

    /// <summary>
    /// Adapts a callback that takes only the serializable to the two-argument overload.
    /// </summary>
    public Maybe<Hub.ResolveContractTask> ResolveContracts(bool orNearest, System.Action<OrderDraftSerializable> callback)
    {
      return ResolveContracts(orNearest, (OrderDraftSerializable orderDraftSerializable, Hub.ResolveContractTask task) => callback(orderDraftSerializable));
    }

    // Resolve all contracts in the serializable (mostly used to resolve contracts in CustomCompound order).
    public Maybe<Hub.ResolveContractTask> ResolveContracts(bool orNearest, TORLAFEN.Utils.Action<OrderDraftSerializable, Hub.ResolveContractTask> callback)
    {
      // A resolve request is started for every unresolved symbol, and the first request is
      // returned and handed to the callback. The callback fires only once every leg and the main
      // symbol resolve. It returns None when nothing needs resolving, and the callback then never
      // fires.
      Maybe<Hub.ResolveContractTask> first = Maybe<Hub.ResolveContractTask>.None;
      bool started = false;
      bool fired = false;
      foreach (var symbols in SymbolsToResolve)
      {
        string symbol = symbols[0];
        // The base symbol is passed to the Hub only when orNearest is set; otherwise null is
        // passed.
        string baseContract = orNearest ? symbols[1] : null;
        // Every unresolved symbol gets its own request, and each completion rechecks the whole
        // object. The callback runs once, guarded by fired, as soon as all legs resolve and the
        // main symbol is empty or resolved. It receives the first request when that has a value,
        // else the completing task.
        Maybe<Hub.ResolveContractTask> request = Hub.Instance.ResolveContract(symbol, baseContract,
          (contract, task) => 
            {
              if (!fired && AreCustomCompoundLegsResolved && (string.IsNullOrEmpty(Symbol) || ResolvedContract != null))
              {
                fired = true;
                callback(this, first.HasValue ? first.Value : task);
              }
            });
        if (!started)
        {
          first = request;
          started = true;
        }
      }

      return first;
    }

    // Set today's related time (from MinTime to MaxTime) into draft Start and End.
    public void SetRelatedTimeTo(OrderDraft draft)
    {
      DateTime today = DateTime.Today;
      if (this.RelatedStart > DateTimePicker.MinimumDateTime)
      {
        draft.Start = today.AddHours(RelatedStart.Hour).AddMinutes(RelatedStart.Minute).AddSeconds(RelatedStart.Second);
      }

      if (this.RelatedEnd < DateTimePicker.MaximumDateTime)
      {
        draft.End = today.AddHours(RelatedEnd.Hour).AddMinutes(RelatedEnd.Minute).AddSeconds(RelatedEnd.Second);
      }
    }

    #endregion Constructors

    #region Serialization/Deserialization

    // Account Side Quantity Symbol OrderType Flags Price Price2 Start End IcebergVolume/TrailingOffset TrailingReference Exec_Inst Session Route - OrderDraftSerializable csv format.
    // start/end formats HH:MM:SS ( or default )
    public static string SerializeToCSV(OrderDraftSerializable d)
    {
      // Fifteen fields are written in a fixed order that DeserializeFromCSV reads back in the same
      // positions. Start/End are written as "default" when they lie at or beyond the Version
      // bounds. The eleventh field holds the iceberg volume for iceberg orders and the trailing
      // delta for every other type.
      const string delimiter = ";";
      string[] props =
      {
        d.AccountOrBlockSpec,
        d.Side.ToString(),
        d.Quantity.ToString(),
        d.Symbol,
        d.Type.ToString(),
        d.Flags.ToString(),
        d.PriceString,
        d.PriceString2,
        // we export these 2 in localized time
        d.Start > Version.MinimumStart ? d.Start.ToLocalTime().ToLongTimeString() : "default",
        d.End < Version.MaximumEnd ? d.End.ToLocalTime().ToLongTimeString() : "default",
        (d.Type == OrderType.Iceberg) ? d.IcebergVolume.ToString() : d.TrailingDelta.ToString(),
        d.TrailingReference.ToString(),
        d.ExecInst.ToString(),
        d.TradingSession.ToString(),
        d.RouteName
      };

      return string.Join(delimiter, props);
    }

    public static OrderDraftSerializable DeserializeFromCSV(string csvString)
    {
      OrderDraftSerializable result = new OrderDraftSerializable();
      try
      {
        // Either '~' or ';' separates fields. Each read is guarded by the field count, so a
        // shorter line leaves the remaining properties at their defaults.
        string[] props = csvString.Split(new char[] { '~', ';' });
        // result order must correspond with export to string order

        int i = 0;
        if (i < props.Length)
          result.AccountOrBlockSpec = props[i++];
        if (i < props.Length)
          result.Side = Enum<OrderSide>.ParseNoCase(props[i++]);
        if (i < props.Length)
        {
          // An empty quantity field reads as 0.
          result.Quantity = string.IsNullOrEmpty(props[i]) ? 0 : int.Parse(props[i]);
          i++;
        }
        if (i < props.Length)
          result.Symbol = props[i++];
        if (i < props.Length)
          result.Type = Enum<OrderType>.ParseNoCase(props[i++]);
        if (i < props.Length)
          result.Flags = Enum<OrderFlags>.ParseNoCase(props[i++]);
        if (i < props.Length)
          result.PriceString = props[i++];
        if (i < props.Length)
          result.PriceString2 = props[i++];
        if (i < props.Length)
          result.Start = Strings.TextToExecutionTime(props[i++], Version.MinimumStart.ToLocalTime(), DateTime.Now).ToUniversalTime(); // deserializer assumes local values, convert to UTC
        // End is parsed against the later of the parsed start and now, both in local time, then
        // converted to UTC like Start.
        if (i < props.Length)
          result.End = Strings.TextToExecutionTime(props[i++], Version.MaximumEnd.ToLocalTime(), Max(result.Start.ToLocalTime(), DateTime.Now)).ToUniversalTime(); // deserializer assumes local values, convert to UTC

        if (i < props.Length)
        {
          // The eleventh field is read as a trailing delta or an iceberg volume depending on the
          // type read earlier. For other types it is skipped but still consumed, so later fields
          // stay aligned.
          switch (result.Type)
          {
            case OrderType.TrailingStopLimit:
            case OrderType.TrailingStopMarket:
              result.TrailingDelta = double.Parse(props[i]);
              break;

            case OrderType.Iceberg:
              result.IcebergVolume = int.Parse(props[i]);
              break;
          }
          i++;
        }

        if (i < props.Length)
        {
          if (result.Type == OrderType.TrailingStopMarket ||
            result.Type == OrderType.TrailingStopLimit)
            result.TrailingReference = double.Parse(props[i]);
          i++;
        }


        if (i < props.Length)
          result.ExecInst = Enum<ExecInst>.ParseNoCase(props[i++]);

        if (i < props.Length)
          result.TradingSession = Enum<TradingSession>.ParseNoCase(props[i++]);

        // The route is the last field, so the index is not advanced.
        if (i < props.Length)
          result.RouteName = props[i];
      }
      catch
      {
      }
      // Any parse exception is swallowed. Fields read before the failure are kept and the rest
      // stay at their defaults.
      return result;
    }

    #endregion Serialization/Deserialization

    #region Implementation

    /// <summary>
    /// Empty text gives 0. Without a contract, plain double parsing is used and a failure gives
    /// NaN. With a contract, the contract-aware PriceIntern parser is tried first, then
    /// double.Parse.
    /// </summary>
    private static double ParsePrice(Contract c, string priceStr)
    {
      if (string.IsNullOrEmpty(priceStr))
        return 0;
      if (c == null)
      {
        double d;
        if (!double.TryParse(priceStr, out d))
          return double.NaN;

        return d;
      }
      PriceIntern value = new PriceIntern(c, 0, int.MinValue, int.MaxValue);
      if (!value.fromString(priceStr))
        return double.Parse(priceStr);

      return value.Value;
    }

    #endregion Implementation

    private static DateTime Max(DateTime x, DateTime y)
    {
      return x > y ? x : y;
    }

    #region Defaults

    public double Amount { get; set; }
    public bool IsAmount { get; set; }
    public string Symbol { get; set; }
    public string BaseSymbol { get; set; }
    public OrderSide Side { get; set; }
    public OrderType Type { get; set; }
    public int Quantity { get; set; }
    public OrderFlags Flags { get; set; }
    public ExecInst ExecInst { get; set; }
    public TradingSession TradingSession { get; set; }
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    public DateTime RelatedStart { get; set; }
    public DateTime RelatedEnd { get; set; }
    public PegRoundDirection PegRoundDirection { get; set; }
    public PegPriceType PegPriceType { get; set; }
    public PegOffsetType PegOffsetType { get; set; }

    // GTX extended data 
    public int GtxMinQty { get; set; }
    public int GtxIceQty { get; set; }
    public AvgPxLimitType GtxAvgPxLimitType { get; set; }
    public bool GtxIsRightHand { get; set; }

    #endregion Defaults

    [XmlSerializable]
    public class CustomCompoundSerializable
    {
      public CustomCompoundSerializable()
      {
        Legs = new List<CustomCompoundLegSerializable>();
      }

      /// <summary>
      /// Leg quantities are stored as absolute values, and a leg without a contract gets a null
      /// symbol and base symbol.
      /// </summary>
      public CustomCompoundSerializable(CustomCompound customCompound)
        : this()
      {
        this.CompoundType = customCompound.CompoundType;
        foreach (CustomCompoundLeg leg in customCompound.Legs)
        {
          Legs.Add(new CustomCompoundLegSerializable
          {
            Symbol = leg.Contract != null ? leg.Contract.Symbol : null,
            Quantity = Math.Abs(leg.Quantity),
            Side = leg.Side,
            BaseSymbol = leg.Contract != null ? leg.Contract.BaseSymbol : null,
          });
        }
      }

      public CompoundType CompoundType { get; set; }
      public string StrategyName { get; set; }

      public List<CustomCompoundLegSerializable> Legs { get; set; }

      [XmlSerializable]
      public class CustomCompoundLegSerializable
      {
        /// <summary>
        /// Symbol and BaseSymbol both start as empty strings.
        /// </summary>
        public CustomCompoundLegSerializable()
        {
          this.Symbol = BaseSymbol = string.Empty;
        }

        public string Symbol { get; set; }
        public string BaseSymbol { get; set; }
        public OrderSide Side { get; set; }
        public int Quantity { get; set; }

        // Resolved contract is obtained from TORLAFENClient and Symbol, to resolve
        // any contract please use Hub.ResolveContract[..] methods.
        [XmlIgnore]
        public Contract ResolvedContract
        {
          // Looked up by Symbol on every read, so it is null until the global contract table knows
          // the symbol.
          get
          {
            return TORLAFENClient.Global.Contracts[Symbol];
          }
          set { Symbol = value != null ? value.Symbol : ""; }
        }
      }
    }
  }
}
