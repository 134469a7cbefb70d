/*
 * Keeps one ContractInfo per symbol for the process-wide instance and connects them to the global
 * client. Every lookup through Get first re-runs Hook, so the event handlers follow whichever
 * client is current. A completed log-on clears each ContractInfo and rebinds it to the new
 * contract object of the same symbol. Bar and tick packets from the client are routed to the
 * matching ContractInfo, which merges them into history; bar packets, and tick packets that are
 * large or empty, also raise Loading so listeners can follow request progress. Contracts whose
 * last subscription ends with no history left are dropped from the map.
 */
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Utils;
using System;
using System.Collections.Generic;

namespace TORLAFEN.Chart
{
    public class DataHub
    {
        public bool CopyrightEnabled;

        internal TORLAFENClient Client
        {
            get { return TORLAFENClient.Global; }
        }

        /// <summary>
        /// Both flags need a fully connected client and a client property equal to "1";
        /// RequestTicks and RequestHistory otherwise return without doing anything.
        /// </summary>
        public bool TicksEnabled
        {
            get { return Client != null && Client.CompleteConnected && ((KeyedList<string, string>)Client.Properties)["Ticks"] == "1"; }
        }

        public bool ChartsEnabled
        {
            get { return Client != null && Client.CompleteConnected && ((KeyedList<string, string>)Client.Properties)["Charts"] == "1"; }
        }

        /// <summary>
        /// Keyed by symbol, so two Contract objects with the same symbol share one ContractInfo.
        /// </summary>
        SortedList<string, ContractInfo> Data = new SortedList<string, ContractInfo>();

        internal DataHub()
        {
            // Prices are formatted by the contract itself unless a caller replaces this delegate.
            this.Format = APIFormat;
            // Client may still be null here; Hook runs again on every Get.
            Hook();
        }

        private bool _Hooked = false;
        private TORLAFENClient _HookedClient;

        /// <summary>
        /// _Hooked stays false while there is no client, so a later call attaches as soon as one
        /// appears.
        /// </summary>
        internal void Hook()
        {
            // A newer global client (a new log-on session) takes the place of the one hooked.
            bool switched = _Hooked && _HookedClient != Client;
            if (switched)
                Unhook();
            if (!_Hooked)
            {
                if (Client != null)
                {
                    Client.OnLoginComplete += new OnLoginCompleteEvent(Client_OnLoginComplete);
                    Client.OnDisconnected += new OnDisconnectedEvent(Client_OnDisconnected);
                    Client.OnBarsReceived += new OnBarsReceivedEvent(TORLAFENClient_OnBarsReceived);
                    Client.OnTicksReceived += new OnTicksReceivedEvent(Client_OnTicksReceived);

                    _HookedClient = Client;
                    _Hooked = true;
                    // Its session is already logged on: the contracts are rebound as at a log-on.
                    if (switched && Client.CompleteConnected)
                        Client_OnLoginComplete();
                }
            }
        }

        private void Unhook()
        {
            if (_Hooked)
            {
                TORLAFENClient client = _HookedClient;
                if (client != null)
                {
                    // Fresh delegate instances remove the earlier handlers because delegates
                    // compare equal by target and method.
                    client.OnLoginComplete -= new OnLoginCompleteEvent(Client_OnLoginComplete);
                    client.OnDisconnected -= new OnDisconnectedEvent(Client_OnDisconnected);
                    client.OnBarsReceived -= new OnBarsReceivedEvent(TORLAFENClient_OnBarsReceived);
                    client.OnTicksReceived -= new OnTicksReceivedEvent(Client_OnTicksReceived);

                    _Hooked = false;
                }
            }
        }

        private void Client_OnDisconnected(bool Unexpected)
        {
        }

        /// <summary>
        /// Clearing before rebinding drops subscriptions made under the old session; a symbol
        /// missing from the new contract list keeps its old contract object.
        /// </summary>
        private void Client_OnLoginComplete()
        {
            foreach (ContractInfo ci in Data.Values)
            {
                ci.Clear();

                Contract cont = Client.Contracts[ci._Contract.Symbol];
                if (cont != null)
                    ci._Contract = cont;
            }
        }

        /// <summary>
        /// The static initializer runs the constructor, and with it Hook, on first use of DataHub.
        /// </summary>
        static DataHub _Instance = new DataHub();

        public static DataHub Instance
        {
            get { return _Instance; }
        }

        public delegate string FormatPriceDelegate(Contract _Contract, double Value);
        public FormatPriceDelegate Format;

        public event LoadingEvent Loading;

