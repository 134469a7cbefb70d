using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.OrderStrategies
{
    /// <summary>
    /// A condition, can have multiple actions to execute when conditions are met.
    /// </summary>
    public abstract class StrategyCondition : StrategyAction
    {
        /// <summary>
        /// Actions to execute when the conditions are met
        /// </summary>
        readonly List<StrategyAction> _actions;


        public StrategyCondition(params StrategyAction[] actions)
        {
            // The actions are copied, so changing the passed array later does not change this
            // condition.
            this._actions = new List<StrategyAction>(actions);
        }

        /// <summary>
        /// Runs every action in list order, all against the same context.
        /// </summary>
        protected void Fire(IStrategyContext context)
        {
            foreach (var action in _actions)
            {
                action.Execute(context);
            }
        }

        public override IEnumerable<StrategyAction> Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// Puts an action before the others the condition runs.
        /// </summary>
        public void AddFirst(StrategyAction action)
        {
            _actions.Insert(0, action);
        }

        /// <summary>
        /// Puts an action after the others the condition runs.
        /// </summary>
        public void AddLast(StrategyAction action)
        {
            _actions.Add(action);
        }

        /// <summary>
        /// The condition will not be met any more: its actions are aborted.
        /// </summary>
        protected void AbortActions(IStrategyContext context)
        {
            foreach (var action in _actions)
                action.Aborted(context);
        }

        /// <summary>
        /// Orders from all actions come back in action order, run lazily as the result is
        /// enumerated.
        /// </summary>
        public override IEnumerable<OrderItem> GetOrders(IStrategyContext Context)
        {
            foreach (var action in _actions)
            {
                foreach (var order in action.GetOrders(Context))
                {
                    yield return order;
                }
            }
        }
    }
}
