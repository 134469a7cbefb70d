using TORLAFEN.API;
using System.Collections.Generic;

namespace TORLAFEN.Strategy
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
        public abstract void Execute(StrategyContext Context);

        /// <summary>
        /// Return all the orders that would have been executed by this action.
        /// This is only used for calculations like PnL.
        /// 
        /// NOTE: some functions might not produce valid results, in which case
        /// they should return nothing (like NotPositionCondition for example)
        /// </summary>
        /// <param name="Context">The context is local to the action, it is not the
        /// actual context for this action.</param>      
        public virtual IEnumerable<OrderItem> GetOrders(StrategyContext Context)
        {
            // The default gives no orders, so actions that add nothing to PnL need not override
            // it.
            yield break;
        }

        /// <summary>
        /// Internal function to return the strategy context (used in lambda expressions)
        /// </summary>
        public StrategyContext _Execute(StrategyContext Context)
        {
            Execute(Context);
            return Context;
        }
    }
}
