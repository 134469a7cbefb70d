/*
 * Connects a DDE server conversation (the excel field) to the trading client. Each incoming
 * request or poke is routed by its topic name: first to a private method named topic plus
 * "_handler", found by reflection, otherwise to the handler collection field named topic plus "s".
 * Each collection turns an item into a contract, order, position, balance or fill through the
 * lookup delegate given in the constructor. Client events for prices, positions, order states,
 * fills, depth and user messages become change notifications on those collections. Open orders and
 * fills sit in numbered slots addressed as "idN", and errors are written back into the failing
 * value and broadcast to advised ERRORMSG cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.DDE.Tables;
using Account = TORLAFEN.API.Account;
using Contract = TORLAFEN.API.Contract;
using Currency = TORLAFEN.API.Currency;
using Fill = TORLAFEN.API.Fill;
using Order = TORLAFEN.API.Order;
using User = TORLAFEN.API.User;

namespace TORLAFEN.DDE
{
    internal class DdeApiIB
    {
        #region Initialization
        /// <summary>
        /// Field names matter beyond this constructor: FindHandlers maps topic "tik" to field
        /// "tiks", so renaming a field detaches its topic.
        /// </summary>
        public DdeApiIB()
        {
            contracts = new DdeHandlersT<ContractHandler>(this, FindContract);
            tiks = new DdeHandlersT<TikHandler>(this, FindContractAndSubscribe);
            ords = new DdeHandlersT<OrdHandler>(this, FindOrder);
            accts = new DdeHandlersT<AcctHandler>(this, FindAccPosContract);
            bals = new DdeHandlersT<BalanceHandler>(this, FindBalance);
            execs = new DdeHandlersT<ExecHandler>(this, FindExecution);
            mktDepths = new DdeHandlersT<MktDepthHandler>(this, FindContractAndDOM);
        }

        /// <summary>
        /// The setter acts only when the value changes, so setting the same value twice never
        /// attaches handlers twice.
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    if (_Enabled)
                    {
                        excel.Connected += excel_Connected;
                        excel.Disconnected += excel_Disconnected;
                        excel.Received += excel_Received;
                        excel.Request += excel_Request;
                        excel.Unadvised += excel_Unadvised;
                        excel.UnknownCommand += excel_UnknownCommand;
                        TORLAFENClient.OnLoginComplete += torlafen_OnLoginComplete;
                        TORLAFENClient.OnLoginFailed += torlafen_OnLoginFailed;
                        TORLAFENClient.OnDisconnected += torlafen_OnDisconnected;
                        // Listening only starts once the session is fully connected; otherwise
                        // torlafen_OnLoginComplete starts it after login.
                        if (TORLAFENClient.CompleteConnected)
                        {
                            excel.StartListen();
                        }
                    }
                    else
                    {
                        excel.StopListen();
                        excel.Received -= excel_Received;
                        excel.Request -= excel_Request;
                        excel.Connected -= excel_Connected;
                        excel.Disconnected -= excel_Disconnected;
                        excel.Unadvised -= excel_Unadvised;
                        excel.UnknownCommand -= excel_UnknownCommand;
                        // TORLAFENClient reads TORLAFENClient.Global, which is checked here before
                        // detaching session handlers.
                        if (TORLAFENClient != null)
                        {
                            TORLAFENClient.OnLoginComplete -= torlafen_OnLoginComplete;
                            TORLAFENClient.OnLoginFailed -= torlafen_OnLoginFailed;
                            TORLAFENClient.OnDisconnected -= torlafen_OnDisconnected;
                        }
                    }
                }
            }
        }

        public TORLAFENClient TORLAFENClient { get { return TORLAFENClient.Global; } }

        /// <summary>
        /// An order's position in open_orders gives its 1-based "idN" item, which FindOpenOrder
        /// reads, so only non-final orders with a positive ID get slots.
        /// </summary>
        private void Load()
        {
            open_orders.Clear();
            foreach (Order o in TORLAFENClient.Orders)
            {
                if (!o.IsFinalState && o.ID > 0)
                {
                    open_orders.Add(o);
                }
            }
            ExecList.OrderList = TORLAFENClient.Orders;
            PosList.Account = Hub.Instance.SelectedAccount.Value;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Client data events are attached for each DDE conversation and detached in
        /// excel_Disconnected. Load runs here only if the session is already fully connected.
        /// </summary>
        private void excel_Connected(object sender, EventArgs e)
        {
            TORLAFENClient.OnPriceChanged += torlafen_OnPriceChanged;
            TORLAFENClient.OnAvgPositionChanged += torlafen_OnAvgPositionChanged;
            TORLAFENClient.OnOrderStateChanged += torlafen_OnOrderStateChanged;
            TORLAFENClient.OnCommandUpdated += torlafen_OnCommandUpdated;
            TORLAFENClient.OnOrderFilled += torlafen_OnOrderFilled;
            TORLAFENClient.OnUserMessage += torlafen_OnUserMessage;
            TORLAFENClient.OnDOMChanged += torlafen_OnDOMChanged;
            if (TORLAFENClient.CompleteConnected)
                Load();
            if (Connected != null)
                Connected(this, EventArgs.Empty);
        }

        /// <summary>
        /// After the Disconnected event is raised, the listed collections drop all their advised
        /// values.
        /// </summary>
        private void excel_Disconnected(object sender, EventArgs e)
        {
            TORLAFENClient.OnPriceChanged -= torlafen_OnPriceChanged;
            TORLAFENClient.OnAvgPositionChanged -= torlafen_OnAvgPositionChanged;
            TORLAFENClient.OnOrderStateChanged -= torlafen_OnOrderStateChanged;
            TORLAFENClient.OnCommandUpdated -= torlafen_OnCommandUpdated;
            TORLAFENClient.OnOrderFilled -= torlafen_OnOrderFilled;
            TORLAFENClient.OnUserMessage -= torlafen_OnUserMessage;
            TORLAFENClient.OnDOMChanged -= torlafen_OnDOMChanged;
            if (Disconnected != null)
                Disconnected(this, EventArgs.Empty);
            contracts.UnadviseAll();
            tiks.UnadviseAll();
            ords.UnadviseAll();
            accts.UnadviseAll();
            execs.UnadviseAll();
            mktDepths.UnadviseAll();
        }

        /// <summary>
        /// On failure, process has already replaced args.Data with the error message, and
        /// RaiseError then broadcasts it.
        /// </summary>
        private void excel_Received(DdeConnection sender, AdvisedValue args)
        {
            if (!process(args))
                RaiseError(args.Topic, args.Item, args.Data);
        }

        private void excel_Request(DdeConnection sender, AdvisedValue args)
        {
            if (!process(args))
                RaiseError(args.Topic, args.Item, args.Data);
        }

        /// <summary>
        /// A topic-specific method is tried first; for example, topic "err" invokes err_unadvise.
        /// </summary>
        private void excel_Unadvised(DdeConnection sender, AdvisedValue args)
        {
            if (TryCallMethodHandler(args, "_unadvise", args))
                return;
            DdeHandlers handler = FindHandlers(args);
            if (handler != null)
                handler.Unadvise(args);
        }

        /// <summary>
        /// The command code is shown in hex, so 255 appears as "FF".
        /// </summary>
        private void excel_UnknownCommand(DdeConnection sender, int cmd)
        {
            RaiseError(string.Empty, string.Empty,
                string.Format("Unknown DDE command: " + cmd.ToString("X")));
        }

        /// <summary>
        /// Login can complete while the bridge is disabled, so listening starts only if Enabled is
        /// set.
        /// </summary>
        private void torlafen_OnLoginComplete()
        {
            if (Enabled)
            {
                excel.StartListen();                
            }
        }

        private void torlafen_OnLoginFailed(FailReason Reason)
        {
        }

        /// <summary>
        /// Listening stops on any session disconnect, whether or not it was unexpected.
        /// </summary>
        private void torlafen_OnDisconnected(bool Unexpected)
        {
            excel.StopListen();
        }

        /// <summary>
        /// Besides tick cells, the selected account's average position for the contract is
        /// refreshed, but only if one exists.
        /// </summary>
        private void torlafen_OnPriceChanged(Contract Contract, Price Price)
        {
            tiks.CoreChanged(Contract);
            IPositionWrapper position = Hub.Instance.SelectedAccount.Value.AvgPositions[Contract];
            if (position != null)
                accts.CoreChanged(position);
        }

        /// <summary>
        /// Only accounts that pass the selected-account filter are handled. A position newly
        /// accepted by PosList is published under "id" plus the new count, so the third position
        /// becomes "id3". Known positions only get a change notification.
        /// </summary>
        private void torlafen_OnAvgPositionChanged(Account Account, TORLAFEN.API.Position ContractPosition)
        {
            if (ContractPosition != null && Hub.AccountFilter(Hub.Instance.SelectedAccount.Value, Account))
            {
                IPositionWrapper position = Hub.Instance.SelectedAccount.Value.AvgPositions[ContractPosition.Contract];
                if (PosList.TryAdd(position))
                    accts.RefreshDelayedCore("id" + PosList.Count, position);
                else
                    accts.CoreChanged(position);
            }
        }

        /// <summary>
        /// Sent orders are bound to the item named by their Comments text. Final orders leave a
        /// null in their slot instead of being removed, so later orders keep their "idN". New live
        /// orders fill the first free slot: with slots [A, null, C], order D goes to index 1 and is
        /// published as "id2".
        /// </summary>
        private void torlafen_OnOrderStateChanged(Order Order, OrderState OldOrderState)
        {
            if (Order.CurrentState == OrderState.Sent)
                ords.RefreshDelayedCore(Order.Comments, Order);
            ords.CoreChanged(Order);

            int i = open_orders.IndexOf(Order);
            if (Order.IsFinalState)
            {
                if (i > -1)
                {
                    ords.RefreshDelayedCore("id" + (i + 1), null);
                    open_orders[i] = null;
                }
            }
            else
            {
                if (Order.ID > 0 && i == -1)
                {
                    int nextId = SkippedOpenOrderID;
                    ords.RefreshDelayedCore("id" + (nextId + 1), Order);
                    if (nextId == open_orders.Count)
                        open_orders.Add(Order);
                    else
                        open_orders[nextId] = Order;
                }
            }
        }

        /// <summary>
        /// SubmitOrder command updates are skipped, and every other command type refreshes the
        /// order's cells.
        /// </summary>
        private void torlafen_OnCommandUpdated(Order Order, Command Command)
        {
            if (Command.Type != CommandType.SubmitOrder)
                ords.CoreChanged(Order);
        }

        /// <summary>
        /// nextId is read before TryAdd, so it is the 0-based index of the added fill: the first
        /// fill is published as "id0", unlike the 1-based open-order slots.
        /// </summary>
        private void torlafen_OnOrderFilled(Order Order, Fill Fill)
        {
            ords.CoreChanged(Order);
            if (Fill.Active)
            {
                int nextId = ExecList.Count;
                if (ExecList.TryAdd(Order, Fill))
                {
                    execs.RefreshDelayedCore("id" + nextId, Fill);
                }
            }
            execs.CoreChanged(Fill);
        }

        /// <summary>
        /// The initial text is what a MSG request gets before any user message arrives.
        /// </summary>
        private string LastNews = "TORLAFEN News";
        /// <summary>
        /// The message is pushed to the advised MSG value only after a "SUB" item has been
        /// requested.
        /// </summary>
        private void torlafen_OnUserMessage(User User, string Message)
        {
            LastNews = Message;
            if (NewsSubscribed && NewsMsgValue != null)
                NewsMsgValue.Data = LastNews;
        }

        private void torlafen_OnDOMChanged(Contract Contract)
        {
            mktDepths.CoreChanged(Contract);
        }

        #endregion

        #region Support functions

        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event ErrorEventHandler Error;
        /// <summary>
        /// Subscribers to Error are notified first, then every advised ERRORMSG cell receives the
        /// same text.
        /// </summary>
        private void RaiseError(string Topic, string Item, string Data)
        {
            if (Error != null)
                Error(this, Topic, Item, Data);
            err_broadcast(Data);
        }

        private DdeHandlers FindHandlers(AdvisedValue args)
        {
            return FindHandlers(args.Topic);
        }
        
        /// <summary>
        /// The lookup is by exact, case-sensitive field name. Any topic without a matching
        /// DdeHandlers field yields null.
        /// </summary>
        private DdeHandlers FindHandlers(string Topic)
        {
            FieldInfo fi = GetType().GetField(Topic + "s", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi != null)
                return fi.GetValue(this) as DdeHandlers;
            return null;
        }

        /// <summary>
        /// The method is invoked with lst as its arguments. Exceptions it throws arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        private bool TryCallMethodHandler(AdvisedValue args, string postfix, params object[] lst)
        {
            MethodInfo mi = GetType().GetMethod(args.Topic + postfix, BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi != null)
            {
                mi.Invoke(this, lst);
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the bridge is disabled, every value is reported as handled and nothing is done. An
        /// unknown topic throws, so its message ends up in args.Data like any other failure.
        /// </summary>
        private bool process(AdvisedValue args)
        {
            if (!Enabled)
                return true;
            try
            {
                if (TryCallMethodHandler(args, "_handler", args))
                {
                    return true;
                }
                else
                {
                    DdeHandlers handler = FindHandlers(args);
                    if (handler != null)
                    {
                        handler.Execute(args);
                        return true;
                    }
                    else
                        throw new Exception("Unknown topic");
                }
            }
            catch (TargetInvocationException x)
            {
                // The wrapper is unwrapped so the handler's own message is shown, not the
                // reflection wrapper's.
                args.Data = x.InnerException.Message;
                return false;
            }
            catch (Exception x)
            {
                args.Data = x.Message;
                return false;
            }
        }
        #endregion

        #region Topic implementations
        #region Contract
        /// <summary>
        /// Characters 4 and 5 of expiry give the month and character 3 gives a single year digit.
        /// Month 6 picks "M" from the month letters, so base "ES" with year digit 4 gives "ESM4". A
        /// month outside 1–12 throws.
        /// </summary>
        internal Contract RawFindContract(string basesymbol, string expiry)
        {
            int mm = int.Parse(expiry.Substring(4, 2));
            int fy = int.Parse(expiry.Substring(3, 1));
            return TORLAFEN.API.UI.APITools.GetContractOrNearest(string.Format("{0}{1}{2}", basesymbol, "FGHJKMNQUVXZ"[mm - 1], fy));
        }

        /// <summary>
        /// An exact symbol match is returned first. Fallbacks apply only when id is non-empty. A
        /// plain symbol is looked up without its last two characters, so a six-character symbol is
        /// searched by its first four. The form base_FUT_expiry goes to RawFindContract, and any
        /// other second part throws.
        /// </summary>
        private object FindContract(string id, string symbol)
        {
            Contract c = TORLAFENClient.Global.Contracts[symbol];
            if (c != null)
                return c;
            else if (!string.IsNullOrEmpty(id))
            {
                string[] arr = symbol.Split('_');
                if (arr.Length == 1)
                {
                    if (symbol.Length > 2)
                        return TORLAFEN.API.UI.APITools.GetContractOrNearest(symbol.Substring(0, symbol.Length - 2));
                }
                else
                {
                    if (arr[1] != "FUT")
                        throw new Exception("TORLAFEN supports only FUT");
                    return RawFindContract(arr[0], arr[2]);
                }
            }

            return null;
        }
        #endregion

        #region Execution
        /// <summary>
        /// The filter is set on the shared ExecList before indexing, so each lookup depends on the
        /// filter passed with it.
        /// </summary>
        public object FindExecution(string id, string filter)
        {
            ExecList.Filter = filter;
            return ExecList[id];
        }

        #endregion

        #region Order
        /// <summary>
        /// A match on Comments wins when id is given. Otherwise a numeric cmt indexes the order
        /// list, and non-numeric text yields null.
        /// </summary>
        public object FindOrder(string id, string cmt)
        {
            if (!string.IsNullOrEmpty(id))
                foreach (Order o in TORLAFENClient.Orders)
                    if (o.Comments == id)
                        return o;

            int orderIndex = 0;
            if (int.TryParse(cmt, out orderIndex))
                return TORLAFENClient.Orders[orderIndex];

            return null;
        }
        #endregion

        /// <summary>
        /// The first two characters are dropped, so "id3" reads slot 2. A freed slot returns null,
        /// and a non-numeric suffix throws FormatException.
        /// </summary>
        internal object FindOpenOrder(string id)
        {
            int i = int.Parse(id.Substring(2)) - 1;
            if (i < open_orders.Count)
                return open_orders[i];

            return null;
        }

        public object FindOpenPosition(string id)
        {
            return PosList[id];
        }

        /// <summary>
        /// Market data is subscribed only when a contract was found.
        /// </summary>
        private object FindContractAndSubscribe(string id, string symbol)
        {
            Contract ret = FindContract(id, symbol) as Contract;
            if (ret != null)
                TORLAFENClient.Subscribe(ret, false);
            return ret;
        }

        #region Account
        /// <summary>
        /// When the symbol is not a contract, it is tried as a position key in PosList.
        /// </summary>
        private object FindAccPosContract(string id, string symbol)
        {
            Contract ret = FindContractAndSubscribe(id, symbol) as Contract;
            if (ret == null)
            {
                IPositionWrapper pos = PosList[symbol];
                if (pos != null)
                    return pos;
            }
            return ret;
        }
        #endregion

        #region Balance
        
        /// <summary>
        /// The symbol splits at its first underscore into account and currency. With no currency
        /// part the total balance is returned, and an unknown account or currency gives null.
        /// </summary>
        private object FindBalance(string id, string symbol)
        {
            string act;
            string cur;
            int idsep = symbol.IndexOf("_");
            if (idsep > -1)
            {
                act = symbol.Substring(0, idsep);
                cur = symbol.Substring(idsep+1);
            }
            else
            {
                act = symbol;
                cur = null;
            }
            IAccountOrBlock iao = Hub.Instance.FindAccount(act);
            if (iao == null)
                return null;
            if (string.IsNullOrEmpty(cur))
            {
                return iao.TotalBalance;
            }
            else
            {
                Currency c = TORLAFEN.API.TORLAFENClient.Global.Currencies[cur];
                if (c != null)
                    return iao.Balances[c];
            }
            return null;
        }
        #endregion

        #region News
        /// <summary>
        /// Item names match case-insensitively. SUB marks the subscription, MSG is remembered for
        /// later pushes, NEWSTYPE answers "1", and anything else answers empty.
        /// </summary>
        private void news_handler(AdvisedValue value)
        {
            string itm = value.Name.ToUpper();
            if (itm == "SUB")
            {
                NewsSubscribed = true;
                value.Data = "OK";
            }
            else if (itm == "MSG")
            {
                NewsMsgValue = value;
                value.Data = LastNews;
            }
            else if (itm == "NEWSTYPE")
                value.Data = "1";
            else
                value.Data = string.Empty;
        }
        bool NewsSubscribed = false;
        AdvisedValue NewsMsgValue;
        #endregion

        #region MarketDepth
        /// <summary>
        /// Depth is subscribed for whatever FindContract returns.
        /// </summary>
        private object FindContractAndDOM(string id, string symbol)
        {
            Contract ret = FindContract(id, symbol) as Contract;
            TORLAFENClient.SubscribeDOM(ret);
            return ret;
        }
        #endregion

        #region Error
        /// <summary>
        /// ERRORMSG cells are kept once each and marked non-constant so err_broadcast can update
        /// them. Every other item gets a constant empty value.
        /// </summary>
        private bool err_handler(AdvisedValue val)
        {
            if (val.Name.ToUpper() == "ERRORMSG")
            {
                val.Data = LastError;
                val.Constant = false;
                if (!err_values.Contains(val))
                    err_values.Add(val);
            }
            else
            {
                val.Data = string.Empty;
                val.Constant = true;
            }
            return true;
        }

        private void err_unadvise(AdvisedValue val)
        {
            err_values.Remove(val);
        }

        private string LastError = string.Empty;
        private ArrayList err_values = new ArrayList();
        /// <summary>
        /// LastError is stored as well, so cells advised later start with the latest error.
        /// </summary>
        private void err_broadcast(string err)
        {
            LastError = err;
            foreach (AdvisedValue val in err_values)
            {
                val.Data = LastError;
                val.Constant = false;
            }
        }
        #endregion

        #region RefreshRate
        /// <summary>
        /// Every item is acknowledged with a constant "OK".
        /// </summary>
        private bool refreshRate_handler(AdvisedValue val)
        {
            val.Data = "OK";
            val.Constant = true;
            return true;
        }
        #endregion

        #region OpenOrders
        private ExecList ExecList = new ExecList();
        private PositionList PosList = new PositionList();

        /// <summary>
        /// Slots may hold null after an order reaches a final state, and list positions double as
        /// "idN" numbers.
        /// </summary>
        private ArrayList open_orders = new ArrayList();
        /// <summary>
        /// Returns the first null slot, or Count when none is free, which means append.
        /// </summary>
        private int SkippedOpenOrderID
        {
            get
            {
                for (int i = 0; i < open_orders.Count; i++)
                {
                    if (open_orders[i] == null)
                        return i;
                }
                return open_orders.Count;
            }
        }
        #endregion

        #endregion

        #region ExecPosTables
        private DdeHandlersT<ContractHandler> contracts;
        private DdeHandlersT<TikHandler> tiks;
        private DdeHandlersT<OrdHandler> ords;
        private DdeHandlersT<AcctHandler> accts;
        private DdeHandlersT<BalanceHandler> bals;
        private DdeHandlersT<ExecHandler> execs;

        private DdeHandlersT<MktDepthHandler> mktDepths;
        #endregion

        private bool _Enabled;
        /// <summary>
        /// One DDE connection serves every topic, and Enabled starts and stops its listening.
        /// </summary>
        private DdeConnection excel = new DdeConnection();
    }
}
