using System.Collections.Generic;

namespace BRIRETO.OrderStrategies
{
    /// <summary>
    /// A single action that can be part of the strategy actions
    /// </summary>
    public abstract class StrategyAction
    {
        /// <summary>
        /// Execute this action in the given context.
        /// </summary>
        /// <param name="Context">Strategy context</param>
        public abstract void Execute(IStrategyContext Context);

        /// <summary>
        /// Return all the orders that would have been executed by this action.
        /// This is only used for calculations like PnL.
        /// 
        /// NOTE: some functions might not produce valid results, in which case
        /// they should return nothing (like NotPositionCondition for example)
        /// </summary>
        /// <param name="Context">The context is local to the action, it is not the
        /// actual context for this action.</param>      
        public virtual IEnumerable<OrderItem> GetOrders(IStrategyContext Context)
        {
            // The default gives no orders, so actions that add nothing to PnL need not override
            // it.
            yield break;
        }

        /// <summary>
        /// Internal function to return the strategy context (used in lambda expressions)
        /// </summary>
        public IStrategyContext _Execute(IStrategyContext Context)
        {
            Execute(Context);
            return Context;
        }

        /// <summary>
        /// The actions this one runs in turn; none by default.
        /// </summary>
        public virtual IEnumerable<StrategyAction> Actions
        {
            get { yield break; }
        }

        /// <summary>
        /// Called when the strategy stops this action before it completed, so that it can stop
        /// tracking; the actions it would have run are aborted with it.
        /// </summary>
        public virtual void Aborted(IStrategyContext Context)
        {
            foreach (var action in Actions)
                action.Aborted(Context);
        }

        /// <summary>
        /// Sends the orders this action places at the start of the strategy; by default those of
        /// the actions it runs.
        /// </summary>
        public virtual void SendInitialOrders(IStrategyContext Context)
        {
            foreach (var action in Actions)
                action.SendInitialOrders(Context);
        }
    }
}
