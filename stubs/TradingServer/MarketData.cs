// Stand-in for the trading server's market data (it can't be had here): quotes, DOM levels, ticks,
// bars and histograms of the subscriptions, all computed from the Market's walk; each step of the
// walk is one trade.
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Protocol;
using Wire = TORLAFEN.Data;

namespace TradingServer
{
	partial class Session
	{
		const int DomLevels = 5;
		readonly Dictionary<int, Feed> feeds = new Dictionary<int, Feed>();
		bool watching;

		partial void HandlePrice(PriceRequest request)
		{
			if (request.Subscribe == SubscribeType.Unsubscribe)
			{
				lock (feeds) feeds.Remove(request.SubscriptionID);
				return;
			}
			var feed = new Feed(request);
			var response = feed.Advance(Market.StepAt(DateTime.UtcNow), true);
			if (request.Subscribe == SubscribeType.Subscribe)
				lock (feeds)
				{
					feeds[request.SubscriptionID] = feed;
					if (!watching) Market.PriceMoved += OnPriceMoved;
					watching = true;
				}
			Send(new ClientResponse { Price = response });
		}

		/// <summary>Sends the feeds of the contract the step that moved it (each step once: a feed may have had it as it started).</summary>
		void OnPriceMoved(int contractId, long step)
		{
			List<PriceResponse> updates;
			lock (feeds) updates = feeds.Values.Where(f => f.Request.ContractID == contractId && f.Sent < step).Select(f => f.Advance(step, false)).ToList();
			try
			{
				foreach (var update in updates) Send(new ClientResponse { Price = update });
			}
			catch (Exception)
			{
				// The client has gone: this session stops listening to the market.
				Market.PriceMoved -= OnPriceMoved;
			}
		}

		/// <summary>One subscription or request: what it asked for and how far the walk has been sent.</summary>
		class Feed
		{
			public readonly PriceRequest Request;
			readonly double start, tick;
			readonly Func<long, double> walk;
			long sent;

			public long Sent { get { return sent; } }
			readonly BarBuilder bars;
			readonly SortedDictionary<double, int> histogram = new SortedDictionary<double, int>();

			public Feed(PriceRequest request)
			{
				Request = request;
				start = ServerData.Current.StartPrice(request.ContractID);
				tick = Market.TickSize(request.ContractID);
				walk = Market.Walk(request.ContractID, start, tick);
				DateTime from = request.StartDate == default(DateTime) ? DateTime.UtcNow : request.StartDate.ToUniversalTime();
				if (request.Type == Wire.SubscriptionType.Histogram) from = DateTime.UtcNow.Date;
				sent = Market.StepAt(from) - 1;
				if (IsBars(request.Type)) bars = new BarBuilder(request.Type, Math.Max(1, request.Interval), tick);
			}

			static bool IsBars(Wire.SubscriptionType type)
			{
				return type != Wire.SubscriptionType.Price && type != Wire.SubscriptionType.DOM && type != Wire.SubscriptionType.Tick
					&& type != Wire.SubscriptionType.Histogram;
			}

			/// <summary>The answer for the steps not sent yet, up to the given step (or the request's end).</summary>
			public PriceResponse Advance(long now, bool first)
			{
				int id = Request.ContractID;
				long to = now;
				if (Request.Subscribe != SubscribeType.Subscribe && Request.EndDate != default(DateTime))
					to = Math.Min(now, Market.StepAt(Request.EndDate.ToUniversalTime()));
				var response = new PriceResponse
				{
					Subscribe = Request.Subscribe, Type = Request.Type, SubscriptionID = Request.SubscriptionID, ContractID = id,
					Interval = Request.Interval, StartDate = Request.StartDate, EndDate = Request.EndDate,
				};
				switch (Request.Type)
				{
					case Wire.SubscriptionType.Price:
						response.Quote = Quote(id, now);
						break;
					case Wire.SubscriptionType.DOM:
						response.DOM = Dom(id, now);
						break;
					case Wire.SubscriptionType.Tick:
						var ticks = new List<Wire.Tick>();
						for (long s = sent + 1; s <= to; s++)
						{
							int volume = Market.VolumeAt(id, s);
							ticks.Add(new Wire.Tick { Timestamp = Market.TimeOf(s), Price = (float)walk(s), Volume = (ushort)volume, Volume32 = (uint)volume });
						}
						response.Ticks = new Wire.Ticks { Items = ticks };
						break;
					case Wire.SubscriptionType.Histogram:
						for (long s = sent + 1; s <= to; s++)
						{
							double price = walk(s);
							int volume;
							histogram.TryGetValue(price, out volume);
							histogram[price] = volume + Market.VolumeAt(id, s);
						}
						response.Histogram = new Wire.Histogram { Prices = histogram.Keys.ToList(), Volumes = histogram.Values.ToList() };
						break;
					default:
						for (long s = sent + 1; s <= to; s++) bars.Add(Market.TimeOf(s), walk(s), Market.VolumeAt(id, s));
						response.Bars = new Wire.Bars { Items = bars.Take() };
						break;
				}
				sent = Math.Max(sent, to);
				return response;
			}
		}

		/// <summary>Each contract's bar of the day up to the step last quoted, so a quote adds only the steps since.</summary>
		static readonly Dictionary<int, DayBar> s_days = new Dictionary<int, DayBar>();

