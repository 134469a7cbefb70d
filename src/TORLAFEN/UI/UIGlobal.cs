using System.Windows.Forms;
using TORLAFEN.UI.Storage;
using Microsoft.Win32;

namespace TORLAFEN.UI
{
    /// <summary>
    /// Contains shared data describing configuration of user interface
    /// </summary>
    public class UIGlobal
    {
        /// <summary>
        /// Main window reference. Could hold null.
        /// </summary>
        static Form _mainForm;

        /// <summary>
        /// Main window reference. Could hold null.
        /// </summary>
        public static Form MainForm
        {
            get
            {
                return _mainForm;
            }
            set
            {
                // A handler is added on every assignment; each remembers its form as the last
                // active one when activated.
                _mainForm = value;
                _mainForm.Activated += (a, b) => { DialogBase.LastActiveForm = value; };
            }
        }

        /// <summary>
        /// Tells which environment is used
        /// </summary>
        public static string TradingEnvironment = "devel";

        /// <summary>
        /// Storage of Ui element states
        /// </summary>
        static XmlStorage _storage;

        /// <summary>
        /// Provides settings storage
        /// </summary>
        public static XmlStorage Storage
        {
            get
            {
                // Created on first access and reused afterwards.
                return _storage ?? (_storage = new TORLAFEN.UI.Storage.XmlStorage());
            }
        }
        /// <summary>
        /// Internal labeling storage.
        /// </summary>
        protected static LabelingConfig _Labeling;

        /// <summary>
        /// Applications's labeling. Set this property to aply new labeling.
        /// </summary>
        public static LabelingConfig Labeling
        {
            get
            {
                // No default is set here; Starter reads Icon and AppTitle from it, so it has to be
                // assigned before Run.
                return _Labeling;
            }
            set
            {
                _Labeling = value;
            }
        }

        /// <summary>
        /// Uses Wcf events for API notifications
        /// </summary>
        public static bool OptimizedEvents = true;

        /// <summary>
        /// WCF address of SIP predefined workspace service
        /// </summary>
        public static string SIPUrl;
        /// <summary>
        /// WCF address of Video service
        /// </summary>
        public static string VideoServiceUrl;
        /// <summary>
        /// Url to historical analyzer service
        /// </summary>
        public static string PerformanceAnalyzeServiceUrl;
        /// <summary>
        /// Url to PcSpan news service
        /// </summary>
        public static string PcSpanUrl;
        /// <summary>
        /// Url to Autochartist service
        /// </summary>
        public static string AutochartistServiceUrl;
        /// <summary>
        /// workspace wich is opened upon the first user's log in. This value could
        /// be changed only in CI configuration
        /// </summary>
        public static string StartupWorkspace;
        /// <summary>
        /// RSS service url
        /// </summary>
        public static string RssServiceUrl;
        /// <summary>
        /// Data Entitlements service url
        /// </summary>
        public static string DataFeedEntitlementsUrl;
    }
}
