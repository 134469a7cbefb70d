/*
 * Adapts an API contract to the chart's contract-info base: quotes, tick size and session hours
 * are read from the wrapped contract, and history requests become API subscriptions kept in a
 * private list. RequestHistory and RequestTicks look up the subscription for a timeframe, open one
 * when none exists, or ask only for the older range not yet loaded. StartDateTime on each list
 * entry records how far back data was requested. The first entry added opens the contract's Level
 * 1 subscription and cancelling the last entry closes it, so the list and that subscription rise
 * and fall together. Arriving API bars are converted and merged through Add.
 */
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORLAFEN.Chart
{
    public class ContractInfo : GeneralContractInfo
    {
        /// <summary>
        /// Internal so DataHub can swap in the fresh contract object of the same symbol after a
        /// log-on.
        /// </summary>
        internal TORLAFEN.API.Contract _Contract;

        public Contract Contract
        {
            get { return _Contract; }
        }

        TORLAFENClient Client => TORLAFENClient.Global;

        public override string Symbol => Contract.Symbol;

        public override string BaseSymbol => Contract.BaseSymbol;

        /// <summary>
        /// Holds one entry per timeframe kind opened for this contract; its count drives the Level
        /// 1 subscribe and unsubscribe pairing.
        /// </summary>
        private readonly List<Subscription> Subscriptions = new List<Subscription>();

        protected internal ContractInfo(Contract Contract)
        {
            this._Contract = Contract;
        }

        public override string Format(double Value)
        {
            return DataHub.Instance.Format(_Contract, Value);
        }

        public override double TickSize
        {
            get { return _Contract.TickSize; }
        }

        public override double DPP
        {
            get { return _Contract.ContractSize; }
        }

        /// <summary>
        /// A PriceFormat of zero or more gives a power of ten, e.g. 2 gives 100; a value of -1 or
        /// less is used negated, e.g. -32 gives 32.
        /// </summary>
        public override double PriceScale
        {
            get
            {
                if (_Contract.PriceFormat <= -1)
                    return -_Contract.PriceFormat;

                return Math.Pow(10, _Contract.PriceFormat);
            }
        }

        /// <summary>
        /// The quote properties return 0 while the contract has no current price yet.
        /// </summary>
        public override double AskPrice
        {
            get { return _Contract.CurrentPrice == null ? 0 : _Contract.CurrentPrice.AskPrice; }
        }

        public override double BidPrice
        {
            get { return _Contract.CurrentPrice == null ? 0 : _Contract.CurrentPrice.BidPrice; }
        }

        public override double LastPrice
        {
            get { return _Contract.CurrentPrice == null ? 0 : _Contract.CurrentPrice.LastPrice; }
        }

        public override double PrevClose
        {
            get { return _Contract.CurrentPrice == null ? 0 : _Contract.CurrentPrice.Settlement; }
        }

        public override TimeSpan StartTime
        {
            get { return _Contract.StartTime; }
        }

        public override TimeSpan StopTime
        {
            get { return _Contract.StopTime; }
        }

        public override string Description
        {
            get { return Contract.Name; }
        }

        public override string Exchange
        {
            get { return Contract.Exchange.Name; }
        }

        public override DateTime ExpirationDate
        {
            get { return Contract.ExpirationDate; }
        }

        protected override void RequestTicks(DateTime dtStart)
        {
            if (!DataHub.Instance.TicksEnabled)
                return;

            // Single ticks are kept as one subscription with timeframe Ticks of size 1.
            Subscription Subscription = FindSubscription(new Timeframe(BarUnit.Ticks, 1));
            if (Subscription == null)
            {
                DataHub.Instance.OnLoading(Symbol, new Timeframe(BarUnit.Ticks, 1), DateTime.MinValue, LoadingStatus.Requested);
                AddSubscription(new Subscription(Client.SubscribeTicks(Contract, dtStart), dtStart));
            }
            else
            {
                // Only a start earlier than what is already requested triggers a fetch, and only
                // for the missing range ending at the old start.
                DateTime dtCurrStart = Subscription.StartDateTime;
                if (dtStart < dtCurrStart)
                {
                    Subscription.StartDateTime = dtStart;
                    // A cleared subscription holds DateTime.MaxValue; the end is moved a minute
                    // back so RequestTicks never receives MaxValue itself.
                    if (dtCurrStart == DateTime.MaxValue) dtCurrStart = dtCurrStart.AddMinutes(-1);
                    DataHub.Instance.OnLoading(Symbol, new Timeframe(BarUnit.Ticks, 1), DateTime.MinValue, LoadingStatus.Requested);
                    Client.RequestTicks(Contract, dtStart, dtCurrStart);
                }
            }
        }

        /// <summary>
        /// The contract's Level 1 subscription is opened only for the first entry, matching the
        /// unsubscribe in CancelSubscription when the list empties.
        /// </summary>
        private void AddSubscription(Subscription subscription)
        {
            Subscriptions.Add(subscription);
            if (Subscriptions.Count == 1)
                Client.Subscribe(Contract);
        }

        public override void RequestHistory(DateTime dtStart, Timeframe Timeframe)
        {
            if (!DataHub.Instance.ChartsEnabled)
                return;

            Subscription Subscription = FindSubscription(Timeframe);

            // This is the earliest cached bar for this timeframe in UTC, or MinValue when nothing
            // is cached.
            DateTime LocalFirst = DateTime.MinValue;
            BarList bl = History.TryGet(Timeframe);
            if (bl != null && bl.Count > 0)
            {
                DateTime ft = bl.First;
                LocalFirst = ft.ToUniversalTime();
            }

            // HighestFirstTimestamp is the earlier of the subscription's start and the first
            // cached bar, except that a cleared subscription (MaxValue) wins; with neither,
            // CurrentFirst falls back to now. Example: subscription start 09:00 and first cached
            // bar 10:00 give 09:00; a cleared subscription gives MaxValue, and then CurrentFirst
            // is MaxValue too.
            DateTime SubscriptionFirst = Subscription != null ? Subscription.StartDateTime : LocalFirst,
                HighestFirstTimestamp = SubscriptionFirst == DateTime.MaxValue || SubscriptionFirst < LocalFirst ? SubscriptionFirst : LocalFirst,
                CurrentFirst = HighestFirstTimestamp != DateTime.MinValue ? HighestFirstTimestamp : DateTime.UtcNow;

            // A start at or before the current first point is passed through Calendar.SkippedTime
            // with the contract's session start and stop.
            if (dtStart <= CurrentFirst)
                dtStart = Calendar.SkippedTime(dtStart, CurrentFirst, Contract.StartTime, Contract.StopTime);

            if (Timeframe.Unit == BarUnit.Ticks && Timeframe.Size == 1)
                RequestTicks(dtStart);
            else
            {
                // With no subscription yet, the kind follows the timeframe: volume bars, tick
                // bars, range bars, or time bars for every other unit.
                if (Subscription == null)
                {
                    DataHub.Instance.OnLoading(Symbol, Timeframe, DateTime.MinValue, LoadingStatus.Requested);

                    TORLAFEN.API.Subscription ApiSubs;
                    if (Timeframe.Unit == BarUnit.Ticks)
                    {
                        if (Timeframe.IsVolumeBased)
                            ApiSubs = Client.SubscribeVolumeBars(Contract, dtStart, Timeframe.Size);
                        else
                            ApiSubs = Client.SubscribeTickBars(Contract, dtStart, Timeframe.Size);
                    }
                    else if (Timeframe.Unit == BarUnit.Range)
                    {
                        ApiSubs = Client.SubscribeRangeBars(Contract, dtStart, Timeframe.Size);
                    }
                    else
                    {
                        ApiSubs = Client.SubscribeBars(Contract, dtStart, Timeframe.TimeSpan);
                    }

                    AddSubscription(new Subscription(ApiSubs, dtStart));
                }
                else
                {
                    // For an existing subscription, data is fetched only when the new start is
                    // earlier than the data already covered.
                    if (dtStart < HighestFirstTimestamp)
                    {
                        Subscription.StartDateTime = dtStart;
                        DataHub.Instance.OnLoading(Symbol, Timeframe, DateTime.MinValue, LoadingStatus.Requested);

                        // A first timestamp more than a year ahead is the cleared MaxValue marker,
                        // so the subscription is reopened from the new start instead of requesting
                        // a range.
                        if (DateTime.UtcNow.AddYears(1) < HighestFirstTimestamp)
                            Subscription.Resubscribe();
                        else
                        {
                            // The range ends just before the earliest known bar, one tick earlier
                            // or one bar length for time bars, so that bar is not requested again;
                            // e.g. 5-minute bars whose first bar is at 10:00 are requested up to
                            // 09:55.
                            if (Timeframe.Unit == BarUnit.Ticks)
                            {
                                HighestFirstTimestamp = HighestFirstTimestamp.AddTicks(-1);
                                if (Timeframe.IsVolumeBased)
                                    Client.RequestVolumeBars(Contract, dtStart, HighestFirstTimestamp, Timeframe.Size);
                                else
                                    Client.RequestTickBars(Contract, dtStart, HighestFirstTimestamp, Timeframe.Size);
                            }
                            else
                            {
                                HighestFirstTimestamp = HighestFirstTimestamp.AddMinutes(-Timeframe.Minutes);
                                Client.RequestBars(Contract, dtStart, HighestFirstTimestamp, Timeframe.TimeSpan);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marking the subscription's start as MaxValue makes the next RequestHistory treat this
        /// timeframe as unloaded and resubscribe from the requested start.
        /// </summary>
        protected override void Clear(Timeframe timeframe)
        {
            base.Clear(timeframe);

            Subscription subscription = FindSubscription(timeframe);

            if (subscription != null) subscription.StartDateTime = DateTime.MaxValue;
        }

        /// <summary>
        /// The list is walked backwards because CancelSubscription removes the entry at the current
        /// index. A subscription is cancelled, and its bars dropped, when no data consumer shows
        /// its timeframe.
        /// </summary>
        protected override void CheckUnusedSubscriptions()
        {
            for (int i = Subscriptions.Count - 1; i >= 0; i--)
            {
                TORLAFEN.API.Subscription Subscription = Subscriptions[i].ApiSubs;
                Timeframe tf = new Timeframe(Subscription.Type, Subscription.IntInterval);

                if (DataConsumers.Find(dc => dc.CurrentTimeframe == tf) == null)
                {
                    CancelSubscription(Subscription);
                }
            }
        }

        /// <summary>
        /// The timeframe maps to an API subscription type: ticks of size 1 to Tick, other tick
        /// timeframes to TickBar or VolumeBar, and everything else to Bar.
        /// </summary>
        private Subscription FindSubscription(Timeframe Timeframe)
        {
            var Type = TORLAFEN.Data.SubscriptionType.Bar;

            if (Timeframe.Unit == BarUnit.Ticks)
            {
                if (Timeframe.IsVolumeBased)
                    Type = Data.SubscriptionType.VolumeBar;
                else
                {
                    if (Timeframe.Size == 1)
                        Type = TORLAFEN.Data.SubscriptionType.Tick;
                    else
                        Type = Data.SubscriptionType.TickBar;
                }
            }

            foreach (Subscription Each in Subscriptions)
            {
                if (Each.ApiSubs.Contract == Contract)
                {
                    // The interval is raised to at least 1 before comparing, so an interval of 0
                    // matches size or minutes 1; tick-based kinds compare Size, and the others
                    // compare Minutes.
                    if (Timeframe.Unit == BarUnit.Ticks && Each.ApiSubs.Type == Type && Math.Max(Each.ApiSubs.IntInterval, 1) == Timeframe.Size || Timeframe.Unit != BarUnit.Ticks && Each.ApiSubs.Type == Type && Math.Max(Each.ApiSubs.IntInterval, 1) == Timeframe.Minutes)
                        return Each;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a packet of API bars into a sorted BarList and merges it into the history; the
        /// result is whether any consumer processed it.
        /// </summary>
        internal bool Add(API.Bar[] Bars, Timeframe Timeframe)
        {
            BarList bl = new BarList();

            for (int i = 0; i < Bars.Length; i++)
            {
                API.Bar xBar = Bars[i];

                Chart.Details.Bar Bar = new Chart.Details.Bar(xBar);

                // Daily bars are shifted back five hours and cut to their date, and when the
                // session start is at or after its stop the date moves forward a day. Example: a
                // bar at 03:00 falls on the previous date, and for such a session it then returns
                // to its own date. The close is the bar date itself.
                if (Timeframe.IsDaily)
                {
                    Bar.Time = Bar.Time.AddHours(-5).Date;

                    if (Contract.StartTime >= Contract.StopTime)
                        Bar.Time = Bar.Time.AddDays(1);

                    Bar.CloseTimestamp = Bar.Time;
                }
                else
                {
                    // Intraday bars are moved to local time with an open close time;
                    // UpdateCloseTimestamps fills that in for every bar but the last.
                    Bar.Time = Bar.Time.ToLocalTime();
                    Bar.CloseTimestamp = DateTime.MaxValue;
                }

                bl.Add(Bar);
            }

            bl.Sort();

            return Add(bl, Timeframe);
        }

        /// <summary>
        /// Matches by API subscription ID, not by reference.
        /// </summary>
        private Subscription FindSubscription(API.Subscription Subscription)
        {
            return Subscriptions.Find(delegate (Subscription s)
            {
                return s.ApiSubs.ID == Subscription.ID;
            });
        }

        internal bool IsOwned(API.Subscription Subscription)
        {
            return FindSubscription(Subscription) != null;
        }

        /// <summary>
        /// The steps run in order: drop the list entry, cancel at the API, remove the cached bars
        /// for its timeframe, then close the Level 1 data once no entries remain.
        /// </summary>
        internal void CancelSubscription(API.Subscription Subscription)
        {
            Subscriptions.Remove(FindSubscription(Subscription));

            Client.CancelSubscription(Subscription);

            Timeframe tf = new Timeframe(Subscription.Type, Subscription.IntInterval);
            RemoveBars(tf);

            if (Subscriptions.Count == 0) // Unsubscribing Level 1
                Client.Unsubscribe(_Contract);
        }

        /// <summary>
        /// Empties history and the list without any client calls; DataHub runs it for every
        /// contract when a log-on completes.
        /// </summary>
        internal void Clear()
        {
            History.Clear();
            Subscriptions.Clear();
        }
    }
}
