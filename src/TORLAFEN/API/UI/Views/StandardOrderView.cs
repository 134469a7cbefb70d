/*
 * Defines the order-list grids. BaseOrderView sets up columns for ticket, state, average fill
 * price, side, ordered and filled quantities, contract, type/price, the latest status message,
 * comments, OCO and OSO links, strategy role and description. Row colouring and default sorting
 * come from OrderColorer and OrderList.OrderComparer. StandardOrderView builds on it: it puts the
 * account column first, then appends post-allocation and time columns. The time column shares one
 * time-zone provider, and the view's TimeZone property reads and writes that provider. The Fill
 * Time, Completed Time and server strategy columns are declared here, but the constructor adds
 * none of them.
 */
using System;
using TORLAFEN.UI.View;
using TORLAFEN.Data;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN;
using System.Globalization;
using TORLAFEN.API.Strategies;
using ServerStrategy = TORLAFEN.API.Strategies.ServerStrategy;

namespace TORLAFEN.API.UI.Views
{
  public class BaseOrderView : ExtView<AbstractOrderListItem>
  {
    public BaseOrderView()
      : base(new ColumnStyle<AbstractOrderListItem>(Singleton<OrderColorer>.Instance, Singleton<OrderList.OrderComparer>.Instance), new TicketColumn(), new Column<OrderState>("State", "CurrentState"), new AvgPriceCol(), new OrderSideColumn(), new OrderQty(), new FilledQty(), Contract, TypePrice, new Column<string>("Last.Cmd", delegate(AbstractOrderListItem order)
      {
        // The newest state's comments win when that state is at least as recent as the last
        // command's result. Otherwise the localized command type and result comments are shown.
        // With neither present, the cell is empty.
        State last = order.States.Last;
        Command lastCommand = order.Commands.Last;
        if( last != null && ( lastCommand == null || last.Timestamp >= lastCommand.ResultTimestamp ) )
          return last.Comments;

        if( lastCommand != null )
        {
          return Resources.Localize( lastCommand.TypeState )+" "+Resources.Localize( lastCommand.ResultComments );
        }
        return string.Empty;
      }), new Column<string>("Comments"), new Column<Order>("OCO", OrderFormatter, "OCO", false), new Column<string>("OSO", GetOSOInfo, false), new Column<string>("Strategy order", GetStrategyInfo, false), new Column<string>("Description", delegate(AbstractOrderListItem o)
      {
        // The description is the contract name, not an order field.
        return o.Contract.Name;
      }, false))
    {
      
    }

    /// <summary>
    /// A parent link takes precedence over a linked order. For a linked order, the linked order's
    /// own OCO partner is added after a comma, giving text like "Link: #5 (...), #6 (...)".
    /// </summary>
    private static string GetOSOInfo( AbstractOrderListItem order )
    {
      if( order.Parent != null )
        return "Main: "+OrderFormatter.Format( order.Parent );
      if ( order.Linked != null )
        return "Link: "+OrderFormatter.Format( order.Linked ) 
          + ( order.Linked.OCO != null ? ", "+OrderFormatter.Format( order.Linked.OCO ) : "" );
      return "";
    }

    private static string GetStrategyInfo( AbstractOrderListItem order )
    {
      
        ServerStrategy serverStrategy = order.ServerStrategy;

        if (serverStrategy == null)
        {
            return string.Empty;
        }

        // Orders in the strategy other than its root show a link to the root's ID. The root itself
        // shows its CamelFormatter-formatted strategy type followed by "root".
        if (order.Order != serverStrategy.RootOrder)
        {
            return serverStrategy.RootOrder != null ? string.Format("Linked to #{0}", serverStrategy.RootOrder.ID) : string.Empty;
        }

        var strategyTypeString = Singleton<CamelFormatter<string>>.Instance.Format(serverStrategy.Type);

        return string.Format("{0} root", strategyTypeString);

    
    }




    public static AccountOrBlockColumn Account = new AccountOrBlockColumn();
    public static ContractCol Contract = new ContractCol();
    public static TypePriceCol TypePrice = new TypePriceCol();
    /// <summary>
    /// Shared formatter producing "#ID (order text)" for the OCO and OSO columns.
    /// </summary>
    private static OrderIDFormatter OrderFormatter = new OrderIDFormatter();

    #region Nested type: AccountOrBlockColumn

    public class AccountOrBlockColumn : Column<IAccountOrBlock>
    {
      public AccountOrBlockColumn()
        : base("Account", Singleton<NamedStyle<IAccountOrBlock>>.Instance, NoField)
      {
      }

      #region Column<OrderList.Item,IAccountOrBlock> Members

      /// <summary>
      /// NoField is passed to the base because Get supplies the value. Child orders show their
      /// parent order's account or block, so a parent and its children display the same account.
      /// </summary>
      public override IAccountOrBlock Get( AbstractOrderListItem item )
      {
        return new AccountOrBlock( item.Order.ParentOrder ?? item.Order );
      }
      #endregion
    }
    #endregion

