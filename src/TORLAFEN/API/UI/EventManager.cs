using System;

namespace TORLAFEN.API.UI
{
    public delegate void EventRaisedHandler(Event e, object subject);

    /// <summary>
    /// Hands the events that panels and strategies signal (e.g. a filter that starts matching
    /// rows) on to whoever presents alerts: EventRaised when an event is signalled with its
    /// subject, EventCleared when its count drops to nothing.
    /// </summary>
    public class EventManager
    {
        public event EventRaisedHandler EventRaised;
        public event EventRaisedHandler EventCleared;

        public void RaiseEvent(Event e, object subject)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            e.LastTime = DateTime.UtcNow;
            EventRaised?.Invoke(e, subject);
        }

        public void RaiseClearEvent(Event e, object subject)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            EventCleared?.Invoke(e, subject);
        }
    }
}