        internal void OnLoading(string Symbol, Timeframe Timeframe, DateTime Current, LoadingStatus LoadingStatus)
        {
            if (Loading != null) Loading(Symbol, Timeframe, Current, LoadingStatus);
        }

        public GeneralContractInfo this[Contract Contract]
        {
            get { return Get(Contract, true); }
        }

        /// <summary>
        /// With OrCreate false, a missing symbol gives null; the bar and tick handlers rely on this
        /// so that packets for unknown contracts create nothing.
        /// </summary>
        internal ContractInfo Get(Contract contract, bool OrCreate)
        {
            Hook();

            if (Data.ContainsKey(contract.Symbol))
            {
                return Data[contract.Symbol];
            }
            else if (OrCreate)
            {
                var ci = new ContractInfo(contract);
                Data.Add(contract.Symbol, ci);
                return ci;
            }

            return null;
        }

        private void TORLAFENClient_OnBarsReceived(TORLAFEN.API.Subscription Subscription, API.Bar[] Bars)
        {
            bool Processed = false;

            ContractInfo ci = Get(Subscription.Contract, false);
            if (ci != null)
            {
                Processed = ci.Add(Bars, new Timeframe(Subscription.Type, Subscription.IntInterval));

                // An empty packet that no consumer processed, on an updatable subscription this
                // contract owns, ends that subscription, and the contract entry goes too once its
                // history is empty.
                if (!Processed && ci.IsOwned(Subscription) && Subscription.Updatable && Bars.Length == 0)
                {
                    ci.CancelSubscription(Subscription);

                    if (ci.IsEmpty) Data.Remove(Subscription.Contract.Symbol);
                }
            }

            // Loading reports the last bar's timestamp while data comes in, and Finished on an
            // empty packet.
            OnLoading(Subscription.Contract.Symbol, new Timeframe(Subscription.Type, Subscription.IntInterval), Bars.Length > 0 ? Bars[Bars.Length - 1].Timestamp : default(DateTime), Bars.Length == 0 ? LoadingStatus.Finished : LoadingStatus.Loading);
        }

        private void Client_OnTicksReceived(TORLAFEN.API.Subscription Subscription, Ticks Ticks)
        {
            bool Processed = false;

            ContractInfo ci = Get(Subscription.Contract, false);
            if (ci == null) return;

            BarList cur = ci.History.Get(0);

            BarList nw = new BarList();

            // Timestamps are made strictly increasing. The first tick, if at or less than a second
            // before the last cached one, moves 1 ms after it; each later tick not after its
            // predecessor moves 1 ms after that predecessor. Example: 10:00:00.000, 10:00:00.000
            // and 09:59:59.999 become .000, .001 and .002.
            for (int i = 0; i < Ticks.Prices.Length; i++)
            {
                DateTime timestamp = Ticks.Timestamps[i].ToLocalTime();
                double price = Ticks.Prices[i];
                int volume = Ticks.Volumes[i];

                if (i == 0)
                {
                    if (cur.Count > 0 && timestamp <= cur.Last)
                    {
                        if ((cur.Last - timestamp).TotalSeconds < 1.0)
                            timestamp = cur.Last.AddMilliseconds(1);
                    }
                }
                else
                {
                    if (timestamp <= nw[nw.Count - 1].Time)
                        timestamp = nw[i - 1].Time.AddMilliseconds(1);
                }

                Chart.Details.Bar T = new Chart.Details.Bar(timestamp, price, volume);
                T.CloseTimestamp = timestamp;
                nw.Add(T);
            }

            Processed = ci.Add(nw, new Timeframe(false, 0));

            // A packet of fewer than three ticks that no consumer processed ends an owned
            // subscription.
            if (!Processed && ci.IsOwned(Subscription) && Ticks.Prices.Length < 3)
            {
                ci.CancelSubscription(Subscription);

                if (ci.IsEmpty) Data.Remove(Subscription.Contract.Symbol);
            }

            int Count = Ticks.Timestamps.Length;

            // Packets over 256 ticks report progress and empty packets report Finished; packets of
            // 1 to 256 ticks raise nothing.
            if (Count > 256)
                OnLoading(Subscription.Contract.Symbol, new Timeframe(BarUnit.Ticks, 1), Ticks.Timestamps[Count - 1], LoadingStatus.Loading);
            else if (Count == 0)
                OnLoading(Subscription.Contract.Symbol, new Timeframe(BarUnit.Ticks, 1), DateTime.MinValue, LoadingStatus.Finished);
        }

        private string APIFormat(Contract _Contract, double Value)
        {
            return _Contract.PriceToString(Value);
        }
    }
}
