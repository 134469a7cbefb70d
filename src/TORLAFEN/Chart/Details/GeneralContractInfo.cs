/*
 * Base for chart-side contract data: it owns the per-timeframe bar cache, the list of data
 * consumers, and default instrument metrics that subclasses override. New bars arrive through Add,
 * which drops invalid bars, merges the rest into the cached list, fills close times, trims the
 * cache and notifies the consumers showing that timeframe. A consumer's timeframe change and its
 * removal call CheckUnusedSubscriptions so a subclass can cancel feeds nobody shows. Refresh
 * clears a timeframe and then requests it again.
 */
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using System;
using System.Collections.Generic;
using System.IO;

namespace TORLAFEN.Chart.Details
{
    public abstract class GeneralContractInfo
    {
        private BarStorage history = new BarStorage();

        /// <summary>
        /// Consumers are unique by ConsumerID, and only those whose CurrentTimeframe matches
        /// receive a change.
        /// </summary>
        readonly protected List<IDataConsumer> DataConsumers = new List<IDataConsumer>();

        protected GeneralContractInfo()
        {
        }

        public abstract string Description { get; }
        public abstract string Exchange { get; }
        public abstract DateTime ExpirationDate { get; }

        public abstract string Symbol { get; }
        public abstract string BaseSymbol { get; }

        public virtual string Format(double Value)
        {
            return Value.ToString("f4");
        }

        public virtual double TickSize
        {
            get { return 0.0001; }
        }

        /// <summary>
        /// With the defaults, TickSize 0.0001 and PriceScale 10000 give DPP 100000, PointValue 10,
        /// Point 0.0001 and MinMove 1.
        /// </summary>
        public virtual double DPP
        {
            get { return 10F / TickSize; }
        }

        public virtual double PriceScale
        {
            get { return 10000F; }
        }

        public double PointValue
        {
            get { return DPP / PriceScale; }
        }

        public double Point
        {
            get { return 1F / PriceScale; }
        }

        public double MinMove
        {
            get { return PriceScale * TickSize; }
        }

        public BarStorage History
        {
            get { return history; }
        }

        public abstract double AskPrice { get; }
        public abstract double BidPrice { get; }
        public abstract double LastPrice { get; }
        public abstract double PrevClose { get; }

        public virtual TimeSpan StartTime
        {
            get { return new TimeSpan(); }
        }

        public virtual TimeSpan StopTime
        {
            get { return new TimeSpan(); }
        }

        protected abstract void RequestTicks(DateTime dtStart);
        public abstract void RequestHistory(DateTime dtStart, Timeframe Timeframe);

        protected virtual bool UseCache { get { return true; } }

        public void AddDataConsumer(IDataConsumer DataConsumer)
        {
            if (DataConsumers.Find(delegate (IDataConsumer dc)
            {
                return dc.ConsumerID == DataConsumer.ConsumerID;
            }) == null)
            {
                DataConsumers.Add(DataConsumer);

                DataConsumer.TimeframeChanged += new EventHandler(DataConsumer_TimeframeChanged);
            }
        }

        void DataConsumer_TimeframeChanged(object sender, EventArgs e)
        {
            CheckUnusedSubscriptions();
        }

        public void RemoveDataConsumer(IDataConsumer DataConsumer)
        {
            // Subscriptions are rechecked even when the consumer was not in the list.
            if (DataConsumers.Remove(DataConsumer))
                DataConsumer.TimeframeChanged -= DataConsumer_TimeframeChanged;
            CheckUnusedSubscriptions();
        }

        protected virtual void CheckUnusedSubscriptions()
        {
        }

        /// <summary>
        /// Each matching consumer gets the same Processed flag by reference, so any one of them can
        /// mark the change handled.
        /// </summary>
        internal virtual void OnHistoryChanged(BarList NewBars, DataChangedMode Mode, Timeframe Timeframe, ref bool Processed)
        {
            foreach (IDataConsumer DataConsumer in DataConsumers)
                if (DataConsumer.CurrentTimeframe == Timeframe)
                    DataConsumer.HistoryChanged(NewBars, Mode, ref Processed);
        }

        /// <summary>
        /// Returns the start of the bar containing dt by counting whole bars of Minutes from
        /// dtPreviousCloseTime and dropping seconds. Example with Minutes 5 and previous close
        /// 09:00: 10:07:30 is 67.5 minutes later, 2.5 past a boundary, so it aligns to 10:05:00.
        /// </summary>
        public static DateTime AlignTime(DateTime dt, int Minutes, DateTime dtPreviousCloseTime)
        {
            if (Minutes == 0)
                return dt; // For ticks ;o) Forget about rounding

            // Some data feeds deliver bars at seconds of 59 and less. E.g., alignment of such quote for 5-min Bar:
            // Original -> Edited: 10:04:59.995 -> 10:05:00.000 (last quote of Bar ending at 10:04:59.999 is the first in the new Bar)
            if (dt.Millisecond > 500) dt = dt.AddSeconds(1);

            dt = dt.AddMinutes(-(dt - dtPreviousCloseTime).TotalMinutes % Minutes);

            // The step back is rounded to whole milliseconds, which can leave dt a fraction of a
            // millisecond before the bar's start.
            if (dt.Millisecond > 500) dt = dt.AddSeconds(1);

            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
        }

