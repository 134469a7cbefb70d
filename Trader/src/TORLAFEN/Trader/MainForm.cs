/*
 * Sets up the application's top-level trading window, a form whose menu, status bar and action
 * fields cover files, orders, accounts, charts, tools, workspaces and help. Field initializers
 * create a client with Greek calculation enabled, a DDE manager and an error list; the constructor
 * then gives the client its brand and plugin list and calls InitializeComponent. After that it
 * takes plugin, rollback and news-panel services from a static composition point, subscribes to
 * workspace changes and runs the workspace handler once. InternalInitialize runs last. The Action
 * alias picks the TORLAFEN UI action type, because the System import would otherwise make the bare
 * name ambiguous with System.Action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.Trader
{
    public partial class MainForm : Form, IUpdateMinSize
    {
        /// <summary>
        /// Constant dotted name for the default XML. If it is used to look up an embedded resource,
        /// the string must match the name the build gives that file exactly, or the lookup finds
        /// nothing.
        /// </summary>
        const string DefaultXMLResource = "TORLAFEN.Trader.Default.xml";
        
        /// <summary>
        /// Field initializers run before the constructor body, so this client already exists, with
        /// Greek calculation switched on, when the constructor calls SetClientInfo. Readonly fixes
        /// the reference for the form's lifetime, not the client's own state.
        /// </summary>
        private readonly TORLAFENClient _torlafenClient = new TORLAFENClient { IsGreekCalculationEnabled = true };
        /// <summary>
        /// Built when the form is constructed, before InitializeComponent, so it exists as soon as
        /// any later setup code needs it.
        /// </summary>
        private readonly TORLAFEN.DDE.Manager _dde = new TORLAFEN.DDE.Manager();
        /// <summary>
        /// Readonly only stops the field being pointed at another list; its contents can still be
        /// added to or cleared.
        /// </summary>
        private readonly List<string> _ErrorsList = new List<string>();
        /// <summary>
        /// This and the other readonly service fields below are assigned only in the constructor,
        /// after InitializeComponent. Because they are readonly, the constructor is the only place
        /// the compiler lets them be set, so they cannot be swapped later.
        /// </summary>
        private readonly ICheckPluginUpdate _checkPluginUpdate;

        private readonly IInitializePlugins _initializePlugins;
        private readonly IRollback _rollback;
        private readonly ICreateNewsPanel _createNewsPanel;
        private readonly ICreateFinancialNewsPanel _createFinancialNewsPanel;
        /// <summary>
        /// Not readonly and not assigned in the constructor, so it stays null after construction
        /// until some other code sets it. Check for null before using it.
        /// </summary>
        private SimpleEventManager _simpleEventManager;

        /// <summary>
        /// Has no initializer, so it is null rather than empty until assigned. Callers should not
        /// assume an empty list.
        /// </summary>
        private List<string> _whiteListUrls;
        /// <summary>
        /// Null until assigned, like the URL list above. The two lists are separate fields and
        /// nothing here keeps them in step.
        /// </summary>
        private List<string> _whiteListHosts;

        /// <summary>
        /// Reflection handle for a property. It is read against an object such as the config object
        /// below, so both are needed, and both are null until set.
        /// </summary>
        private PropertyInfo _marketReplayEnabledProp;
        /// <summary>
        /// Typed as object, so its members can only be reached by reflection, for example through
        /// the PropertyInfo above. It stays null until assigned.
        /// </summary>
        private object _marketReplayConfig;

        /// <summary>
        /// Fixed sentence asking for file and folder permissions to be checked. It is a
        /// compile-time constant, so any rewording is built into every place that uses it.
        /// </summary>
        private const string ConfigAccessErrorSuffix = "Please ask your system administrator to check the permissions to file/folder.";
        /// <summary>
        /// Null at construction. Any comparison with a new value must allow for there being no
        /// previous color yet.
        /// </summary>
        private string _lastColor;
        
        /// <summary>
        /// Starts true and is not readonly, so it is a one-way flag that code can clear after the
        /// first pass it guards.
        /// </summary>
        private bool _firsttime = true;

        /// <summary>
        /// Designer container field. No initializer assigns it here, so it is null until set.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// None of the control, menu and action fields from here on is assigned in its declaration,
        /// so each is null until set. The constructor calls InitializeComponent before any further
        /// setup, so code that touches these fields belongs after that call.
        /// </summary>
        private MenuStrip menuStrip1;
        private WorkspaceContainer workspaceContainer;
        private ActionList actionList;
        private ActionGroup groupFile;
        /// <summary>
        /// Action here is TORLAFEN.UI.Actions.Action through the alias at the top of the file, not
        /// the System.Action delegate.
        /// </summary>
        private Action actLogon;
        private Action actLogoff;
        private Action actExit;
        private TORLAFEN.API.UI.Controls.ConnectionStatus connectionStatus1;
        private ActionGroup groupOrders;
        private ActionGroup groupAccount;
        private Action actSelectAccount;
        private Action actAbbrOrder;
        private Action actClearAfterSubmit;
        private Action actConfNewOrder;
        private Action actConfCancelOrder;
        private Action actConfExitMkt;
        private Action actNotifyNewFill;
        private Action actNotifyCmdFailed;
        private Action actOrderDefaults;
        private Action actSoundAlerts;
        private ToolStripMenuItem miReports;
        private ActionGroup groupReports;
        private ToolStripMenuItem accountsToolStripMenuItem;
        private Action actTurboOrder;
        private Action actQuickStart;
        private ActionGroup groupHelp;
        private Action actContactUs;
        private Action actAbout;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem contactUsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItemAfterVideo;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Action actShowCancelled;
        private Action actShowRejected;
        private Action actSelectAccount2;
        private ToolStripMenuItem hotKeysToolStripMenuItem;
        private Action actShortcuts;
        /// <summary>
        /// Fully qualified as the Windows Forms timer. That timer raises Tick on the UI thread, so
        /// its handler can update status labels such as the clock directly.
        /// </summary>
        private System.Windows.Forms.Timer timerClock;
        private Action actExportXML;
        private Action actImportXML;
        /// <summary>
        /// Both file dialogs are plain fields. Their filters and titles are not set in this
        /// declaration.
        /// </summary>
        private SaveFileDialog sfdExportXML;
        private OpenFileDialog ofdImportXml;
        private Action actAllowDDE;
        private Action actAllocBlockManager;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem allowDDEToolStripMenuItem;
        private ImageList imgTrafficLights;
        private Action actOCOOrder;
        private Action actOSOOrder;
        private ToolStripSeparator pluginToolStripSeparator;
        private ToolStripMenuItem pluginToolStripMenuItem;
        private ToolStripMenuItem tutorialsToolStripMenuItem;
        private ToolStripMenuItem dOMToolStripMenuItem;
        private ToolStripMenuItem overviewToolStripMenuItem;
        private ToolStripMenuItem chartsToolStripMenuItem;
        private ToolStripMenuItem blockTradesToolStripMenuItem;
        private ToolStripMenuItem otherToolStripMenuItem;
        private ToolStripMenuItem dOMSetupToolStripMenuItem;
        private ToolStripMenuItem orderingOnTheDOMToolStripMenuItem;
        private ToolStripMenuItem openingADOMToolStripMenuItem;
        private ToolStripMenuItem advancedOrdersToolStripMenuItem;
        private ToolStripMenuItem openingAChartToolStripMenuItem;
        private ToolStripMenuItem chartOverviewToolStripMenuItem;
        private ToolStripMenuItem chartConfigurationToolStripMenuItem;
        private ToolStripMenuItem chartIndicatorsToolStripMenuItem;
        private ToolStripMenuItem tradeFromTheChartToolStripMenuItem;
        private ToolStripMenuItem allocationBlockOverviewToolStripMenuItem;
        private ToolStripMenuItem quotesOverviewToolStripMenuItem;
        private ToolStripMenuItem quotesConfigurationToolStripMenuItem;
        private ToolStripMenuItem recentlyClosedToolStripMenuItem;
        private ActionGroup groupTutorials;
        private Action actTutorialDOMOverview;
        private Action actTutorialDOMSetup;
        private Action actTutorialDOMOrdering;
        private Action actTutorialDOMOpening;
        private Action actTutorialDOMAdvOrders;
        private Action actTutorialChartIndicators;
        private Action actTutorialChartTrading;
        private Action actTutorialOtherQuotes;
        private Action actTutorialOtherQuotesConfig;
        private Action actTutorialChartOpening;
        private Action actTutorialChartOverview;
        private Action actTutorialChartConfiguration;
        private Action actTutorialBlockTrading;
        private Action actRemoteAssistance;
        private Action actPositionTasks;
        private Action actAlertsManager;
        private Action actConfClearTurbo;
        private Action actNotifyMail;
        private Action actVisibleOrdersOnly;
        private Action actCompoundOrder;
        private Action actReleaseNotes;
        private Action actNewFeatures;
        private Action actDailyLossLimit;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem showFullDateToolStripMenuItem;
        private Action actOSMOrder;
        private Action actRepeatingOrder;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem fileNewToolStripMenuItem;
        private ToolStripMenuItem quotesToolStripMenuItem1;
        private ToolStripMenuItem depthOfMarketToolStripMenuItem;
        private ToolStripMenuItem chartsToolStripMenuItem1;
        private ToolStripMenuItem optionsChainToolStripMenuItem;
        private ToolStripSeparator remotingToolStripSeparator;
        private Action actNewQuotes;
        private Action actNewDOM;
        private Action actNewCharts;
        private Action actNewOptionChain;
        private Action actPositions;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ActionGroup groupTools;
        private ToolStripMenuItem alertsToolStripMenuItem;
        private ToolStripMenuItem priceAlertsToolStripMenuItem;
        private ToolStripMenuItem emailNotificationsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem shortcutsToolStripMenuItem;
        private ToolStripMenuItem histQuotesToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lbConnectionStatus;
        private ToolStripStatusLabel lbAutoX;
        private ToolStripStatusLabel lbMarketReplay;
        private ToolStripStatusLabel lbClock;
        private ToolStripStatusLabel lbInternationalDisclaimer;
        private Action actSymbolLookup;
        private ToolStripMenuItem symbolLookupToolStripMenuItem;
        private Action actExportABs;
        private Action actImportABs;
        private Action actImportLayouts;
        private ToolStripSeparator toolStripSeparator2;
        private Action actResendABOrders;
        private Action actCurSessions;
        private ToolStripMenuItem toolStripMenuItemCurrentSessions;
        private Action actPlugins;
        private ToolStripSeparator toolStripSeparator6;
        private Action actSaveConfig;
        private Action actRollback;
        private ToolStripMenuItem toolStripMenuItemRollback;
        private Action actRollConfig;
        private ToolStripMenuItem toolStripMenuItemRollSettings;
        private Action actConfModifyOrder;
        private Action actChangePassword;
        private ToolStripMenuItem toolStripMenuItemChangePwd;
        private ToolStripStatusLabel lbServerStrategies;
        private Action actBackupSettings;
        private Action actRestoreSettings;
        private ToolStripMenuItem continuousContractRulesToolStripMenuItem;
        private Action actContinuousContractRules;
        private Action actHistQuotes;
        private ToolStripStatusLabel lbNotice;
        private ActionGroup groupWorkspaces;
        private Action actOpenWorkspace;
        private ToolStripMenuItem workspacesToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private Action actSaveWorkspace;
        private Action actSaveWorkspaceAs;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private Action actNewWorkspace;
        private Action actRestoreDefaultLayout;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem restoreDefaultLayoutToolStripMenuItem;
        private Action actDownloadWorkspace;
        private ToolStripMenuItem downloadToolStripMenuItem;
        private Action actSendWorkspace;
        private ToolStripMenuItem sendToToolStripMenuItem;
        private Action actActivateSnippingTool;
        private ToolStripMenuItem activateSnippingToolToolStripMenuItem;
        private ToolStripMenuItem importConfigurationFromOtherVersionToolStripMenuItem;
        private ToolStripMenuItem openWindowsToolStripMenuItem;
        private ToolStripMenuItem researchAndIdeasToolStripMenuItem;
        private ToolStripMenuItem economicClendarToolStripMenuItem;
        private ActionGroup groupResearchAndIdeas;
        private Action actEconomicCalendar;
        private Action actAutochartistCompletedPatterns;
        private Action actAutochartistEmergingPatterns;
        private Action actAutochartistTradeIdeas;
        private ToolStripMenuItem cmpletedPatternsToolStripMenuItem;
        private ToolStripMenuItem emergingPatternsToolStripMenuItem;
        private ToolStripMenuItem tradeIdeasToolStripMenuItem;
        private Action actMarketInsider;
        private ToolStripMenuItem marketInsiderToolStripMenuItem;
        private ToolStripMenuItem tickStreamToolStripMenuItem;
        private Action actNewTickStream;
        private Action actDealPair;
        private ToolStripMenuItem globalSettingsToolStripMenuItem;
        private ToolStripMenuItem loadToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem1;
        private ToolStripMenuItem saveAsToolStripMenuItem1;
        private ActionGroup groupGlobalSettings;
        private Action actLoadSettings;
        private Action actSaveSettings;
        private Action actSaveSettingsAs;
        private ToolStripMenuItem tradingToolStripMenuItem;
        private ToolStripMenuItem chartsQuotesToolStripMenuItem;
        private ToolStripMenuItem historicalQuotesToolStripMenuItem;
        private ToolStripMenuItem tickStreamToolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItemPlugins;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem orderTicketsToolStripMenuItem;
        private ToolStripMenuItem abbrOrderToolStripMenuItem;
        private ToolStripMenuItem turboOrderToolStripMenuItem;
        private ToolStripMenuItem ocoOrderEntryToolStripMenuItem;
        private ToolStripMenuItem osoOrderToolStripMenuItem;
        private ToolStripMenuItem compoundOrderEntryToolStripMenuItem;
        private ToolStripMenuItem osmOrderEntryToolStripMenuItem;
        private ToolStripMenuItem dealPairToolStripMenuItem;
        private ToolStripSeparator domStripSeparator;
        private ActionGroup groupTrading;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem scheduledOrdersToolStripMenuItem;
        private ToolStripMenuItem positionOrderManagementToolStripMenuItem;
        private Action actConfirmAndNotify;
        private ToolStripMenuItem tradeConfirmationsNotificationsToolStripMenuItem;
        private ToolStripSeparator tradeConfirmationsNotificationsToolStripSeparator;
        private ToolStripSeparator allocationBlocksToolStripSeparator;
        private ToolStripMenuItem dllToolStripMenuItem;
        private ToolStripMenuItem orderDefaultsToolStripMenuItem;
        private ToolStripMenuItem allocationBlocksToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem importABDefinitionsToolStripMenuItem;
        private ToolStripMenuItem exportABDefinitionsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem suggestResendingABOrdersToolStripMenuItem;
        private ToolStripSeparator globalCrosshairToolStripSeparator;
        private ToolStripMenuItem globalCrosshairToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        /// <summary>
        /// Declared with a non-standard menu item type from the imported TORLAFEN namespaces, not a
        /// built-in ToolStripMenuItem.
        /// </summary>
        private ToolStripRadioButtonMenuItem globalCrosshairToolStripRadioButtonMenuItem;
        private ToolStripRadioButtonMenuItem selectCrosshairToolStripRadioButtonMenuItem;
        private ToolStripMenuItem showAccountsToolStripMenuItem;
        private ToolStripMenuItem selectAccountToolStripMenuItem;
        private ActionGroup groupChartsAndQuotes;
        private Action actGlobalCrosshair;
        private Action actSelectCrosshair;
        private ToolStripMenuItem orderTicketDOMToolStripMenuItem;
        private ToolStripMenuItem newWindowToolStripMenuItem;
        private ToolStripMenuItem newTabToolStripMenuItem;
        private ToolStripMenuItem optionChainToolStripMenuItem;
        private ToolStripMenuItem newWindowToolStripMenuItem1;
        private ToolStripMenuItem newTabToolStripMenuItem1;
        private Action actNewWindow;
        private Action actNewTab;
        private Action actNewChart;
        private Action actNewQuoteBoard;
        private ToolStripMenuItem newChartToolStripMenuItem;
        private ToolStripMenuItem newQuoteBoardToolStripMenuItem;
        private Action actSaveAtClose;
        private ToolStripMenuItem saveAtCloseToolStripMenuItem;
        private Action actMarginCalculator;
        private Action actStrategyManager;
        private ToolStripMenuItem marginCalculatorToolStripMenuItem;
        private ToolStripMenuItem strategyManagerToolStripMenuItem;
        private ToolStripMenuItem performanceAnalyzeToolStripMenuItem;
        private Action actPerformanceAnalyze;
        private Action actMarketCommentary;
        private Action actFinancialNews;
        private ToolStripMenuItem marketCommentaryToolStripMenuItem;
        private Action actCustomIndicators;
        private Action actAccountPLSummary;
        private ToolStripMenuItem accountPLSummaryToolStripMenuItem;
        private ToolStripMenuItem positionsToolStripMenuItem;
        private Action actWorkingOrders;
        private ToolStripMenuItem workingOrdersToolStripMenuItem;
        private Action actFilledOrders;
        private ToolStripMenuItem filledOrdersToolStripMenuItem;
        private ToolStripMenuItem financialNewsToolStripMenuItem;
        private ToolStripMenuItem repeatingOrdersToolStripMenuItem;
        private ToolStripMenuItem communictionsToolStripMenuItem;
        private Action actChat;
        private Action actMarketAnalysis;
        private ToolStripMenuItem chatToolStripMenuItem;
        private ToolStripMenuItem marketAnalysisToolStripMenuItem;
        private Action actDataFeedEntitlement;
        private ToolStripMenuItem marketDataToolStripMenuItem;
        private Action actHypoMarginCalculator;
        private ToolStripMenuItem hypoMarginCalculatorToolStripMenuItem;
        private Action actOptionsOrder;
        private ToolStripMenuItem optionsSpreadsToolStripMenuItem;
        private ToolStripStatusLabel lbCurrentWorkspace;
        private ToolTip toolTip1;
        private Action actCloseChartConfirmation;
        private ToolStripMenuItem closeChartConfirmationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        
        /// <summary>
        /// Construction order matters here, and each step depends on the ones before it. Client
        /// info is set first, then the controls are built, then the composed services are fetched,
        /// then the workspace hook is added and run once, and finally the remaining setup happens
        /// in InternalInitialize.
        /// </summary>
        public MainForm()
        {
            // Runs before InitializeComponent, so the client has its brand ID and plugin list
            // before any control is created. The values come from static global labeling and from
            // APITools when the form is constructed.
            _torlafenClient.SetClientInfo(new API.ClientInfo
            {
                BrandId   = API.UI.Global.Labeling.BrandID,
                PluginsInfo = API.UI.APITools.GetPluginsList()
            });

            // Up to this call, the designer fields declared above have no values from their
            // declarations. Everything below this line may rely on the controls existing.
            InitializeComponent();
            // The five services are read from a static access point, not passed in. Whatever it
            // holds when the form is constructed is what this form keeps, because the fields are
            // readonly.
            _checkPluginUpdate = Composition.StaticAccess.CheckPluginUpdate;
            _rollback = Composition.StaticAccess.Rollback;
            _initializePlugins = Composition.StaticAccess.InitializePlugins;
            _createNewsPanel = Composition.StaticAccess.CreateNewsPanel;
            _createFinancialNewsPanel = Composition.StaticAccess.CreateFinancialNewsPanel;

            // Subscribing to a singleton's event makes that singleton hold a reference to this
            // form for as long as the handler stays attached. While attached, the form stays
            // reachable through the singleton.
            WorkspaceHandlers.Instance.WorkspaceChanged += Instance_WorkspaceChanged;
            // Called once directly after subscribing, so the form reflects the workspace that is
            // already current. Otherwise it would wait for the next WorkspaceChanged event, which
            // might not come. Subscribing first means a change raised after this point is still
            // seen.
            this.OnWorkspaceChanged();

            // Placed last, so it runs with the client, DDE manager, designer controls, composed
            // services and workspace state all in place.
            InternalInitialize();
        }
    }
}
