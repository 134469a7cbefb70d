using System;
using System.Collections.Generic;
using System.Threading;
using TORLAFEN.Protocol;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// Market data of the session: quotes and DOM by contract (each subscribed once however many
	/// callers ask), ticks, bars and histograms by Subscription.
	/// </summary>
	public partial class TORLAFENClient
	{
		/// <summary>
		/// Callers per contract ID; only the first subscribe and the last unsubscribe reach the
		/// server.
		/// </summary>
		readonly Dictionary<int, int> priceSubscribers = new Dictionary<int, int>();
		readonly Dictionary<int, int> domSubscribers = new Dictionary<int, int>();
		/// <summary>
		/// Keyed by contract ID * 2 + type, so price and DOM of one contract get separate entries:
		/// contract 7 with type value 1 gives 15.
		/// </summary>
		readonly Dictionary<int, int> priceSubscriptionIDs = new Dictionary<int, int>();
		/// <summary>The contracts of positions, whose prices come for their P/L, subscribed or not (Price.PnLOnly).</summary>
		readonly HashSet<int> pnlFeeds = new HashSet<int>();
		int lastSubscriptionID;

		public SubscriptionList Subscriptions { get; } = new SubscriptionList();

		public event OnPriceChangedEvent OnPriceChanged;
		/// <summary>A quote carrying a trade.</summary>
		public event OnPriceChangedEvent OnPriceTick;
		public event OnDOMChangedEvent OnDOMChanged;
		public event OnBarsReceivedEvent OnBarsReceived;
		public event OnTicksReceivedEvent OnTicksReceived;
		public event OnHistogramReceivedEvent OnHistogramReceived;

		public void Subscribe(Contract contract)
		{
			Subscribe(contract, false);
		}

		public void Subscribe(Contract contract, bool delayed)
		{
			SubscribeBook(priceSubscribers, contract, Data.SubscriptionType.Price, delayed);
		}

		public void Unsubscribe(Contract contract)
		{
			UnsubscribeBook(priceSubscribers, contract, Data.SubscriptionType.Price);
		}

		public void SubscribeDOM(Contract contract)
		{
			SubscribeBook(domSubscribers, contract, Data.SubscriptionType.DOM, false);
		}

		public void UnsubscribeDOM(Contract contract)
		{
			UnsubscribeBook(domSubscribers, contract, Data.SubscriptionType.DOM);
		}

		internal bool IsSubscribed(Contract contract)
		{
			lock (priceSubscribers)
				return priceSubscribers.ContainsKey(contract.ID);
		}

		void SubscribeBook(Dictionary<int, int> subscribers, Contract contract, Data.SubscriptionType type, bool delayed)
		{
			int id;
			// One lock, priceSubscribers, guards all four collections, DOM counts included.
			lock (priceSubscribers)
			{
				int count;
				subscribers.TryGetValue(contract.ID, out count);
				subscribers[contract.ID] = count + 1;
				// Later callers only raise the count.
				if (count > 0) return;
				id = NextSubscriptionID();
				priceSubscriptionIDs[contract.ID * 2 + (int)type] = id;
			}
			// Sent outside the lock so network I/O does not hold up other callers.
			Send(new ClientRequest { Price = new PriceRequest { Subscribe = SubscribeType.Subscribe, Type = type, ContractID = contract.ID, SubscriptionID = id, Delayed = delayed } });
		}

		void UnsubscribeBook(Dictionary<int, int> subscribers, Contract contract, Data.SubscriptionType type)
		{
			int id;
			lock (priceSubscribers)
			{
				int count;
				// An unsubscribe with no matching subscribe does nothing.
				if (!subscribers.TryGetValue(contract.ID, out count)) return;
				if (count > 1)
				{
					subscribers[contract.ID] = count - 1;
					return;
				}
				subscribers.Remove(contract.ID);
				id = priceSubscriptionIDs[contract.ID * 2 + (int)type];
				priceSubscriptionIDs.Remove(contract.ID * 2 + (int)type);
			}
			Send(new ClientRequest { Price = new PriceRequest { Subscribe = SubscribeType.Unsubscribe, Type = type, ContractID = contract.ID, SubscriptionID = id } });
		}

		/// <summary>Asks once for the prices of a position's contract: its open and settle P/L need them.</summary>
		void PriceForPnL(Contract contract)
		{
			lock (priceSubscribers)
				if (!pnlFeeds.Add(contract.ID)) return;
			// This subscription ID is not recorded anywhere.
			Send(new ClientRequest { Price = new PriceRequest { Subscribe = SubscribeType.Subscribe, Type = Data.SubscriptionType.Price, ContractID = contract.ID, SubscriptionID = NextSubscriptionID() } });
		}

		int NextSubscriptionID()
		{
			// One counter serves book, P/L and Subscription IDs, so none collide; ResetMarketData
			// does not reset it.
			return Interlocked.Increment(ref lastSubscriptionID);
		}

		public Subscription SubscribeTicks(Contract contract, DateTime start)
		{
			return Open(contract, Data.SubscriptionType.Tick, 0, start, default(DateTime), true);
		}

		public Subscription SubscribeBars(Contract contract, DateTime start, TimeSpan interval)
		{
			int size;
			var type = BarType(interval, out size);
			return Open(contract, type, size, start, default(DateTime), true);
		}

		public Subscription SubscribeBars(Contract contract, DateTime start, Data.SubscriptionType type, int interval)
		{
			return Open(contract, type, interval, start, default(DateTime), true);
		}

		public Subscription SubscribeTickBars(Contract contract, DateTime start, int ticks)
		{
			return Open(contract, Data.SubscriptionType.TickBar, ticks, start, default(DateTime), true);
		}

		public Subscription SubscribeVolumeBars(Contract contract, DateTime start, int volume)
		{
			return Open(contract, Data.SubscriptionType.VolumeBar, volume, start, default(DateTime), true);
		}

		public Subscription SubscribeRangeBars(Contract contract, DateTime start, int ticks)
		{
			return Open(contract, Data.SubscriptionType.RangeBar, ticks, start, default(DateTime), true);
		}

		/// <summary>The volume at each price of the day, updated as it trades.</summary>
		public Subscription SubscribeHistogram(Contract contract)
		{
			// Starts at the current UTC date.
			return Open(contract, Data.SubscriptionType.Histogram, 0, DateTime.UtcNow.Date, default(DateTime), true);
		}

		public Subscription RequestBars(Contract contract, DateTime start, DateTime end, TimeSpan interval)
		{
			int size;
			var type = BarType(interval, out size);
			return Open(contract, type, size, start, end, false);
		}

		public Subscription RequestBars(Contract contract, DateTime start, DateTime end, Data.SubscriptionType type, int interval)
		{
			return Open(contract, type, interval, start, end, false);
		}

		public Subscription RequestTickBars(Contract contract, DateTime start, DateTime end, int ticks)
		{
			return Open(contract, Data.SubscriptionType.TickBar, ticks, start, end, false);
		}

		public Subscription RequestVolumeBars(Contract contract, DateTime start, DateTime end, int volume)
		{
			return Open(contract, Data.SubscriptionType.VolumeBar, volume, start, end, false);
		}

		public Subscription RequestTicks(Contract contract, DateTime start, DateTime end)
		{
			return Open(contract, Data.SubscriptionType.Tick, 0, start, end, false);
		}

		public void CancelSubscription(Subscription subscription)
		{
			// Cancelling twice, or cancelling an unknown subscription, does nothing.
			if (subscription == null || Subscriptions[subscription.ID] == null) return;
			Subscriptions.Remove(subscription);
			// A one-off load is only dropped locally; no request is sent.
			if (subscription.Updatable)
				Send(new ClientRequest { Price = new PriceRequest { Subscribe = SubscribeType.Unsubscribe, Type = subscription.Type, ContractID = subscription.Contract.ID, SubscriptionID = subscription.ID } });
		}

		/// <summary>Time bars: whole days, else whole minutes, else seconds.</summary>
		static Data.SubscriptionType BarType(TimeSpan interval, out int size)
		{
			// A 2-day interval gives DayBar 2, 90 minutes gives Bar 90, 90 seconds gives SecondBar
			// 90; fractions of a second are cut off.
			if (interval.Ticks % TimeSpan.TicksPerDay == 0)
			{
				size = (int)interval.TotalDays;
				return Data.SubscriptionType.DayBar;
			}
			if (interval.Ticks % TimeSpan.TicksPerMinute == 0)
			{
				size = (int)interval.TotalMinutes;
				return Data.SubscriptionType.Bar;
			}
			size = (int)interval.TotalSeconds;
			return Data.SubscriptionType.SecondBar;
		}

		Subscription Open(Contract contract, Data.SubscriptionType type, int interval, DateTime start, DateTime end, bool updatable)
		{
			var subscription = new Subscription(NextSubscriptionID(), contract, type, interval, start, end, updatable);
			// Added before Send so an early response finds it.
			Subscriptions.Add(subscription);
			Send(new ClientRequest
			{
				Price = new PriceRequest
				{
					Subscribe = updatable ? SubscribeType.Subscribe : SubscribeType.Load, Type = type, ContractID = contract.ID,
					SubscriptionID = subscription.ID, Interval = interval, StartDate = start.ToUniversalTime(),
					EndDate = end == default(DateTime) ? end : end.ToUniversalTime(),
				}
			});
			return subscription;
		}

		partial void ProcessPrice(PriceResponse response)
		{
			// Batch items are handled first, each as a full response.
			if (response.Batch != null)
				foreach (var item in response.Batch)
					ProcessPrice(item);
			// A quote carries its own contract ID; otherwise the response's is used.
			var contract = FindContract(response.Quote != null ? response.Quote.ContractID : response.ContractID);
			if (contract == null) return;
			if (response.Quote != null)
			{
				// The Price object is created on the first quote and updated in place after that.
				var price = contract.CurrentPrice ?? new Price(contract);
				bool trade = price.Update(response.Quote);
				contract.CurrentPrice = price;
				Raise(() => OnPriceChanged?.Invoke(contract, price));
				if (trade) Raise(() => OnPriceTick?.Invoke(contract, price));
				// Positions are revalued after the price events are raised.
				PriceMovedPositions(contract);
			}
			if (response.DOM != null)
			{
				contract.DOM.Update(response.DOM, contract.TickSize);
				Raise(() => OnDOMChanged?.Invoke(contract));
			}
			// Bars, ticks and histograms need a live Subscription; quotes and DOM do not.
			var subscription = Subscriptions[response.SubscriptionID];
			if (subscription == null) return;
			if (response.Bars != null && response.Bars.Items != null)
			{
				var bars = response.Bars.Items.ConvertAll(b => new Bar(b)).ToArray();
				Raise(() => OnBarsReceived?.Invoke(subscription, bars));
			}
			if (response.Ticks != null || response.Tick != null)
			{
				// A single tick is wrapped in a one-item list.
				var ticks = new Ticks(response.Ticks != null && response.Ticks.Items != null ? response.Ticks.Items : new List<Data.Tick> { response.Tick });
				Raise(() => OnTicksReceived?.Invoke(subscription, ticks));
			}
			if (response.Histogram != null)
			{
				var histogram = contract.Histogram = new Histogram(response.Histogram, contract.TickSize);
				Raise(() => OnHistogramReceived?.Invoke(subscription, histogram));
			}
			// A one-off load is removed after the first response that names it, so a second batch
			// for it is ignored.
			if (!subscription.Updatable)
				Subscriptions.Remove(subscription);
		}

		void ResetMarketData()
		{
			lock (priceSubscribers)
			{
				priceSubscribers.Clear();
				domSubscribers.Clear();
				priceSubscriptionIDs.Clear();
				pnlFeeds.Clear();
			}
			// Subscriptions has its own lock and is cleared outside this one.
			Subscriptions.Clear();
		}
	}
}
