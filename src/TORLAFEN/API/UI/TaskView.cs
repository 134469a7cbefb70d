/*
 * Defines the task grid: account, order text, localized confirmation, next execution time and
 * schedule columns, colored by the shared TaskColorer singleton.
 */
using System;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class TaskView : ExtView<Task>
    {
        public TaskView()
            : base(Singleton<TaskColorer>.Instance, new IColumn<Task>[] 
            {
                new Column<string>("Account", "AccountName"),
                new Column<string>("Order", "OrderString"),
                new ConfirmColumn(),
                new Column<DateTime>("Next Execution Time", Singleton<SchedulColumnTimeFormatter>.Instance,
                    delegate(Task item)
                    {
                        // A task without a Schedule yields MinValue, which
                        // SchedulColumnTimeFormatter shows as "Never".
                        return item.Schedule != null ? item.Schedule.GetNextFireTime() : DateTime.MinValue;
                    }),
                new Column<Schedule>("Schedule")
            })
        {
        }

        private class ConfirmColumn : Column<bool>
        {
            public ConfirmColumn()
                : base("Confirmation", "IsConfirm")
            {
            }
            /// <summary>
            /// Shows a localized Yes or No instead of the raw boolean.
            /// </summary>
            public override string GetString(Task item)
            {
                return TORLAFEN.UI.Resources.Localize(item.IsConfirm ? "Yes" : "No");
            }
        }

        public class SchedulColumnTimeFormatter : Formatter<DateTime>
        {
            public override string Format(DateTime value)
            {
                // Any time above MinValue is written with the current culture's full date and time
                // pattern.
                return (value > DateTime.MinValue ? value.ToString(
                        System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern) : "Never");
            }
        }
    }
}
