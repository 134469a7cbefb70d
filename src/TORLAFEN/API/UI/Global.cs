/*
 * Holds the client's shared static UI state and the settings object that is stored between runs.
 * Global keeps the login credentials, default colors and quantities, and one GlobalConfig
 * instance. Its static constructor registers that instance with Storage and starts the SIP
 * listener. GlobalConfig is a tree of mostly public fields with default values. A few of its
 * properties forward straight to other live objects instead of storing a value. AfterLoad, which
 * reads the storage version, validates the loaded templates and passes the daily loss configs on.
 * Favorites writes and reads its own XML for a sorted symbol list and per-symbol quantities, and
 * PriceAlert finds its contract from the stored symbol when it is first needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Filtering.Filters;
using TORLAFEN.UI;
using TORLAFEN.UI.Storage;
using Account = TORLAFEN.API.Account;
using TORLAFEN.API.UI.DailyLossLimit;
using TORLAFEN.UI.Layout;
using System.Xml.Serialization;
using System.Collections.Generic;
using TORLAFEN.API.UI.Alerts;

namespace TORLAFEN.API.UI
{
    public class Global : UIGlobal
    {
		/// <summary>
		/// Hides the base member; the getter casts the shared _Labeling with `as`, so it yields
		/// null when the stored object is not a LabelingConfig.
		/// </summary>
		public new static LabelingConfig Labeling
		{
			get { return _Labeling as LabelingConfig; }
			set { _Labeling = value; }
		}

        public static string LoggedUserName = string.Empty;
        public static string LoggedUserPassword = string.Empty;

        /// <summary>
        /// A replaceable hook; until something assigns another function, calling it shows the
        /// "login first" alert and returns false.
        /// </summary>
        public static Func<bool> ShowMarketDataPage = MarketDataPageLoginFirstAlert;

        public static bool MarketDataPageLoginFirstAlert()
        {
            MessageDialog.Alert(OwnerStyle.OwnerForm, "Please login first");
            return false;
        }

        #region Levels2
        public static int MaxDOMs = 5;
        public static bool TimeReleased = true;

	    #endregion

        /// <summary>
        /// Light green, light red and pale blue, one for each of long, short and flat.
        /// </summary>
        public static Color clLong = Color.FromArgb(144, 238, 144);
        public static Color clShort = Color.FromArgb(255, 128, 128);
		public static Color clFlat = Color.FromArgb(238, 238, 255);

        /// <summary>
        /// Preset quantities offered for picking, kept in ascending order.
        /// </summary>
        public static int[] QuantityPred = new[] { 1, 2, 3, 4, 5, 10, 15, 20, 50, 100 };
        public static LoginSettings LoginSettings
        {
            // The storage keeps the instance it hands out, so reads return the same one until
            // settings are loaded again (imported), and then the loaded one.
            get { return Storage.Get<LoginSettings>(); }
        }

        [Obsolete("Do not use. Functional removed.")]
        [XmlIgnore]
        public static Filter<Account> AccountFilter = new NoFilter<Account>();

		/// <summary>
		/// The static constructor gives Storage this object itself, so assigning a new GlobalConfig
		/// to the field later does not change what was registered.
		/// </summary>
		public static GlobalConfig GlobalConfig = new GlobalConfig();

		/// <summary>
		/// Each step has its own try block, so a failure to register the config does not stop the
		/// SIP listener from starting; both exceptions are swallowed.
		/// </summary>
		static Global()
		{
            System.Environment.GetCommandLineArgs();
			try
			{
				Storage.Register(new StorageImpl<GlobalConfig>(GlobalConfig));
			}
			catch(Exception) {}

            try
            {
                SIPListener.Start();
            }
            catch (Exception) {}
		}


        public static int DefaultQuantity = 0;
		public static int DefaultGTXQuantity = 100000;

        /// <summary>
        /// Static field initializers run before the static constructor body, so this listener
        /// already exists when the constructor calls Start.
        /// </summary>
        private static readonly SIP.SIPListener SIPListener = new SIP.SIPListener();

        /// <summary>
        /// Where the value stands in the list, or -1 when it is not in it (as Array.IndexOf).
        /// </summary>
        public static int IndexOf<T>(T value, T[] list)
        {
            return Array.IndexOf(list, value);
        }
	}

    /// <summary>
    /// Most members carry DefaultValue attributes matching their initializers. LockedLayout and
    /// CustomColors store nothing here: reading or assigning them reads or changes DockManager and
    /// StoredColorEditor directly.
    /// </summary>
    [XmlSerializable]
    public class GlobalConfig
    {
        [DefaultValue(false)]
        [XmlAttribute]
        public bool LockedLayout 
        {
            // Inverse of AllowDrag: true means panels cannot be dragged.
            get { return !DockManager.Instance.AllowDrag; }
            set { DockManager.Instance.AllowDrag = !value; }
        }

        [DefaultValue(false)]
        public bool AllowRemoting;

        public StoredColorEditor.CustomColorConfig CustomColors 
        { 
            get { return StoredColorEditor.CustomColors; } 
            set { StoredColorEditor.CustomColors = value; } 
        }

        /// <summary>
        /// Unlike DefaultDomOptions, this has no initializer and stays null unless a value is
        /// loaded or assigned.
        /// </summary>
        public DomOptions NewDomOptions;


        public AlertSettings Alerts = new AlertSettings();
        public AlertPresentations AlertPresentations = new AlertPresentations();
        [DefaultValue(true)]
        public bool WorkspacesSaveAtClose = true;

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ForceGlobalCrosshair;

        #region Users activity

        public string SelectedAccount = string.Empty;
        public DateTime LastPasswordExpiredReminderTime = DateTime.MinValue;

        #endregion

        [DefaultValue(false)]
        public bool LastEntitledGTX = false;
        /// <summary>
        /// These instance fields copy the static defaults below when each GlobalConfig is built, so
        /// changing a default later affects only configs created afterwards; LastEntitled also
        /// starts from DefaultEntitledOsm.
        /// </summary>
        public AssetClass LastEntitledAssetClasses = DefaultEntitledAssetClasses;
        public bool LastEntitledOsm = DefaultEntitledOsm;
        public bool LastEntitledMarginCalculator = DefaultEntitledMarginCalculator;
        public bool LastEntitledServerStrategies = DefaultServerStrategies;
        public bool LastEntitledRepeatingOrders = DefaultRepeatingOrders;
        public bool LastEntitledPostAllocation = DefaultEntitledPostAllocation;
        public bool LastEntitled = DefaultEntitledOsm;

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ShowCMEDataFeedEntitlements = true;

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ShowEurexDataFeedEntitlements = true;

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ShowICEDataFeedEntitlements = true;

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ShowEuronextDataFeedEntitlements = true;

        [DefaultValue(true)]
        public bool SuggestImportLayout = true;

        #region OSM

        public static AssetClass DefaultEntitledAssetClasses = AssetClass.Futures;
        public static bool DefaultEntitledOsm = false;
        public static bool DefaultEntitledMarginCalculator = false;
        public static bool DefaultServerStrategies = false;
        public static bool DefaultRepeatingOrders = false;
        public static bool DefaultEntitledPostAllocation = false;

        [DefaultValue(true)]
        public bool SuggestToRecreateBlock = true;

        public OsmOrderTemplates OsmTemplates = new OsmOrderTemplates();

		#endregion

        #region Identification config

        public PrefContracts PrefContracts = new PrefContracts();
        
        #endregion
        
        [DefaultValue(true)]
        public bool ClearOrder = true;
        public OrderDefaults OrderDefaults = new OrderDefaults();

        public OrderTemplates<OrderTemplate> Templates = new OrderTemplates<OrderTemplate>();
        public OrderTemplates<OrderTemplate> CompoundEquityTemplates = new OrderTemplates<OrderTemplate>();
        
		public OrderTemplates<OSOOrderTemplate> OSOTemplates = new OrderTemplates<OSOOrderTemplate>();
		public OrderTemplates<OCOOrderTemplate> OCOTemplates = new OrderTemplates<OCOOrderTemplate>();

        #region Strategies

        public CompoundOrderTemplates CompoundOrderTemplates = new CompoundOrderTemplates();
        public StrategiesSettings StrategySettings = new StrategiesSettings();

        #endregion

        #region Allocation blocks

        [DefaultValue(true)]
        public bool ShowAllocBlockExternalTradesWarning = true;

        public AllocationBlocksStorage AllocationBlocks = new AllocationBlocksStorage();

        #endregion

        #region Turbo Params

        public List<TurboOrder> TurboOrders = new List<TurboOrder>();

        #endregion

        #region DepthOfMarket

        public DomOptions DefaultDomOptions = new DomOptions();

        #endregion

        #region OneClickExit

        public List<AutoLiqParam> AutoLiqParams = new List<AutoLiqParam>();

        #endregion

        public Favorites Favorites = new Favorites();

	    /// <summary>
	    /// The DefaultValue equals the initializer, so XmlSerializer leaves the value out when it
	    /// is still int.MaxValue.
	    /// </summary>
	    [DefaultValue(2147483647)]
	    [XmlAttribute]
	    public int TimeZone = int.MaxValue;

        #region Quick start

        [DefaultValue(true)]
        public bool OpenQuickStart = true;

        [DefaultValue(true)]
        [XmlAttribute]
        public bool OpenQuickStart_3_5_12 = true;

        #endregion
        
        #region Daily Loss limit

        public DailyLossConfigList DailyLossConfigs = new DailyLossConfigList();

        #endregion

        #region Custom Prices

        public CustomPriceFormat QuoteCustomPriceFormat = new CustomPriceFormat();
        public CustomPriceFormat AvgCustomPriceFormat = new CustomPriceFormat();

        #endregion

        [DefaultValue(3)]
        public int RollWarningDays = 3;

        // Read-only, so a load refills this list and its handlers keep hearing its alerts.
        public PriceAlertList PriceAlerts { get; } = new PriceAlertList();

        [DefaultValue(false)]
        public bool OfferRollShortOptions = false;

        #region QuickStart / First Run / LastLogin Messages

        [DefaultValue(true)]
        public bool ShowLoggedSessionsOnStartup = true;

        [DefaultValue(false)]
        public bool LastVideoAvailable;

        #endregion

        public MessageTemplateFolders MessageTemplates = new MessageTemplateFolders();

        [XmlAttribute]
        [DefaultValue(true)]
        public bool SuggestSIP = true;

        [XmlAttribute]
        [DefaultValue(true)]
        public bool SIPEnabled = true;

        /// <summary>
        /// Fills AlertPresentations with its defaults at construction, before any loaded values are
        /// applied.
        /// </summary>
        public GlobalConfig()
        {
            AlertPresentations.Default();
        }

        /// <summary>
        /// Runs the checks in a fixed order: first presentations, then a migration for storage
        /// older than the cutoff version, in which ConfirmationModify takes ConfirmationOrder's
        /// value. Next come the four template lists, and last the daily loss configs are handed to
        /// DailyLossManager.
        /// </summary>
        public void AfterLoad()
        {
            AlertPresentations.Validate();
            if(UIGlobal.Storage.Version < new DateTime(2012, 5, 18))
            {
                Alerts.ConfirmationModify = Alerts.ConfirmationOrder;
            }
            Templates.Validate();
            CompoundEquityTemplates.Validate();
            OCOTemplates.Validate();
            OSOTemplates.Validate();
            DailyLossManager.Instance.ConfigsLoaded(DailyLossConfigs);
        }
    }

    [XmlSerializable]
    public class AlertSettings
    {
        #region Confirmation

        [DefaultValue(false)]
        public bool VisibleOrdersOnlyNotification;

        [DefaultValue(true)]
        public bool ConfirmationOrder = true;
        [DefaultValue(true)]
        public bool ConfirmationModify = true;
        [DefaultValue(true)]
        public bool CancelOrder = true;
        [DefaultValue(true)]
        public bool ConfirmationClearTurbo = true;
        [DefaultValue(true)]
        public bool ConfirmationCustomCompoundOrder = true;
		[DefaultValue(true)]
		public bool ExitAtMkt = true;
        [DefaultValue(true)]
        public bool ConfirmationSaveChartTemplate = true;

        #endregion
    }

    [XmlSerializable]
    public class StrategiesSettings
    {
        /// <summary>
        /// A constant, so the attribute can use it; the same text is also the initial value, so an
        /// unchanged text equals the default.
        /// </summary>
        private const string DefaultConfirmationText = "Click \"Yes\" to make strategies execute on server side or \"No\" for client-side execution. \nYou can always change your preferences by clicking execution state in the status bar.";

        [DefaultValue(false)]
        public bool ExecuteOnServer;
        [DefaultValue(true)]
        public bool ConfirmExecution = true;
        [DefaultValue(DefaultConfirmationText)]
        public string ConfirmationText = DefaultConfirmationText;
    }

    [XmlSerializable]
    public class Favorites : IXmlSerializable
    {
        /// <summary>
        /// Kept in order. The code treats a negative IndexOf result as the bitwise complement of
        /// where the symbol would be inserted.
        /// </summary>
        readonly OrderedList<string> _favoriteSymbols = new OrderedList<string>();
        /// <summary>
        /// Keyed by symbol, so WriteXml emits quantities in key order and each symbol has at most
        /// one quantity.
        /// </summary>
        readonly SortedList<string, int> _defaultQuantities = new SortedList<string, int>();

        /// <summary>
        /// Starts a SymbolLookup for each favorite whose contract is not yet in Contracts; those
        /// already loaded are skipped.
        /// </summary>
        public void RequestFavorites()
        {
            foreach (var contrSym in _favoriteSymbols)
            {
                if (API.TORLAFENClient.Global.Contracts[contrSym] == null)
                {
                    API.TORLAFENClient.Global.SymbolLookup(contrSym);
                }
            }
        }

        /// <summary>
        /// A null contract falls back to defQty; otherwise the lookup goes by the contract's
        /// symbol.
        /// </summary>
        public int GetDefaultQty(API.Contract contract, int defQty)
        {
            if (contract == null)
            {
                return defQty;
            }
            else
            {
                return GetDefaultQty(contract.Symbol, defQty);
            }
        }
        /// <summary>
        /// A stored quantity wins over defQty: after SetDefaultQty("X", 3), GetDefaultQty("X", 1)
        /// gives 3, while "Y" gives 1.
        /// </summary>
        public int GetDefaultQty(string symbol, int defQty)
        {
            int q;
            if (!_defaultQuantities.TryGetValue(symbol, out q))
            {
                return defQty;
            }
            else
            {
                return q;
            }
        }

        public bool IsFavorite(string symbol)
        {
            return _favoriteSymbols.Contains(symbol);
        }
        /// <summary>
        /// Inserting at the complement of the negative index keeps the list ordered: with [A, C],
        /// IndexOf("B") is ~1, so B goes in at 1. Adding a present symbol or removing an absent one
        /// does nothing.
        /// </summary>
        public void SetFavorite(string symbol, bool isSet)
        {
            var ind = _favoriteSymbols.IndexOf(symbol);
            if (isSet && ind < 0)
            {
                _favoriteSymbols.Insert(~ind, symbol);
            }
            else if (!isSet && ind >= 0)
            {
                _favoriteSymbols.RemoveAt(ind);
            }
        }

        public void SetDefaultQty(string symbol, int defQty)
        {
            _defaultQuantities[symbol] = defQty;
        }

        /// <summary>
        /// Lazily yields favorites in list order, skipping symbols with no loaded contract.
        /// </summary>
        public IEnumerable<API.Contract> GetContracts()
        {
            foreach (var b in _favoriteSymbols)
            {
                var contr = API.TORLAFENClient.Global.Contracts[b];
                if (contr != null)
                {
                    yield return contr;
                }
            }
        }

        /// <summary>
        /// Yields nothing when max is zero or less. Contracts not yet loaded are skipped and do not
        /// count toward max.
        /// </summary>
        public IEnumerable<API.Contract> LookupContracts(string text, int max)
        {
            if(max > 0)
            {
                var ind = _favoriteSymbols.IndexOf(text);
                // An absent text starts at its insertion point, clamped to the last index. With
                // [AB, AC, B] and text "A", the start is 0: AB and AC are yielded and B stops the
                // walk. With an empty list, ind becomes -1 and nothing is yielded.
                if (ind < 0)
                {
                    ind = Math.Min(~ind, _favoriteSymbols.Count - 1);
                }
                
                var j = 0;
                foreach (string sym in GetNearest(ind, text))
                {
                    var cont = API.TORLAFENClient.Global.Contracts[sym];
                    if (null != cont)
                    {
                        yield return cont;
                        if (++j == max)
                        {
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Walks downward from ind, then upward from ind + 1, and stops each direction at the first
        /// symbol that does not start with text. So results come nearest-first rather than in list
        /// order. Text "*" matches every symbol.
        /// </summary>
        private System.Collections.IEnumerable GetNearest(int ind, string text)
        {
            Predicate<string> checker = sym => sym.StartsWith(text) || text == "*";
            for (var j = ind; j >= 0; j--)
            {
                if (checker(_favoriteSymbols[j]))
                {
                    yield return _favoriteSymbols[j];
                }
                else
                {
                    break;
                }
            }
            for (var j = ind + 1; j < _favoriteSymbols.Count; j++)
            {
                if (checker(_favoriteSymbols[j]))
                {
                    yield return _favoriteSymbols[j];
                }
                else
                {
                    break;
                }
            }
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the wrapper element holding FavoriteSymbols and then FavoriteQuantities, each
        /// either empty or holding Item children, as WriteXml emits them. Symbols are cleared
        /// first, but quantities are not: keys already present keep their value and later
        /// duplicates are ignored.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
           _favoriteSymbols.Clear();
            reader.ReadStartElement();
            if (reader.IsEmptyElement)
            {
                reader.Read();
            }
            else
            {
                reader.ReadStartElement("FavoriteSymbols");
                // After ReadStartElement the reader sits on the first Item, so its attribute is
                // read before any sibling check. ReadToNextSibling returns false at the end and
                // leaves the reader where ReadEndElement closes the element.
                do
                {
                    _favoriteSymbols.Add(reader.GetAttribute("symbol"));
                } while (reader.ReadToNextSibling("Item"));
                
                reader.ReadEndElement();
            }
            if (reader.IsEmptyElement)
            {
                reader.Read();
            }
            else
            {
                reader.ReadStartElement("FavoriteQuantities");
                do
                {
                    // Int32.Parse throws when qty is missing or not an integer, which ends the
                    // whole read.
                    if (!_defaultQuantities.ContainsKey(reader.GetAttribute("symbol")))
                        _defaultQuantities.Add(reader.GetAttribute("symbol"), Int32.Parse(reader.GetAttribute("qty")));
                } while (reader.ReadToNextSibling("Item"));
                reader.ReadEndElement();
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the two child elements in the order ReadXml reads them; the enclosing element is
        /// written by the serializer, as usual for IXmlSerializable.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("FavoriteSymbols");
            foreach (string symbol in _favoriteSymbols)
            {
                // Written raw with the symbol escaped; ReadXml expects exactly this
                // Item/symbol shape.
                writer.WriteRaw(string.Format("<Item symbol=\"{0}\"/>", System.Security.SecurityElement.Escape(symbol)));
            }
            writer.WriteEndElement();
            writer.WriteStartElement("FavoriteQuantities");
            foreach (var pair in _defaultQuantities)
            {
                writer.WriteRaw(string.Format("<Item symbol=\"{0}\" qty=\"{1}\"/>", System.Security.SecurityElement.Escape(pair.Key), pair.Value));
            }
            writer.WriteEndElement();
        }
    }

    [XmlSerializable]
    public class OrderDefault
    {
        public string Symbol;
        /// <summary>
        /// Starts as the cast of -1 rather than the enum's zero value.
        /// </summary>
        public TORLAFEN.Data.OrderSide Side = (TORLAFEN.Data.OrderSide)(-1);
        public TORLAFEN.Data.OrderType Type;
        public TORLAFEN.Data.OrderFlags Flag;
        public int Qty;
        public TORLAFEN.Data.TradingSession TradingSession;
        public AssetPolicyType UIAssetClass;

        [XmlIgnore]
        public TORLAFEN.API.Contract Contract
        {
            // Not cached: each read resolves Symbol again through APITools. Only Symbol is saved,
            // since this property is ignored by XML.
            get { return APITools.GetContractOrNearest(Symbol); }
        }

        /// <summary>
        /// A per-symbol quantity in the favorites overrides Qty, which is used only when none is
        /// stored.
        /// </summary>
        public int GetDefQuantity()
        {
            return Global.GlobalConfig.Favorites.GetDefaultQty(Symbol, Qty);
        }

        /// <summary>
        /// The account (or allocation block) the order defaults dialog set this default for;
        /// "All" for every account.
        /// </summary>
        public string AccountSpec;
    }

    [XmlSerializable]
    public class StatusBarSettings
    {
        [DefaultValue(false)]
        public bool FullDate;
    }

    [XmlSerializable]
    public class LoginSettings
    {
        /// <summary>
        /// Instance fields copy these at construction and Reset restores them. The port 9200 is
        /// written in both the initializer and Reset and must be kept in step.
        /// </summary>
        public static string _ServerHost = "sim.trading.example";
        public static string _WebServerUrl = "https://sim.trading.example";

        public bool ForceLogin;
        public string ServerHost = _ServerHost;
        public string WebServerUrl = _WebServerUrl;
        public int ServerPort = 9200;
        public string LastUserName = string.Empty;
        public bool AutoReconnect = true;
        /// <summary>
        /// Internal, so XmlSerializer, which handles only public members, does not save it; Reset
        /// sets it but leaves ForceLogin, LastUserName and AutoReconnect as they were.
        /// </summary>
        internal bool Lock;

        public void Reset()
        {
            ServerHost = _ServerHost;
            WebServerUrl = _WebServerUrl;
            ServerPort = 9200;
            Lock = true;
        }
    }

    [XmlSerializable]
    public class PriceAlert
    {
        /// <summary>
        /// Cache for Contract. Only Symbol, Price, Sign and Text reach XML, so after a load the
        /// contract is found again from the symbol.
        /// </summary>
        private TORLAFEN.API.Contract _contract;
        private string _symbol = string.Empty;

        [XmlIgnore]
        public TORLAFEN.API.Contract Contract
        {
            get
            {
                // Looks up only once fully connected; before that it returns null without caching,
                // so a later read tries again.
                if (_contract == null && API.TORLAFENClient.Global.CompleteConnected)
                {
                    _contract = API.TORLAFENClient.Global.Contracts[_symbol];
                }
                return _contract;
            }
            set
            {
                _contract = value;
                // Assigning null also empties the symbol, so the alert no longer refers to any
                // contract.
                _symbol = (_contract != null) ? _contract.Symbol : string.Empty;
            }
        }

        public string Symbol
        {
            get { return _symbol; }
            set
            {
                _symbol = value;
                // Clearing the cache makes the next Contract read look up the new symbol.
                _contract = null;
            }
        }

        public double Price;
        public int Sign;
        public string Text = string.Empty;
    }
}
