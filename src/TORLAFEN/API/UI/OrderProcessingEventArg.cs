/*
 * Holds a reject flag and a reason text about processing an order.
 */
namespace TORLAFEN.API.UI
{
    public class OrderProcessingEventArg
    {
        public bool Reject { get; set; }
        public string Reason { get; set; }
    }
}
