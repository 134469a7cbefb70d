/*
 * Maps event types to the kind of object an event concerns (orders, users or positions) and uses
 * the matching column view for that kind. GetItems returns the full column titles of that view.
 * GetValue looks a column up by such a title and reads its text from the subject. AlertConfig
 * calls GetValue for its field filter.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Alerts
{
    public static class EventSubjects
    {
        /// <summary>
        /// Each access builds a new list, so every Contains check below allocates a fresh list.
        /// </summary>
        private static List<EventType> OrderTypeEvents => new List<EventType>
            {
                EventType.OrderAccepted, EventType.OrderRejected, EventType.OrderCancelled, EventType.OrderNotFilled,
                EventType.OrderFilled, EventType.OrderActivated, EventType.CommandTimeout, EventType.OrderCompleted,
                EventType.OrderModified, EventType.OrderIssued, EventType.OrderTimeout, EventType.FillReceived,
                EventType.OrderOverfilled, EventType.OrderExceedQty
            };

        private static List<EventType> UserTypeEvents => new List<EventType>
            {
                EventType.DeskConnected, EventType.DeskDisconnected
            };

        private static List<EventType> PositionTypeEvents => new List<EventType>
            {
                EventType.PositionError, EventType.PositionExceedLimit
            };

        public static string[] GetItems(EventType eventType)
        {
            // Event types that fall in none of the three groups give an empty array.
            var res = new List<string>();
            if (OrderTypeEvents.Contains(eventType))
            {
                FullFill(Singleton<StandardOrderView>.Instance, res);
            }
            else if (UserTypeEvents.Contains(eventType))
            {
                FullFill(Singleton<UserView>.Instance, res);
            }
            else if (PositionTypeEvents.Contains(eventType))
            {
                FullFill(Singleton<AvgPositionView>.Instance, res);
            }
            return res.ToArray();
        }

        private static void FullFill<T>(ExtView<T> view, List<string> res)
        {
            view.Columns.ForEach(col => res.Add(col.FullTitle));
        }


        /// <summary>
        /// fieldFullName must be a column title known to the view's indexer. A subject of the wrong
        /// type reaches the column as null through the as casts.
        /// </summary>
        public static string GetValue(object subject, EventType eventType, string fieldFullName)
        {
            if (OrderTypeEvents.Contains(eventType))
            {
                return Singleton<StandardOrderView>.Instance[fieldFullName].GetString(new OrderListItem(subject as Order));
            }
            if (UserTypeEvents.Contains(eventType))
            {
                return Singleton<UserView>.Instance[fieldFullName].GetString(subject as User);
            }
            if (PositionTypeEvents.Contains(eventType))
            {
                return Singleton<AvgPositionView>.Instance[fieldFullName].GetString(subject as IPositionWrapper);
            }
            // Unlike GetItems, an event type outside the groups throws here. AlertConfig does not
            // catch this, so the exception reaches the caller of IsMatch.
            throw new ArgumentException("Event subject is not typed");
        }
    }
}
