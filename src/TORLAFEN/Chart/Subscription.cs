/*
 * Pairs an API subscription with the earliest start time requested for it; DateTime.MaxValue in
 * StartDateTime marks a timeframe whose data was cleared. ContractInfo moves StartDateTime back as
 * older data is requested. Resubscribe cancels the API subscription and opens a new one of the
 * same kind from that start.
 */
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;
using System;

namespace TORLAFEN.Chart
{
    internal class Subscription
    {
        internal TORLAFEN.API.Subscription ApiSubs;
        public DateTime StartDateTime = DateTime.MaxValue;

        public int ConsumerCount = 1;

        public Subscription(TORLAFEN.API.Subscription ApiSubs, DateTime dtStart)
        {
            this.ApiSubs = ApiSubs;
            this.StartDateTime = dtStart;
        }

        DateTime LastSubscription = DateTime.Now;

        /// <summary>
        /// The new API subscription replaces ApiSubs, so lookups by ID afterwards find this entry
        /// under the new subscription's ID. Bar intervals are read as minutes.
        /// </summary>
        public void Resubscribe()
        {
            DataHub.Instance.Client.CancelSubscription(ApiSubs);

            switch (ApiSubs.Type)
            {
                case SubscriptionType.Bar:
                    ApiSubs = DataHub.Instance.Client.SubscribeBars(ApiSubs.Contract, StartDateTime, TimeSpan.FromMinutes(ApiSubs.IntInterval));
                    break;
                case SubscriptionType.TickBar:
                    ApiSubs = DataHub.Instance.Client.SubscribeTickBars(ApiSubs.Contract, StartDateTime, ApiSubs.IntInterval);
                    break;
                case SubscriptionType.VolumeBar:
                    ApiSubs = DataHub.Instance.Client.SubscribeVolumeBars(ApiSubs.Contract, StartDateTime, ApiSubs.IntInterval);
                    break;
                case SubscriptionType.Tick:
                    ApiSubs = DataHub.Instance.Client.SubscribeTicks(ApiSubs.Contract, StartDateTime);
                    break;
                case SubscriptionType.RangeBar:
                    ApiSubs = DataHub.Instance.Client.SubscribeRangeBars(ApiSubs.Contract, StartDateTime, ApiSubs.IntInterval);
                    break;
            }

            LastSubscription = DateTime.Now;
        }
    }
}
