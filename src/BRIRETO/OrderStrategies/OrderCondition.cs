using System.Xml.Serialization;

namespace BRIRETO.OrderStrategies
{
    /// <summary>
    /// Base class to manage order state change
    /// </summary>
    public abstract class OrderCondition : StrategyCondition
    {
        protected readonly string OrderName;

        /// <summary>
        /// Watches the named order while this condition waits; null once it stopped.
        /// </summary>
        protected OrderTracker Tracker;

        public OrderCondition(string name, params StrategyAction[] actions)
            : base(actions)
        {
            this.OrderName = name;
        }

        public override void Execute(IStrategyContext Context)
        {
            // The tracker reacts through the three callbacks below, each returning whether to
            // drop tracking.
            Tracker = new OrderTracker(Context, OrderName, OrderChanged, OrderFilled, Stopped);
        }

        /// <summary>
        /// The strategy stops: tracking ends and the actions not yet run are aborted.
        /// </summary>
        public override void Aborted(IStrategyContext context)
        {
            if (Tracker != null)
            {
                Tracker.Stop();
                Tracker = null;
            }
            base.Aborted(context);
        }

        /// <summary>
        /// Return true if you want to remove the tracker
        /// </summary>
        protected virtual bool OrderChanged(IStrategyContext context, IStrategyOrder order)
        {
            return false;
        }

        protected virtual bool OrderFilled(IStrategyContext context, IStrategyOrder order)
        {
            return false;
        }

        /// <summary>
        /// Stopped returns true by default, so tracking ends when the order stops unless this is
        /// overridden.
        /// </summary>
        protected virtual bool Stopped(IStrategyContext context, IStrategyOrder order)
        {
            return true;
        }
    }
}
