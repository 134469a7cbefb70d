/*
 * Adapts client order, draft, quote, fill and contract objects to the strategy interfaces, and
 * defines two actions that place orders next to a named reference order. SendOrder sends one order
 * and SendOCOOrders sends a linked pair. Each action modifies its own order while that order is
 * still live; otherwise it builds drafts that copy account, allocation block, contract and flags
 * from the reference order, sends them, registers the results in the context under fixed names,
 * and then runs its follow-up actions. BFGStrategySettings holds editable numeric parameters, and
 * BFGStrategyContext seeds a context from a three-order bracket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.Utils;
using Contract = TORLAFEN.API.Contract;
using Fill = TORLAFEN.API.Fill;
using Order = TORLAFEN.API.Order;
using Version = TORLAFEN.API.Version;


namespace TORLAFEN.Strategy
{
   /// <summary>
   /// Strategy action that keeps the first leg under _name1 and the second leg under _name2, sent
   /// together as one OCO pair. The second leg is a TrailingStop when the second type is a trailing
   /// type, and a plain draft otherwise.
   /// </summary>
   public class SendOCOOrders : StrategyAction
  {
    private readonly List<StrategyAction> _actions;
    private readonly string _name1;
    private readonly string _name2;
    private readonly StrategyValue<double> _price1;
    private readonly StrategyValue<double> _price2;
    private readonly StrategyValue<double> _price2A;
    private readonly StrategyValue<int> _qty;
    private readonly string _reference;
    private readonly OrderSide _side1;
    private readonly OrderSide _side2;
    private readonly OrderType _type1;
    private readonly OrderType _type2;
    private readonly TrailingStop _trailingStop;

    public SendOCOOrders(Contract contract, string name1, string name2, string reference, StrategyValue<int> qty,
      OrderSide side1, OrderType type1, StrategyValue<double> price1,
      OrderSide side2, OrderType type2, StrategyValue<double> price2, StrategyValue<double> price2A, double stop,
      double limit, double trailingTrigger, double trailingFactor, TrailingStopMode trailingMode, params StrategyAction[] actions)
    {
      _name1 = name1;
      _name2 = name2;
      _reference = reference;
      _qty = qty;
      _side1 = side1;
      _side2 = side2;
      _type1 = type1;
      _type2 = type2;
      _price1 = price1;
      _price2 = price2;
      _price2A = price2A;
      _actions = new List<StrategyAction>(actions);
      // Only the two trailing types create a TrailingStop. For any other type _trailingStop stays
      // null, and the null checks below choose CreateStopDraft and direct modification instead.
      if (_type2 == OrderType.TrailingStopLoss || _type2 == OrderType.TrailingStopLimit)
      {
        _trailingStop = new TrailingStop(contract, _name2, _reference, _side2, _qty, _type2, stop, limit,
          trailingTrigger, trailingFactor, trailingMode);
      }
    }

    public override IEnumerable<OrderItem> GetOrders(IStrategyContext context)
    {
      // The sign follows the side: a buy with quantity 3 gives +3 and a sell gives -3. The two
      // items come out in leg order, first leg then second leg.
      yield return
        new OrderItem((_side1 == OrderSide.Buy ? 1 : -1) * _qty.GetSpecial(context), _price1.Get(context));
      yield return
        new OrderItem((_side2 == OrderSide.Buy ? 1 : -1) * _qty.GetSpecial(context), _price2.Get(context));
    }

    public override void Execute(IStrategyContext context)
    {
      // The as-cast yields null when the reference name is absent or holds a different
      // IStrategyOrder type, and then no new pair can be sent.
      var ref2 = context[_reference] as StrategyOrder;
      var order1 = context[_name1];

      // A first leg that exists but has reached a final state falls through to the send branch, so
      // a new pair goes out whenever the reference order is still present.
      if (order1 != null && !order1.IsFinalState)
      {
        context.Execute(new ModifyOrder(_name1, _qty, _price1, false));
        // With a trailing stop, the second leg is handed to the TrailingStop object on every
        // Execute instead of being modified here.
        if (_trailingStop != null)
        {
          _trailingStop.Execute(context);
        }
        else
        {
          var order2 = context[_name2];
          // The second leg is modified only while it is itself live, because it may already have
          // filled or been cancelled independently of the first leg.
          if (order2 != null && !order2.IsFinalState)
          {
            context.Execute(new ModifyOrder(_name2, _qty, _price2, false));
          }
        }
      }
      else if (ref2 != null)
      {
        // The first leg takes no Price2; only the second leg's draft carries a secondary price.
        OrderDraft draft1 = TORLAFENClient.Global.CreateDraft();
        draft1.Account = ref2.Order.Account;
        draft1.AllocationBlock = ref2.Order.AllocationBlock;
        draft1.Contract = ref2.Order.Contract;
        draft1.Quantity = _qty.Get(context);
        draft1.Side = _side1;
        draft1.Type = _type1;
        draft1.Price = _price1.Get(context);
        draft1.Comments = _name1;
        draft1.Flags = ref2.Order.Flags;

        // A draft that reports any invalid part ends the call silently, before anything is sent or
        // added to the context.
        if (draft1.GetInvalidParts() != 0)
          return;

        // The second draft can also fail validation after the first has passed; in that case
        // neither order is sent.
        var draft2 = _trailingStop != null ? _trailingStop.CreateDraft(ref2, context) : CreateStopDraft(ref2, context);

        if (draft2.GetInvalidParts() != 0)
          return;

        var orderArray = Hub.Instance.SendOCOOrders(true, new OrderDraft[2]
        {
          draft1,
          draft2
        });

        // A null result leaves the context unchanged, and the follow-up actions do not run.
        if (orderArray == null)
          return;

        // Result indices follow the draft order, so element 0 is registered under _name1 and
        // element 1 under _name2.
        context.AddOrder(new StrategyOrder(orderArray[0], _name1))
          ;
        context.AddOrder(new StrategyOrder(orderArray[1], _name2));

        _trailingStop?.Execute(context);
        _trailingStop?.AttachOrder(orderArray[1], context);
        // Follow-up actions run only after both legs are registered, so they can look the legs up
        // by name.
        context.Execute(_actions);
      }
    }

    /// <summary>
    /// Only the trailing stop is told about the abort; this action cancels no orders itself.
    /// </summary>
    public override void Aborted(IStrategyContext context)
    {
      if (_trailingStop != null)
      {
        _trailingStop.Aborted(context);
      }
    }

    /// <summary>
    /// Builds the non-trailing second leg from the reference order, setting Price2 from _price2A in
    /// addition to the main price.
    /// </summary>
    private NewOrderDraft CreateStopDraft(Order refOrder, IStrategyContext context)
    {
      var orderDraft = TORLAFENClient.Global.CreateDraft();
      orderDraft.Account = refOrder.Account;
      orderDraft.AllocationBlock = refOrder.AllocationBlock;
      orderDraft.Contract = refOrder.Contract;
      orderDraft.Quantity = _qty.Get(context);
      orderDraft.Side = _side2;
      orderDraft.Type = _type2;
      orderDraft.Price = _price2.Get(context);
      orderDraft.Price2 = _price2A.Get(context);
      orderDraft.Comments = _name2;
      orderDraft.Flags = refOrder.Flags;

      return orderDraft;
    }

    public override IEnumerable<StrategyAction> Actions => _actions;

    /// <summary>
    /// Intentionally empty: orders go out only from Execute, once a reference order exists.
    /// </summary>
    public override void SendInitialOrders(IStrategyContext context)
    {
    }
  }



  /// <summary>
  /// Single-order action keyed by OrderName. It modifies its order while that order is live, and
  /// otherwise sends a fresh order patterned on the reference order.
  /// </summary>
  public class SendOrder : OrderAction
  {
    private readonly List<StrategyAction> _actions;
    private readonly double _factor;
    private readonly string _reference;
    private readonly OrderSide _side;
    private readonly StrategyValue<double> _stPrice;
    private readonly StrategyValue<double> _stPrice2;
    private readonly StrategyValue<int> _stQty;
    private readonly OrderType _type;

    /// <summary>
    /// Shorter overload that passes 0 for the secondary price and the factor.
    /// </summary>
    public SendOrder(string name, string reference, OrderSide side, StrategyValue<int> qty,
      OrderType type, StrategyValue<double> price, params StrategyAction[] actions)
      : this(name, reference, side, qty, type, price, 0d, 0, 0, actions)
    {
    }

    public SendOrder
      (
      string name,
      string reference,
      OrderSide side,
      StrategyValue<int> qty,
      OrderType type,
      StrategyValue<double> price,
      StrategyValue<double> price2,
      double factor,
      int volfactor,
      params StrategyAction[] actions
      )
      : base(name)
    {
      _reference = reference;
      _stQty = qty;
      _stPrice = price;
      _stPrice2 = price2;
      _factor = factor;
      _type = type;
      _side = side;
      _actions = new List<StrategyAction>(actions);
    }

    public override IEnumerable<StrategyAction> Actions => _actions;

    public override void SendInitialOrders(IStrategyContext context)
    {
    }

    public override IEnumerable<OrderItem> GetOrders(IStrategyContext context)
    {
      yield return
        new OrderItem((_side == OrderSide.Buy ? 1 : -1) * _stQty.GetSpecial(context), _stPrice.Get(context));
    }

    protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder oldorder)
    {
      // refOrder is null when the reference name is missing or is not a StrategyOrder.
      var refOrder = (context[_reference] as StrategyOrder)?.Order;

      // A live existing order is only modified. A finished one falls through, so a replacement is
      // sent as long as the reference order exists.
      if (oldorder != null && !oldorder.IsFinalState)
      {
        new ModifyOrder(OrderName, _stQty, _stPrice, false).Execute(context);
        return;
      }

      if (refOrder == null) return;

      OrderDraft draft = TORLAFENClient.Global.CreateDraft();
      draft.Account = refOrder.Account;
      draft.AllocationBlock = refOrder.AllocationBlock;
      draft.Contract = refOrder.Contract;
      draft.Side = _side;
      draft.Quantity = _stQty.Get(context);
      draft.Type = _type;
      draft.Price = _stPrice.Get(context);
      draft.Price2 = _stPrice2.Get(context);
      // For trailing types the hub sets the trailing data from _factor before the draft is
      // validated and sent.
      if (_type == OrderType.TrailingStopLimit || _type == OrderType.TrailingStopLoss)
        Hub.Instance.SetTSData(draft, _factor);
      draft.Comments = OrderName;
      draft.Flags = refOrder.Flags;

      if (draft.GetInvalidParts() != 0)
        return;

      // The sent order is registered under OrderName before the follow-up actions run, so they can
      // find it.
      var result = TORLAFENClient.Global.SendOrder(draft);
      context.AddOrder(new StrategyOrder(result, OrderName));
      context.Execute(_actions);
    }
  }

  /// <summary>
  /// Read-through wrapper: every property reads the wrapped Order each time, so values reflect its
  /// current state rather than a snapshot.
  /// </summary>
  public class StrategyOrder : IStrategyOrder
  {
    public readonly Order Order;

    public StrategyOrder(Order order, string name = null)
    {
      Order = order;
      // Without a name, the order ID text becomes the name; an order with ID 42 is registered as
      // "42".
      Name = name ?? order.ID.ToString();
    }

    public int FilledQuantity => Order.Fills.TotalQuantity;
    public int Quantity => Order.Quantity;
    public OrderState State => Order.CurrentState;
    public bool IsFinalState => Order.IsFinalState;
    public OrderType Type => Order.Type;
    public int DependentFilledQty { get; set; }
    public double AvgFillPrice => Order.Fills.AvgPrice;
    public double Price => Order.Price;
    public double Price2 => Order.Price2;
    public int ID => Order.ID;
    /// <summary>
    /// Each read builds a new wrapper, so callers should compare keys rather than wrapper
    /// references.
    /// </summary>
    public IContract Contract => new StrategyContract(Order.Contract);
    public bool HasPendingCommands => Order.Commands.Pending != null;
    public bool IsFilled => Order.IsFilled;
    public bool IsBuySide => Order.IsBuySide;
    public string Name { get; }

    public IEnumerable<IOrderCommand> Commands => Order.Commands.Select(c => (IOrderCommand)new StrategyCommand(c));

    public IContractKey ContractKey => new ContractKey(Order.Contract.ID, Order.Contract.Pit);

    /// <summary>
    /// With enterLock false, the lock is returned unentered and the caller must enter it.
    /// </summary>
    public Lock<object> Lock(bool enterLock = true)
    {
      var l = new Lock<object>(Order);
      if (enterLock) l.Enter();
      return l;
    }

    public IOrderVersion GetActiveVersion()
    {
      return new StrategyVersion(Order.Versions.Current);
    }

    public IOrderDraft CreateDraft(int strategyID = 0, string orderName = null, bool rootOrder = false,
      OrderSide? side = null, int? quantity = null, OrderType? type = null,
      double? price  = null,
      double? price2 = null,
      OrderFlags? flags = null)
    {
      // Starts from a copy of this order when one is present, so each argument left null keeps the
      // copied value.
      OrderDraft draft = Order != null ?  TORLAFENClient.Global.CreateDraft(Order) : TORLAFENClient.Global.CreateDraft();
      if (side != null)
        draft.Side = (OrderSide)side;
      if (quantity != null)
        draft.Quantity = (int)quantity;
      if (type != null)
        draft.Type = (OrderType)type;
      if (price != null)
        draft.Price = (double)price;
      if (price2 != null)
        draft.Price2 = (double)price2;
      if (flags != null)
        draft.Flags = (OrderFlags)flags;

      return new StrategyDraft(draft);
    }

    /// <summary>
    /// Delegates to CreateDraft with the same overrides.
    /// </summary>
    public IOrderDraft CreateChildDraft
    (
      int parentId, int strategyID = 0, string orderName = null, bool rootOrder = false,
      OrderSide? side        = null,
      int?       quantity    = null,
      OrderType? type        = null,
      double?    price       = null,
      double?    price2      = null,
      OrderFlags? flags      = null
    )
        => CreateDraft(strategyID, orderName, rootOrder, side, quantity, type, price, price2, flags);

    public static implicit operator Order(StrategyOrder d)
    {
      return d.Order;
    }
  }

  /// <summary>
  /// Exposes an OrderDraft to strategies; the implicit conversion below gives the raw draft back
  /// for sending.
  /// </summary>
  public class StrategyDraft : IOrderDraft
  {
    internal readonly OrderDraft Draft;

    public StrategyDraft(OrderDraft draft)
    {
      Draft = draft;
    }

    public double OrderPrice => Draft.Price;
    public double OrderPrice2 => Draft.Price2;
    public int OrderQuantity => Draft.Quantity;
    public OrderType OrderType => Draft.Type;
    
    /// <summary>
    /// Always reads false, and assignments are discarded.
    /// </summary>
    public bool Held { get { return false; } set { } }

    public static implicit operator OrderDraft(StrategyDraft d)
    {
      return d.Draft;
    }
  }

  /// <summary>
  /// Wraps the data-layer contract key so strategies can compare contracts by id and pit flag.
  /// </summary>
  public class ContractKey : IContractKey
  {
    public readonly TORLAFEN.Data.ContractKey Key;

    public ContractKey(TORLAFEN.Data.ContractKey key)
    {
      Key = key;
    }

    public ContractKey(int id, bool pit)
    {
      Key = new TORLAFEN.Data.ContractKey(id, pit);
    }

    /// <summary>
    /// Equality and hashing both defer to the wrapped key, which keeps them consistent with each
    /// other for dictionary use.
    /// </summary>
    public override bool Equals(object obj)
    {
      return Key.Equals((obj as ContractKey)?.Key);
    }

    public override int GetHashCode()
    {
      return Key.GetHashCode();
    }

    public static implicit operator TORLAFEN.Data.ContractKey(ContractKey c)
    {
      return c.Key;
    }

    public int ID => Key.ContractID;

    public bool Pit => Key.Pit;
  }

  /// <summary>
  /// Read-only view of one order version's flags, type, prices and quantity.
  /// </summary>
  public class StrategyVersion : IOrderVersion
  {
    internal readonly Version Version;

    public StrategyVersion(Version version)
    {
      Version = version;
    }

    public OrderFlags Flags => Version.Flags;
    public OrderType Type => Version.Type;
    public double Price => Version.Price;
    public double Price2 => Version.Price2;
    public int Quantity => Version.Quantity;

    public static implicit operator Version(StrategyVersion v)
    {
      return v.Version;
    }
  }

  public class StrategyQuote : IQuote
  {
    public readonly Price Quote;

    public StrategyQuote(Price q)
    {
      Quote = q;
    }

    /// <summary>
    /// Each price is null unless its bit is set in Fields; a quote whose Fields hold only BidPrice
    /// yields null for LastPrice and AskPrice.
    /// </summary>
    public double? LastPrice => (Quote.Fields & PriceFields.LastPrice) != 0 ? Quote.LastPrice : (double?)null;

    public double? AskPrice => (Quote.Fields & PriceFields.AskPrice) != 0 ? Quote.AskPrice : (double?)null;

    public double? BidPrice => (Quote.Fields & PriceFields.BidPrice) != 0 ? Quote.BidPrice : (double?)null;
  }

  public class StrategyTick : ITick
  {
    public float Price { get; set; }
  }

  public class StrategyCommand : IOrderCommand
  {
    public readonly Command Command;

    public StrategyCommand(Command command)
    {
      Command = command;
    }

    public CommandType Type => Command.Type;
  }

  public class StrategyFill : IFill
  {
    public readonly Fill Fill;

    public StrategyFill(Fill fill)
    {
      Fill = fill;
    }

    public int ID => Fill.ID;

    public int OrderID => Fill.Order.ID;
  }

  /// <summary>
  /// The constructor is internal, so instances are created only inside this assembly, as
  /// StrategyOrder.Contract does.
  /// </summary>
  public class StrategyContract : IContract
  {
    internal readonly Contract Contract;

    internal StrategyContract(Contract contract)
    {
      Contract = contract;
    }

    public double TickSize => Contract.TickSize;

    /// <summary>
    /// Always false for contracts wrapped here.
    /// </summary>
    public bool IsICE => false;

    /// <summary>
    /// The kind comes from the base contract, not from the contract itself.
    /// </summary>
    public ContractKind ContractKind => Contract.BaseContract.ContractKind;

    public string Symbol => Contract.Symbol;

    public IContractKey Key => new ContractKey(Contract.ID, Contract.Pit);
  }


  /// <summary>
  /// Each property's defaults appear in its backing field. Category and DisplayName group the
  /// values for a property grid, and the letter prefixes fix the category order when the groups are
  /// sorted alphabetically.
  /// </summary>
  [XmlSerializable]
  public class BFGStrategySettings
  {
    private double _finalStop = 1.3;

    private double _initialStop = -2.1;

    private double _level1 = 1.0;

    private double _level2 = 1.3;

    private double _limit = 1.5;

    private double _stop1 = -1.1;

    private double _stop2 = 0.2;

    [Category("A. Initial")]
    [DisplayName("Limit")]
    public double Limit
    {
      get { return _limit; }
      set { _limit = value; }
    }

    [Category("A. Initial")]
    [DisplayName("Stop")]
    public double InitialStop
    {
      get { return _initialStop; }
      set { _initialStop = value; }
    }

    [Category("B. Level I")]
    [DisplayName("Price")]
    public double Level1
    {
      get { return _level1; }
      set { _level1 = value; }
    }

    [Category("C. Level II")]
    [DisplayName("Price")]
    public double Level2
    {
      get { return _level2; }
      set { _level2 = value; }
    }

    [Category("B. Level I")]
    [DisplayName("Stop")]
    public double Stop1
    {
      get { return _stop1; }
      set { _stop1 = value; }
    }

    [Category("C. Level II")]
    [DisplayName("Stop")]
    public double Stop2
    {
      get { return _stop2; }
      set { _stop2 = value; }
    }

    [Category("D. Final")]
    [DisplayName("Stop")]
    public double FinalStop
    {
      get { return _finalStop; }
      set { _finalStop = value; }
    }
  }

  /// <summary>
  /// The bracket needs at least three orders. Element 0 goes to the base context, element 1 is
  /// registered as "limit" and element 2 as "stop"; a shorter array throws
  /// IndexOutOfRangeException.
  /// </summary>
  internal sealed class BFGStrategyContext : StrategyContext
  {
    public BFGStrategyContext(Order[] bracket)
      : base(bracket[0])
    {
      AddOrder(new StrategyOrder(bracket[1], "limit"));
      AddOrder(new StrategyOrder(bracket[2], "stop"));
    }
  }
}
