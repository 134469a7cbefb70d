/*
 * Loads the application's branding settings from an XML resource embedded in the assembly. The
 * settings are deserialized into one cached TraderLabeling instance on first access, after which
 * derived values and fallbacks are filled in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using TORLAFEN.Trader.Properties;
using TORLAFEN.API.UI;

namespace TORLAFEN.Trader
{
    public class TraderLabeling : LabelingConfig
    {
        public string RemoteSupportEmail;

        public List<ToolboxLink> ToolBoxLinks;

        public string CompanyName;

        public bool ShowDownloadLayoutItem;

        /// <summary>
        /// The leading space makes the concatenation read cleanly, e.g. "Trader" + " Demo 3.5"
        /// gives "Trader Demo 3.5"; the short form omits the space.
        /// </summary>
        public const string ApplicationType = " Demo 3.5";
        public const string ApplicationShortType = "Demo 3.5";

        /// <summary>
        /// Runs once, right after deserialization, and overwrites AppTitle, ClientTypeID, Icon and
        /// Logo whatever the XML held; the two conditionals below only fill gaps.
        /// </summary>
        private void InitTraderLabeling()
        {
            AppTitle = ShortAppTitle + ApplicationType;
            ClientTypeID = 0;
            Icon = Resources.AppIcon;
            Logo = Resources.Logo;
            // An empty or missing RemoteSupportEmail falls back to the general SupportEmail.
            if (string.IsNullOrEmpty(RemoteSupportEmail))
            {
                RemoteSupportEmail = SupportEmail;
            }

            // The demo quick-start URL replaces QuickStartUrl only when the XML supplied one.
            if (!string.IsNullOrEmpty(QuickStartUrlDemo))
            {
                QuickStartUrl = QuickStartUrlDemo;
            }
        }

        private static TraderLabeling _instance;
        /// <summary>
        /// The first get deserializes the embedded resource and stores the result in _instance;
        /// later gets return that cached object without reading the resource again.
        /// </summary>
        public static TraderLabeling Instance
        {
            get
            {
                if (_instance == null)
                {
                    var assembly = typeof(TraderLabeling).Assembly;
                    var stream = assembly.GetManifestResourceStream("TORLAFEN.Trader.Properties.Labeling.xml");
                    _instance = new XmlSerializer(typeof(TraderLabeling)).Deserialize(stream) as TraderLabeling;
                    _instance.InitTraderLabeling();
                }

                return _instance;
            }
        }
    }

    public class ToolboxLink
    {
        /// <summary>
        /// Key is read from an XML attribute, while the other fields map to child elements.
        /// </summary>
        [XmlAttribute]
        public string Key;
        public string Link;
        public string Title;
        public bool UseInternalBrowser;
        /// <summary>
        /// XmlSerializer runs the constructor first, so Accessible stays true when the XML omits
        /// it.
        /// </summary>
        public bool Accessible=true;
        public bool ToolsItem;
    }
}
