/*
 * Serves historical bars over DDE. Each requested value is a BarCell with three parameters: bar
 * length in minutes, field name, and how many bars back from the newest. All cells of one contract
 * share a Bar subobject. That subobject subscribes to bars covering the last 93 days at the
 * table's interval and holds the received bars. TableHistory merges each batch from the client
 * into the matching subobject's list and then refreshes that contract.
 */
using System;
using System.Collections.Generic;

using API = TORLAFEN.API;

namespace TORLAFEN.DDE.Tables
{
    [AdvisedValueParamsDependent(RequiredParamsCount = 3)]
    public class BarCell : ContractSubobjectCell<Bar>
    {
        private readonly int Index;
        private readonly String Field;
        private readonly int Minutes;

        public BarCell(Bar Bar, AdvisedValue AdvisedValue)
            : base(Bar, AdvisedValue)
        {
            // Parameters are parsed here without checks; Bar.ValidateParams checks that the first
            // and third parse as integers.
            Minutes = int.Parse(AdvisedValue.Params[0]);
            Field = AdvisedValue.Params[1].ToUpper();
            Index = int.Parse(AdvisedValue.Params[2]);
        }

        public override void Refresh()
        {
            // Stays "0" when Index reaches past the oldest bar.
            string result = "0";
            if (Index < Parent.Bars.Count)
            {
                // Counts back from the newest bar. With 5 bars, Index 0 reads Bars[4] and Index 2
                // reads Bars[2].
                API.Bar b = Parent.Bars[Parent.Bars.Count - Index - 1];
                if (Field == "TIME") { result = b.Timestamp.ToLocalTime().ToString(); }
                else if (Field == "VOLUME") { result = b.Volume.ToString(); }
                else
                {
                    // A field name other than the four prices is shown as a price of 0.
                    double value = 0;
                    if (Field == "OPEN") { value = b.Open; }
                    else if (Field == "HIGH") { value = b.High; }
                    else if (Field == "LOW") { value = b.Low; }
                    else if (Field == "CLOSE") { value = b.Close; }

                    result = Manager.CultureConvert(Parent.Contract.PriceToString(value));
                }
            }
            AdvisedValue.Data = result;
        }
    }

    public class Bar : ContractSubobject<BarCell>
    {
        private readonly TimeSpan Interval;

        /// <summary>
        /// Ordered from oldest to newest by timestamp, as kept by TableHistory's merge.
        /// </summary>
        public readonly List<API.Bar> Bars = new List<API.Bar>();

        /// <summary>
        /// TableHistory compares incoming batches against this, so bars from any other subscription
        /// are ignored. It is set to null on unsubscribe.
        /// </summary>
        protected internal API.Subscription Subscription;

        public Bar(API.Contract Contract, TimeSpan Interval)
            : base(Contract)
        {
            this.Interval = Interval;
        }

        protected override BarCell Create(AdvisedValue value)
        {
            return new BarCell(this, value);
        }

        public override bool ValidateParams(AdvisedValue value)
        {
            // Only the first and third parameters must be integers. On failure the message goes
            // into value.Data and false is returned.
            string invalidParamValue = ValidateParam(value.Params[0]);
            if (string.IsNullOrEmpty(invalidParamValue))
            {
                invalidParamValue = ValidateParam(value.Params[2]);                
            }
            
            if (string.IsNullOrEmpty(invalidParamValue))
            {
                return base.ValidateParams(value);
            }
            
            value.Data = invalidParamValue;
            return false;
        }
        
        private static string ValidateParam(string paramValue)
        {
            int value;
            if (int.TryParse(paramValue, out value))
            {
                return null;
            }
            
            return "Invalid argument: " + paramValue;  
        }

        protected override void Subscribe()
        {
            // Fractional minutes are truncated, so a 90-second interval requests 1-minute bars.
            Subscription = API.TORLAFENClient.Global.SubscribeBars(Contract,
                DateTime.Today.AddDays(-93),
                TORLAFEN.Data.SubscriptionType.TradeAndBidAsk,
                (int)Interval.TotalMinutes);
        }

        protected override void Unsubscribe()
        {
            if (Subscription != null)
            {
                API.TORLAFENClient.Global.CancelSubscription(Subscription);
                Subscription = null;
            }
        }
     }
    
    public class TableHistory : TableContractSubobjects<Bar>
    {
        private readonly TimeSpan Interval;

        public TableHistory(string TableName, TimeSpan Interval)
            : base(TableName)
        {
            this.Interval = Interval;
            API.TORLAFENClient.Global.OnBarsReceived += Global_OnBarsReceived; 
        }

        private void Global_OnBarsReceived(API.Subscription Subscription, API.Bar[] Bars)
        {
            if (Bars.Length == 0) { return; }
            
            Bar SO = GetSubobject(Subscription.Contract, false);
            // Drops batches for contracts without a subobject, and batches from a subscription
            // this subobject does not hold.
            if (SO == null || SO.Subscription != Subscription)
            {
                return;
                }
            // Treats Bars[0] as the batch's earliest bar and its last element as the latest. A
            // batch starting after the newest stored bar is appended. A batch starting at the
            // newest bar's timestamp replaces that bar: an updated 10:05 bar plus a new 10:06 bar
            // yields one 10:05 and one 10:06. A batch ending before the oldest bar is prepended.
            // Any other overlap replaces the whole list.
            if (SO.Bars.Count == 0 || SO.Bars[SO.Bars.Count - 1].Timestamp < Bars[0].Timestamp)
            {
                SO.Bars.AddRange(Bars);
            }
            else if (SO.Bars[SO.Bars.Count - 1].Timestamp == Bars[0].Timestamp)
            {
                SO.Bars.RemoveAt(SO.Bars.Count - 1);
                SO.Bars.AddRange(Bars);
            }
            else if (SO.Bars[0].Timestamp > Bars[Bars.Length - 1].Timestamp)
            {
                SO.Bars.InsertRange(0, Bars);
            }
            else
            {
                SO.Bars.Clear();
                SO.Bars.AddRange(Bars);
            }

            Refresh(Subscription.Contract);
        }

        protected override Bar Create(API.Contract Contract)
        {
            return new Bar(Contract, Interval);
        }

        public override void Dispose()
        {
            API.TORLAFENClient.Global.OnBarsReceived -= Global_OnBarsReceived;
            base.Dispose();
        }
    }
}