    #region Nested type: OrderIDFormatter

    private class OrderIDFormatter : Formatter<Order>
    {
      public override string Format( Order item )
      {
        if ( item != null )
          return "#" + item.ID + " (" + item + ")";
        return "";
      }
    }
    #endregion

    #region Nested type: TicketColumn

    public class TicketColumn : Column<int>
    {
      public TicketColumn()
        : base("Order #","TicketNumber")
      {
      }

      /// <summary>
      /// Sorting goes through OrderList.CompareOrders instead of comparing raw ticket numbers.
      /// </summary>
      public override int Compare( AbstractOrderListItem x, AbstractOrderListItem y )
      {
        return OrderList.CompareOrders( x, y );
      }

      public override string GetString( AbstractOrderListItem item )
      {
        // A ticket number of 0 displays as "...".
        if (item.TicketNumber != 0)
          return item.TicketNumber.ToString();

        return "...";
      }
    }
    #endregion

    #region Nested type: ContractCol

    public class ContractCol : Column<Contract>
    {
      public ContractCol()
        : base("Symbol", new ColumnStyle<Contract>(Singleton<ContractComparer>.Instance), "Contract")
      {
      }

    }
    #endregion

    private class AvgPriceCol : Column<double>
    {
      public AvgPriceCol()
        : base("Avg.Price", NoField)
      {
      }

      /// <summary>
      /// Get returns the raw fill average used for sorting; GetString decides whether to show it.
      /// </summary>
      public override double Get( AbstractOrderListItem item )
      {
        return item.Fills.AvgPrice;
      }

      public override string GetString( AbstractOrderListItem item )
      {
        // With no positive filled quantity the average is hidden, so unfilled orders show a blank
        // cell.
        if (item.Fills.TotalQuantity <= 0)
          return "";
        // A configured global custom format overrides the contract's price formatting, as in the
        // position views.
        if (CustomPriceFormat != null)
          return CustomPriceFormat.PriceToString(item.Contract, item.Fills.AvgPrice);
        return item.Contract.PriceToString(item.Fills.AvgPrice);
      }
    }

    public class TypePriceCol : Column<OrderType>
    {
      public TypePriceCol()
        : base("Price", "Type")
      {
      }

      public override string GetString(AbstractOrderListItem item)
      {
        var subOrders = item.Order.SubOrders;
        if ( subOrders != null )
        {
          // Active sub-orders are those neither Filled nor Cancelled. If any two differ in Price
          // or Price2, one price can't represent them, so the cell is blank. For example, two
          // active sub-orders at 100 and 101 give an empty cell.
          var activeSubOrders = TORLAFEN.Tools.ToArray(TORLAFEN.Tools.Select<Order, Order>(subOrders, o => o.CurrentState != OrderState.Filled && o.CurrentState != OrderState.Cancelled, o => o));
          if ( activeSubOrders.Length > 0 )
          {
            Order firstOrder = activeSubOrders[0];
            for ( var i = 1; i < activeSubOrders.Length; i++ )
            {
              var order = activeSubOrders[i];
              if ( order.Price != firstOrder.Price || order.Price2 != firstOrder.Price2 ) 
                return string.Empty;
            }
          }
        }

        // Reached when there are no sub-orders, none are active, or all active ones share both
        // prices.
        return item.TypePriceString;
      }
    }

    public class OrderQty : Column<int>
    {
      public OrderQty()
        : base("Qty", "Quantity")
      {
      }

      public override string GetString(AbstractOrderListItem item)
      {
        if (!Strings.QuantityFormattingRequired(item.Contract))
          return item.Quantity.ToString(CultureInfo.InvariantCulture);
        return Strings.KiloNumberFormatter.Format(item.Quantity);
      }
    }

    public class FilledQty : Column<int>
    {
      public FilledQty()
        : base("Filled Qty", "Quantity")
      {
      }

      public override int Get(AbstractOrderListItem item)
      {
        return item.Fills.TotalQuantity;
      }

      public override string GetString(AbstractOrderListItem item)
      {
        // A null delegate is passed when no kilo formatting is needed, leaving the choice to
        // Fills.ToString.
        MyFunc<int, string> format = null;
        if (Strings.QuantityFormattingRequired(item.Contract))
          format = (qty) => Strings.KiloNumberFormatter.Format(qty);

        return item.Fills.ToString(format);
      }
    }


    #region Nested type: OrderSide

    public class OrderSideColumn : Column<OrderSide>
    {
      #region Constructors

      public OrderSideColumn()
        : base("Side")
      {
      }

      #endregion

      #region Column<AbstractOrderListItem,OrderSide> Members

      public override string GetString( AbstractOrderListItem item )
      {
        // Side text comes from the asset-class policy for the order's contract, so different
        // contracts can label the same side differently.
        return AssetClassConditions.GetPolicy(item.Contract).OrderSideFormatter.Format(item.Side);
      }

