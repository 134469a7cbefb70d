/*
 * Builds the grid columns used to show mail notifications: the notification types joined by "; ",
 * the mail group, the next run time, the schedule text and the last mail status. A row without a
 * schedule gets DateTime.MinValue as its next run time, which the nested formatter turns into an
 * empty cell. Its schedule text then reads as immediate, after the notification's timeout.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class MailNotificationListView : ExtListView<MailNotification, MailNotificationList, MailNotificationView>
    {
    }

    public class MailNotificationList : ExtList<MailNotification>
    {
    }

    public class MailNotificationView : ExtView<MailNotification>
    {
        public MailNotificationView():base(ThisColumn, new Column<string>("NotificationTypes", item =>
            {
                StringBuilder notification = new StringBuilder();
                foreach (NotificationType nt in item.MailNotificationTypes)
                    notification.Append(nt.ToString()).Append("; ");
                // Drops the trailing "; " separator: for types A and B the builder holds "A; B; "
                // and becomes "A; B". With no types the length is zero and the cell stays empty.
                if (notification.Length >= 2)
                    notification.Remove(notification.Length - 2, 2);

                return notification.ToString();
            }), new Column<string>("Mail", "MailNotificationGroup"),
               new Column<DateTime>("Next Run Time", Singleton<SchedulColumnTimeFormatter>.Instance, item => 
               { return item.MailSchedule != null ? item.MailSchedule.GetNextFireTime() : DateTime.MinValue; }),
               new Column<string>("Schedule", item => {
                        return item.MailSchedule != null ? item.MailSchedule.ToString() : string.Format("Immediate in {0} min.", item.ImmediateTimeout);
                }), new Column<string>("Last Mail Status", "LastMailStatus"))
        {
        }

        public class SchedulColumnTimeFormatter : Formatter<DateTime>
        {
            public override string Format(DateTime value)
            {
                  // Only values after DateTime.MinValue are written, in the current culture's full
                  // date-time pattern, so unscheduled rows show a blank next run time.
                  return value > DateTime.MinValue ? value.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern) : string.Empty;
            }
        }
    }

    
}
