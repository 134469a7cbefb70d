/*
 * Builds the plain-text body of a notification mail. For every account in the client's global
 * account list, it writes a section with the balance figures and the order and position lists that
 * the notification's type set asks for. A footer with the application title and the current time
 * is added at the end. Each list section goes through AddList, which filters items with a
 * predicate, formats the matches and writes its caption only when something matched.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    internal class NotifyMailText
    {
        public string CreateMailText(MailNotification mailnotification)
        {
            StringBuilder mailText = new System.Text.StringBuilder();

            // When no account is selected no text is produced at all, even though the loop below
            // covers every account and not only the selected one.
            if (Hub.Instance.SelectedAccount.Value == null)
                return string.Empty;

            foreach (Account acc in TORLAFENClient.Global.Accounts)
            {
                mailText.AppendFormat("Account: {0}\n", acc.Name);
                if (mailnotification.MailNotificationTypes.Contains(NotificationType.PnL))
                    AddPnL(mailText, acc.TotalBalance);

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.FilledOrders))
                    AddList<Order>(mailText, "Filled orders", TORLAFENClient.Global.Orders,
                        delegate(Order match)
                        {
                            // Each predicate captures the loop's acc, so the global order
                            // collection is scanned once per account and per requested type and
                            // filtered to that account.
                            return match.IsFilled && match.Account == acc;
                        }, new Formatter<Order>(FormatOrder));

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.WorkingOrders))
                    AddList<Order>(mailText, "Working orders", TORLAFENClient.Global.Orders,
                        delegate(Order match)
                        {
                            return !match.IsFinalState && match.Account == acc;
                        }, new Formatter<Order>( FormatOrder ));

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.OpenPositions))
                    AddList<Position>(mailText, "Open positions", acc.AvgPositions.Values,
                        delegate(Position match)
                        {
                            // Positions with zero net volume are left out, so flat positions do
                            // not show as open.
                            return match.Account == acc && match.Net.Volume != 0;
                        }, new Formatter<Position>(FormatPosition));

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.CanceledRejectedOrders))
                    AddList<Order>(mailText, "Cancelled/Rejected orders", TORLAFENClient.Global.Orders,
                        delegate(Order match)
                        {
                            return (match.CurrentState == OrderState.Cancelled || match.CurrentState == OrderState.Rejected) && match.Account == acc;
                        }, new Formatter<Order>(FormatOrder));

                mailText.AppendLine();
            }

            mailText.AppendFormat("\n\nThis email was generated automatically by {0} at {1}", Global.Labeling.AppTitle, DateTime.Now);
            return mailText.ToString();
        }

        private delegate string Formatter<T>(T item);
        
        private string FormatPosition(Position pos)
        {
            // Example: a position in symbol X with net volume 3 and gain 1234.5 renders as "X
            // Net:3 $P/L:1,234.50" under a culture with comma grouping.
            return string.Format("{0} Net:{1} $P/L:{2}", pos.Contract.Symbol, pos.Net.Volume, pos.Gain.ToString("#,0.00"));
        }

        private string FormatOrder(Order order)
        {
            return string.Format("#{0} {1}", order.ID, order.ToString());
        }

        private void AddList<T>(StringBuilder mailText, string caption, IEnumerable<T> list, Predicate<T> match, Formatter<T> format)
        {
            StringBuilder sbuilder = new StringBuilder();
            // Matches go into a separate builder first, so the caption can be skipped when none
            // match; with a null formatter the item's ToString is used.
            foreach (T item in list)
                if (match(item))
                    sbuilder.AppendLine("  " + (format == null ? item.ToString() : format(item)));

            if (sbuilder.Length > 0)
            {
                mailText.AppendLine(caption);
                // The collected lines already end in a newline, so this call and the next leave
                // two blank lines after the section.
                mailText.AppendLine(sbuilder.ToString());
                mailText.AppendLine();
            }
        }

        private void AddList<T>(StringBuilder mailText, string caption, IEnumerable<T> list, Predicate<T> match)
        {
            // Passing a null formatter makes each matching item print through its own ToString.
            AddList<T>(mailText, caption, list, match, null);
        }
        
        private void AddPnL(StringBuilder mailText, Balance bal)
        {
            mailText.AppendLine("P/L");
            // "#,0.00" gives group separators and two decimals, e.g. -1234.5 becomes -1,234.50
            // under comma grouping.
            mailText.AppendFormat("  Realized P/L:  {0}\n", bal.RealizedPnL.ToString("#,0.00"));
            mailText.AppendFormat("  Open P/L:      {0}\n", bal.OpenPnL.ToString("#,0.00"));
            mailText.AppendFormat("  Settle P/L:    {0}\n", bal.SettlePnL.ToString("#,0.00"));
            mailText.AppendFormat("  OTE:           {0}\n", bal.NetLiquidatingValue.ToString("#,0.00"));
            mailText.AppendFormat("  Cash:          {0}\n", bal.Cash.ToString("#,0.00"));
            mailText.AppendFormat("  Net Liq:       {0}\n", bal.NetLiq.ToString("#,0.00"));
            mailText.AppendLine();
        }
    }
}
