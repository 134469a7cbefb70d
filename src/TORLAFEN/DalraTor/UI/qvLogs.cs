/*
 * Shows capture logs in a list view. LogExtList first loads the logs CaptureManager already holds,
 * then subscribes to its NewLog event and appends each later log that passes the current filter.
 * LogExtView lays out the columns, and two column subclasses leave cells blank when a log has no
 * order or no report type. LogListView only ties the generic list view to these two types.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;
using TORLAFEN.API;

namespace TORLAFEN.DalraTor.UI
{
    public class LogListView : ExtListView<Log, LogExtList, LogExtView>
    {
        public LogListView()
        {
        }
    }

    public class LogExtList : ExtList<Log>
    {
        public LogExtList()
        {
            Load(CaptureManager.Instance.Logs);
            // Dispose removes this handler again; otherwise CaptureManager.Instance would keep a
            // reference to this list and keep adding logs to it after disposal.
            CaptureManager.Instance.NewLog += new EventHandler(Instance_NewLog);
        }

        public override void Dispose()
        {
            CaptureManager.Instance.NewLog -= new EventHandler(Instance_NewLog);
            base.Dispose();
        }

        void Instance_NewLog(object sender, EventArgs e)
        {
            // The new log arrives as the event sender, not in the event args. A null Filter lets
            // every log through.
            Log obj = sender as Log;
            if (Filter == null || Filter.Test(obj))
                Add(obj);
        }
    }

    public class LogExtView : ExtView<Log>
    {
        class OrderIDColumn : Column<int>
        {
            /// <summary>
            /// Sorts logs without an order as ID 0, while GetString shows them as an empty cell.
            /// </summary>
            public OrderIDColumn()
                : base("Order #", (log) => log.Order != null ? log.Order.ID : 0)
            {
            }

            public override string GetString(Log item)
            {
                if (item.Order == null)
                    return string.Empty;
                else
                    return item.Order.ID.ToString();
            }
        }

        class ReportColumn : Column<ReportType>
        {
            public ReportColumn()
                : base("Report", "ReportType")
            {
            }

            public override string GetString(Log item)
            {
                // ReportType.None shows as an empty cell rather than its enum name.
                return item.ReportType == ReportType.None ? string.Empty : base.GetString(item);
            }
        }

        public LogExtView()
        {
            AddColumns(
                new Column<DateTime>("Time", "Timespan"),
                new Column<LogLevel>("Level", "Level"),
                new ReportColumn(),
                new Column<string>("Workspace", "Workspace"),
                new Column<string>("Interval", "Interval"),
                new Column<string>("Signal", "Signal"),
                new Column<string>("Symbol", "Symbol"),
                new Column<string>("TS Order", "TSOrder"),
                new OrderIDColumn(),
                new Column<string>("Message", "Message"));
        }
    }
}
