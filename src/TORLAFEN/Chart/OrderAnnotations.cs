/*
 * Supplies chart annotations for the orders, commands and fills of one symbol, where the symbol is
 * taken from the attached History series. Get builds the whole set for a time range. When
 * AnchorToHighLow is on, orders and commands are grouped into per-bar aggregates, and when
 * Aggregated is on, fills are grouped the same way; both kinds of aggregate are kept in two sorted
 * tables keyed by aligned bar time. After Activate subscribes to the global client events, the
 * handlers keep subscribers current incrementally through the Add, Remove, Changed and
 * AnnotationChanged events, and VisibleOrders records which orders were already added. Get stores
 * the timeframe and alignment that the aggregate lookups use, so incremental grouping matches the
 * chart only after Get has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart
{
    /// <summary>
    /// Holds the display and filter settings and is also the source of annotation events; every
    /// setting setter raises Changed, and the annotations it creates receive this instance.
    /// </summary>
    public class OrderAnnotations : IAutoAnnotationProvider, IDisposable
    {
        /// <summary>
        /// If true then orders are shown by default, e.g. after plugin installation; otherwise orders are hidden.
        /// </summary>
        public static bool DefaultVisible = true;

        /// <summary>
        /// Visible starts from the static DefaultVisible as it stands at construction time, so
        /// changing DefaultVisible later affects only instances created afterwards, including those
        /// made by Clone.
        /// </summary>
        public OrderAnnotations()
        {
            _Visible = DefaultVisible;
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose only removes the event subscriptions; the order and aggregate tables are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            Deactivate();
        }

        #endregion

        #region private Hook, Unhook

        /// <summary>
        /// Guards against subscribing twice, since adding the same handler again would make each
        /// client event call it twice.
        /// </summary>
        bool Hooked;

        private void Hook()
        {
            if (!Hooked)
            {
                // While hooked, the global client holds delegates to this instance, so Deactivate
                // or Dispose is needed to detach it.
                TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
                TORLAFENClient.Global.OnCommandUpdated += new OnCommandUpdatedEvent(Global_OnCommandUpdated);
                TORLAFENClient.Global.OnOrderStateChanged += new OnOrderStateChangedEvent(Global_OnOrderStateChanged);
                TORLAFENClient.Global.OnOrderFilled += new OnOrderFilledEvent(Global_OnOrderFilled);
                Hooked = true;
            }
        }
        private void Unhook()
        {
            if (Hooked)
            {
                // Removing with freshly created delegates works because delegate equality compares
                // target and method, not the delegate object.
                TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Global_OnLoginComplete);
                TORLAFENClient.Global.OnCommandUpdated -= new OnCommandUpdatedEvent(Global_OnCommandUpdated);
                TORLAFENClient.Global.OnOrderStateChanged -= new OnOrderStateChangedEvent(Global_OnOrderStateChanged);
                TORLAFENClient.Global.OnOrderFilled -= new OnOrderFilledEvent(Global_OnOrderFilled);
                Hooked = false;
            }
        }

        #endregion

        #region Format methods to get strings & tags

        /// <summary>
        /// These tag names are the keys sent with Remove and AnnotationChanged and are listed by
        /// TagNames. The values sent with them are Order.ID, Command.ID, Fill.ID and an aggregate's
        /// bar point, respectively.
        /// </summary>
        internal const string OrderIDTag = "Order ID";
        internal const string CmdIDTag = "Ticket#";
        internal const string FillIDTag = "Fill ID";
        internal const string DateTimeTag = "Agg. Date/Time";

        /// <summary>
        /// Gets description of fill to append it to annotation
        /// </summary>
        /// <param name="Fill">Fill</param>
        /// <returns>Text description of fill</returns>
        public string FormatText(Fill Fill)
        {
            // With triangles no text is shown. Otherwise Full or Price selects the fill's full
            // text, and without either only the quantity is shown.
            if (FillsAsTriangle) return string.Empty;
            if (Full || Price) return Fill.ToString();
            else return Fill.Quantity.ToString();
        }

        /// <summary>
        /// Gets description of quantity & price to append it to aggregated order annotation
        /// </summary>
        /// <param name="Order">Order which is described</param>
        /// <param name="Qty">Quantity of orders</param>
        /// <param name="_Price">Average Price of orders</param>
        /// <returns>Text description of quantity&price</returns>
        public string FormatText(Order Order, int Qty, double _Price)
        {
            // Full shows price even when it is zero or negative, whereas Price alone needs a
            // positive average. For example, Qty 3 with _Price 101.25 gives "3@" followed by
            // 101.25 formatted for the order's contract, while _Price 0 with only Price on gives
            // just "3".
            if (Full || (Price && _Price > 0))
                return string.Format("{0}@{1}", Qty, TORLAFEN.API.UI.Global.GlobalConfig.AvgCustomPriceFormat.PriceToString(Order.Contract, _Price));
            else return Qty.ToString();
        }

        /// <summary>
        /// Gets description of command to append it to annotation
        /// </summary>
        /// <param name="Order">Order which relates to command</param>
        /// <param name="Command">Command</param>
        /// <returns>Text description of command</returns>
        public string FormatText(Order Order, Command Command)
        {
            // Each piece is appended with a trailing space, and the last space is trimmed at the
            // end.
            string Ret = string.Empty;
            // A command whose ID equals the order's ticket number is described as the order
            // itself. In that case "#" shows Order.ID and Full uses the order's text, and the
            // "Ord:" prefix is only added for other commands.
            if (Order.TicketNumber == Command.ID)
            {
                if (Ticket) Ret += "#" + Order.ID.ToString() + " ";
                if (Full) Ret += Order.ToString() + " ";
            }
            else
            {
                if (OrderID) Ret += "Ord: " + Order.ID.ToString() + " ";
                if (Ticket) Ret += "#" + Command.ID.ToString() + " ";
                if (Full) Ret += Command.ToString() + " ";
            }
            // Under Full nothing more is added. Otherwise quantity is appended only when the
            // command has a version, and Price takes precedence over Type, so both are never shown
            // together.
            if (!Full)
            {
                if (Quantity && Command.Version != null) Ret += Command.Version.Quantity.ToString() + " ";
                if (Price) Ret += Order.TypePriceString + " ";
                else if (Type) Ret += Order.Type + " ";
            }
            // Trace: Ticket and Quantity on, the order's own ticket, order ID 57 and version
            // quantity 2 build "#57 2 ", which is trimmed to "#57 2". An empty result stays empty,
            // so Substring is never called on it.
            if (!string.IsNullOrEmpty(Ret)) Ret = Ret.Substring(0, Ret.Length - 1);
            return Ret;
        }

        /// <summary>
        /// Gets short description of command with side allocating to buy &lt;qty> &lt;contract> @ &lt;type> &lt;price> for orders or modify, cancel for others
        /// </summary>
        /// <param name="order">Order which relates to command</param>
        /// <param name="cmd">Command</param>
        /// <returns></returns>
        public static string OrderCommandShort(Order order, Command cmd)
        {
            // A command without a version yields only its type name.
            TORLAFEN.API.Version version = cmd.Version;
            if (version != null)
            {
                // The result is side, version quantity, contract and the version's type-price
                // string, separated by spaces.
                string ret = string.Format("{0} {1} {2} {3}", order.Side, version.Quantity, order.Contract, version.GetTypePriceString());
                // Only Modify commands get the "Modify to " prefix; other types keep the plain
                // text.
                if (cmd.Type == TORLAFEN.Data.CommandType.Modify)
                    ret = "Modify to " + ret;
                return ret;
            }
            return cmd.Type.ToString();       
        }

        /// <summary>
        /// Format tooptip of fill to show when user points cursor to corresponding annotation
        /// </summary>
        /// <param name="Fill">Fill</param>
        /// <returns>String to show in tooltip</returns>
        public string FormatTooltip(Fill Fill)
        {
            // Fill tooltips ignore the Format settings and always use the fill's full text.
            return Fill.ToString();
        }

        /// <summary>
        /// Format tooptip of fills to show when user points cursor to corresponding annotation
        /// </summary>
        /// <param name="Fills">Fills</param>
        /// <returns>String to show in tooltip</returns>
        public string FormatTooltip(IEnumerable<Fill> Fills)
        {
            // Only active fills are listed, one per line with no leading newline, so the result is
            // empty when no fill is active.
            String Ret = string.Empty;
            foreach (Fill fill in Fills )
                if (fill.Active)
                {
                    if (!string.IsNullOrEmpty(Ret)) Ret += "\n";
                    Ret += FormatTooltip(fill);
                }
            return Ret;
        }

        /// <summary>
        /// Gets tooltip of command to display when mouse points this command annotation
        /// </summary>
        /// <param name="Order">Order which relates to command</param>
        /// <param name="Command">Command which is to describe</param>
        /// <returns>String which describes command</returns>
        public string FormatTooltip(Order Order, Command Command)
        {
            String Ret = string.Empty;
            // Other commands use the short side/quantity/contract form. The order's own ticket
            // shows the order text with the total filled quantity on a second line.
            if (Command.ID != Order.TicketNumber)
                Ret = OrderCommandShort(Order, Command);
            else
                Ret = string.Format("{0}\n{1} fill(s)", Order, Order.Fills.TotalQuantity);
            return Ret;
        }

        #endregion

        #region IAutoAnnotationProvider.Configuration properties

        /// <summary>
        /// Every setting below follows one pattern: the setter assigns and raises Changed only when
        /// the value differs, so assigning the current value triggers no refresh.
        /// </summary>
        private StoredFont _Font = new StoredFont();
        /// <summary>
        /// Font of orders' annotations
        /// </summary>
        [XmlSerializable, DisplayName("Font"), Category("Appearance"), Description("Font of orders")]
        public StoredFont Font
        {
            get { return _Font; }
            set
            {
                if (_Font != value)
                {
                    _Font = value;
                    RaiseChanged();
                }
            }
        }

        private bool _AutoSize = false;
        /// <summary>
        /// Indicates whether arrows of orders has automatically calculated size
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Arrow AutoSize"), Category("Appearance"),
        Description("Indicates whether arrows of orders has automatically calculated size"), DefaultValue(false)]
        public bool AutoSize
        {
            get { return _AutoSize; }
            set
            {
                if (_AutoSize != value)
                {
                    _AutoSize = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// When on, Get and RaiseAdd put orders and commands into per-bar AggregatedOrderAnnotation
        /// buckets instead of separate OrderAnnotation objects.
        /// </summary>
        private bool _AnchorToHighLow = true;
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Place to High/Low"), Category("Appearance"),
        Description("Indicates whether order arrows are anchored to High/Low prices of corresponding bars"), DefaultValue(true)]
        public bool AnchorToHighLow
        {
            get { return _AnchorToHighLow; }
            set
            {
                if (_AnchorToHighLow != value)
                {
                    _AnchorToHighLow = value;
                    RaiseChanged();
                }
            }
        }

        private StoredColor _NormalForeColor = Color.Black;
        [XmlSerializable]
        [DisplayName("Normal Order"), Category("Color of Text"), Description("Text color of ordinary orders"),
        DefaultValue(typeof(StoredColor), "Black")]
        public StoredColor NormalForeColor
        {
            get { return _NormalForeColor; }
            set
            {
                if (_NormalForeColor != value)
                {
                    _NormalForeColor = value;
                    RaiseChanged();
                }
            }
        }

        private StoredColor _CancelForeColor = Color.DarkRed;
        [XmlSerializable, DisplayName("Cancel Command"), Category("Color of Text"), Description("Text color of cancel commands"),
        DefaultValue(typeof(StoredColor), "DarkRed")]
        public StoredColor CancelForeColor
        {
            get { return _CancelForeColor; }
            set
            {
                if (_CancelForeColor != value)
                {
                    _CancelForeColor = value;
                    RaiseChanged();
                }
            }
        }

        private StoredColor _ModifyForeColor = Color.DarkBlue;
        [XmlSerializable, DisplayName("Modify Command"), Category("Color of Text"), Description("Text color of modify commands"),
        DefaultValue(typeof(StoredColor), "DarkBlue")]
        public StoredColor ModifyForeColor
        {
            get { return _ModifyForeColor; }
            set
            {
                if (_ModifyForeColor != value)
                {
                    _ModifyForeColor = value;
                    RaiseChanged();
                }
            }
        }

        private StoredColor _BuyColor = Color.Green;
        [XmlSerializable, DisplayName("Back of Buy Order"), Category("Color of Text"), Description("Background color of buy orders"),
        DefaultValue(typeof(StoredColor), "Green")]
        public StoredColor BuyColor
        {
            get { return _BuyColor; }
            set
            {
                if (_BuyColor != value)
                {
                    _BuyColor = value;
                    RaiseChanged();
                }
            }
        }
        private StoredColor _SellColor = Color.Red;
        [XmlSerializable, DisplayName("Back of Sell Order"), Category("Color of Text"), Description("Background color of sell orders"),
        DefaultValue(typeof(StoredColor), "Red")]
        public StoredColor SellColor
        {
            get { return _SellColor; }
            set
            {
                if (_SellColor != value)
                {
                    _SellColor = value;
                    RaiseChanged();
                }
            }
        }

        private StoredColor _FillsForeColor = Color.Gray;
        [XmlSerializable, DisplayName("Color of Fills"), Category("Color of Text"), Description("Text color of fills"),
        DefaultValue(typeof(StoredColor), "Gray")]
        public StoredColor FillsForeColor
        {
            get { return _FillsForeColor; }
            set
            {
                if (_FillsForeColor != value)
                {
                    _FillsForeColor = value;
                    RaiseChanged();
                }
            }
        }

        private int _Angle = 90;
        /// <summary>
        /// Angle arrows of commands by
        /// </summary>
        [XmlSerializable, DisplayName("Angle of arrows"), Category("Appearance"), Description("Turns arrows around"),
        DefaultValue(90)]
        public int Angle
        {
            get { return _Angle; }
            set
            {
                if (_Angle != value)
                {
                    _Angle = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// This initial value is replaced by DefaultVisible in the constructor. When Visible is
        /// false, Get yields nothing and every client event handler returns early.
        /// </summary>
        private bool _Visible = true;
        /// <summary>
        /// Indicate whether orders annotations are to be shown
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, Category("Filter"),
        Description("Shows/hides order annotations"), DefaultValue(true)]
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                if (_Visible != value)
                {
                    _Visible = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Cancelled, Rejected and Completed are read only by Filter(Order) for orders in a final
        /// state. Working is read for orders not yet final.
        /// </summary>
        private bool _ShowCancelled;
        /// <summary>
        /// Indicates whether show annotations of cancelled orders
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Cancelled Orders"), Category("Filter"),
        Description("Shows/hides cancelled orders"), DefaultValue(false)]
        public bool Cancelled
        {
            get { return _ShowCancelled; }
            set
            {
                if (_ShowCancelled != value)
                {
                    _ShowCancelled = value;
                    RaiseChanged();
                }
            }
        }

        private bool _ShowRejected;
        /// <summary>
        /// Indicates whether show annotations of rejected orders
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), DisplayName("Rejected Orders"), Category("Filter"), XmlSerializable,
        Description("Shows/hides rejected orders"), DefaultValue(false)]
        public bool Rejected
        {
            get { return _ShowRejected; }
            set
            {
                if (_ShowRejected != value)
                {
                    _ShowRejected = value;
                    RaiseChanged();
                }
            }
        }

        private bool _ShowCompleted = true;
        /// <summary>
        /// Indicates whether show annotations of completed orders
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Completed Orders"), Category("Filter"),
        Description("Shows/hides completed orders"), DefaultValue(true)]
        public bool Completed
        {
            get { return _ShowCompleted; }
            set
            {
                if (_ShowCompleted != value)
                {
                    _ShowCompleted = value;
                    RaiseChanged();
                }
            }
        }

        private bool _ShowWorking;
        /// <summary>
        /// Indicates whether show annotations of working orders
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Working Orders"), Category("Filter"),
        Description("Shows/hides working orders"), DefaultValue(false)]
        public bool Working
        {
            get { return _ShowWorking; }
            set
            {
                if (_ShowWorking != value)
                {
                    _ShowWorking = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Modify is the only command type that Filter(Order, Command) can let through, and only
        /// when this is on.
        /// </summary>
        private bool _ShowModifies;
        /// <summary>
        /// Indicates whether show annotations of modify commands
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Modify Commands"), Category("Filter"),
        Description("Shows/hides modify commands"), DefaultValue(false)]
        public bool Modifies
        {
            get { return _ShowModifies; }
            set
            {
                if (_ShowModifies != value)
                {
                    _ShowModifies = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Gates fill annotations both in Get and in the fill handler, independently of the order
        /// state filters.
        /// </summary>
        private bool _ShowFills;
        /// <summary>
        /// Indicates whether show annotations of fills
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Fills"), Category("Filter"),
        Description("Shows/hides fills"), DefaultValue(false)]
        public bool Fills
        {
            get { return _ShowFills; }
            set
            {
                if (_ShowFills != value)
                {
                    _ShowFills = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// When on, orders and fills are kept only if TestForAccount accepts the order's account.
        /// </summary>
        private bool _OnlySelectedAccount;
        /// <summary>
        /// Indecates whether show annotations only of selected in Hub account
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Only Selected Account"), Category("Filter"),
        Description("Shows orders/fills of selected account only"), DefaultValue(false)]
        public bool OnlySelectedAccount
        {
            get { return _OnlySelectedAccount; }
            set
            {
                if (_OnlySelectedAccount != value)
                {
                    _OnlySelectedAccount = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Full overrides Quantity, Type and Price in FormatText for commands.
        /// </summary>
        private bool _FullDescription;
        /// <summary>
        /// Indicates whether show full description of orders in annotations
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Full Format"), Category("Format"),
        Description("Shows a description of order in annotation"), DefaultValue(false)]
        public bool Full
        {
            get { return _FullDescription; }
            set
            {
                if (_FullDescription != value)
                {
                    _FullDescription = value;
                    RaiseChanged();
                }
            }
        }

        private bool _Quantity = true;
        /// <summary>
        /// Indicates whether show quantity of orders in annotation
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, Category("Format"),
        Description("Shows a quantity in annotation"), DefaultValue(true)]
        public bool Quantity
        {
            get { return _Quantity; }
            set
            {
                if (_Quantity != value)
                {
                    _Quantity = value;
                    RaiseChanged();
                }
            }
        }

        private bool _Type;
        /// <summary>
        /// Indicates whether show type description of orders in annotation
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, Category("Format"),
        Description("Shows an order type in annotation"), DefaultValue(false)]
        public bool Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    RaiseChanged();
                }
            }
        }

        private bool _Price;
        /// <summary>
        /// Indicates whether to show price of orders in annotations
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, Category("Format"),
        Description("Shows an order price in annotation"), DefaultValue(false)]
        public bool Price
        {
            get { return _Price; }
            set
            {
                if (_Price != value)
                {
                    _Price = value;
                    RaiseChanged();
                }
            }
        }

        private bool _ShowTicket;
        /// <summary>
        /// Indicates whether show ticket number in annotations
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Ticket #"), Category("Format"),
        Description("Shows a ticket number in annotation"), DefaultValue(false)]
        public bool Ticket
        {
            get { return _ShowTicket; }
            set
            {
                if (_ShowTicket != value)
                {
                    _ShowTicket = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Used only for commands other than the order's own ticket.
        /// </summary>
        private bool _ShowOrderID;
        /// <summary>
        /// Indecates whether show Order ID in annotation
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Order ID"), Category("Format"),
        Description("Shows an order ID in command annotations"), DefaultValue(false)]
        public bool OrderID
        {
            get { return _ShowOrderID; }
            set
            {
                if (_ShowOrderID != value)
                {
                    _ShowOrderID = value;
                    RaiseChanged();
                }
            }
        }

        private bool _Aggregated;
        /// <summary>
        /// Indecates whether aggregate fills by bar
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Aggregated Fills"), Category("Format"),
        Description("Shows a summary fill among all fills with identical side that relate to the same bar"), DefaultValue(false)]
        public bool Aggregated
        {
            get { return _Aggregated; }
            set
            {
                if (_Aggregated != value)
                {
                    _Aggregated = value;
                    // Clearing the fill buckets and alignment state drops groupings made under the
                    // old mode. LastTimeframeMinutes stays 0 until the next Get sets it.
                    _AggregatedFills.Clear();
                    TimeAlignment = new TimeSpan();
                    LastTimeframeMinutes = 0;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Both are set by Get from its Timeframe and TimeAlignment arguments and passed to
        /// AlignTime in the aggregate lookups. Before the first Get they are 0 and a zero span.
        /// </summary>
        private int LastTimeframeMinutes;
        private TimeSpan TimeAlignment;

        /// <summary>
        /// When on, FormatText(Fill) returns an empty string so fills carry no text.
        /// </summary>
        private bool _FillsAsTriangle = true;
        /// <summary>
        /// Indecates whether show fills as triangle or as annotation, corresponding to arrows.
        /// </summary>
        [TypeConverter(typeof(BoolOnOffConverter)), XmlSerializable, DisplayName("Fills as Triangle"), Category("Format"),
        Description("Shows fill annotations as triangles against arrows"), DefaultValue(true)]
        public bool FillsAsTriangle 
        {
            get { return _FillsAsTriangle; }
            set
            {
                if (_FillsAsTriangle != value)
                {
                    _FillsAsTriangle = value;
                    RaiseChanged();
                }
            }
        }

        #endregion 

        #region TORLAFENClient events handling

        /// <summary>
        /// Rather than notifying inside the client event, RaiseChanged is queued through
        /// InvokeControl.Instance.BeginInvoke, so subscribers are told asynchronously.
        /// </summary>
        void Global_OnLoginComplete()
        {
            if (Visible) 
                InvokeControl.Instance.BeginInvoke(new SimpleDelegate(RaiseChanged));
        }

        /// <summary>
        /// Applies the same visibility, symbol and account checks as the other handlers before
        /// deciding between remove, add and change.
        /// </summary>
        void Global_OnOrderStateChanged(Order Order, TORLAFEN.Data.OrderState OldOrderState)
        {
            if (!Visible) return;
            if (Order.Contract.Symbol != Symbol) return;
            if (OnlySelectedAccount && !TestForAccount(Order.Account)) return;
            // An order that no longer passes the state filter is removed, and RaiseRemove(Order)
            // does nothing if it was never added.
            if (!Filter(Order))
            {
                RaiseRemove(Order);
                return;
            }
            // New orders in City or CityReject state are not added. They, like already visible
            // orders, fall through to an AnnotationChanged notice for the order ID.
            if (!VisibleOrders.ContainsKey(Order) && 
                Order.CurrentState != TORLAFEN.Data.OrderState.City && Order.CurrentState != TORLAFEN.Data.OrderState.CityReject)
            {
                RaiseAdd(Order);
            }
            else
            {
                RaiseChanged(OrderIDTag, Order.ID);
            }
        }
        /// <summary>
        /// Only non-Order commands are filtered here. A command that fails the filter (any
        /// non-Modify, or Modify with Modifies off) is removed by its ticket tag.
        /// </summary>
        void Global_OnCommandUpdated(Order Order, Command Command)
        {
            if (!Visible) return;
            if (Order.Contract.Symbol != Symbol) return;
            if (OnlySelectedAccount && !TestForAccount(Order.Account)) return;
            if (Command.Type != TORLAFEN.Data.CommandType.Order)
            {
                if (!Filter(Order, Command))
                    RaiseRemove(CmdIDTag, Command.ID);
            }
            // The order's annotation is notified for every command update that passes the checks
            // above.
            RaiseChanged(OrderIDTag, Order.ID);
        }
        /// <summary>
        /// Active fills are added. An inactive fill is taken out of its bar bucket when
        /// aggregating, or removed by its fill ID otherwise.
        /// </summary>
        void Global_OnOrderFilled(Order Order, Fill Fill)
        {
            if (!Visible || Order.Contract.Symbol != Symbol || !Fills) return;
            if (OnlySelectedAccount && !TestForAccount(Order.Account)) return;

            if (Fill.Active)
                RaiseAdd(Order, Fill);
            else
            {
                if (Aggregated)
                {
                    // FindAggregatedFill is called without create, so a bar missing from
                    // _AggregatedFills gives null and nothing is removed. That table is filled by
                    // Get or by RaiseAdd, and it is cleared whenever Aggregated is toggled.
                    AggregatedFillAnnotation AB = FindAggregatedFill(Fill.Timestamp, false, Order.Side == TORLAFEN.Data.OrderSide.Buy);
                    if (AB == null) return;

                    AB.Fills.Remove(Fill);

                    // Once the bucket is no longer Active, its annotation is removed by bar point
                    // instead of refreshed.
                    if (AB.Active) RaiseChanged(DateTimeTag, AB.Point);
                    else RaiseRemove(DateTimeTag, AB.Point);
                }
                else
                    RaiseRemove(FillIDTag, Fill.ID);
            }
        }
        #endregion

        #region Raise events methods

        // Con/destructive to the event Changed
        private EventHandler _Changed;
        /// <summary>
        /// Explicit accessors over a private delegate, used for whole-provider changes such as
        /// setting edits.
        /// </summary>
        public event EventHandler Changed
        {
            add { _Changed += value; }
            remove { _Changed -= value; }
        }

        private void RaiseChanged()
        {
            // Sends null event args; subscribers get only the sender.
            if (_Changed != null) _Changed(this, null);
        }

        // Notify subscriber that the annotation, which corresponds to the specified tag with the given value, has been changed.
        private void RaiseChanged(string Tag, object Value)
        {
            // This raises AnnotationChanged, not Changed, so only the annotation matching the tag
            // and value needs refreshing.
            if (_AnnotationChanged != null) _AnnotationChanged(this, Tag, Value);
        }

        // Con/destructive to the event Add
        private AddAnnotationEvent _Add;
        /// <summary>
        /// Subscribers receive either a single annotation or an aggregate bucket, depending on
        /// AnchorToHighLow and Aggregated.
        /// </summary>
        public event AddAnnotationEvent Add
        {
            add { _Add += value; }
            remove { _Add -= value; }
        }

        private void RaiseAdd(Order Order)
        {
            // An order is recorded as visible only when it has a current version with a command,
            // and that command is what gets annotated.
            if (VisibleOrders.IndexOfKey(Order) == -1 && Order.Versions.Current != null && Order.Versions.Current.Command != null) // to avoid repetative adding
            {
                VisibleOrders.Add(Order, Order);
                RaiseAdd(Order, Order.Versions.Current.Command);
            }
        }

        // Raises event Add by creating new OrderAnnotation for order and corresponding command
        private void RaiseAdd(Order Order, Command Command)
        {
            // Nothing happens without Add subscribers, and Fill commands are skipped here because
            // fills arrive through the Fill overload.
            if (_Add != null && Command.Type != TORLAFEN.Data.CommandType.Fill)
            {
                if (AnchorToHighLow)
                {
                    // The lookup is first made without creating. A new bucket is raised through
                    // Add once, while later commands for the same bar and side update it through
                    // AnnotationChanged, which avoids a duplicate annotation.
                    AggregatedOrderAnnotation AB = FindAggregatedOrder(Command.Timestamp, false, Order.Side == TORLAFEN.Data.OrderSide.Buy);
                    if (AB == null)
                    {
                        AB = FindAggregatedOrder(Command.Timestamp, true, Order.Side == TORLAFEN.Data.OrderSide.Buy);
                        AB.AddCommand(Command);
                        _Add(AB);
                    }
                    else { AB.AddCommand(Command); RaiseChanged(DateTimeTag, AB.Point); }
                }
                else
                    _Add(new OrderAnnotation(this, Order, Command));
            }
        }

        // Raises event Add by creating new FillAnnotation for order and corresponding fill
        private void RaiseAdd(Order Order, Fill Fill)
        {
            // Without Add subscribers, no bucket is created or updated.
            if (_Add != null)
            {
                // The bucket pattern is the same as for orders: the first fill of a bar and side
                // raises Add with the bucket, and later fills raise AnnotationChanged for its
                // point.
                if (Aggregated)
                {
                    AggregatedFillAnnotation AB = FindAggregatedFill(Fill.Timestamp, false, Order.Side == TORLAFEN.Data.OrderSide.Buy);

                    if (AB == null)
                    {
                        AB = FindAggregatedFill(Fill.Timestamp, true, Order.Side == TORLAFEN.Data.OrderSide.Buy);
                        AB.Fills.Add(Fill);
                        _Add(AB);
                    }
                    else { AB.Fills.Add(Fill); RaiseChanged(DateTimeTag, AB.Point); }
                }
                else
                    _Add(new FillAnnotation(this, Order, Fill));
            }
        }

        // Con/destructive to the event Remove
        private AnnotationEvent _Remove;
        public event AnnotationEvent Remove
        {
            add { _Remove += value; }
            remove { _Remove -= value; }
        }

        // Raises event Remove by giving Tag & its Value as parameters
        private void RaiseRemove(string Tag, object Value)
        {
            if (_Remove != null) _Remove(this, Tag, Value);
        }

        private void RaiseRemove(Order Order)
        {
            // Only orders recorded in VisibleOrders are removed and announced, so repeated calls
            // for one order do nothing.
            int index = VisibleOrders.IndexOfKey(Order);
            if (index > -1)
            {
                VisibleOrders.RemoveAt(index);
                RaiseRemove(OrderIDTag, Order.ID);
            }
        }

        // Con/destructive to the event AnnotationChanged
        private AnnotationEvent _AnnotationChanged;
        public event AnnotationEvent AnnotationChanged
        {
            add { _AnnotationChanged += value; }
            remove { _AnnotationChanged -= value; }
        }

        #endregion

        #region Equals & GetHashCode - to avoid warnings

        public override bool Equals(object obj)
        {
            // Two providers are equal when they share a symbol, whatever their settings.
            return (obj is OrderAnnotations && (obj as OrderAnnotations).Symbol == Symbol);
        }
        public override int GetHashCode()
        {
            // A constant hash keeps equal instances hashing alike, but every instance lands in the
            // same hash bucket.
            return 0;
        }

        #endregion

        #region Subscribers Members

        HistoryTimeSeries _History;
        [Browsable(false)]
        public string Symbol
        {
            // Empty when no History is attached; the event handlers compare each order's contract
            // symbol with this value.
            get { return History == null ? string.Empty : History.Symbol; }
        }

        /// <summary>
        /// For example, a Completed order passes only when Completed is on, while a working order
        /// passes only when Working is on. A final state other than Cancelled, Rejected or
        /// Completed never passes.
        /// </summary>
        private bool Filter(Order Order)
        {
            if (OnlySelectedAccount && !TestForAccount(Order.Account)) return false;
            if (!Order.IsFinalState) return Working;
            if (Order.CurrentState == TORLAFEN.Data.OrderState.Cancelled && Cancelled) return true;
            if (Order.CurrentState == TORLAFEN.Data.OrderState.Rejected && Rejected) return true;
            if (Order.CurrentState == TORLAFEN.Data.OrderState.Completed && Completed) return true;
            return false;
        }

        private bool TestForAccount(Account account)
        {
            // A single selected account is matched directly. Otherwise an allocation block is
            // matched by the account's ID, and with neither selected every account is rejected.
            if (Hub.Instance.SelectedAccount.Value.Account != null) return Hub.Instance.SelectedAccount.Value.Account == account;
            if (Hub.Instance.SelectedAccount.Value.AllocationBlock != null)
                return Hub.Instance.SelectedAccount.Value.AllocationBlock.Items.ContainsKey(account.ID);
            return false;
        }

        private bool Filter(Order Order, Command Command)
        {
            // Every command type other than Modify returns false.
            if (Command.Type == TORLAFEN.Data.CommandType.Modify && Modifies) return true;
            return false;
        }

        private AggregatedFillAnnotation FindAggregatedFill(DateTime dt, bool OrCreate, bool Long)
        {
            // The time, the last timeframe in minutes and an origin ten days before today shifted
            // by TimeAlignment go to AlignTime. The aligned time, converted to local, is the key,
            // so times aligned to the same point share one pair.
            DateTime point = GeneralContractInfo.AlignTime(dt, LastTimeframeMinutes, DateTime.Today.AddDays(-10).Add(TimeAlignment)).ToLocalTime();

            int index = _AggregatedFills.IndexOfKey(point);

            if (index < 0)
            {
                if (OrCreate)
                {
                    // A pair creates its Long and Short halves together; the buy side maps to Long
                    // and every other side to Short.
                    AggregatedFillAnnotationPair AB = new AggregatedFillAnnotationPair(this, point);
                    _AggregatedFills.Add(point, AB);
                    return Long ? AB.Long : AB.Short;
                }
                return null;
            }

            return Long ? _AggregatedFills.Values[index].Long : _AggregatedFills.Values[index].Short;
        }

        private AggregatedOrderAnnotation FindAggregatedOrder(DateTime dt, bool OrCreate, bool Long)
        {
            // Orders are keyed the same way as fills but kept in their own table, so order and
            // fill buckets never mix.
            DateTime point = GeneralContractInfo.AlignTime(dt, LastTimeframeMinutes, DateTime.Today.AddDays(-10).Add(TimeAlignment)).ToLocalTime();

            int index = _AggregatedOrders.IndexOfKey(point);

            if (index < 0)
            {
                if (OrCreate)
                {
                    AggregatedOrderAnnotationPair AB = new AggregatedOrderAnnotationPair(this, point);
                    _AggregatedOrders.Add(point, AB);
                    return Long ? AB.Long : AB.Short;
                }
                return null;
            }
            return Long ? _AggregatedOrders.Values[index].Long : _AggregatedOrders.Values[index].Short;
        }

        /// <summary>
        /// If orders annotations are visible then collects orders and fills to show on chart and returns them.
        /// Otherwise returns empty list.
        /// </summary>        
        /// <param name="From">Lower bound of timestamp interval</param> 
        /// <param name="To">Upper bound of timestamp interval</param>
        /// <param name="Timeframe">Timeframe which specifies the interval between points</param>       
        /// <param name="TimeAlignment">TimeSpan to align annotations</param>        
        /// <returns>Collection of IAutoAnnotation elements</returns>
        public IEnumerable<IAutoAnnotation> Get(DateTime From, DateTime To, Timeframe Timeframe, TimeSpan TimeAlignment)
        {
            // Get is an iterator, so none of this runs until enumeration starts. Each enumeration
            // clears both bucket tables, which discards buckets built by earlier incremental adds
            // and rebuilds them from the full order list.
            if (Visible)
            {
                _AggregatedFills.Clear(); _AggregatedOrders.Clear();
                this.TimeAlignment = TimeAlignment;
                this.LastTimeframeMinutes = Timeframe.Minutes;

                // Bounds are moved to UTC because order, command and fill timestamps are compared
                // to them directly, while bucket keys are local and converted back below.
                From = From.ToUniversalTime(); To = To.ToUniversalTime();

                foreach (Order Order in TORLAFENClient.Global.Orders)
                    if (Order.Contract.Symbol == Symbol) 
                    {
                        // Orders
                        if (Filter(Order))
                        {
                            // The order itself is placed by its creation command, or as an
                            // OrderAnnotation with a null command. Its commands are examined only
                            // when the order passes Filter.
                            if (From <= Order.Timestamp && Order.Timestamp <= To)
                            {
                                if (AnchorToHighLow)
                                {
                                    AggregatedOrderAnnotation AB = FindAggregatedOrder(Order.Timestamp, true, Order.Side == TORLAFEN.Data.OrderSide.Buy);
                                    AB.AddCommand(Order.Commands.CreateCommand);
                                }
                                else yield return new OrderAnnotation(this, Order, null);
                            }
                            // Commands
                            foreach (Command Command in Order.Commands)
                            {
                                // Only commands passing Filter(Order, Command) within the range
                                // are shown, which means Modify commands with Modifies on.
                                if (Filter(Order, Command) && From <= Command.Timestamp && Command.Timestamp <= To)
                                {
                                    if (AnchorToHighLow)
                                    {
                                        AggregatedOrderAnnotation AB = FindAggregatedOrder(Command.Timestamp, true, Order.Side == TORLAFEN.Data.OrderSide.Buy);
                                        AB.AddCommand(Command);
                                    }
                                    else yield return new OrderAnnotation(this, Order, Command);
                                }
                            }
                        }
                        // Fills
                        if (Fills)
                        {
                            // Fills do not depend on Filter(Order); only the Fills flag, the fill
                            // being active and the time range decide.
                            foreach (Fill Fill in Order.Fills)
                            {
                                if (Fill.Active && From <= Fill.Timestamp && Fill.Timestamp <= To)
                                {
                                    if (Aggregated)
                                    {
                                        AggregatedFillAnnotation AB = FindAggregatedFill(Fill.Timestamp, true, Order.Side == TORLAFEN.Data.OrderSide.Buy);
                                        AB.Fills.Add(Fill);
                                    }
                                    else yield return new FillAnnotation(this, Order, Fill);
                                }
                            }
                        }
                    };

                // Aggregates are yielded only after the loop, because a bucket is complete only
                // once all orders have been scanned. Only halves that are Active are returned.
                if (Aggregated)
                    foreach (KeyValuePair<DateTime, AggregatedFillAnnotationPair> p in _AggregatedFills)
                        if (From <= p.Key.ToUniversalTime() && p.Key.ToUniversalTime() <= To)
                        {
                            AggregatedFillAnnotation LongAnnotation = p.Value.Long, ShortAnnotation = p.Value.Short;
                            if (LongAnnotation.Active) yield return LongAnnotation;
                            if (ShortAnnotation.Active) yield return ShortAnnotation;
                        }

                // The order buckets follow the same range check and Active test as the fill
                // buckets.
                if (AnchorToHighLow)
                    foreach (KeyValuePair<DateTime, AggregatedOrderAnnotationPair> p in _AggregatedOrders)
                        if  (From <= p.Key.ToUniversalTime() &&  p.Key.ToUniversalTime() <= To)
                        {
                            AggregatedOrderAnnotation LongAnnotation = p.Value.Long, ShortAnnotation = p.Value.Short;
                            if (LongAnnotation.Active) yield return LongAnnotation;
                            if (ShortAnnotation.Active) yield return ShortAnnotation;
                        }
            }
        }

        /// <summary>
        /// Records orders already announced through Add so state events neither add twice nor
        /// remove what was never shown. SortedList relies on the default comparer for Order, and
        /// Get does not clear this list.
        /// </summary>
        SortedList<Order, Order> VisibleOrders = new SortedList<Order, Order>();

        #region Aggregated fills and orders members

        /// <summary>
        /// Keys are local aligned bar times. Sorting makes Get yield aggregates in time order and
        /// lets IndexOfKey locate a bar.
        /// </summary>
        private SortedList<DateTime, AggregatedFillAnnotationPair> _AggregatedFills = new SortedList<DateTime, AggregatedFillAnnotationPair>();

        private SortedList<DateTime, AggregatedOrderAnnotationPair> _AggregatedOrders = new SortedList<DateTime, AggregatedOrderAnnotationPair>();

        #endregion

        [Browsable(false)]
        public IEnumerable<string> TagNames
        {
            // A new array is returned on each call, listing the four tag names in a fixed order.
            get { return new String[] { OrderIDTag, CmdIDTag, FillIDTag, DateTimeTag }; }
        }

        [Browsable(false)]
        public string Name
        {
            // For a symbol "ABC" this gives "ABC Orders"; without History it is " Orders".
            get { return Symbol + " Orders"; }
        }

        /// <summary>
        /// This call hooks up plugin onto system of events
        /// </summary>
        public void Activate()
        {
            // Live updates need this call, whereas Get works without it; repeated calls subscribe
            // only once.
            Hook();
        }
        /// <summary>
        /// This call unhooks plugin from all events
        /// </summary>
        public void Deactivate()
        {
            Unhook();
        }

        public IAutoAnnotationProvider Clone()
        {
            // Only constructor defaults apply: this instance's settings and History are not
            // copied, and Visible comes from DefaultVisible.
            return new OrderAnnotations(); // all default options will be the same
        }

        [Browsable(false)]
        public HistoryTimeSeries History
        {
            get { return _History; }
            // Setting History changes Symbol but does not reset VisibleOrders or the bucket
            // tables.
            set { _History = value; }
        }

        [Browsable(false)]
        public bool MasterOnly
        {
            // Always false for this provider.
            get { return false; }
        }
        #endregion
    }
}
