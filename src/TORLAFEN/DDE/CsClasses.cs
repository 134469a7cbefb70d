/*
 * Three DDE handlers expose trading objects as named properties. ExecHandler reads a fill and its
 * order's contract. OrdHandler reads an order and also places, modifies, cancels or finds orders
 * from underscore-separated parameter text. TikHandler reads a contract's current price. Each
 * casts the base Core object to the type it needs, and Valid is true only when that object exists.
 * Its other getters dereference the object without null checks, so they should be read only while
 * Valid holds.
 */
using System;

namespace TORLAFEN.DDE {
    [Constant(true)]
    public class ExecHandler : DdeHandler {
        internal ExecHandler(AdvisedValue value, Definition def)
            : base(value, def) {
        }

        /// <summary>
        /// The `as` cast yields null for any Core that is not a Fill, so Valid is false then.
        /// </summary>
        override public bool Valid { get { return Fill != null; } }

        TORLAFEN.API.Fill Fill { get { return Core as TORLAFEN.API.Fill; } }

        /// <summary>
        /// The contract is reached through the fill's order, so every getter that uses it throws
        /// when Valid is false.
        /// </summary>
        TORLAFEN.API.Contract _this { get { return Fill.Order.Contract; } }

        public string Symbol { get { return _this.BaseSymbol; } }

        public string SecType { get { return "FUT"; } }

        public string Expiry {
            // The year keeps only its decade before ExpirationMonth is added: in 2024, 2024 / 10 *
            // 1000 gives 202000. A year digit below this year's falls in the next decade.
            get { int now = DateTime.Now.Year; return ((now / 10 + (_this.ExpirationMonth / 100 < now % 10 ? 1 : 0)) * 1000 + _this.ExpirationMonth).ToString(); }
        }

        public string Strike { get { return string.Empty; } }

        public string Right { get { return string.Empty; } }

        public string Exchange { get { return _this.Exchange.Name; } }

        public string Currency { get { return _this.Currency.Name; } }

        public string OrderID { get { return Fill.Order.Comments; } }

        public int ExecID { get { return Fill.ID; } }

        public DateTime Time { get { return Fill.Timestamp; } }

        public string AcctNumber { get { return Fill.Order.Account.Spec; } }

        /// <summary>
        /// It follows the same contract path as Exchange, so both return the same name.
        /// </summary>
        public string eExchange { get { return Fill.Order.Contract.Exchange.Name; } }

        public TORLAFEN.Data.OrderSide Side { get { return Fill.Order.Side; } }

        public int Shares { get { return Fill.Quantity; } }

        public double Price { get { return Fill.Price; } }

        public int PermID { get { return Fill.Order.ID; } }
    }

    [Constant(false)]
    public class OrdHandler : DdeHandler {
        internal OrdHandler(AdvisedValue value, Definition def)
            : base(value, def) {
        }

        override public bool Valid { get { return Order != null; } }

        /// <summary>
        /// A request is recognised only by the exact, case-sensitive first parameter "PLACE".
        /// </summary>
        override public bool IsReq { get { return value.Params[0] == "PLACE"; } }

        TORLAFEN.API.Order Order { get { return Core as TORLAFEN.API.Order; } }

        [Constant(true)]
        public string Symbol { get { return Order.Contract.Symbol; } }

        [Constant(true)]
        public string SecType { get { return "FUT"; } }

        [Constant(true)]
        public string Expiry {
            // Same decade rule as ExecHandler.Expiry: in 2024 an ExpirationMonth of 312 has year
            // digit 3 < 4, giving (202 + 1) * 1000 + 312 = 203312, while 503 gives 202503.
            get { int now = DateTime.Now.Year; return ((now / 10 + (Order.Contract.ExpirationMonth / 100 < now % 10 ? 1 : 0)) * 1000 + Order.Contract.ExpirationMonth).ToString(); }
        }

        [Constant(true)]
        public string Strike { get { return string.Empty; } }

        [Constant(true)]
        public string Right { get { return string.Empty; } }

        [Constant(true)]
        public string Exchange { get { return Order.Contract.Exchange.Name; } }

        [Constant(true)]
        public string Currency { get { return Order.Contract.Currency.Name; } }

        [Constant(true)]
        public TORLAFEN.Data.OrderSide Side { get { return Order.Side; } }

        public int Size { get { return Order.Quantity; } }

