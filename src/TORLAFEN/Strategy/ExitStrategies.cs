/*
 * Closes or rolls positions by chaining strategy conditions and actions. SimpleExitStrategy wraps
 * a subclass's exit action in ClosePosition, which first cancels the position's working orders. It
 * then waits on order-state events and a 100 ms timer until none are left, and only then fires the
 * exit action. BasicExitPosition sends a market order for the net volume and passes the result
 * actions to an OrderInFinalState that watches the "close" order. RollExitStrategy puts a
 * RollPosition ahead of those actions to reopen the same size in a new contract. The remaining
 * classes match orders to positions by contract key, wait on order state or a delay, and
 * unregister the exit strategy once done.
 */
using System;
using System.Linq;
using System.Text;
using BRIRETO.OrderStrategies;
using OrderActions = BRIRETO.OrderStrategies.OrderActions;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.UI;
using AllocationBlock = TORLAFEN.API.AllocationBlock;
using Contract = TORLAFEN.API.Contract;
using Order = TORLAFEN.API.Order;
using Position = TORLAFEN.API.Position;

namespace TORLAFEN.Strategy
{
    /// <summary>
    /// Declare Exit Strategy class
    /// </summary>
    public abstract class SimpleExitStrategy
    {
        /// <summary>
        /// Position you want to close.
        /// </summary>
        protected IPositionWrapper Position;
        /// <summary>
        /// Subclasses return the action that runs once no working orders remain for the position;
        /// resultActions are meant to run after the exit completes.
        /// </summary>
        protected abstract StrategyAction ExitAction(IPositionWrapper position, params StrategyAction[] resultActions);

        /// <summary>
        /// Gives "Exit" or "Admin" depending on IsAdmin, so a subclass only needs to override
        /// IsAdmin to mark its orders as admin exits.
        /// </summary>
        protected virtual string ExitComment
        {
            get { return GetExitComment(IsAdmin); }
        }

        protected virtual bool IsAdmin
        {
            get { return false; }
        }

        [System.ComponentModel.Browsable(false)]
        public string Name
        {
            get
            {
                // Only attributes declared directly on the concrete type count, because
                // inheritance lookup is off. Returns the first match's Name, or an empty string
                // when there is none, and ToString shows this value.
                var attributes = GetType().GetCustomAttributes(typeof(ExitStrategyAttribute), false);

                foreach (var attribute in attributes)
                {
                    return ((ExitStrategyAttribute)attribute).Name;
                }

                return string.Empty;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual void Execute(StrategyContext rootContext, IPositionWrapper position, params StrategyAction[] resultActions)
        {
            // Position is set before ExitAction is called so that overrides can read it. The close
            // always starts with recursion off.
            Position = position;
            new ClosePosition(position, false, ExitComment, ExitAction(position, resultActions)).Execute(rootContext);
        }

        public static string GetExitComment(bool isAdmin)
        {
            return (!isAdmin) ? "Exit" : "Admin";
        }
    }


    /*============================================================================================*/


    static class PositionExitContractKey
    {
        /// <summary>
        /// Orders and positions are matched by these keys. A plain contract is keyed by its ID. A
        /// compound is keyed by its type followed by each leg's side, quantity and contract ID,
        /// such as "[T][Buy,1,42][Sell,2,43]", so the same legs in a different order produce a
        /// different key.
        /// </summary>
        public static string Create(Contract contract)
        {
            return contract.ID.ToString();
        }

        public static string Create(CustomCompound contract)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("[{0}]", contract.CompoundType);
            foreach (var cl in contract.Legs)
            {
                sb.AppendFormat("[{0},{1},{2}]", cl.Side, cl.Quantity, cl.Contract.ID);
            }
            return sb.ToString();
        }

        public static string Create(Order order)
        {
            // Orders without a custom compound are keyed by their plain contract, so they can
            // match a position on that contract.
            if (order.CustomCompound == null)
                return Create(order.Contract);
            return Create(order.CustomCompound);
        }

        public static string Create(IPositionWrapper position)
        {
            return Create(position.PositionContract);
        }
    }


    /*============================================================================================*/


