/*
 * Holds one scheduled order: an account, a symbol, order settings and a Schedule, serialized
 * through its public properties while the resolved objects and timer state are marked ignored.
 * StartTimer arms a Windows Forms timer for the schedule's next fire time; each tick either waits
 * out a short remainder or, once due, builds an order draft, sends it through the hub and raises
 * TaskFired, then re-arms. A task stops re-arming once its schedule has no fire time more than a
 * second ahead, or its sent order has filled with StopTaskWhenFilled set. CompareTo orders tasks
 * for display.
 */
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
    [XmlSerializable]
    public class Task : IComparable<Task>
    {
        private string m_accountName = string.Empty;
        private string m_symbol = string.Empty;
        private Schedule m_schedule = new Schedule();
        
        private int m_qty;
        private bool m_isAbsolutePos;
        /// <summary>
        /// Defaults to true, so a new task asks for confirmation unless this is cleared.
        /// </summary>
        private bool m_isConfirm = true;
        private OrderType m_orderType;
        private double m_price;
        private double m_priceAux;
        private int m_volume;
        private double m_delta;
        private OrderFlags m_orderFlag;
        private OrderSide m_orderSide;

        private bool m_stopTaskWhenFilled;

        /// <summary>
        /// Cached objects resolved from m_accountName and m_symbol; the name fields are the ones
        /// serialized.
        /// </summary>
        private Account m_account;
        private Contract m_contract;
        /// <summary>
        /// The time the armed timer aims at; MaxValue until StartTimer first runs.
        /// </summary>
        private DateTime _nextFireTime = DateTime.MaxValue;
        private System.Windows.Forms.Timer _timer;
        /// <summary>
        /// The last order returned by SendOrder, which IsOrderStopped checks for a fill.
        /// </summary>
        private Order m_underlyingOrder;

        #region Properties

        public string AccountName
        {
            get { return m_accountName; }
            // Setting the name also replaces the cached account with the global lookup result for
            // that name.
            set { m_accountName = value; m_account = TORLAFENClient.Global.Accounts[m_accountName]; }
        }

        public string Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value; m_contract = TORLAFENClient.Global.Contracts[m_symbol]; }
        }

        public int Qty
        {
            get { return m_qty; }
            set { m_qty = value; }
        }

        public Schedule Schedule
        {
            get { return m_schedule; }
            set { m_schedule = value; }
        }

        /// <summary>
        /// True means the configured side, type, prices and quantity are sent as given; false means
        /// Qty is a target net position and GetOrderDraft sends a market order for the difference.
        /// </summary>
        public bool IsAbsolutePos
        {
            get { return m_isAbsolutePos; }
            set { m_isAbsolutePos = value; }
        }

        public bool IsConfirm
        {
            get { return m_isConfirm; }
            set { m_isConfirm = value; }
        }

        public OrderType OrderType
        {
            get { return m_orderType; }
            set { m_orderType = value; }
        }

        public double Price
        {
            get { return m_price; }
            set { m_price = value; }
        }

        public double PriceAux
        {
            get { return m_priceAux; }
            set { m_priceAux = value; }
        }

        public int Volume
        {
            get { return m_volume; }
            set { m_volume = value; }
        }

        public double Delta
        {
            get { return m_delta; }
            set { m_delta = value; }
        }

        public OrderFlags OrderFlag
        {
            get { return m_orderFlag; }
            set { m_orderFlag = value; }
        }

        public OrderSide OrderSide
        {
            get { return m_orderSide; }
            set { m_orderSide = value; }
        }

        public bool StopTaskWhenFilled
        {
            get { return m_stopTaskWhenFilled; }
            set { m_stopTaskWhenFilled = value; }
        }

        [XmlIgnore]
        public string OrderString
        {
            get
            {
                // Strings.OrderTypeFmts is indexed by the numeric OrderType value and gets the
                // formatted Price and PriceAux as its two arguments.
                if (IsAbsolutePos)
                {
                    return string.Format(
                        "{0} {1} {2} {3} {4}",
                        OrderSide,
                        Qty,
                        Symbol,
                        string.Format(
                            Strings.OrderTypeFmts[(int)OrderType],
                            GetPriceStr(this.Price),
                            GetPriceStr(PriceAux)),
                        OrderFlag);
                }
                else
                {
                    return string.Format("Take {0} Pos on {1}", Qty, Symbol);
                }
            }
        }

        public event TaskEventHandler TaskFired;

        [XmlIgnore]
        public Account Account
        {
            get
            {
                // Retries the lookup by AccountName whenever no account is cached.
                if (m_account == null)
                {
                    m_account = TORLAFENClient.Global.Accounts[AccountName];
                }
                return m_account;
            }
            set
            {
                // A null assignment is ignored, so the existing account and name stay as they
                // were.
                if (value == null)
                    return;

                m_account = value;
                m_accountName = m_account.Name;           
            }
        }
        [XmlIgnore]
        public bool IsRelevant
        {
            get
            {
                return IsScheduleRelevant && !IsOrderStopped;
            }
        }
        [XmlIgnore]
        public Contract Contract
        {
            get
            {
                if (m_contract == null)
                {
                    m_contract = TORLAFENClient.Global.Contracts[Symbol];
                }
                return m_contract;
            }
            set
            {
                if (value == null)
                    return;

                m_contract = value;
                m_symbol = m_contract.Symbol;
            }
        }
        private bool IsOrderStopped
        {
			// False before any order has been sent.
			get {return (m_underlyingOrder != null) && (m_underlyingOrder.IsFilled && this.StopTaskWhenFilled);}
		}
        private bool IsScheduleRelevant
        {
            get
            {
                // The next fire time has to be more than a second ahead, so a time that is due now
                // or just passed no longer counts.
                return m_schedule.GetNextFireTime() > (DateTime.Now + TimeSpan.FromSeconds(1));
            }
        }
        #endregion

        public void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
            }
        }

        public void StartTimer()
        {
            // Returns without arming; after a final tick, which stopped the timer, the task then
            // stays idle.
            if (!IsRelevant)
            {
                return;
            }

            if (_timer == null)
            {
                _timer = new System.Windows.Forms.Timer();
                // The handler is attached only when the timer is created, so repeated StartTimer
                // calls don't stack handlers.
                _timer.Tick += TimerTick;
            }
            else
            {
                _timer.Stop();
            }

            _nextFireTime = m_schedule.GetNextFireTime();
	
            TimeSpan span = _nextFireTime - DateTime.Now;
            ulong totalMs = (ulong)span.TotalMilliseconds;

            // Interval is an int of milliseconds, so long waits are clamped to Int32.MaxValue,
            // about 24.8 days; for a fire time 40 days away the timer ticks early, TimerTick finds
            // more than a second left and StartTimer arms again for the remaining roughly 15 days.
            _timer.Interval = (int)(totalMs <= Int32.MaxValue ? totalMs : Int32.MaxValue);
            _timer.Start();
        }

        private string GetPriceStr(double Price)
        {
            // Uses the contract's own price formatting when one resolves, otherwise at most two
            // decimals, e.g. 12.5 as "12.5" and 3 as "3".
            if (this.Contract != null)
            {
                return this.Contract.PriceToString(Price);
            }

            return Price.ToString("0.##");
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Stopped first, so the timer runs again only when re-armed below or by StartTimer.
            _timer.Stop();

            DateTime now = DateTime.Now;

            // The timer can tick a little early; anything less than a second short waits out the rest.
            if (now < _nextFireTime && (_nextFireTime - now).TotalSeconds < 1)
            {
                // The extra millisecond lands the next tick at or after the target, e.g. 400.3 ms
                // short gives an interval of 401.
                _timer.Interval = (int)(_nextFireTime - now).TotalMilliseconds + 1;
                _timer.Start();
                return;
            }

            // When more than a second early, as after a clamped interval, nothing is sent and
            // StartTimer just re-arms.
            if (now >= _nextFireTime)
            {
                // A failed send is shown in a modeless alert instead of propagating, and TaskFired
                // is still raised afterwards.
                try { TakePosition(); }
                catch (Exception ex) { MessageDialog.AlertModelessLocalized(OwnerStyle.Default, "Scheduled order {0} was not sent: {1}", OrderString, ex.Message); }

                if (TaskFired != null) { TaskFired(this); }
            }
            // Arms for the schedule's following fire time, or leaves the timer stopped if the task
            // is no longer relevant.
            StartTimer();
        }

        private void TakePosition()
        {
            // An unconnected client or a missing or invalid draft sends nothing, yet the tick
            // still raises TaskFired.
            if (!TORLAFENClient.Global.CompleteConnected) { return; }

            OrderDraft draft = GetOrderDraft();

            if (draft == null || draft.GetInvalidParts() != OrderParts.None) { return; }

            // The global confirmation setting is swapped to this task's IsConfirm for the send and
            // restored in finally, so the user's setting survives even if SendOrder throws.
            bool align = Global.GlobalConfig.Alerts.ConfirmationOrder;
            Global.GlobalConfig.Alerts.ConfirmationOrder = IsConfirm;

            try
            {
                m_underlyingOrder = Hub.Instance.SendOrder(draft, IsConfirm);
            }
            finally
            {
                Global.GlobalConfig.Alerts.ConfirmationOrder = align;
            }
        }

        private OrderDraft GetOrderDraft()
        {
            // Reading Account and Contract here also fills m_account and m_contract, which
            // GetPosVolume reads directly later.
            if (Account == null || Contract == null)
            {
                return null;
            }

            DateTime now = DateTime.Now;
            OrderDraft draft = TORLAFENClient.Global.CreateDraft();

            draft.Account = Account;
            draft.Contract = Contract;
            draft.Comments = "Scheduled Order";

            if (IsAbsolutePos)
            {
                draft.Flags = OrderFlag;
                draft.Type = OrderType;
                draft.Price = Price;
                draft.Price2 = PriceAux;

                // Each order type carries its own extra data: iceberg volume for IOTBiasRatio, the
                // trailing delta for both trailing stops, none otherwise.
                if (OrderType == Data.OrderType.IOTBiasRatio)
                {
                    draft.SetIcebergData(Volume);
                }
                else if (OrderType == Data.OrderType.TrailingStop ||
                    OrderType == Data.OrderType.TrailingStopLimit)
                {
                    Hub.Instance.SetTSData(draft, Contract, Delta);
                }
                else
                {
                    draft.ClearExtData();
                }

                if (Schedule.UseStopTime && !Schedule.IsOnceRunSchedule)
                {
                    // A repeating schedule with a stop time ends the order at that time of day; if
                    // now is at least a second past today's stop it moves to tomorrow, e.g. at
                    // 15:00 with a 14:00 stop the end is tomorrow 14:00, given in UTC.
                    DateTime stop = now.Date + Schedule.StopTime.TimeOfDay;
                    if (now - stop >= TimeSpan.FromSeconds(1))
                    {
                        stop += TimeSpan.FromHours(24);
                    }

                    draft.End = stop.ToUniversalTime();
                }
                else
                {
                    draft.End = Version.MaximumEnd;
                }

                draft.Quantity = Qty;
                draft.Side = OrderSide;
            }
            else
            {
                // With Qty 5 and a net volume of -2 the draft buys 7; with Qty 0 and a net of 3 it
                // sells 3.
                draft.Type = OrderType.Market;
                int toTake = Qty - GetPosVolume();
                draft.Quantity = Math.Abs(toTake);
                draft.Side = toTake > 0 ? OrderSide.Buy : OrderSide.Sell;
            }

            return draft;
        }

        private int GetPosVolume()
        {
            // Depends on GetOrderDraft having filled m_account and m_contract; no average position
            // for the contract counts as flat.
            Position pos = m_account.AvgPositions[m_contract];
            if (pos != null)
            {
                return pos.Net.Volume;
            }

            return 0;
        }

        public int CompareTo(Task other)
        {
            if (this.IsRelevant == other.IsRelevant)
            {
                int t = this.Schedule.CompareTo(other.Schedule);
                if (t == 0)
                {
                    return this._id.CompareTo(other._id);
                }
                return t;
            }
            // bool.CompareTo ranks true above false, so negating it puts relevant tasks first;
            // ties fall to schedule order, then to creation order through _id.
            return this.IsRelevant.CompareTo(other.IsRelevant) * -1;    // reverse
        }

        static long _idCounter;
        long _id;

        public Task()
        {
            // Interlocked gives each instance a distinct, increasing id even when tasks are
            // created on several threads.
            _id = Interlocked.Increment(ref _idCounter);
        }
    }
}