        public TORLAFEN.Data.OrderType OrderType { get { return Order.Type; } }

        /// <summary>
        /// Only Limit and StopLimit orders carry a limit price in Price; every other type reports
        /// 0.
        /// </summary>
        public double LimitPrice {
            get {
                if (Order.Type == TORLAFEN.Data.OrderType.Limit ||
                    Order.Type == TORLAFEN.Data.OrderType.StopLimit) return Order.Price;
                return 0;
            }
        }

        /// <summary>
        /// The stop trigger sits in Price2 for StopLimit but in Price for Stop, mirroring how Place
        /// fills the draft.
        /// </summary>
        public double AuxPrice {
            get {
                if (Order.Type == TORLAFEN.Data.OrderType.StopLimit) return Order.Price2;
                if (Order.Type == TORLAFEN.Data.OrderType.Stop) return Order.Price;
                return 0;
            }
        }

        public TORLAFEN.Data.OrderState Status { get { return Order.CurrentState; } }

        public int Filled { get { return Order.Fills.TotalQuantity; } }

        /// <summary>
        /// Underfills give a positive remainder; nothing here clamps it at zero.
        /// </summary>
        public int Remaining { get { return Order.Quantity - Order.Fills.TotalQuantity; } }

        public double Price { get { return Order.Fills.AvgPrice; } }

        public double LastFillPrice {
            get {
                // The quantity check guards Fills.Last, which is read only once at least one fill
                // has quantity.
                return (Order.Fills.TotalQuantity > 0) ? Order.Fills.Last.Price : 0;
            }
        }

        public string ParentID { get { return string.Empty; } }

        TORLAFEN.API.TORLAFENClient torlafen { get { return Def.Api.TORLAFENClient; } }

        [Constant(false)]
        public void Place() {
            if (Order == null) {
                // With no Core yet, the order is looked up by id before deciding between a new
                // order and a modification.
                Def.Core = Def.Api.FindOrder(id, string.Empty);
            }

            // The blank draft is replaced by a copy of the existing order when one was found, so
            // side, account and contract then stay as they were.
            TORLAFEN.API.OrderDraft draft = torlafen.CreateDraft();
            if (Order != null) {
                draft = torlafen.CreateDraft(Order);
            }

            string[] parts = value.Params[1].Split('_');
            if (Order == null) {
                // Side parsing ignores case; an unknown side throws from Enum.Parse.
                draft.Side = (TORLAFEN.Data.OrderSide)Enum.Parse(typeof(TORLAFEN.Data.OrderSide), parts[0], true);
                TORLAFEN.API.UI.Hub.Instance.SetAccount(draft);
                draft.Contract = Def.Api.RawFindContract(parts[2], parts[4]);
            }
            draft.Quantity = int.Parse(parts[1]);

            // The check runs after quantity is set but before anything is sent, so a non-FUT
            // request sends nothing.
            if (parts[3] != "FUT") throw new Exception("TORLAFEN supports only FUT");

            draft.Type = MapOrderType(parts[6]);
            int rest = 8;
            if (draft.Type == TORLAFEN.Data.OrderType.Limit) {
                draft.Price = double.Parse(parts[7], Manager.DDECulture);
                rest += 1;
            }
            else if (draft.Type == TORLAFEN.Data.OrderType.StopLimit) {
                draft.Price = double.Parse(parts[7], Manager.DDECulture);
                draft.Price2 = double.Parse(parts[8], Manager.DDECulture);
                rest += 2;
            }
            else if (draft.Type == TORLAFEN.Data.OrderType.Stop) {
                draft.Price = double.Parse(parts[8], Manager.DDECulture);
                rest += 1;
            }
            draft.Flags = MapTimeInForce(parts[rest]);

            // An existing order is modified only when some field differs, so repeating the same
            // request sends nothing.
            if (Order != null) {
                if (Order.Side != draft.Side ||
                         Order.Quantity != draft.Quantity ||
                         Order.Account.ID != draft.Account.ID ||
                         Order.Contract.ID != draft.Contract.ID ||
                         Order.Type != draft.Type ||
                         Order.Price != draft.Price ||
                         Order.Price2 != draft.Price2 ||
                         Order.Flags != draft.Flags) {
                    torlafen.ModifyOrder(draft);
                }
            }
            else {
                // The "DDE:<name>" tag is what ExecHandler.OrderID later returns for fills of this
                // order.
                draft.Comments = string.Format("{0}:{1}", "DDE", value.Name);
                torlafen.SendOrder(draft);
            }
        }