		class DayBar
		{
			public long Open, Step;
			public BarBuilder Bars;
		}

		static Wire.Quote Quote(int id, long step)
		{
			double start = ServerData.Current.StartPrice(id), tick = Market.TickSize(id);
			long open = Market.StepAt(Market.TimeOf(step).Date);
			Wire.Bar bar;
			lock (s_days)
			{
				DayBar day;
				if (!s_days.TryGetValue(id, out day) || day.Open != open || day.Step > step)
					s_days[id] = day = new DayBar { Open = open, Step = open - 1, Bars = new BarBuilder(Wire.SubscriptionType.DayBar, 1, tick) };
				for (long s = day.Step + 1; s <= step; s++) day.Bars.Add(Market.TimeOf(s), Market.PriceAt(id, s, start, tick), Market.VolumeAt(id, s));
				day.Step = step;
				bar = day.Bars.Take().Last();
			}
			double last = Market.PriceAt(id, step, start, tick), settlement = Market.PriceAt(id, open - 1, start, tick);
			return new Wire.Quote
			{
				ContractID = id, LastPrice = last, LastVol = Market.VolumeAt(id, step), LastDateTime = Market.TimeOf(step),
				BidPrice = Math.Round(last - tick, 8), BidVol = 10 * Market.VolumeAt(id, step + 1),
				AskPrice = Math.Round(last + tick, 8), AskVol = 10 * Market.VolumeAt(id, step + 2),
				OpenPrice = bar.Open, HighPrice = bar.High, LowPrice = bar.Low, TotalVol = (int)bar.Volume,
				Settlement = settlement, Change = Math.Round(last - settlement, 8), ChangePercent = 100 * (last - settlement) / settlement,
			};
		}

		static Wire.DOM Dom(int id, long step)
		{
			double last = Market.PriceAt(id, step), tick = Market.TickSize(id);
			var dom = new Wire.DOM { ContractID = id, Timestamp = Market.TimeOf(step) };
			for (int level = 1; level <= DomLevels; level++)
			{
				dom.Bids.Add(new Wire.PriceLevel { Price = (float)(last - level * tick), Size = (uint)(10 * Market.VolumeAt(id, step + 2 * level - 1)) });
				dom.Asks.Add(new Wire.PriceLevel { Price = (float)(last + level * tick), Size = (uint)(10 * Market.VolumeAt(id, step + 2 * level)) });
			}
			return dom;
		}

		/// <summary>Groups trades into the bars of a subscription type: by time, count, volume or range.</summary>
		class BarBuilder
		{
			readonly Wire.SubscriptionType type;
			readonly int interval;
			readonly double tick;
			readonly List<Wire.Bar> done = new List<Wire.Bar>();
			Wire.Bar current;
			DateTime currentKey;

			public BarBuilder(Wire.SubscriptionType type, int interval, double tick)
			{
				this.type = type;
				this.interval = interval;
				this.tick = tick;
			}

			DateTime Key(DateTime time)
			{
				switch (type)
				{
					case Wire.SubscriptionType.SecondBar: return time.AddTicks(-(time.Ticks % TimeSpan.FromSeconds(interval).Ticks));
					case Wire.SubscriptionType.DayBar: return time.Date;
					case Wire.SubscriptionType.WeeklyBar: return time.Date.AddDays(-(int)time.DayOfWeek);
					case Wire.SubscriptionType.MonthlyBar: return new DateTime(time.Year, time.Month, 1, 0, 0, 0, DateTimeKind.Utc);
					default: return time.AddTicks(-(time.Ticks % TimeSpan.FromMinutes(interval).Ticks));
				}
			}

			bool Full()
			{
				switch (type)
				{
					case Wire.SubscriptionType.TickBar: return current.Ticks >= interval;
					case Wire.SubscriptionType.VolumeBar: return current.Volume >= interval;
					case Wire.SubscriptionType.RangeBar: return current.High - current.Low >= interval * tick - 1e-9;
					default: return false;
				}
			}

			bool ByTime
			{
				get { return type != Wire.SubscriptionType.TickBar && type != Wire.SubscriptionType.VolumeBar && type != Wire.SubscriptionType.RangeBar; }
			}

			public void Add(DateTime time, double price, int volume)
			{
				if (current != null && (ByTime ? Key(time) != currentKey : Full()))
				{
					done.Add(current);
					current = null;
				}
				if (current == null)
				{
					currentKey = ByTime ? Key(time) : time;
					current = new Wire.Bar { Timestamp = currentKey, Open = price, High = price, Low = price };
				}
				current.High = Math.Max(current.High, price);
				current.Low = Math.Min(current.Low, price);
				if (price > current.Close && current.Ticks > 0) current.UpTicks++;
				if (price < current.Close && current.Ticks > 0) current.DownTicks++;
				current.Close = price;
				current.Volume += (uint)volume;
				current.Volume64 = current.Volume;
				current.Ticks++;
				current.CloseTimestamp = time;
			}

			/// <summary>The bars closed since the last call, then the bar still open.</summary>
			public List<Wire.Bar> Take()
			{
				var bars = new List<Wire.Bar>(done);
				done.Clear();
				if (current != null) bars.Add(current.Clone());
				return bars;
			}
		}
	}
}
