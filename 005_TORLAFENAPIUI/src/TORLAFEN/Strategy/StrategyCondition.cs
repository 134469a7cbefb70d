using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.API;


namespace TORLAFEN.Strategy
{
    /// <summary>
    /// A condition, can have multiple actions to execute when conditions are met.
    /// </summary>
    public abstract class StrategyCondition : StrategyAction
    {
        /// <summary>
        /// Actions to execute when the conditions are met
        /// </summary>
        readonly List<StrategyAction> Actions;


        public StrategyCondition(params StrategyAction[] actions)
        {
            // The actions are copied, so changing the passed array later does not change this
            // condition.
            this.Actions = new List<StrategyAction>(actions);
        }

        /// <summary>
        /// Runs every action in list order, all against the same context.
        /// </summary>
        protected void Fire(StrategyContext context)
        {
            foreach (var action in Actions)
            {
                action.Execute(context);
            }
        }

        /// <summary>
        /// Orders from all actions come back in action order, run lazily as the result is
        /// enumerated.
        /// </summary>
        public override IEnumerable<OrderItem> GetOrders(StrategyContext Context)
        {
            foreach (var action in Actions)
            {
                foreach (var order in action.GetOrders(Context))
                {
                    yield return order;
                }
            }
        }
    }
}
