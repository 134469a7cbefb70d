/*
 * Publishes trading data to a DDE client over a DdeConnection and turns DDE requests into order
 * actions. Advise requests on table topics go to one cached IExtTable per topic and filter, and
 * Unadvise drops a table once its last item is removed. Any other topic is sent by reflection to a
 * private on_<topic> method, which parses underscore-separated order text into drafts and sends,
 * cancels or resizes orders. Enabled ties the event hooks and listening to the logged-in user, and
 * listening also waits for the client login to complete. List views register drag handlers that
 * place DDE link formulas built from the same service name on the drag data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.DDE.Tables;
using TORLAFEN.UI.Controls;
using BRIRETO.Filtering.Filters;
using TORLAFEN.Data;
using Contract = TORLAFEN.API.Contract;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.DDE
{
  public class Manager: IDropDragDdeLinkSupport
  {
    public const string DDE_COMMENT="DDE";
    /// <summary>
    /// Culture of the operating system, used both to parse prices in order text and as the target
    /// format in CultureConvert.
    /// </summary>
    public static readonly CultureInfo DDECulture = CultureManager.OSCulture;
    /// <summary>
    /// Topic names are compared with == against the incoming topic, so matching is case-sensitive.
    /// </summary>
    private const string
      TOPIC_ACCOUNTS="account"
    , TOPIC_BALANCE="bal"
    , TOPIC_CONTRACTS="cntr"
    , TOPIC_FILLS="fill"
    , TOPIC_ORDERS="ord"
    , TOPIC_QUOTES="quote"
    , TOPIC_TIK="tik"
    , TOPIC_POSITIONS="pos"
    , TOPIC_ACCT="acct"
    , TOPIC_DOMS="dom"
    , TOPIC_HISTOGRAM="hgram"
    , TOPIC_HISTORY="bars"
    ;
    private bool _Enabled=false;
    public DDEConfig Config
    {
      // Read from shared storage on every access, so a changed config takes effect on the next
      // toggle of Enabled.
      get { return UIGlobal.Storage.Get<DDEConfig>(); }
    }

    internal DdeApiIB _IB=new DdeApiIB();
    private readonly IOnLoginCompleteEvent _onLoginCompleteEvent = new DdeOnLoginCompleteEvent();
    private readonly IFindAccount _findAccount= new DdeFindAccount();
    /// <summary>
    /// Keyed by the name GetTableName builds, so each topic, filter and history period shares one
    /// table across all its advised items.
    /// </summary>
    private readonly SortedList<string, IExtTable> _Tables=new SortedList<string, IExtTable>();
    private DdeConnection _Link =new DdeConnection();

    public event EventHandler Connected;
    public event EventHandler Disconnected;
    public event ErrorEventHandler Error;

    public bool Enabled
    {
      get { return _Enabled; }
      set
      {
        // Setting the current value again does nothing, which keeps HookEvents from adding a
        // second set of handlers.
        if (value != _Enabled)
        {
          // The user name becomes the DDE service name, so enabling is silently refused before
          // login and _Enabled stays false.
          if (value && string.IsNullOrEmpty(API.UI.Global.LoggedUserName))
            return;
          _Enabled=value;
          // Disabling always turns the IB part off, but enabling turns it on only when the config
          // asks for it.
          if (!value || Config.IB)
            _IB.Enabled=value;
          if (value)
          {
            this.HookEvents();
            _Link.ServiceName = API.UI.Global.LoggedUserName;
            // If the client is not fully connected yet, listening is started later by
            // torlafen_OnLoginComplete.
            if (TORLAFENClient.CompleteConnected)
              _Link.StartListen();
          }
          else
          {
            UnhookEvents();
            _Link.StopListen();
          }
        }
      }
    }

    public Manager()
    {
      // Drag handlers are hooked at construction, independent of Enabled; Enabled only decides
      // whether link text is put on the drag data.
      this.InitializeDragDrop();
    }

    private void HookEvents()
    {
      _Link.Connected+=new EventHandler( excel_Connected );
      _Link.Disconnected+=new EventHandler( excel_Disconnected );
      _Link.Received+=new DdeConnection.DataExchangeEvent( excel_Received );
      _Link.Request+=new DdeConnection.DataExchangeEvent( excel_Request );
      _Link.Advised+=new DdeConnection.DataExchangeEvent( excel_Advised );
      _Link.Unadvised+=new DdeConnection.DataExchangeEvent( excel_Unadvised );
      _Link.UnknownCommand+=new DdeConnection.UnknownCommandEvent( excel_UnknownCommand );

      TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete+=new OnLoginCompleteEvent(torlafen_OnLoginComplete);
      TORLAFEN.API.TORLAFENClient.Global.OnLoginFailed+=new OnLoginFailedEvent(torlafen_OnLoginFailed);
      TORLAFEN.API.TORLAFENClient.Global.OnDisconnected+=new OnDisconnectedEvent(torlafen_OnDisconnected);
    }

    /// <summary>
    /// Removing a freshly built delegate works because delegate removal matches by target and
    /// method, not by instance.
    /// </summary>
    private void UnhookEvents()
    {
      _Link.Connected -=new EventHandler( excel_Connected );
      _Link.Disconnected -=new EventHandler( excel_Disconnected );
      _Link.Received -=new DdeConnection.DataExchangeEvent( excel_Received );
      _Link.Request -=new DdeConnection.DataExchangeEvent( excel_Request );
      _Link.Advised -=new DdeConnection.DataExchangeEvent( excel_Advised );
      _Link.Unadvised -=new DdeConnection.DataExchangeEvent( excel_Unadvised );
      _Link.UnknownCommand -=new DdeConnection.UnknownCommandEvent( excel_UnknownCommand );

      TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete-=new OnLoginCompleteEvent(torlafen_OnLoginComplete);
      TORLAFEN.API.TORLAFENClient.Global.OnLoginFailed-=new OnLoginFailedEvent(torlafen_OnLoginFailed);
      TORLAFEN.API.TORLAFENClient.Global.OnDisconnected-=new OnDisconnectedEvent(torlafen_OnDisconnected);
    }

    private void excel_Connected(object sender, EventArgs e)
    {
      if (Connected!=null)
        Connected(this, EventArgs.Empty);
    }

    private void excel_Disconnected(object sender, EventArgs e)
    {
      if (Disconnected!=null)
        Disconnected(this, EventArgs.Empty);
    }

    void excel_Received(DdeConnection sender, AdvisedValue args)
    {
    }
    void excel_Request(DdeConnection sender, AdvisedValue args)
    {
    }

    /// <summary>
    /// A table topic with empty parameters answers with empty data; a table topic with parameters
    /// joins the table; any other topic is run once through Execute.
    /// </summary>
    private void excel_Advised(DdeConnection sender, AdvisedValue args)
    {
      try
      {
        IExtTable table = FindTable(args, true);
        if (table != null)
        {
          if (string.IsNullOrEmpty(args.ParamStr))
          {
            args.Data = string.Empty;
          }
          else
          {
            table.Add(args);
          }
        }
        else
        {
          args.SingleRequest = true;
          Execute(args);
        }
      }
      catch (Exception ex)
      {
        // The error event receives the data as it was before it is replaced by the exception
        // message sent back to the client.
        RaiseError(args.Topic, args.Item, args.Data);
        args.Data = ex.Message;
      }
    }

    /// <summary>
    /// Any error while locating or creating a table, such as a non-numeric bar period, is written
    /// to Data and null is returned. Execute then keeps that message, because with non-empty Data
    /// it raises no unknown-topic error.
    /// </summary>
    private IExtTable FindTable( AdvisedValue Value, bool OrCreate)
    {
      try
      {
        return FindTable(Value.Topic, Value.Filter, Value.IsIndexed, Value, OrCreate);
      }
      catch(Exception ex)
      {
        Value.Data = ex.Message;
        return null;
      }
    }

    /// <summary>
    /// Returns the cached table for the built name, or with OrCreate builds one. Topics without a
    /// table type give null and nothing is cached.
    /// </summary>
    private IExtTable FindTable(string Topic, string _Filter, bool IsIndexed, AdvisedValue Value, bool OrCreate)
    {
      IExtTable _result = null;
      string TableName = GetTableName(Topic, _Filter, IsIndexed, Value);
      if (_Tables.ContainsKey(TableName))
        _result = _Tables[TableName];
      else if (OrCreate)
      {
        if (IsIndexed)
          _result = CreateFilteredTable(TableName, Topic, _Filter);
        else
          _result = CreateNamedTable(TableName, Topic, Value);
        if (_result != null)
          _Tables.Add(_result.Name, _result);
      }
      return _result;
    }

    /// <summary>
    /// Examples: topic "ord" without index gives "ord[noindex]"; indexed "quote" with filter "X"
    /// gives "quote[X]"; "bars" with Params[0] "5" gives "bars[noindex]5".
    /// </summary>
    private string GetTableName(string Topic, string _Filter, bool IsIndexed, AdvisedValue Value)
    {
      string strIndexed = IsIndexed ? _Filter : "noindex";
      string result = Topic + "[" + strIndexed + "]";
      // The bar period is part of the key, so each period gets its own history table.
      if (Topic == TOPIC_HISTORY)
        result += Value.Params[0];
      return result;
    }

    /// <summary>
    /// Filtered tables exist only for these topics; bal, dom, hgram and bars get null here.
    /// </summary>
    private IExtTable CreateFilteredTable(string TableName, string Topic, string Filter)
    {
      if (Topic == TOPIC_ACCOUNTS) return new TableAccounts(TableName, Filter);
      if (Topic == TOPIC_CONTRACTS) return new TableContracts(TableName, Filter);
      if (Topic == TOPIC_FILLS) return new TableFills(TableName, Filter);
      if (Topic == TOPIC_ORDERS) return new TableOrders(TableName, Filter);
      if (Topic == TOPIC_QUOTES || Topic == TOPIC_TIK) return new TableQuotes(TableName, Filter);
      if (Topic == TOPIC_POSITIONS || Topic == TOPIC_ACCT) return new TablePositions(TableName, Filter);
      return null;
    }

    private IExtTable CreateNamedTable(string TableName, string Topic, AdvisedValue Value)
    {
      if (Topic == TOPIC_ACCOUNTS) return new TableNamedAccounts(TableName, _onLoginCompleteEvent);
      if (Topic == TOPIC_CONTRACTS) return new TableNamedContracts(TableName, _onLoginCompleteEvent);
      if (Topic == TOPIC_ORDERS) return new TableNamedOrders(TableName, _onLoginCompleteEvent);
      if (Topic == TOPIC_QUOTES || Topic == TOPIC_TIK) return new TableNamedQuotes(TableName, _onLoginCompleteEvent);
      if (Topic == TOPIC_POSITIONS || Topic == TOPIC_ACCT) return new TableNamedPositions(TableName, _onLoginCompleteEvent);
      if (Topic == TOPIC_DOMS) return new TableDOM(TableName);
      if (Topic == TOPIC_HISTOGRAM) return new TableHistogram(TableName);
      // Params[0] is the bar length in minutes; int.Parse throws on bad text, and the wrapper
      // FindTable catches that.
      if (Topic == TOPIC_HISTORY) return new TableHistory(TableName, TimeSpan.FromMinutes(int.Parse(Value.Params[0])));
      if (Topic == TOPIC_BALANCE) return new TableNamedBalances(TableName, _onLoginCompleteEvent, _findAccount);
      return null;
    }

    private void RemoveTable(IExtTable table)
    {
      // Tables that hold resources release them here as they leave the cache.
      _Tables.Remove(table.Name);
      if (table is IDisposable)
        (table as IDisposable).Dispose();
    }

    /// <summary>
    /// Lookup never creates a table here; once the last item is removed the table is dropped and
    /// disposed.
    /// </summary>
    private void excel_Unadvised(DdeConnection sender, AdvisedValue args)
    {
      try
      {
        IExtTable table = FindTable(args, false);
        if (table != null)
        {
          table.Remove(args);
          if (table.IsEmpty)
            RemoveTable(table);
        }
      }
      catch(Exception ex)
      {
        RaiseError(args.Topic, args.Item, args.Data);
        args.Data = ex.Message;
      }
    }

    private void excel_UnknownCommand(DdeConnection sender, int cmd)
    {
      // The command code is shown in hexadecimal.
      RaiseError(string.Empty, string.Empty, string.Format("Unknown DDE command: " + cmd.ToString("X")));
    }

    /// <summary>
    /// Pairs with the check in Enabled: listening starts once login completes, but only while DDE
    /// is enabled.
    /// </summary>
    private void torlafen_OnLoginComplete()
    {
      if (Enabled)
        _Link.StartListen();
    }

    private void torlafen_OnLoginFailed(FailReason Reason)
    {
    }

    private void torlafen_OnDisconnected(bool Unexpected)
    {
    }

    private void RaiseError(string Topic, string Item, string Data)
    {
      if (Error != null)
        Error(this, Topic, Item, Data);
    }

    /// <summary>
    /// Dispatches by name: topic "send" runs on_send, and so on for any non-public instance method
    /// named on_&lt;topic&gt; with one AdvisedValue parameter. Topics are matched case-sensitively.
    /// An unknown topic is an error only when Data is still empty, so an earlier message is kept.
    /// Every error ends up in Data and the result is false.
    /// </summary>
    private bool Execute(AdvisedValue args)
    {
      try
      {
        MethodInfo m = GetType().GetMethod("on_" + args.Topic, BindingFlags.Instance | BindingFlags.NonPublic);
        if (m != null && m.GetParameters().Length==1 && m.GetParameters()[0].ParameterType==typeof(AdvisedValue))
        {
          try
          {
            args.SingleRequest=true;
            m.Invoke(this, new object[] { args });
            return true;
          }
          catch (TargetInvocationException tex)
          {
            // The reflection wrapper is unwrapped so the client sees the handler's own message.
            throw tex.InnerException;
          }
        }
        else if (string.IsNullOrEmpty(args.Data))
          throw new DDEException("Unknown topic: {0}", args.Topic);
      }
      catch(Exception ex)
      {
        args.Data = ex.Message;
      }
      return false;
    }

    /// <summary>
    /// Drafts keep the order of their input strings, and any bad string throws before anything is
    /// sent.
    /// </summary>
    private NewOrderDraft[] createDrafts(params string[] sDrafts)
    {
      NewOrderDraft[] orders = new NewOrderDraft[sDrafts.Length];
      for(int i=0; i<sDrafts.Length; i++)
        orders[i] = createDraft(sDrafts[i]);
      return orders;
    }

    /// <summary>
    /// _LINKED_ is tested first because the linked part of a bracket string may itself contain
    /// _OCO_.
    /// </summary>
    private void on_send(AdvisedValue value)
    {
      if (value.Item.Contains("_LINKED_"))
      {
        on_bracket(value);
        return;
      }
      else if (value.Item.Contains("_OCO_"))
      {
        on_oco(value);
        return;
      }

      NewOrderDraft draft = createDraft(value.Item);

      TORLAFEN.API.Order order = TORLAFENClient.SendOrder(draft);
      registerOrder(value, order);
    }

    /// <summary>
    /// The client receives the order ID, and the order is added to the unindexed orders table
    /// ("ord[noindex]"), which is created when missing.
    /// </summary>
    private void registerOrder(AdvisedValue value, Order order)
    {
      value.Data = order.ID.ToString();
      (FindTable(TOPIC_ORDERS, string.Empty, false, value, true) as TableNamedOrders).Add(new OrderListItem(order), "Order #", value, order.ID.ToString());
    }

    private void on_oco(AdvisedValue value)
    {
      // "A_OCO_B" splits into legs "A" and "B"; empty pieces from leading or trailing separators
      // are dropped before the count check.
      var drafts = createDrafts(value.Item.Split(new string[] { "_OCO_" }, StringSplitOptions.RemoveEmptyEntries));
      if (drafts.Length != 2)
        throw new DDEException("OCO should contain 2 legs");

      var orders = TORLAFENClient.SendOCOOrders(drafts);
      // Only the first leg's ID is returned and registered.
      registerOrder(value, orders[0]);
    }

    /// <summary>
    /// The text before _LINKED_ is the main order; the text after it is one linked order or two
    /// legs joined by _OCO_.
    /// </summary>
    private void on_bracket(AdvisedValue value)
    {
      var strDrafts = value.Item.Split(new string[] { "_LINKED_" }, StringSplitOptions.RemoveEmptyEntries);
      if (strDrafts.Length != 2)
        throw new DDEException("Bracket should contain one main order and linked order or OCO");

      var linked = strDrafts[1].Split(new string[] { "_OCO_" }, StringSplitOptions.RemoveEmptyEntries);
      NewOrderDraft[] drafts;
      if(linked.Length==1)
        drafts = createDrafts(new string[] { strDrafts[0], linked[0] });
      else
        drafts = createDrafts(new string[] { strDrafts[0], linked[0], linked[1] });

      Order[] orders;
      // Two drafts use the single-link overload; three use the overload with two linked legs.
      if (drafts.Length == 2)
        orders = TORLAFENClient.SendLinkedOrders(drafts[0], drafts[1]);
      else
        orders = TORLAFENClient.SendLinkedOrders(drafts[0], drafts[1], drafts[2]);
      registerOrder(value, orders[0]);
    }

    private void on_cxl(AdvisedValue value)
    {
      // створюємо фільтр для відбору активних ордерів
      Filter<AbstractOrderListItem> filter = new NoFilter<AbstractOrderListItem>();
      // Empty item text or "all" in any case leaves the no-op filter, so every active order is
      // cancelled; any other text is read as a filter expression over the standard order view.
      if (!string.IsNullOrEmpty(value.Item) && value.Item.ToLower() != "all")
        filter = new FilterDescription<AbstractOrderListItem>(value.Item, Singleton<StandardOrderView>.Instance, TableOrders.SmartFilter, null).CreateFilter();

      int count=0;
      // Finished orders are skipped. The count is of cancel requests issued, not of cancels
      // confirmed, and it is returned as Data.
      foreach (Order order in TORLAFENClient.Global.Orders)
        if (!order.IsFinalState && filter.Test(new OrderListItem(order)))
        {
          count++;
          TORLAFENClient.Global.CancelOrder(order);
        }
      value.Data = count.ToString();
    }

    /// <summary>
    /// Parses Side_Qty_Contract_Type, then optional price or prices, flags, BY account, RELEASE
    /// time, CANCEL time and a comment, in that fixed order. Each field is one underscore-separated
    /// piece, so no field can contain an underscore. Example: "Buy_2_X_T_10.5" fills side Buy,
    /// quantity 2, contract X, type T and one price when T needs one.
    /// </summary>
    private NewOrderDraft createDraft(string Description)
    {
      string[] strOrder = Description.Split('_');
      if (strOrder.Length < 4)
        throw new DDEException("Invalid order: {0}", Description);

      NewOrderDraft r = TORLAFENClient.Global.CreateDraft();
      r.Side = EnumParse<TORLAFEN.Data.OrderSide>(strOrder[0]);

      int iqty;
      if (!int.TryParse(strOrder[1], out iqty))
        throw new DDEException("Invalid quantity: {0}", strOrder[1]);
      r.Quantity = iqty;

      // Contract symbols are looked up in upper case, so "x" finds X.
      r.Contract = TORLAFENClient.Global.Contracts[strOrder[2].ToUpper()];
      if (r.Contract == null)
        throw new DDEException("Unknown contract: {0}", strOrder[2]);
      r.Type = EnumParse<TORLAFEN.Data.OrderType>(strOrder[3]);
      // The default account is set first and may be replaced later by a BY clause.
      Hub.Instance.SetAccount(r);

      // The order type decides how many price fields follow the type: none, one or two.
      int pCnt = OrderDraft.GetPriceCount(r.Type);
      if (strOrder.Length > 4)
      {
        int pos = 4;

        if (pCnt > 0)
        {
          double price;
          if (!double.TryParse(strOrder[pos], NumberStyles.Number, DDECulture, out price))
            throw new DDEException("Invalid price: {0}", strOrder[pos]);
          r.Price = price;
          pos++;

          if (pCnt > 1)
          {
            if (!double.TryParse(strOrder[pos], NumberStyles.Number, DDECulture, out price))
              throw new DDEException("Invalid price: {0}", strOrder[pos]);
            r.Price2 = price;
            pos++;
          }
        }

        // Flags are optional: a field that is not an exact flag name is left for BY, RELEASE,
        // CANCEL or the comment.
        if (pos < strOrder.Length)
        {
          OrderFlags flags = default(OrderFlags);
          if (TryEnumParse<TORLAFEN.Data.OrderFlags>(strOrder[pos], ref flags))
          {
            r.Flags = flags;
            pos++;
          }
        }

        // BY takes the next field as an account or block spec; the account's asset class must
        // match the contract's.
        if (pos<strOrder.Length && strOrder[pos]=="BY")
        {
          IAccountOrBlock _aob = FindAccount(strOrder[pos + 1]);
          if (_aob == null)
            throw new DDEException("Unknown account or block: {0}", strOrder[pos + 1]);
          if (AssetClassConditions.GetAssetClass(_aob) != AssetClassConditions.GetAssetClass(r.Contract))
            throw new DDEException("Incompatible asset classes of account {0} and contract {1}", strOrder[pos + 1], r.Contract);
          Hub.Instance.SetAccount(r, _aob);
          pos+=2;
        }

        // RELEASE needs a following field, read as local time and stored in UTC; CANCEL below
        // works the same way.
        if (pos<strOrder.Length-1 && strOrder[pos] == "RELEASE")
        {
          DateTime dt;
          if (!DateTime.TryParse(strOrder[pos + 1], out dt))
            throw new DDEException("Invalid release time format: {0}", strOrder[pos + 1]);
          r.Start = dt.ToUniversalTime();
          pos+=2;
        }

        if (pos<strOrder.Length-1 && strOrder[pos] == "CANCEL")
        {
          DateTime dt;
          if (!DateTime.TryParse(strOrder[pos + 1], out dt))
            throw new DDEException("Invalid cancel time format: {0}", strOrder[pos + 1]);
          r.End = dt.ToUniversalTime();
          pos+=2;
        }

        // Only one remaining field becomes the comment, prefixed "DDE:". Without it the plain
        // DDE_COMMENT is used, but a four-field order gets no comment from this method.
        if (pos<strOrder.Length)
          r.Comments = "DDE:" + strOrder[pos];
        else
          r.Comments = DDE_COMMENT;
      }
      else
        if (OrderDraft.GetPriceCount(r.Type) > 0)
        throw new DDEException("Prices are not found");

      // Final check by the draft itself; any invalid parts are listed in the error.
      OrderParts invalidParts = r.GetInvalidParts();
      if (invalidParts != 0)
        throw new DDEException("Invalid order parts: {0}", invalidParts.ToString());

      return r;
    }

    /// <summary>
    /// Tries the hub lookup first and keeps it only on an exact spec match, then scans the
    /// available accounts comparing specs without regard to case.
    /// </summary>
    public static IAccountOrBlock FindAccount(string p)
    {
      IAccountOrBlock _aob = Hub.Instance.FindAccount(p);
      if (_aob != null && _aob.Spec == p)
        return _aob;

      p = p.ToUpper();
      foreach(IAccountOrBlock item in Hub.Instance.AvailableAccounts)
        if (item!=null && item.Spec.ToUpper()==p)
          return item;
      return null;
    }

    /// <summary>
    /// Case-sensitive Enum.Parse, which also accepts numeric and comma-joined values; failures are
    /// rethrown as DDEException naming the enum.
    /// </summary>
    private T EnumParse<T>(string text)
    {
      try { return (T)Enum.Parse(typeof(T), text); }
      catch { throw new DDEException("Unknown value '{0}' of enumeration '{1}'", text, typeof(T).Name); }
    }
    /// <summary>
    /// Unlike EnumParse, only an exact single member name matches here; numbers and combined names
    /// return false and leave res unchanged.
    /// </summary>
    private bool TryEnumParse<T>(string text, ref T res)
    {
      foreach(T item in Enum.GetValues(typeof(T)))
        if (item.ToString() == text)
        {
          res = item;
          return true;
        }
      return false;
    }
    /// <summary>
    /// Brings the net position to a target with one market order. Name is the contract, Params[0]
    /// the target and the optional Params[1] an account. Example: net 3 plus a pending MKT buy of 5
    /// with 2 filled counts as 6; a target of 10 sends Buy 4.
    /// </summary>
    private void on_desired(AdvisedValue value)
    {
      Contract contract = TORLAFENClient.Global.Contracts[value.Name];
      if (contract==null)
      {
        value.Data = Resources.Localize("Unknown contract: {0}", value.Name);
        return;
      }

      if (value.Params.Length == 0)
      {
        value.Data = Resources.Localize("Desired position is not found");
        return;
      }

      int newPosition = 0;
      if (!int.TryParse(value.Params[0], out newPosition))
      {
        value.Data = Resources.Localize("Invalid desired position: {0}", value.Params[0]);
        return;
      }

      // Without an account parameter, the account selected for this contract is used.
      IAccountOrBlock account = Hub.Instance.SelectedAccount.Value[contract];
      if (value.Params.Length > 1)
      {
        // This lookup has no case-insensitive fallback, unlike the static FindAccount.
        account = Hub.Instance.FindAccount(value.Params[1]);
        if (account == null)
        {
          value.Data = Resources.Localize("Unknown account or block: {0}", value.Params[1]);
          return;
        }
      }

      int oldPosition = 0;
      IPositionWrapper w = account.AvgPositions[contract];
      if (w != null)
        oldPosition = w.Net.Volume;

      // Unfilled quantity of active market orders on the same position contract and account is
      // added with its sign, so repeated requests do not send the same difference twice.
      foreach (Order order in TORLAFENClient.Orders)
        if (order.Type == OrderType.MKT &&
          !order.IsFinalState &&
          order.Contract.PositionContract == contract.PositionContract &&
          Hub.AccountFilter(account, order.Account))
          oldPosition += (order.Side == OrderSide.Buy ? 1 : -1) * (order.Quantity - order.Fills.TotalQuantity);

      if (oldPosition != newPosition)
      {
        int diff = newPosition - oldPosition;

        NewOrderDraft order = TORLAFENClient.CreateDraft();
        order.Contract = contract;
        order.Side = diff > 0 ? OrderSide.Buy : OrderSide.Sell;
        order.Quantity = Math.Abs(diff);
        order.Type = OrderType.MKT;
        order.Comments = DDE_COMMENT;
        Hub.Instance.SetAccount(order, account);

        Order res = TORLAFENClient.SendOrder(order);
        // The client receives the sent order's text form.
        value.Data = res.ToString();
      }
      else
        value.Data = Resources.Localize("no new order");
    }
    #region helper functions
    /// <summary>
    /// Swaps the current culture's group and decimal separators for the OS culture's. Example:
    /// current "," and "." with OS " " and "," turns "1,234.5" into "1 234,5".
    /// </summary>
    public static string CultureConvert(string number)
    {
      return number.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, DDECulture.NumberFormat.NumberGroupSeparator).Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, DDECulture.NumberFormat.NumberDecimalSeparator);
    }

    /// <summary>
    /// Shadows the API type name inside this class, so TORLAFENClient.SendOrder and the like go to
    /// the global client instance.
    /// </summary>
    private API.TORLAFENClient TORLAFENClient
    {
      get { return API.TORLAFENClient.Global; }
    }
    #endregion helper functions
    #region DragDrop

    /// <summary>
    /// Регистрирует плагин для организации Drag&amp;Drop при добавлении каждой новой панели.
    /// </summary>
    public void InitializeDragDrop()
    {
      ViewManager.Manager.ViewAdded += new ViewManager.ViewEvent(Manager_ViewAdded);
    }

    /// <summary>
    /// Метод позволяет регистрировать обработчики событий для IDropDragDdeLinkView
    /// </summary>
    private void Manager_ViewAdded(BasePanel panel)
    {
      // Only panels that support DDE links get a reference to this manager.
      IDropDragDdeLinkView drag_panel = panel as IDropDragDdeLinkView;
      if (drag_panel != null) drag_panel.Initialize(this);
    }
    /// <summary>
    /// Builds "=service|handler!id?field"; for example service "svc", handler "quote", id "X" and
    /// field "Last" give "=svc|quote!X?Last". The cell part is put in single quotes when it holds a
    /// special character or the id starts with a digit.
    /// </summary>
    private string CreateLinkFormula(string id, string handler, string field)
    {
      string cell = id + "?" + field;
      if (cell.IndexOfAny(new char[] { ' ', '%', '-', '#', ',', '.', '/', '+', '*', '^', '(', ')', '!', '~' }) > -1 || ('0' <= id[0] && id[0] <= '9'))
        cell = "'" + cell + "'";
      return string.Format("={0}|{1}!{2}", _Link.ServiceName, handler, cell);
    }
    /// <summary>
    /// Регистрирует обработчик события drag для listview, который поддерживает DDE
    /// </summary>
    public void Register<T, TExtList>(BaseExtListView<T, TExtList> listView, BRIRETO.Filtering.Fields.Field<T, string>.ReadCallback idField, string handler, params string[] constantFields) where T : class where TExtList : TORLAFEN.UI.View.BaseExtList<T>, new()
    {
      // Same drag handler with no converted data.
      Register<T, T, TExtList>(listView, idField, handler, null, constantFields);
    }

    /// <summary>
    /// On drag, builds one line per selected object with cells joined by the culture's list
    /// separator. The header text holds quoted cell values and acc holds link formulas; holding
    /// Ctrl adds a first line of column titles to both. Cells for names in constantFields are
    /// copied as values rather than linked. The selected objects, and optionally their converted
    /// forms, go on the data object as typed data.
    /// </summary>
    public void Register<T, TData, TExtList>(BaseExtListView<T, TExtList> listView, BRIRETO.Filtering.Fields.Field<T, string>.ReadCallback idField, string handler, Converter<T, IEnumerable<TData>> dataConverter, params string[] constantFields) where T : class where TExtList : TORLAFEN.UI.View.BaseExtList<T>, new()
    {
      listView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(
      (c, e)=>
      {
      try
      {
        string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        // Ctrl must be the only modifier held; Ctrl with Shift does not add titles.
        bool io = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control;
        string header = string.Empty;
        string acc = string.Empty;
        if (io)
        {
          bool first = true;
          foreach (ColumnState cs in listView.ColumnStates)
          {
            if (cs.Visible)
            {
              if (!first)
              {
                header += sep;
                acc += sep;
              }
              else
                first = false;
              // Quotes are doubled inside a quoted cell, so a title such as a"b becomes "a""b".
              string item = "\"" + cs.Title.Replace("\"", "\"\"") + "\"";
              header += item;
              acc += item;
            }
          }
        }
        var objs = new List<T>(listView.SelectedObjects);
        foreach (T o in objs)
        {
          if (o == null) continue;
          if (!string.IsNullOrEmpty(header))
          {
            header += "\n";
            acc += "\n";
          }
          bool first = true;
          string id = idField(o);
          // Objects with an empty id add a line break but no cells.
          if (!string.IsNullOrEmpty(id))
            foreach (ColumnState cs in listView.ColumnStates)
            {
              if (cs.Visible)
              {
                IColumn<T> cv = listView.ColumnView[cs.Title];
                if (cv != null)
                {
                  if (!first)
                  {
                    header += sep;
                    acc += sep;
                  }
                  else
                    first = false;
                  string item = "\"" + (cv.GetString(o) ?? string.Empty).Replace("\"", "\"\"") + "\"";
                  header += item;
                  string link;
                  if (Array.IndexOf(constantFields, cs.Title) > -1)
                    link = item;
                  else
                  {
                    link = CreateLinkFormula(id, handler, cs.Title);
                    // A formula holding the list separator is quoted so it stays in one cell.
                    if (link.Contains(sep))
                      link = "\"" + link + "\"";
                  }
                  acc += link;
                }
              }
            }
        }
        // Link text is passed only while DDE is enabled; otherwise an empty string takes its
        // place.
        ExtDataObject data = new ExtDataObject(Enabled ? acc : string.Empty, header, true);
        // Stored under the list's runtime type, so a drop target can fetch List<T> directly.
        data.SetData(objs.GetType(), objs);
        if (dataConverter != null)
        {
          List<TData> convObjs = new List<TData>();
          foreach (T o in objs)
          {
            foreach (TData convo in dataConverter(o))
            {
              convObjs.Add(convo);
            }
          }
          data.SetData(convObjs.GetType(), convObjs);
        }
        listView.DoDragDrop(data, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move);
      }
      catch { /* It is non critical exception */ }
      }
      );
    }
    /// <summary>
    /// Создаёт обработчик события drag для InverseListView
    /// </summary>
    public void RegisterInverse<T, TExtList, TView>(InverseListView<T, TExtList, TView> listView, BRIRETO.Filtering.Fields.Field<T, string>.ReadCallback idField, string handler, params string[] constantFields) where T : class where TExtList : TORLAFEN.UI.View.BaseExtList<T>, new() where TView : ExtView<T>, new()
    {
      // For views that show one field per row and one object per column. Each selected row becomes
      // a line with one cell per object in the list, and Ctrl puts the row caption first. Link
      // cells are always quoted, and only Copy is offered.
      listView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(
      (c, e)=>
      {
      try
      {
        string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        bool io = System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control;
        string header = string.Empty;
        string acc = string.Empty;
        foreach (int i in listView.SelectedIndices)
        {
          System.Windows.Forms.ListViewItem item = listView.Items[i];
          if (!string.IsNullOrEmpty(header))
          {
            header += "\n";
            acc += "\n";
          }
          bool first = true;
          if (io)
          {
            first = false;
            header += "\"" + item.Text.Replace("\"", "\"\"") + "\"";
            acc += "\"" + item.Text.Replace("\"", "\"\"") + "\"";
          }
          foreach (T o in ((IEnumerable<T>)listView.List))
          {
            if(!first){
              header += sep;
              acc += sep;
            }
            else
              first = false;

            // TrimStart with an empty array trims whitespace, so indented captions still match
            // column names; blank captions add separators but no cell text.
            string caption = item.Text.TrimStart(new char[0]);
            if (caption.Trim() != string.Empty)
            {
              string id = idField(o);
              IColumn<T> cv = listView.ColumnView[caption];
              string value = "\"";
              if (cv != null)
                value += (cv.GetString(o) ?? string.Empty).Replace("\"", "\"\"");
              value += "\"";
              header += value;
              if (Array.IndexOf(constantFields, caption) > -1)
                acc += value;
              else
                acc += "\"" + CreateLinkFormula(id, handler, caption) + "\"";
            }
          }
        }
        listView.DoDragDrop(new ExtDataObject(Enabled ? acc : string.Empty, header, true), System.Windows.Forms.DragDropEffects.Copy);
      }
      catch { /* It is non critical exception */ }
      }
      );
    }
    #endregion DragDrop
  }
}
