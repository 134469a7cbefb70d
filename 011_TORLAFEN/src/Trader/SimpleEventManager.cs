using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.UI;
using Data = TORLAFEN.Data;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// Presents the trading events as the user's alert settings (Trading > Confirmations and
    /// notifications, sound alerts) say: the event's sound, and a message when its level asks
    /// for one. Fills, rejected orders and failed modifications or cancellations.
    /// </summary>
    internal class SimpleEventManager
    {
        private readonly AlertPresentations _presentations;

        public SimpleEventManager(AlertPresentations presentations)
        {
            _presentations = presentations;
            TORLAFENClient client = TORLAFENClient.Global;
            client.OnOrderFilled += (order, fill) =>
                Present(EventType.FillReceived, "Fill received: {0} {1} @ {2} ({3})", order.Side, fill.Quantity, fill.Price, Describe(order));
            client.OnOrderStateChanged += (order, oldState) =>
            {
                if (order.CurrentState == Data.OrderState.Rejected && oldState != Data.OrderState.Rejected)
                    Present(EventType.OrderRejected, "Order rejected: {0}", Describe(order));
            };
            client.OnCommandUpdated += (order, command) =>
            {
                if (command.State != Data.CommandState.Failed)
                    return;
                if (command.Type == Data.CommandType.Modify)
                    Present(EventType.ModifyFailed, "Modify failed: {0} {1}", Describe(order), command.ResultComments);
                else if (command.Type == Data.CommandType.Cancel)
                    Present(EventType.CancelFailed, "Cancel failed: {0} {1}", Describe(order), command.ResultComments);
            };
        }

        private static string Describe(Order order)
        {
            return order.Account != null ? order + " " + order.Account.Spec : order.ToString();
        }

        private void Present(EventType eventType, string format, params object[] args)
        {
            AlertPresentation presentation = _presentations[eventType];
            if (presentation == null)
                return;
            string sound = presentation.Sound;
            if (!string.IsNullOrEmpty(sound) && sound != "<none>")
                Sound.Play(sound, false);
            if (presentation.Level == PresentationLevel.PopupMessage || presentation.Level == PresentationLevel.StandaloneAlertBox)
                MessageDialog.AlertModelessLocalized(UIGlobal.MainForm, format, args);
        }
    }
}