        /// <summary>
        /// Clear must come first; for ContractInfo it marks the subscription as unloaded, so the
        /// request reloads from dtStart.
        /// </summary>
        internal void Refresh(DateTime dtStart, Timeframe timeframe)
        {
            Clear(timeframe);
            RequestHistory(dtStart, timeframe);
        }

        protected virtual void Clear(Timeframe timeframe)
        {
            BarList list = History.TryGet(timeframe);
            if (list != null) list.Clear();
        }

        /// <summary>
        /// Gives the length of the first daily request in days: 144 bars of the timeframe, but no
        /// less than 120 minutes. Example: 5-minute bars give 720/1440 = 0.5, and ticks (0 minutes)
        /// give 120/1440.
        /// </summary>
        public static double InitialDailyRequest(Timeframe timeframe) => Math.Max(120.0 / 1440, 144.0 * timeframe.Minutes / 1440);

        /// <summary>
        /// Reads lines of Date,Time,Open,High,Low,Close,Volume. A parse failure or short line jumps
        /// to the alert before History is cleared, so the existing data stays. The reader is not
        /// closed here.
        /// </summary>
        internal void Import(TextReader reader, TimeSpan ts)
        {
            BarList bl = new BarList();
            try
            {
                String str = null;
                while ((str = reader.ReadLine()) != null)
                {
                    string[] values = str.Split(',');
                    Bar bar = new Bar();
                    bar.Time = DateTime.Parse(values[0] + " " + values[1]);
                    bar.Open = double.Parse(values[2]);
                    bar.High = double.Parse(values[3]);
                    bar.Low = double.Parse(values[4]);
                    bar.Close = double.Parse(values[5]);
                    bar.Volume = int.Parse(values[6]);
                    bl.Add(bar);
                }

                History.Clear();
                Add(bl, Timeframe.FromTimeSpan(ts));
            }
            catch
            {
                MessageDialog.Alert(OwnerStyle.Default, "It's a simple importing function. So, it expects a strong format: <Date>,<Time>,<Open>,<High>,<Low>,<Close>,<Volume>,something else. No header row.");
            }
        }

        /// <summary>
        /// Returns whether a consumer processed the change; an empty list, or a merge that changes
        /// nothing, returns true.
        /// </summary>
        protected internal bool Add(BarList List, Timeframe Timeframe)
        {
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--) if (!List[i].IsValid) List.RemoveAt(i);

                BarList Cached = History.Get(Timeframe);

                DataChangedMode Mode = Cached.Add(List);

                // newPortionCount is the count after the invalid bars were removed.
                UpdateCloseTimestamps(Cached, Mode, Timeframe, List.Count);

                // Trimming waits until the cache is 10% over the limit, then cuts the oldest bars
                // back to exactly the limit; e.g. a limit of 1000 trims at 1101 bars down to 1000.
                // Mode becomes Insert because the front of the list changed.
                if (Cached.Count > ChartConfig.MaxPointCount * 1.1)
                {
                    Cached.RemoveRange(0, Cached.Count - ChartConfig.MaxPointCount);
                    Mode = DataChangedMode.Insert;
                }

                if (Mode != DataChangedMode.None)
                {
                    bool Processed = false;
                    OnHistoryChanged(Cached, Mode, Timeframe, ref Processed);
                    return Processed;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets each bar's close to the next bar's start, or to its own start plus the timeframe
        /// for minute-based bars, capped at the session stop on the bar's date. Daily bars, single
        /// ticks, and contracts whose start and stop are equal are skipped, and the last bar is
        /// never touched. Example: a 60-minute bar at 15:30 with stop 16:15 closes at 16:15.
        /// </summary>
        private void UpdateCloseTimestamps(BarList bl, DataChangedMode Mode, Timeframe Timeframe, int newPortionCount)
        {
            if (Timeframe.IsDaily || Timeframe.Unit == BarUnit.Ticks && Timeframe.Size == 1)
                return;

            int from = 0, to = bl.Count;
            // AddTrail starts two bars before the new portion and UpdateLast at the second-to-last
            // bar, since an earlier bar's close depends on the bar after it; other modes redo the
            // whole list.
            switch (Mode)
            {
                case DataChangedMode.AddTrail:
                    from = bl.Count - newPortionCount - 2;
                    break;
                case DataChangedMode.UpdateLast:
                    from = bl.Count - 2;
                    break;
            }

            if (StartTime != StopTime)
            {
                SessionTime t = new SessionTime();
                t.ContractInfo = this;
                t.Type = SessionTimeType.ContractSetup;
                for (int i = Math.Max(0, from); i < to; i++)
                {
                    if (i != bl.Count - 1)
                    {
                        DateTime dt = bl[i].Time;

                        DateTime next = bl[i + 1].Time;
                        if (Timeframe.Minutes > 0)
                            next = bl[i].Time.Add(Timeframe.TimeSpan);

                        DateTime dtClose = dt.Date.Add(StopTime);
                        if (dt < dtClose && dtClose < next) next = dtClose;

                        bl[i].CloseTimestamp = next;
                    }
                }
            }
        }

        internal void RemoveBars(Timeframe tf)
        {
            History.Remove(tf);
        }

        internal bool IsEmpty { get { return History.IsEmpty; } }

        internal static int PacketTimeout = 3000;
    }
}
