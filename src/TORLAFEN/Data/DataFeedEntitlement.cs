/*
 * A tagged entitlement of a user to a data feed. SplitByType turns an entitlement that covers both
 * TopOfBook and DOM into two single-type copies, so each can be handled alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class DataFeedEntitlement : IDEntity
   {
      [Tag(10)] public int UserID;
      [Tag(11)] public System.DateTime TradeMonth;
      [Tag(12)] public DataFeedEntitlementSubscriptionType SubscriptionType;
      [Tag(13)] public int SoftwareID;
      [Tag(14)] public DataFeedEntitlementType EntitlementType;
      [Tag(30)] public int ExchangeID;

      public IEnumerable<DataFeedEntitlement> SplitByType() {
         // Only the exact combined value is split; any other flag value is returned unchanged.
         if (SubscriptionType == (DataFeedEntitlementSubscriptionType.TopOfBook | DataFeedEntitlementSubscriptionType.DOM)) {
            // Each part is its own shallow copy, so the original keeps its combined type. DOM is
            // yielded first, then TopOfBook. As an iterator, it copies fields when enumerated, not
            // when called.
            var partClone = MemberwiseClone() as DataFeedEntitlement;
            partClone.SubscriptionType = DataFeedEntitlementSubscriptionType.DOM;
            yield return partClone;
            partClone = MemberwiseClone() as DataFeedEntitlement;
            partClone.SubscriptionType = DataFeedEntitlementSubscriptionType.TopOfBook;
            yield return partClone;
         } else {
            // Yields the instance itself, not a copy.
            yield return this;
         }
      }
   }
}