    class ClosePosition : StrategyCondition
    {
        /// <summary>
        /// Kept so that ClosePositionWithoutCancel can pass the same actions on to the instances it
        /// queues.
        /// </summary>
        protected readonly StrategyAction[] Actions;
        protected readonly string Comment;
        private readonly Action<string> _log;
        protected readonly IPositionWrapper Position;
        /// <summary>
        /// Only ClosePositionWithoutCancel reads this, to skip orders already carrying this exit's
        /// comment.
        /// </summary>
        protected readonly bool Recursion;
        protected IStrategyContext Context;

        /// <summary>
        /// A WinForms timer, so its ticks arrive on the UI message loop. It holds at most one
        /// pending recheck.
        /// </summary>
        private System.Windows.Forms.Timer _timer;

        /// <summary>
        /// With this overload, log messages are discarded.
        /// </summary>
        public ClosePosition(IPositionWrapper position, bool recursion, string comment, params StrategyAction[] actions)
            : this(position, recursion, comment, msg => {}, actions)
        {
        }

        public ClosePosition(IPositionWrapper position, bool recursion, string comment, Action<string> log, params StrategyAction[] actions)
            : base(actions)
        {
            Position = position;
            Actions = actions;
            Recursion = recursion;
            Comment = comment;
            _log = log;
        }

        /// <summary>
        /// An order counts as finished once it is final or Stopped, and no cancel is sent for it.
        /// </summary>
        private static bool OrderIsStopped(Order order)
        {
            return order.IsFinalState || order.CurrentState == OrderState.Stopped;
        }