        [Constant(false)]
        public void Modify() {
            if (Order == null) {
                Def.Core = Def.Api.FindOrder(id, string.Empty);
            }

            if (Order == null)
                throw new Exception("Unknown original order");

            TORLAFEN.API.OrderDraft draft = torlafen.CreateDraft(Order);
            string[] parts = value.Params[1].Split('_');
            draft.Quantity = int.Parse(parts[0]);
            draft.Type = MapOrderType(parts[1]);
            if (draft.Type == TORLAFEN.Data.OrderType.Limit ||
                draft.Type == TORLAFEN.Data.OrderType.StopLimit)
                draft.Price = double.Parse(parts[2], Manager.DDECulture);
            if (draft.Type == TORLAFEN.Data.OrderType.StopLimit)
                draft.Price2 = double.Parse(parts[3], Manager.DDECulture);
            if (draft.Type == TORLAFEN.Data.OrderType.Stop)
                draft.Price = double.Parse(parts[3], Manager.DDECulture);
            draft.Flags = MapTimeInForce(parts[4]);

            torlafen.ModifyOrder(draft);
        }

        /// <summary>
        /// "EMPTY" and "DAY" both map to no flags; matching is exact and case-sensitive, and any
        /// other text throws.
        /// </summary>
        TORLAFEN.Data.OrderFlags MapTimeInForce(string tif) {
            if (tif == "EMPTY") return TORLAFEN.Data.OrderFlags.None;
            if (tif == "DAY") return TORLAFEN.Data.OrderFlags.None;
            if (tif == "GTC") return TORLAFEN.Data.OrderFlags.GTC;
            if (tif == "IOC") return TORLAFEN.Data.OrderFlags.IOC;

            throw new Exception("Unsupported Time In Force: " + tif);
        }

        /// <summary>
        /// Only these four exact codes are accepted; anything else throws, aborting Place or Modify
        /// before any send.
        /// </summary>
        TORLAFEN.Data.OrderType MapOrderType(string value) {
            if (value == "LMT") return TORLAFEN.Data.OrderType.Limit;
            if (value == "MKT") return TORLAFEN.Data.OrderType.Market;
            if (value == "STP") return TORLAFEN.Data.OrderType.Stop;
            if (value == "STPLMT") return TORLAFEN.Data.OrderType.StopLimit;

            throw new Exception("Unsupported Order Type: " + value);
        }

        /// <summary>
        /// Cancel does nothing when no order is found or the order is already in a final state.
        /// </summary>
        public void Cancel() {
            if (Order == null) {
                Def.Core = Def.Api.FindOrder(id, string.Empty);
            }
            if (Order != null && !Order.IsFinalState) {
                torlafen.CancelOrder(Order);
            }
        }

        /// <summary>
        /// An order already held is kept; otherwise only open orders are searched by id.
        /// </summary>
        public void Open() {
            if (Order != null) return;
            if (Order == null) {
                Def.Core = Def.Api.FindOpenOrder(id);
            }
        }
    }

    [Constant(false)]
    public class TikHandler : ContractHandler {
        internal TikHandler(AdvisedValue value, Definition def)
            : base(value, def) {
        }

        /// <summary>
        /// The contract comes from ContractHandler and may be null, in which case there is no price
        /// and Valid is false.
        /// </summary>
        public TORLAFEN.API.Price CurrentPrice {
            get { return (_this == null) ? null : _this.CurrentPrice; }
        }

        override public bool Valid { get { return CurrentPrice != null; } }

        public double Ask { get { return CurrentPrice.AskPrice; } }

        public int AskSize { get { return CurrentPrice.AskVol; } }

        public double Bid { get { return CurrentPrice.BidPrice; } }

        public int BidSize { get { return CurrentPrice.BidVol; } }

        public double Last { get { return CurrentPrice.LastPrice; } }

        public int LastSize { get { return CurrentPrice.LastVol; } }

        public double High { get { return CurrentPrice.HighPrice; } }

        public double Low { get { return CurrentPrice.LowPrice; } }

        [Obsolete]
        public double Close { get { return CurrentPrice.PrevPrice; } }

        public int Volume { get { return CurrentPrice.TotalVol; } }
    }
}
