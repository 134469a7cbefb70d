/*
 * Holds one alert rule: a regex on the message text, a time range, and an optional regex on one
 * field of the event's subject, plus how the alert is shown (level, sound, looping, e-mail group).
 * IsMatch passes only when all three tests pass, and the field test reads its value through
 * EventSubjects.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Xml.Serialization;
using TORLAFEN.API.UI.Alerts;

namespace TORLAFEN.API.UI.Alerts
{
    [XmlSerializable]
    public class AlertConfig
    {
        [DefaultValue(PresentationLevel.SoundOnly)]
        public PresentationLevel Level;
        [DefaultValue(false)]
        public bool LoopSound;
        [DefaultValue("")]
        public string EmailGroup = "";
        [DefaultValue("")]
        public string ExtFilterField = "";
        [DefaultValue("")]
        public string ExtFilterValue = "";
        [DefaultValue("")]
        public string Filter = "";
        [DefaultValue("<default>")]
        public string Sound = "<default>";
        public TimeRange TimeRange = new TimeRange();

        /// <summary>
        /// The checks run left to right and stop at the first false, so the time range and subject
        /// field are read only when the text already matches.
        /// </summary>
        public bool IsMatch(string message, DateTime nowContext, object subject, EventType eventType)
        {
            return IsTextMatch(message, Filter) && TimeRange.IsInRange(nowContext) &&
                   IsSubjectFieldMatch(subject, eventType);

        }

        private bool IsSubjectFieldMatch(object subject, EventType eventType)
        {
            if (subject == null) return true;
            if (ExtFilterField.Length == 0) return true;
            var value = EventSubjects.GetValue(subject, eventType, ExtFilterField);
            // A field with no value passes only when no value pattern is set; with a pattern it
            // fails without the pattern being tried.
            if (string.IsNullOrEmpty(value)) return ExtFilterValue.Length == 0;
            return IsTextMatch(value, ExtFilterValue);
        }

        private bool IsTextMatch(string message, string filter)
        {
            // An invalid pattern or a null message raises ArgumentException or a subclass and
            // counts as no match; an empty pattern matches any text.
            var match = false;
            try
            {
                match = Regex.IsMatch(message, filter);
            }
            catch (ArgumentException)
            {
            }
            return match;
        }
    }
}