        /// <summary>
        /// Scans every non-read-only client order and matches on two tests: the account side (the
        /// account spec, an allocation block of the same name, or a block containing the position's
        /// account) and equal contract keys. It returns true while any matching order is still
        /// live. A cancel is queued only when the order is not yet in the context, so repeated
        /// scans do not resend it.
        /// </summary>
        private bool CancelWorkingOrders()
        {
            bool retval = false;
            string posKey = PositionExitContractKey.Create(Position);

            foreach (var order in TORLAFENClient.Global.Orders)
            {
                if (order.ReadOnly)
                    continue;

                string acctOrBlkName = (order.AllocationBlock != null)
                    ? order.AllocationBlock.Name
                    : order.Account.Spec;
                string orderKey = PositionExitContractKey.Create(order);

                if ((acctOrBlkName == Position.Account.Spec
                        || (order.AllocationBlock != null
                            && order.AllocationBlock.Items[Position.Account.Spec] != null))
                    && orderKey == posKey)
                {
                    string key = order.ID.ToString();
                    if (!OrderIsStopped(order))
                    {
                        retval = true;
                        if (Context[key] == null)
                        {
                            Context.AddOrder(new StrategyOrder(order, key));
                            _log("Cancel request for #" + order.TicketNumber);
                            new QueuedOrder(key, new OrderActions.CancelOrderAction(key)).Execute(Context);
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// If the client is not fully connected, nothing fires and the exit action never runs. The
        /// state handler is attached before cancelling so that the cancellations' state changes are
        /// caught. Even with nothing to cancel, the exit waits for one 100 ms tick instead of
        /// firing at once.
        /// </summary>
        public override void Execute(IStrategyContext context)
        {
            Context = context;

            if (!TORLAFENClient.Global.CompleteConnected)
                return;

            AssignGlobalHandlers();

            if (!CancelWorkingOrders())
            {
                ScheduleExitAction();
            }
        }

        private void ExecuteExitAction()
        {
            // The timer and the handler are removed before Fire, so later order events cannot
            // trigger the exit a second time.
            DestroyTimer();
            RemoveGlobalHandlers();
            Fire(Context);
        }

        private void ScheduleExitAction()
        {
            // Any pending timer is dropped first, so rescheduling never leaves two ticks queued.
            DestroyTimer();
            CreateTimer(100);
        }

        private void CreateTimer(int milliseconds)
        {
            _timer = new System.Windows.Forms.Timer
            {
                Enabled = false,
                Interval = milliseconds
            };
            _timer.Tick += Timer_Tick;
            _timer.Enabled = true;
        }

        private void DestroyTimer()
        {
            if (_timer == null)
                return;
            _timer.Enabled = false;
            _timer.Tick -= Timer_Tick;
            _timer.Dispose();
            _timer = null;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Ignores ticks from a timer that has already been replaced or destroyed.
            if (_timer == null || _timer != sender)
                return;
            DestroyTimer();

            // If new working orders turned up, their cancels are queued and no timer is restarted,
            // so further waiting relies on state-change events reaching
            // Global_OnOrderStateChanged.
            if (!CancelWorkingOrders())
            {
                ExecuteExitAction();
            }
        }

        private void AssignGlobalHandlers()
        {
            TORLAFENClient.Global.OnOrderStateChanged += Global_OnOrderStateChanged;
        }

        private void RemoveGlobalHandlers()
        {
            TORLAFENClient.Global.OnOrderStateChanged -= Global_OnOrderStateChanged;
        }

        private void Global_OnOrderStateChanged(Order order, OrderState oldOrderState)
        {
            // Reacts only to orders this instance added to the context, meaning those it asked to
            // cancel, once they stop or reach a final state. It then rescans and reschedules the
            // exit.
            if (OrderIsStopped(order))
            {
                string key = order.ID.ToString();
                if (Context[key] != null)
                {
                    if (!CancelWorkingOrders())
                    {
                        ScheduleExitAction();
                    }
                }
            }
        }
    }


    /*============================================================================================*/


    public class OrderWorking : OrderCondition
    {
        /// <summary>
        /// When true, a final state also satisfies the condition, so an order that finishes without
        /// ever working still fires the actions.
        /// </summary>
        private readonly bool _orFinal;

        public OrderWorking(string name, params StrategyAction[] actions)
            : this(false, name, actions)
        {
        }

        public OrderWorking(bool orFinal, string name, params StrategyAction[] actions)
            : base(name, actions)
        {
            _orFinal = orFinal;
        }

        public override void Execute(IStrategyContext context)
        {
            // If no order is stored under OrderName, the actions fire immediately rather than
            // waiting.
            if (context[OrderName] == null)
            {
                Fire(context);
            }
            else
            {
                base.Execute(context);
            }
        }

        protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
        {
            // Fires on a working state, or on a final state when _orFinal is set, and returns true
            // once it has fired.
            bool s = _orFinal && order.IsFinalState;
            if (Tools.IsWorking(order.State) | s)
            {
                Fire(context);
                return true;
            }

            return false;
        }
    }


    /*============================================================================================*/


    public class OrderInFinalState : OrderCondition
    {
        /// <summary>
        /// When positive, the actions fire after this many milliseconds even if the order never
        /// reaches a final state. Zero or less means no timer is created.
        /// </summary>
        private readonly int _timeout;
        private readonly System.Windows.Forms.Timer _timer;
        /// <summary>
        /// Set by StopTimer. Once set, later order changes return true without firing, and the
        /// timeout will not fire either.
        /// </summary>
        private bool _fired;
        private IStrategyContext _context;

        public OrderInFinalState(string name, int timeout, params StrategyAction[] actions)
            : base(name, actions)
        {
            _timeout = timeout;
            if (timeout > 0)
            {
                _timer = new System.Windows.Forms.Timer { Interval = timeout };
                _timer.Tick += new EventHandler(_Timer_Tick);
                _timer.Enabled = false;
            }
        }

        /// <summary>
        /// On timeout, fires only if nothing has fired yet, then stops the timer; nothing happens
        /// before Execute has supplied a context.
        /// </summary>
        void _Timer_Tick(object sender, EventArgs e)
        {
            if (_context != null)
            {
                if (!_fired)
                    base.Fire(_context);
                StopTimer();
            }
        }

        public override void Execute(IStrategyContext context)
        {
            _context = context;
            if (context[OrderName] == null)
            {
                // StopTimer runs before Fire so that _fired is already set if an order change or a
                // tick follows.
                StopTimer();
                Fire(context);
            }
            else
            {
                // The timeout starts on the first Execute that finds the order, not in the
                // constructor.
                if (_timer != null && _timeout > 0 && !_timer.Enabled)
                    _timer.Enabled = true;
                base.Execute(context);
            }
        }

        protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
        {
            if (_fired)
                return true;

            _context = context;

            if (order.IsFinalState)
            {
                StopTimer();
                Fire(context);
                return true;
            }

            return false;
        }

        void StopTimer()
        {
            // _fired is set even when there is no timer, so this call is the single point that
            // ends the condition.
            _fired = true;
            if (_timer != null)
            {
                _timer.Enabled = false;
                _timer.Tick -= new EventHandler(_Timer_Tick);
                _timer.Dispose();
            }
        }
    }


    /*============================================================================================*/


    public class BasicExitPosition : StrategyCondition
    {
        protected readonly string Comment;
        protected readonly IPositionWrapper Position;
        protected readonly Func<OrderDraft, Order> SendOrder;

        /// <summary>
        /// The result actions hang off an OrderInFinalState named "close" with no timeout. They run
        /// when the "close" order reaches a final state, or at once if no such order was added to
        /// the context.
        /// </summary>
        public BasicExitPosition(Func<OrderDraft, Order> sendOrder, IPositionWrapper position, string comment, params StrategyAction[] resultActions) :
            base(new OrderInFinalState("close", 0, resultActions))
        {
            Position = position;
            Comment = comment;
            SendOrder = sendOrder;
        }

        /// <summary>
        /// Sends the closing order straight through the client.
        /// </summary>
        public BasicExitPosition(IPositionWrapper position, string comment, params StrategyAction[] resultActions) :
            this(draft => TORLAFENClient.Global.SendOrder(draft), position, comment, resultActions)
        {
        }

        /// <summary>
        /// Builds a market order for the absolute net volume. The side comes from APITools.GetSide,
        /// given the position and whether its net volume is zero or less. Returns null when the
        /// draft is invalid, which makes Execute stop without firing.
        /// </summary>
        protected virtual OrderDraft CreateDraft()
        {
            OrderDraft draft = TORLAFENClient.Global.CreateDraft();
            draft.Contract = Position.PositionContract;

            if (Position is API.UI.ABPositionWrapper)
            {
                SetABPositionAccount(draft, Position as API.UI.ABPositionWrapper);
            }
            else
            {
                Hub.Instance.SetAccount(draft, Position.Account);
            }

            draft.Side = APITools.GetSide(
                Position,
                Position.Net.Volume <= 0);
            draft.Quantity = Math.Abs(Position.Net.Volume);
            draft.Type = OrderType.Market;

            draft.Comments = Comment;

            if (draft.GetInvalidParts() != OrderParts.None)
                return null;
            return draft;
        }

        /// <summary>
        /// Rebuilds the allocation block with only the accounts holding a non-zero position in the
        /// contract, each at its absolute volume. For example, A +3, B 0 and C -2 give items A 3
        /// and C 2. If no account qualifies, the original block is used as is.
        /// </summary>
        private void SetABPositionAccount(OrderDraft draft, API.UI.ABPositionWrapper aBPositionWrapper)
        {
            AllocationBlock block = aBPositionWrapper.Account.AllocationBlock;
            AllocationBlock exitBlock = new AllocationBlock(block.Name, block.Rule);

            foreach (AllocationBlockItem item in block.Items)
            {
                Position pos = item.Account.AvgPositions[aBPositionWrapper.Contract];
                if (pos != null && pos.Net.Volume != 0)
                {
                    exitBlock.Add(item.Account, Math.Abs(pos.Net.Volume));
                }
            }

            if (exitBlock.Items.Count > 0)
            {
                draft.AllocationBlock = exitBlock;
            }
            else
            {
                Hub.Instance.SetAccount(draft, block);
            }
        }

        /// <summary>
        /// When the client is not connected, or the draft is invalid, it returns without firing, so
        /// the result actions never run. A flat position skips the order and fires straight away.
        /// </summary>
        public override void Execute(IStrategyContext context)
        {
            if (!TORLAFENClient.Global.CompleteConnected)
                return;

            if (Position.Net.Volume != 0)
            {
                OrderDraft draft = CreateDraft();
                if (draft == null)
                    return;

                Order order = SendOrder(draft);
                // If the send returns null, no "close" order is added, so the child condition
                // fires immediately. The exited position is still recorded for
                // UnregisterExitStrategy.
                if (order != null)
                    context.AddOrder(new StrategyOrder(order, "close"));
                (context as StrategyContext)?.SetExitedPosition(Position);
            }

            Fire(context);
        }
    }


    /*============================================================================================*/

    /// <summary>
    /// Roll Action to change Contracts.
    /// </summary>
    public class RollPosition : StrategyAction
    {
        private readonly IAccountOrBlock _account;
        private readonly Contract _newContract;
        /// <summary>
        /// The account and net volume are captured at construction, so the roll size reflects the
        /// position when the strategy was built, not after it was closed.
        /// </summary>
        private readonly int _posNetQty;

        public RollPosition(IPositionWrapper position, Contract newContract)
        {
            _posNetQty = position.Net.Volume;
            _account = position.Account;
            _newContract = newContract;
        }

        public override System.Collections.Generic.IEnumerable<StrategyAction> Actions
        {
            // Has no child actions; the new order is only added to the context under "roll".
            get { return new System.Collections.Generic.List<StrategyAction>(); }
        }

        public override void Execute(IStrategyContext context)
        {
            if (!TORLAFENClient.Global.CompleteConnected)
                return;

            OrderDraft draft = CreateDraft();
            if (draft == null)
                return;

            Order order = TORLAFENClient.Global.SendOrder(draft);

            context.AddOrder(new StrategyOrder(order, "roll"));
        }

        protected virtual OrderDraft CreateDraft()
        {
            OrderDraft draft = TORLAFENClient.Global.CreateDraft();
            draft.Contract = _newContract;
            Hub.Instance.SetAccount(draft, _account);

            // The side comes from APITools.GetSide, given the new contract, the old net quantity
            // and whether it was long, and the old size is reopened in full.
            draft.Side = APITools.GetSide(
                _newContract,
                _posNetQty,
                _posNetQty > 0);
            draft.Quantity = Math.Abs(_posNetQty);
            draft.Type = OrderType.Market;

            draft.Comments = "Roll";

            if (draft.GetInvalidParts() != OrderParts.None)
                return null;
            return draft;
        }

        /// <summary>
        /// Sends nothing up front; the roll order is created only when Execute runs.
        /// </summary>
        public override void SendInitialOrders(IStrategyContext context)
        {
        }
    }


    /// <summary>
    /// Strategy for exiting orders.
    /// </summary>
    public class BasicExitStrategy : SimpleExitStrategy
    {
        protected override StrategyAction ExitAction(IPositionWrapper position, params StrategyAction[] resultActions)
        {
            return new BasicExitPosition(position, ExitComment, resultActions);
        }
    }


    /// <summary>
    /// Strategy for Rolling contracts.
    /// </summary>
    public class RollExitStrategy : BasicExitStrategy
    {
        private readonly Contract _newContract;

        public RollExitStrategy(Contract newContract)
        {
            _newContract = newContract;
        }

        protected override StrategyAction ExitAction(IPositionWrapper position, params StrategyAction[] resultActions)
        {
            // The RollPosition is placed ahead of the caller's result actions, so it is handed to
            // the close order's final-state condition along with them.
            return base.ExitAction(position, new StrategyAction[] { new RollPosition(position, _newContract) }.Concat(resultActions).ToArray());
        }
    }


    /*============================================================================================*/

    internal class ClosePositionWithoutCancel : ClosePosition
    {
        public ClosePositionWithoutCancel(
            IPositionWrapper position, bool recursion, string comment, params StrategyAction[] actions) :
                base(position, recursion, comment, actions)
        {
        }

        /// <summary>
        /// Does not cancel anything. For each non-final order on the same account and position
        /// contract that is not yet in the context, it adds the order and queues a recursive
        /// instance behind it. It fires directly only when no such order was found.
        /// </summary>
        public override void Execute(IStrategyContext context)
        {
            if (!TORLAFENClient.Global.CompleteConnected)
                return;

            bool working_found = false;

            foreach (var order in TORLAFENClient.Global.Orders)
            {
                if (order.ReadOnly)
                    continue;

                // Matching here compares Account and PositionContract directly rather than by
                // account spec and contract key, as CancelWorkingOrders does.
                if (order.Account == Position.Account
                    || order.AllocationBlock != null
                        && order.AllocationBlock.Items[Position.Account.Spec] != null)
                {
                    if (order.Contract.PositionContract == Position.PositionContract)
                    {
                        string key = order.ID.ToString();
                        if (!order.IsFinalState)
                        {
                            if (context[key] == null)
                            {
                                // In recursive passes, orders whose comment equals this exit's
                                // comment are skipped, so the exit's own orders do not hold it up.
                                if (!Recursion || order.Comments != Comment)
                                {
                                    working_found = true;
                                    context.AddOrder(new StrategyOrder(order, key));
                                    new QueuedOrder(key, new ClosePositionWithoutCancel(Position, true, Comment, Actions)).Execute(context);
                                }
                            }
                        }
                    }
                }
            }

            if (!working_found)
                Fire(context);
        }
    }


    /*============================================================================================*/


    internal class UnregisterExitStrategy : StrategyAction
    {
        private readonly IPositionWrapper _position;

        /// <summary>
        /// A null position is rejected at construction, because Execute may fall back to reading
        /// its net volume.
        /// </summary>
        public UnregisterExitStrategy(IPositionWrapper position)
        {
            if (position == null)
                throw new ArgumentNullException("position");

            _position = position;
        }

        public override System.Collections.Generic.IEnumerable<StrategyAction> Actions
        {
            get { return new System.Collections.Generic.List<StrategyAction>(); }
        }

        /// <summary>
        /// Picks what to unregister in order of priority: the "close" order if the context has one,
        /// then the position recorded by BasicExitPosition, and finally the original position, but
        /// only if it is now flat.
        /// </summary>
        public override void Execute(IStrategyContext context)
        {
            IStrategyOrder order = context["close"];
            if (order != null)
            {
                // An order stored under "close" that is not a StrategyOrder is passed on as null.
                Hub.Instance.UnregisterExitStrategy((order as StrategyOrder)?.Order);
                return;
            }

            if ((context as StrategyContext)?.GetExitedPosition() != null)
            {
                Hub.Instance.UnregisterExitStrategy(((StrategyContext)context).GetExitedPosition());
            }
            else if (_position.Net.Volume == 0)
            {
                Hub.Instance.UnregisterExitStrategy(_position);
            }
        }

        public override void SendInitialOrders(IStrategyContext context)
        {
        }
    }


    /*============================================================================================
      FUNCTION:       DelayStrategyCondition

        Support Classes
    ============================================================================================*/
    /// <include file='ExitStrategyComments.xml' path='//DelayStrategyCondition/Full'/>
    public class DelayStrategyCondition : StrategyCondition
    {
        /// <summary>
        /// The interval is read once, in the constructor; later changes in the factory do not
        /// affect an existing condition.
        /// </summary>
        public abstract class IntervalFactory
        {
            public abstract int GetMilliseconds();
        }

        public class DefaultIntervalFactory : IntervalFactory
        {
            private readonly int _milliseconds;

            public DefaultIntervalFactory(int milliseconds)
            {
                _milliseconds = milliseconds;
            }

            public override int GetMilliseconds()
            {
                return _milliseconds;
            }
        }


        readonly int _milliseconds;

        System.Windows.Forms.Timer _timer;

        /// <summary>
        /// Defaults to a 100 ms delay.
        /// </summary>
        public DelayStrategyCondition(params StrategyAction[] actions) : this(new DefaultIntervalFactory(100), actions)
        {
        }

        public DelayStrategyCondition(IntervalFactory intervalFactory, params StrategyAction[] actions)
            : base(actions)
        {
            _milliseconds = intervalFactory.GetMilliseconds();
        }

        public override void Execute(IStrategyContext context)
        {
            // A zero or negative interval fires synchronously, without creating a timer.
            if (_milliseconds <= 0)
            {
                Fire(context);
                return;
            }

            // The context travels in Tag so that the tick handler can pass it to Fire.
            _timer = new System.Windows.Forms.Timer
            {
                Interval = _milliseconds,
                Enabled = false,
                Tag = context
            };

            _timer.Tick += timer_Tick;

            _timer.Enabled = true;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            if (_timer == null)
                return;

            var context = _timer.Tag as StrategyContext;

            // Works as a one-shot: the timer is disabled, unhooked, disposed and cleared before
            // Fire, so a late tick returns early at the null check.
            _timer.Enabled = false;
            _timer.Tick -= timer_Tick;
            _timer.Dispose();
            _timer = null;

            Fire(context);
        }
    }

}
