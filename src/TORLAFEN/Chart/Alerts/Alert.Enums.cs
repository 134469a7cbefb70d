using System;
namespace TORLAFEN.Chart.Alerts
{
    /// <summary>
    /// How often an alert fires: once, repeatedly, or as a reminder.
    /// </summary>
    public enum AlertLifetime
    {
        Once, Repetitive, Reminder
    }

    /// <summary>
    /// Sets what actions you want to allow at once. By default nothing of this is possible. 
    /// At the beginning you can choose the trading session and order for trading.
    /// </summary>
    [Flags]
    public enum AlertTradeAction
    {
        /// <summary>
        /// Disables all trade actions.
        /// </summary>
        None = 0, 

        /// <summary>
        /// Allows to cancel the order.
        /// </summary>
        Cancel = 1, 

        /// <summary>
        /// Allows to exit from the order.
        /// </summary>
        Exit = 2, 

        /// <summary>
        /// Allows to reverse the order.
        /// </summary>
        Reverse = 4
    }
}
