using TORLAFEN.API;
using System.Xml.Serialization;

namespace TORLAFEN.Strategy
{
    /// <summary>
    /// Base class to manage order state change
    /// </summary>
    public abstract class OrderCondition : StrategyCondition
    {
        protected readonly string OrderName;

        public OrderCondition(string name, params StrategyAction[] actions)
            : base(actions)
        {
            this.OrderName = name;
        }

        public override void Execute(StrategyContext Context)
        {
            // The tracker is not kept here; it reacts through the three callbacks below, each
            // returning whether to drop tracking.
            var tracker = new OrderTracker(Context, OrderName, OrderChanged, OrderFilled, Stopped);
        }

        /// <summary>
        /// Return true if you want to remove the tracker
        /// </summary>
        protected virtual bool OrderChanged(StrategyContext context, Order order)
        {
            return false;
        }

        protected virtual bool OrderFilled(StrategyContext context, Order order)
        {
            return false;
        }

        /// <summary>
        /// Stopped returns true by default, so tracking ends when the order stops unless this is
        /// overridden.
        /// </summary>
        protected virtual bool Stopped(StrategyContext context, Order order)
        {
            return true;
        }
    }
}
