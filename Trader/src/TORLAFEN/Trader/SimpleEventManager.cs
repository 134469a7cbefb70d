using System;
using System.Linq;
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
    /// for one, and an e-mail to their e-mail group. Fills, rejected orders, failed modifications or
    /// cancellations, and price alerts.
    /// </summary>
    internal class SimpleEventManager
    {
        /// <summary>
        /// The settings are read from the global config at each event, as an import of settings
        /// replaces the presentations the program started with.
        /// </summary>
        public SimpleEventManager(AlertPresentations presentations)
        {
            TORLAFENClient client = TORLAFENClient.Global;
            client.OnOrderFilled += (order, fill) =>
                Present(EventType.FillReceived, order, "Fill received: {0} {1} @ {2} ({3})", order.Side, fill.Quantity, fill.Price, Describe(order));
            client.OnOrderStateChanged += (order, oldState) =>
            {
                if (order.CurrentState == Data.OrderState.Rejected && oldState != Data.OrderState.Rejected)
                    Present(EventType.OrderRejected, order, "Order rejected: {0}", Describe(order));
            };
            client.OnCommandUpdated += (order, command) =>
            {
                if (command.State != Data.CommandState.Failed)
                    return;
                if (command.Type == Data.CommandType.Modify)
                    Present(EventType.ModifyFailed, order, "Modify failed: {0} {1}", Describe(order), command.ResultComments);
                else if (command.Type == Data.CommandType.Cancel)
                    Present(EventType.CancelFailed, order, "Cancel failed: {0} {1}", Describe(order), command.ResultComments);
            };
            Global.GlobalConfig.PriceAlerts.AlertFired += (message, eventType) => Present(eventType, null, "{0}", message);
        }

        private static string Describe(Order order)
        {
            return order.Account != null ? order + " " + order.Account.Spec : order.ToString();
        }

        /// <summary>
        /// The event's settings that match its text, the time and its order (the extra filters
        /// first) say how: not at all, their sound, or a message that plays their sound, looped
        /// while it shows when they say so; an e-mail group they name gets the message by mail.
        /// </summary>
        private void Present(EventType eventType, Order subject, string format, params object[] args)
        {
            string message = Resources.Localize(format, args);
            AlertConfig config = Global.GlobalConfig.AlertPresentations[eventType].GetPriorityConfigs().FirstOrDefault(c => c.IsMatch(message, DateTime.Now, subject, eventType));
            if (config == null)
                return;
            if (!string.IsNullOrEmpty(config.EmailGroup))
                SendMail(config.EmailGroup, message);
            if (config.Level == PresentationLevel.NoPresentation)
                return;
            if (config.Level == PresentationLevel.PopupMessage || config.Level == PresentationLevel.StandaloneAlertBox)
                MessageDialog.AlertModeless(UIGlobal.MainForm, message, null, null, config.Sound, config.LoopSound);
            else
                Sound.Play(config.Sound, false);
        }

        /// <summary>As Notify Mail's e-mails: through the mail settings, to the group's addresses.</summary>
        private static void SendMail(string group, string message)
        {
            var mailer = new Mailer { Async = true };
            try
            {
                mailer.Send(Config.Instance.MailSettings, Global.Labeling.AppTitle + " alert", message, group);
            }
            catch (Exception)
            {
                // As Notify Mail's: mail settings without groups or a server that refuses send nothing.
            }
        }
    }
}
