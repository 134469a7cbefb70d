/*
 * Exposes one AlertConfig of an AlertPresentation as a row, together with its position in the
 * parent's ConfigItems. The setters write straight into that AlertConfig, so edits change the
 * parent's rule. EventType comes from the parent and can't be set here.
 */
using System;
using TORLAFEN.API.UI.Alerts;

namespace TORLAFEN.API.UI.Alerts
{
    public class AlertPresentationDetail : IComparable<AlertPresentationDetail>
    {
        private readonly AlertConfig _alert;
        /// <summary>
        /// Position of _alert in the parent's list; it is set once and is not updated if that list
        /// changes later.
        /// </summary>
        private readonly int _index;
        private readonly AlertPresentation _parent;

        public AlertPresentationDetail(AlertPresentation parent, AlertConfig alert, int index)
        {
            _parent = parent;
            _alert = alert;
            _index = index;
        }

        /// <summary>
        /// Rows sort by parent keyword, then by index, so a parent's rules stay together with index
        /// 0 first.
        /// </summary>
        public int CompareTo(AlertPresentationDetail other)
        {
            var result = _parent.CompareTo(other._parent);
            if (result == 0)
            {
                result = _index.CompareTo(other._index);
                return result;
            }
            return result;
        }

        public string Keyword
        {
            // Only the row at index 0 shows the keyword; every later row of the same parent shows
            // the "  -" marker instead.
            get { return _index == 0 ? _parent.Keyword : "  -"; }
        }

        public string Filter
        {
            get { return _alert.Filter; }
            set { _alert.Filter = value; }
        }

        public TimeRange TimeRange
        {
            get { return _alert.TimeRange; }
            set { _alert.TimeRange = value; }
        }

        public string Sound
        {
            get { return _alert.Sound; }
            set { _alert.Sound = value; }
        }

        public PresentationLevel Level
        {
            get { return _alert.Level; }
            set { _alert.Level = value; }
        }

        public string EmailGroup
        {
            get { return _alert.EmailGroup; }
            set { _alert.EmailGroup = value; }
        }

        public EventType EventType
        {
            get { return _parent.EventType; }
        }

        public bool LoopSound
        {
            get { return _alert.LoopSound; }
            set { _alert.LoopSound = value; }
        }

        public int Index
        {
            get { return _index; }
        }

        public AlertPresentation Parent
        {
            get { return _parent; }
        }

        public AlertConfig AlertConfig
        {
            get { return _alert; }
        }
    }
}
