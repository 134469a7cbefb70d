/*
 * Groups the alert rules for one keyword or event type, with the Sound and Level shortcuts reading
 * and writing the first item of ConfigItems. GetPriorityConfigs yields the rules with the first
 * one last.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Alerts
{
    [XmlSerializable]
    public class AlertPresentation : System.ICloneable, System.IComparable<AlertPresentation>
    {
        public const string saPriceAlert = "Price Alert";
        public const string saChannel = "Channel";
        public const string saMessage = "Chat Message";
        public const string saNewBar = "New Bar";

        public override string ToString()
        {
            // Example: keyword "Fill" with two items whose first level is PopupMessage prints
            // "Fill (PopupMessage, ...)"; with no items it prints "Fill (Not configured)".
            return string.Format("{0} ({1})", Keyword, ConfigItems.Count == 0 ? "Not configured" : ConfigItems[0].Level + (ConfigItems.Count > 1 ? ", ..." : ""));
        }

        public string Keyword = string.Empty;

        public EventType EventType;

        public List<AlertConfig> ConfigItems = new List<AlertConfig>();

        public object Clone()
        {
            // The copy gets its own list but holds the same AlertConfig objects, so editing a rule
            // through either presentation changes both.
            var res = (AlertPresentation) MemberwiseClone();
            res.ConfigItems = new List<AlertConfig>(ConfigItems);
            return res;
        }

        /// <summary>
        /// Ordering uses Keyword alone; two presentations with equal keywords compare as 0.
        /// </summary>
        public int CompareTo(AlertPresentation other)
        {
            var result = Keyword.CompareTo(other.Keyword);
            if (result != 0)
            {
                return result;
            }
            return 0;
        }

        [XmlIgnore]
        public string Sound
        {
            get { return FirstConfigItem.Sound; }
            set { FirstConfigItem.Sound = value; }
        }

        [XmlIgnore]
        public PresentationLevel Level
        {
            get { return FirstConfigItem.Level; }
            set { FirstConfigItem.Level = value; }
        }

        /// <summary>
        /// Reading this, even through Sound or Level, adds a default AlertConfig when the list is
        /// empty, so a getter can change ConfigItems.
        /// </summary>
        public AlertConfig FirstConfigItem
        {
            get
            {
                if (ConfigItems.Count == 0)
                {
                    ConfigItems.Add(new AlertConfig());
                }
                return ConfigItems[0];
            }
        }

        public IEnumerable<AlertConfig> GetPriorityConfigs()
        {
            // For items [A, B, C] this yields B, C, then A.
            for (var i = 1; i < ConfigItems.Count; ++i)
            {
                yield return ConfigItems[i];
            }
            yield return FirstConfigItem;
        }

        public static string EventTypeToString(EventType et)
        {
            switch(et)
            {
            case EventType.AutoLiquidationExecution:
                return Resources.Localize("Monitoring: Exit & Lock");
            case EventType.AutoLiquidationWarning:
                return Resources.Localize("Monitoring: Warning");
            case EventType.LiquidationOnlyMode:
                return Resources.Localize("Monitoring: Liquidation Only");
            default:
                return Singleton<CamelFormatter<EventType>>.Instance.Format(et);
            }
        }
    }
}