      #endregion
    }

    #endregion

    /// <summary>
    /// Read from the global config on each access, so the average price column follows config
    /// changes without rebuilding the view.
    /// </summary>
    public static CustomPriceFormat CustomPriceFormat
    {
      get { return Global.GlobalConfig.AvgCustomPriceFormat; }
    }
  }


  public class StandardOrderView : BaseOrderView
  {
    /// <summary>
    /// Created once in the constructor and shared with the TimeColumn, so setting TimeZone changes
    /// how that column converts timestamps.
    /// </summary>
    private readonly API.UI.Classes.TimeZone.ITimeZoneProvider _timeZoneProvider;

    public API.UI.Classes.TimeZone.TimeZone TimeZone
    {
      get { return _timeZoneProvider.TimeZone; }
      set { _timeZoneProvider.TimeZone = value; }
    }

    public API.UI.Classes.TimeZone.ITimeZoneProvider TimeZoneProvider
    {
      get { return _timeZoneProvider; }
    }

    public StandardOrderView()
    {
      // Index 0 makes the account the first column, ahead of every column added by the base
      // constructor.
      InsertColumns(0, Account);

      _timeZoneProvider = new TORLAFEN.API.UI.Classes.TimeZone.TimeZoneProvider();
      AddColumns(new PostAllocationColumn(), new TimeColumn(_timeZoneProvider));
    }

    public class PostAllocationColumn : Column<string>
    {
      public PostAllocationColumn()
        : base("Post-Allocation", DefaultStyle,  item => null)
      {
      }

      public override string Get(AbstractOrderListItem item)
      {
        // Orders whose account has post-allocation disabled, and customer-account orders booked to
        // an allocation block, never show a post-allocation status.
        if( item.Account.PostAllocationPermission == PostAllocationPermission.Disabled ||
          ( item.Account.Type == AccountType.Customer && item.AllocationBlock != null)
          )
          return string.Empty;

        if ( item.PostAllocationInstructions == null
          || item.PostAllocationInstructions.State == PostAllocationState.NotRequired )
        {
          // With missing or NotRequired instructions, the cell stays empty until the first fill
          // and then shows "Required". Any other instruction state prints its enum name.
          if ( item.Fills.TotalQuantity == 0 ) // if no fills then order is still able to receive fills
            return string.Empty;
          return "Required";
        }

        return item.PostAllocationInstructions.State.ToString();
      }

      public override bool Accessible
      {
        // Column visibility follows the global post-allocation entitlement flag, re-read on each
        // check.
        get { return Global.GlobalConfig.LastEntitledPostAllocation; }
      }
    }

    public class FillTimeColumn : Column<DateTime>
    {
      public FillTimeColumn(API.UI.Classes.TimeZone.ITimeZoneProvider timeZoneProvider)
        : base("Fill Time", Singleton<UTCTimeFormatter>.Instance, order =>
        {
          // Orders without fills get MaxValue when waiting for an OCO mirror and MinValue
          // otherwise, so they gather at opposite ends when sorted. Filled orders show the last
          // fill's timestamp, converted only when a provider and time zone are set.
          return !order.IsFilled || order.Fills.Count <= 0 ? 
            (order.CurrentState == OrderState.WaitingForOCOMirror ? DateTime.MaxValue : DateTime.MinValue) : 
            timeZoneProvider != null && timeZoneProvider.TimeZone != null ? 
            timeZoneProvider.TimeZone.ConvertFromLocalTime( order.Fills.Last.Timestamp ) : order.Fills.Last.Timestamp;
        })
      {
      }
    }

    public class CompleteTimeColumn : Column<DateTime>
    {
      public CompleteTimeColumn(API.UI.Classes.TimeZone.ITimeZoneProvider timeZoneProviders)
        : base("Completed Time", Singleton<UTCTimeFormatter>.Instance, order => 
        {
          // Only orders in a final state show a time, taken from their last state's timestamp.
          // Others get MinValue.
          return order.IsFinalState ?
            timeZoneProviders != null && timeZoneProviders.TimeZone != null ?
                timeZoneProviders.TimeZone.ConvertFromLocalTime(order.States.Last.Timestamp) : order.States.Last.Timestamp
            : DateTime.MinValue;
        })
      {
      }
    }

    public class TimeColumn : Column<DateTime>
    {
      public TimeColumn(API.UI.Classes.TimeZone.ITimeZoneProvider timeZoneProvider)
        : base("Time", Singleton<UTCTimeFormatter>.Instance,
          order => timeZoneProvider != null && timeZoneProvider.TimeZone != null ?
            timeZoneProvider.TimeZone.ConvertFromLocalTime( order.Timestamp ) : order.Timestamp)
      {
      }
    }

    public class StrategyColumn : Column<string>
    {
      public StrategyColumn()
        : base("Server strategy", order => string.Format("#{0}: {1}", order.ServerStrategy.ID, order.ServerStrategy.Type))
      {
      }
    }
  }
}
