/*
 * Chooses a row background color from an order's current state. Working states are split into
 * buy/sell colors, or held for certain non-working orders. An active order with a future start is
 * shown as scheduled. Held orders are refined by start time and comments. States not listed get
 * Color.Empty.
 */
using System;
using System.Drawing;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{

    public class OrderColorer : Colorer<AbstractOrderListItem>
    {
        /// <summary>
        /// Public static fields, so a change here affects every OrderColorer.
        /// </summary>
        public static Color clWorkingBuy = Color.FromArgb(144, 238, 144);
        public static Color clWorkingSell = Color.FromArgb(255, 128, 128);
        public static Color clRejected = Color.FromArgb(238, 238, 144);
        public static Color clHeld = Color.FromArgb(244, 164, 96);
        public static Color clHeldSheduled = Color.FromArgb(153, 102, 204);
        public static Color clHeldBracket = Color.GreenYellow;
        public static Color clCompletedSell = Color.PeachPuff;
        public static Color clCompletedBuy = Color.FromArgb(192, 255, 192);
        public static Color clCancelled = Color.WhiteSmoke;
        
        public override Color Get(AbstractOrderListItem value)
        {
            var result = Color.Empty;
            switch (value.CurrentState)
            {
                case OrderState.Active:
                case OrderState.PartiallyFilled:
                case OrderState.Initiated:
                case OrderState.Pending:
                    // Within these working states, an order that Tools.IsWorking rejects and whose
                    // type is not Regular is colored as held. Every other order gets the buy or
                    // sell color.
                    if ((!Tools.IsWorking(value.CurrentState)) && value.Type!= OrderType.Regular)
                        result = clHeld ;
                    else
                        result = value.IsBuySide ? clWorkingBuy : clWorkingSell;
                    // Only Active orders whose current version starts later than the present UTC
                    // time switch to the scheduled color, and this replaces the buy/sell color.
                    if ((value.CurrentState == OrderState.Active) && value.Versions.Current.Start > DateTime.UtcNow)
                        result = clHeldSheduled;
                    break;
                case OrderState.Completed:
                    result = value.IsBuySide ? clCompletedBuy : clCompletedSell;
                    break;
                case OrderState.Held:
                    result = clHeld;
                    // Each check overrides the one before. A digits-only comment beats a future
                    // start. Example: comment "12345" gives the bracket color, while "12a" or an
                    // empty comment does not.
                    if (value.Versions.Current.Start > DateTime.UtcNow)
                        result = clHeldSheduled;
                    if (IsDigitsOnly(value.Comments))
                        result = clHeldBracket;
                    break;
                case OrderState.Rejected:
                    result = clRejected;
                    break;
                case OrderState.Pulled:
                    result = clCancelled;
                    break;
            }
            return result;
        }
        private bool IsDigitsOnly(string s)
        {
            // Null or empty text counts as not digits-only.
            if (string.IsNullOrEmpty(s)) return false;
            foreach (var c in s)
            {
                if (!char.IsDigit(c)) 
                    return false;
            }
            return true;
        }
    }
}
