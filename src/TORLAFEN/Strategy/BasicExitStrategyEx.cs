/*
 * Closes a position by sending a liquidating order, either through Hub.Instance or straight to
 * TORLAFENClient.Global, and logs each order it sends. Execute registers this strategy with the
 * Hub for the position and gives up if one is already registered. It puts an
 * UnregisterExitStrategy ahead of the caller's result actions, so the registration is released
 * once the exit finishes. ExitAction wraps the send in a BasicExitPosition and surrounds it with
 * the pre- and post-actions. Those actions are read when Execute runs, so set them beforehand.
 */
using System;
using System.Collections.Generic;
using BRIRETO.OrderStrategies;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFENClient = TORLAFEN.API.TORLAFENClient;

namespace TORLAFEN.Strategy
{
    public class BasicExitStrategyEx : BasicExitStrategy
    {
        private readonly bool _cancelWOonExitAll = true;
        private readonly bool _exitUsingHub;
        private readonly bool _isAdmin;
        private readonly Action<string> _log = msg => { };
        private List<StrategyAction> _postActions;
        private List<StrategyAction> _preActions;

        public BasicExitStrategyEx(bool cancelWOonExitAll) : this(cancelWOonExitAll, false)
        {
        }

        public BasicExitStrategyEx(bool cancelWOonExitAll, bool exitUsingHub) : this(cancelWOonExitAll, exitUsingHub, msg => { }, false)
        {
        }

        public BasicExitStrategyEx(bool cancelWOonExitAll, bool exitUsingHub, Action<string> log, bool isAdmin)
        {
            _cancelWOonExitAll = cancelWOonExitAll;
            _exitUsingHub = exitUsingHub;
            _log = log;
            // Admin rights need both the caller's flag and the global administrator status; either
            // one being false gives false.
            _isAdmin = isAdmin && TORLAFENClient.Global.Administrator.IsAdmin;
        }

        protected override bool IsAdmin => _isAdmin;

        public void SetPreActions(params StrategyAction[] actions)
        {
            // Copies the arguments into a new list, so later edits to the caller's array have no
            // effect; calling again replaces the earlier set.
            _preActions = new List<StrategyAction>(actions);
        }

        public void SetPostActions(params StrategyAction[] actions)
        {
            _postActions = new List<StrategyAction>(actions);
        }

        protected override StrategyAction ExitAction(IPositionWrapper position, params StrategyAction[] resultActions)
        {
            BasicExitPosition exitAction;
            if (_exitUsingHub)
                exitAction = new BasicExitPosition(draft =>
                    {
                        LogExit(draft);
                        return Hub.Instance.SendOrder(draft, false);
                    }, position, ExitComment, resultActions);
            else
                exitAction = new BasicExitPosition(draft =>
                    {
                        LogExit(draft);
                        return TORLAFENClient.Global.SendOrder(draft);
                    }, position, ExitComment, resultActions);
            // Pre-actions are walked backwards, so that prepending each one leaves them in their
            // given order ahead of the exit (for [A,B]: B is added first, then A).
            if (_preActions != null)
                for (var i = _preActions.Count - 1; i >= 0; i--)
                    exitAction.AddFirst(_preActions[i]);
            if (_postActions != null)
                for (var i = 0; i < _postActions.Count; i++)
                    exitAction.AddLast(_postActions[i]);
            return exitAction;
        }

        private void LogExit(OrderDraft draft)
        {
            _log(string.Format("Liquidating position: {0} - {1}", draft.Account, draft.Contract));
        }

        public override void Execute(StrategyContext rootContext, IPositionWrapper position, params StrategyAction[] resultActions)
        {
            // Prevents two liquidations of the same position from running at once.
            if (Hub.Instance.ExitStrategyRegistered(position)) return;
            Position = position;
            Hub.Instance.RegisterExitStrategy(position, this);
            var resultActionsList = new List<StrategyAction> {new UnregisterExitStrategy(position)};
            resultActionsList.AddRange(resultActions);
            // With cancellation on, ClosePosition is used and receives the log; otherwise
            // ClosePositionWithoutCancel is used. Both run the same ExitAction with the extended
            // result actions.
            StrategyAction closePosition = _cancelWOonExitAll
                                               ? new ClosePosition(position, false, ExitComment, _log, ExitAction(position, resultActionsList.ToArray()))
                                               : new ClosePositionWithoutCancel(position, false, ExitComment, ExitAction(position, resultActionsList.ToArray()));

            closePosition.Execute(rootContext);
        }
    }
}
