/*
 * Keeps the alert presentations in two collections: _list in serialized order, and _index as a
 * lookup sorted by keyword. Lookups by keyword or event type create missing entries, so they never
 * return null. Reindex rebuilds the lookup from the list. Default adds an entry for every event
 * type plus keyword presets, then adjusts levels through DefaultBasic.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Alerts
{
    public class AlertPresentations
    {
        /// <summary>
        /// Must agree with _list. Entries added by Get or DefaultSet go into both, but a direct
        /// change to List needs Reindex.
        /// </summary>
        private readonly SortedList<string, AlertPresentation> _index = new SortedList<string, AlertPresentation>();
        private readonly List<AlertPresentation> _list = new List<AlertPresentation>();

        [XmlSerializable]
        public List<AlertPresentation> List
        {
            get { return _list; }
        }

        public AlertPresentation this[string keyword]
        {
            get { return Get(keyword); }
        }

        public AlertPresentation this[EventType et]
        {
            get { return Get(et); }
        }

        /// <summary>
        /// When keywords are duplicated, the first one in the list is indexed, and later ones can
        /// be reached only through List.
        /// </summary>
        public void Reindex()
        {
            _index.Clear();
            foreach (var apres in List)
            {
                if (!_index.ContainsKey(apres.Keyword))
                    _index.Add(apres.Keyword, apres);
            }
        }

        /// <summary>
        /// Only dest._list is cleared before copying; dest's stale index entries are dropped by the
        /// closing Reindex.
        /// </summary>
        public void CopyTo(AlertPresentations dest)
        {
            dest._list.Clear();
            foreach (var apres in List)
            {
                dest.List.Add(apres.Clone() as AlertPresentation);
            }
            dest.Reindex();
        }

        private AlertPresentation Get(string keyword)
        {
            AlertPresentation ap;
            _index.TryGetValue(keyword, out ap);
            if (ap == null)
            {
                ap = new AlertPresentation { Keyword = keyword };
                ap.ConfigItems.Add(new AlertConfig());
                _index.Add(ap.Keyword, ap);
                _list.Add(ap);
            }
            return ap;
        }

        private AlertPresentation Get(EventType et)
        {
            var ap = Get(et.ToString());
            // The event type is reassigned on every lookup, which also sets it on entries that
            // were created or loaded with only a keyword.
            ap.EventType = et;
            return ap;
        }

        private void DefaultSet(EventType et, PresentationLevel pl)
        {
            var ap = DefaultSet(et.ToString(), pl);
            if (ap != null)
                ap.EventType = et;
        }

        private AlertPresentation DefaultSet(string keyword, PresentationLevel pl)
        {
            AlertPresentation ap;
            _index.TryGetValue(keyword, out ap);
            // Level pl applies only to a new entry; an existing presentation keeps its level.
            if (ap == null)
            {
                ap = new AlertPresentation();
                ap.ConfigItems.Add(new AlertConfig());
                ap.Keyword = keyword;
                ap.Level = pl;
                _index.Add(ap.Keyword, ap);
                _list.Add(ap);
            }
            return ap;
        }

        public void Default()
        {
            // The first Reindex makes loaded entries visible to DefaultSet so they aren't added
            // twice. The last Reindex drops the entry that the cleanup removed from _list.
            Reindex();
            foreach (var et in Enum<EventType>.GetValues())
            {
                if (et == EventType.NoEvent) continue;
                DefaultSet(et, PresentationLevel.EventList);
            }            

            // set defaults to Alerts
            DefaultBasic();

            // Clean old configuration
            DeleteOldtypeAlertFromExistingConfiguration();

            // Add presets for sound receipt alert
            DefaultSet(AlertPresentation.saMessage, PresentationLevel.SoundOnly);
            DefaultSet(AlertPresentation.saNewBar, PresentationLevel.SoundOnly);

            Reindex();
        }

        public void Validate()
        {
            Reindex();
        }

        /// <summary>
        /// Get creates the "Price Alert" entry if it is missing, so the removal always runs. This
        /// spaced keyword differs from the "PriceAlert" name used by the event type's entry. The
        /// entry stays in _index until the next Reindex.
        /// </summary>
        private void DeleteOldtypeAlertFromExistingConfiguration()
        {
            var oldalert = Get("Price Alert");
            if (oldalert != null)
                _list.Remove(oldalert);
        }

        /// <summary>
        /// Event types that DefaultBasic raises to PopupMessage; every other type it changes goes
        /// to NoPresentation.
        /// </summary>
        private static readonly EventType[] Alerts =
            {
                EventType.CancelFailed,
                EventType.FillReceived,
                EventType.OrderRejected,
                EventType.ModifyFailed,
                EventType.PriceAlert
            };

        private static readonly EventType[] Dangerous =
            {
                EventType.PositionError,
                EventType.OrderOverfilled,
                EventType.PositionExceedLimit,
                EventType.OrderExceedQty,
                EventType.AutoLiquidationExecution,
                EventType.AutoLiquidationWarning,
                EventType.LiquidationOnlyMode,
                EventType.BadFillPrice
            };

        private static readonly EventType[] Simples =
            {
                EventType.OrderIssued,
                EventType.OrderAccepted, 
                EventType.OrderFilled,
                EventType.OrderCancelled,
                EventType.OrderCompleted,
                EventType.FillReceived
            };

        /// <summary>
        /// As with DefaultSet everywhere, levels are set only on entries not yet present.
        /// </summary>
        private void DefaultAdvanced()
        {
            foreach (var et in Simples)
                DefaultSet(et, PresentationLevel.EventList);

            foreach (var et in Dangerous)
                DefaultSet(et, PresentationLevel.PopupMessage);
        }

        private void DefaultBasic()
        {
            foreach (var et in Enum<EventType>.GetValues())
            {
                if (et == EventType.NoEvent) continue;
                var apres = Get(et);
                // Example: an EventList entry for FillReceived becomes PopupMessage, and one for
                // OrderIssued becomes NoPresentation. Entries already at either of those two
                // levels are left alone.
                if (apres.Level == PresentationLevel.PopupMessage || apres.Level == PresentationLevel.NoPresentation)
                    continue;
                apres.Level = Contains(Alerts, et)
                                  ? PresentationLevel.PopupMessage
                                  : PresentationLevel.NoPresentation;
            }
        }

        private bool Contains<T>(IEnumerable<T> list, T val)
        {
            foreach (var item in list) if (val.Equals(item)) return true;
            return false;
        }
    }
}
