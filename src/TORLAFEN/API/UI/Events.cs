using System;
using System.Security.Permissions;

using TORLAFEN.API.UI.Alerts;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;


namespace TORLAFEN.API.UI {

    /// <summary>
    /// Event that is triggered by an API strategy filtering a UI list.
    /// Subclassed by specific event types according to view and subject type.
    /// </summary>
    public abstract class EventOnFilterBase : Event {

        private readonly BasePanel _view;
        private int _counter;

        public EventOnFilterBase(BasePanel view) : base(EventType.FilterBased) {
            this._view = view;
        }

        public override int Counter {
            get { return _counter; }
        }

        public override Type ViewType { get { return _view.GetType(); } }

        public override void Clear() {
            _counter = 0;
        }

        public void UpdateCounter(int count, object subject) {
            // An event is raised only when the count changes or a subject is supplied. An equal
            // count with a null subject raises nothing.
            if (count != _counter || subject != null) {
                _counter = count;
                // A count of zero or less clears the alert instead of raising it.
                if (count > 0) {
                    Singleton<EventManager>.Instance.RaiseEvent(this, subject);
                } else {
                    Singleton<EventManager>.Instance.RaiseClearEvent(this, subject);
                }
            }
        }

        /// <summary>
        /// Makes the view visible.
        /// </summary>
        public override BasePanel ActivateView() {
            ViewManager.Manager.Activate(_view, false);
            return _view;
        }
    }




    /// <summary>
    /// An event that is triggered when the result of a filtering changes (filtered list changes).
    /// The event remains constant while the filter does not change. Typically done for
    /// filters that reflect a "state change" of the object.
    /// </summary>
    public class EventOnFilter<T> : EventOnFilterBase, IDisposable where T : class {
        public delegate void SelectLastTriggeredDelegate(T item);
        public event SelectLastTriggeredDelegate SelectLastTriggered;

        private readonly FilterDescription<T> _filterDescription;
        private readonly ExtList<T> _list;
        private T _lastTriggered;


        public EventOnFilter(BasePanel view, ExtList<T> list, FilterDescription<T> filterDescription
        ) : base(view) {
            this._list = list;
            this._filterDescription = filterDescription;
            list.ListChanged += List_ListChanged;
        }

        public override System.Collections.IEnumerable AllSubjects {
            // This returns a snapshot copy, so callers can enumerate it while the list keeps
            // changing.
            get { return new System.Collections.Generic.List<T>(_list); }
        }

        public override string Source {
            get { return _filterDescription.Name; }
        }

        private void List_ListChanged(BaseExtList<T> sender, ListEventAction<T> action) {
            // Only additions update the last triggered item; removals leave it as it was.
            if (action.Type == ListActionType.Add) { 
                _lastTriggered = action.Item; 
            }
            // The subject is always null here, so only a change in the list count raises or clears
            // the alert.
            UpdateCounter(_list.Count, null);
        }


        public override BasePanel ActivateView() {
            // The last added item is selected before the view is brought to the front.
            if (_lastTriggered != null && SelectLastTriggered != null) {
                SelectLastTriggered(_lastTriggered);
            }
            return base.ActivateView(); 
        }


        public override bool Equals(object obj) {
            if (base.Equals(obj)) {
                var other = (EventOnFilter<T>)obj;
                if (other != null) { return other._filterDescription.Equals(_filterDescription); }
            }
            return false;
        }


        public override int GetHashCode() {
            // The low 16 bits of each name hash are packed side by side. The view type name fills
            // the upper half and the filter name fills the lower half. The sum wraps on overflow
            // in the default unchecked context.
            return base.GetHashCode() + (
                   ((ViewType.Name.GetHashCode() & 0xFFFF) << 16) + 
                    (_filterDescription.Name.GetHashCode() & 0xFFFF));
        }

        public void Dispose() {
            // Unsubscribing releases the list's reference to this handler, so later list changes
            // stop updating the counter.
            _list.ListChanged -= new ListEvent<T>(List_ListChanged);
        }

    }
}
