/*
 * Selects the presentations whose EventType is one of the listed order and price event types.
 */
namespace TORLAFEN.API.UI.Alerts
{
    public class BasicAlertFilter : BRIRETO.Filtering.Filters.FieldFilter<AlertPresentation, EventType>
    {
        public BasicAlertFilter()
            : base("EventType", new BRIRETO.Filtering.Filters.ListFilter<EventType>(
                EventType.OrderAccepted, 
                EventType.OrderRejected,
                EventType.OrderCancelled,
                EventType.OrderFilled,
                EventType.OrderCompleted,
                EventType.OrderModified,
                EventType.OrderIssued,
                EventType.FillReceived,
                EventType.ModifyFailed,
                EventType.CancelFailed,
                EventType.OrderActivated,
                EventType.PriceAlert))
        {
        }
        /// <summary>
        /// Entries whose EventType is NoEvent also pass, unless their keyword is "None".
        /// </summary>
        public override bool Test(AlertPresentation item)
        {
            return base.Test(item) || (item.EventType == EventType.NoEvent && item.Keyword != "None");
        }
    }
}
