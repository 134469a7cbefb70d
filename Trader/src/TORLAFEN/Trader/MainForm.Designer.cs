using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Text;
using System.ComponentModel;
using Microsoft.Win32;
using TORLAFEN.API;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using TORLAFEN.API.UI;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.Trader.Properties;
using Point = System.Drawing.Point;




namespace TORLAFEN.Trader
{
  public partial class MainForm : Form, IUpdateMinSize
  {
    /// <summary>
    /// Builds the menu, status bar and action groups; each menu item is bound to an action by name
    /// through actionList.SetAction, so renaming an action means changing every matching string
    /// here too. Layout is suspended for the strips and the form until the end, and actionList runs
    /// inside BeginInit/EndInit, so the groups added to it take effect only at EndInit. The dock
    /// order matters: workspaceContainer is added first, so the menu and status strips claim their
    /// edges before it fills what is left.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.fileNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chartsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.depthOfMarketToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.quotesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.optionsChainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.histQuotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tickStreamToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.workspacesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAtCloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.importConfigurationFromOtherVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sendToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.activateSnippingToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.restoreDefaultLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.globalSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.openWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.recentlyClosedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pluginToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.pluginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.remotingToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.allowDDEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
      this.tradingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.orderTicketsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.orderTicketDOMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.domStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.abbrOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.turboOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.compoundOrderEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ocoOrderEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.osoOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.osmOrderEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.dealPairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.repeatingOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.optionsSpreadsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.optionChainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newWindowToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.newTabToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.positionOrderManagementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.accountPLSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.positionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.workingOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.filledOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.scheduledOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.dllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.orderDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.marginCalculatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hypoMarginCalculatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.strategyManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.performanceAnalyzeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tradeConfirmationsNotificationsToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.tradeConfirmationsNotificationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.allocationBlocksToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.allocationBlocksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
      this.importABDefinitionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exportABDefinitionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
      this.suggestResendingABOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chartsQuotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newQuoteBoardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.globalCrosshairToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.closeChartConfirmationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.globalCrosshairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.globalCrosshairToolStripRadioButtonMenuItem = new TORLAFEN.UI.Controls.ToolStripRadioButtonMenuItem();
      this.selectCrosshairToolStripRadioButtonMenuItem = new TORLAFEN.UI.Controls.ToolStripRadioButtonMenuItem();
      this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
      this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.symbolLookupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.historicalQuotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tickStreamToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemRollSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.alertsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.priceAlertsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.emailNotificationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemPlugins = new System.Windows.Forms.ToolStripMenuItem();
      this.communictionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.marketAnalysisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.continuousContractRulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemCurrentSessions = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
      this.shortcutsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.miReports = new System.Windows.Forms.ToolStripMenuItem();
      this.researchAndIdeasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.marketInsiderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.economicClendarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.marketCommentaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.financialNewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.cmpletedPatternsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.emergingPatternsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tradeIdeasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tutorialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.dOMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.overviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.dOMSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.orderingOnTheDOMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openingADOMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.advancedOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openingAChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chartOverviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chartConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.chartIndicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tradeFromTheChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.blockTradesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.allocationBlockOverviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.otherToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.quotesOverviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.quotesConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contactUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.marketDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemAfterVideo = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemRollback = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemChangePwd = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.accountsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hotKeysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showAccountsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.selectAccountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.showFullDateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.timerClock = new System.Windows.Forms.Timer(this.components);
      this.sfdExportXML = new System.Windows.Forms.SaveFileDialog();
      this.ofdImportXml = new System.Windows.Forms.OpenFileDialog();
      this.imgTrafficLights = new System.Windows.Forms.ImageList(this.components);
      this.lbConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.lbAutoX = new System.Windows.Forms.ToolStripStatusLabel();
      this.lbMarketReplay = new System.Windows.Forms.ToolStripStatusLabel();
      this.lbInternationalDisclaimer = new System.Windows.Forms.ToolStripStatusLabel();
      this.lbNotice = new System.Windows.Forms.ToolStripStatusLabel();
      this.lbServerStrategies = new System.Windows.Forms.ToolStripStatusLabel();
      this.lbCurrentWorkspace = new System.Windows.Forms.ToolStripStatusLabel();
      this.lbClock = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.workspaceContainer = new TORLAFEN.UI.Layout.WorkspaceContainer();
      this.groupFile = new TORLAFEN.UI.Actions.ActionGroup();
      this.actLogon = new TORLAFEN.UI.Actions.Action();
      this.actLogoff = new TORLAFEN.UI.Actions.Action();
      this.actExit = new TORLAFEN.UI.Actions.Action();
      this.actExportXML = new TORLAFEN.UI.Actions.Action();
      this.actImportXML = new TORLAFEN.UI.Actions.Action();
      this.actAllowDDE = new TORLAFEN.UI.Actions.Action();
      this.actNewQuotes = new TORLAFEN.UI.Actions.Action();
      this.actNewDOM = new TORLAFEN.UI.Actions.Action();
      this.actNewCharts = new TORLAFEN.UI.Actions.Action();
      this.actNewOptionChain = new TORLAFEN.UI.Actions.Action();
      this.actHistQuotes = new TORLAFEN.UI.Actions.Action();
      this.actImportLayouts = new TORLAFEN.UI.Actions.Action();
      this.actSaveConfig = new TORLAFEN.UI.Actions.Action();
      this.actConfModifyOrder = new TORLAFEN.UI.Actions.Action();
      this.actBackupSettings = new TORLAFEN.UI.Actions.Action();
      this.actRestoreSettings = new TORLAFEN.UI.Actions.Action();
      this.actNewTickStream = new TORLAFEN.UI.Actions.Action();
      this.actChat = new TORLAFEN.UI.Actions.Action();
      this.groupOrders = new TORLAFEN.UI.Actions.ActionGroup();
      this.actAbbrOrder = new TORLAFEN.UI.Actions.Action();
      this.actTurboOrder = new TORLAFEN.UI.Actions.Action();
      this.actClearAfterSubmit = new TORLAFEN.UI.Actions.Action();
      this.actConfNewOrder = new TORLAFEN.UI.Actions.Action();
      this.actConfCancelOrder = new TORLAFEN.UI.Actions.Action();
      this.actConfExitMkt = new TORLAFEN.UI.Actions.Action();
      this.actNotifyNewFill = new TORLAFEN.UI.Actions.Action();
      this.actNotifyCmdFailed = new TORLAFEN.UI.Actions.Action();
      this.actOrderDefaults = new TORLAFEN.UI.Actions.Action();
      this.actShowCancelled = new TORLAFEN.UI.Actions.Action();
      this.actShowRejected = new TORLAFEN.UI.Actions.Action();
      this.actOCOOrder = new TORLAFEN.UI.Actions.Action();
      this.actOSOOrder = new TORLAFEN.UI.Actions.Action();
      this.actConfClearTurbo = new TORLAFEN.UI.Actions.Action();
      this.actVisibleOrdersOnly = new TORLAFEN.UI.Actions.Action();
      this.actCompoundOrder = new TORLAFEN.UI.Actions.Action();
      this.actOSMOrder = new TORLAFEN.UI.Actions.Action();
      this.actRepeatingOrder = new TORLAFEN.UI.Actions.Action();
      this.actDealPair = new TORLAFEN.UI.Actions.Action();
      this.actOptionsOrder = new TORLAFEN.UI.Actions.Action();
      this.groupAccount = new TORLAFEN.UI.Actions.ActionGroup();
      this.actSelectAccount = new TORLAFEN.UI.Actions.Action();
      this.actSelectAccount2 = new TORLAFEN.UI.Actions.Action();
      this.actAllocBlockManager = new TORLAFEN.UI.Actions.Action();
      this.actDailyLossLimit = new TORLAFEN.UI.Actions.Action();
      this.actPositions = new TORLAFEN.UI.Actions.Action();
      this.actExportABs = new TORLAFEN.UI.Actions.Action();
      this.actImportABs = new TORLAFEN.UI.Actions.Action();
      this.actResendABOrders = new TORLAFEN.UI.Actions.Action();
      this.groupReports = new TORLAFEN.UI.Actions.ActionGroup();
      this.groupHelp = new TORLAFEN.UI.Actions.ActionGroup();
      this.actContactUs = new TORLAFEN.UI.Actions.Action();
      this.actAbout = new TORLAFEN.UI.Actions.Action();
      this.actRemoteAssistance = new TORLAFEN.UI.Actions.Action();
      this.actReleaseNotes = new TORLAFEN.UI.Actions.Action();
      this.actNewFeatures = new TORLAFEN.UI.Actions.Action();
      this.actQuickStart = new TORLAFEN.UI.Actions.Action();
      this.actPlugins = new TORLAFEN.UI.Actions.Action();
      this.actRollback = new TORLAFEN.UI.Actions.Action();
      this.actChangePassword = new TORLAFEN.UI.Actions.Action();
      this.actDataFeedEntitlement = new TORLAFEN.UI.Actions.Action();
      this.groupTutorials = new TORLAFEN.UI.Actions.ActionGroup();
      this.actTutorialDOMOverview = new TORLAFEN.UI.Actions.Action();
      this.actTutorialDOMSetup = new TORLAFEN.UI.Actions.Action();
      this.actTutorialDOMOrdering = new TORLAFEN.UI.Actions.Action();
      this.actTutorialDOMOpening = new TORLAFEN.UI.Actions.Action();
      this.actTutorialDOMAdvOrders = new TORLAFEN.UI.Actions.Action();
      this.actTutorialChartOpening = new TORLAFEN.UI.Actions.Action();
      this.actTutorialChartOverview = new TORLAFEN.UI.Actions.Action();
      this.actTutorialChartConfiguration = new TORLAFEN.UI.Actions.Action();
      this.actTutorialBlockTrading = new TORLAFEN.UI.Actions.Action();
      this.actTutorialChartIndicators = new TORLAFEN.UI.Actions.Action();
      this.actTutorialChartTrading = new TORLAFEN.UI.Actions.Action();
      this.actTutorialOtherQuotes = new TORLAFEN.UI.Actions.Action();
      this.actTutorialOtherQuotesConfig = new TORLAFEN.UI.Actions.Action();
      this.groupTools = new TORLAFEN.UI.Actions.ActionGroup();
      this.actSoundAlerts = new TORLAFEN.UI.Actions.Action();
      this.actPositionTasks = new TORLAFEN.UI.Actions.Action();
      this.actAlertsManager = new TORLAFEN.UI.Actions.Action();
      this.actShortcuts = new TORLAFEN.UI.Actions.Action();
      this.actNotifyMail = new TORLAFEN.UI.Actions.Action();
      this.actSymbolLookup = new TORLAFEN.UI.Actions.Action();
      this.actCurSessions = new TORLAFEN.UI.Actions.Action();
      this.actRollConfig = new TORLAFEN.UI.Actions.Action();
      this.actContinuousContractRules = new TORLAFEN.UI.Actions.Action();
      this.actMarketAnalysis = new TORLAFEN.UI.Actions.Action();
      this.groupWorkspaces = new TORLAFEN.UI.Actions.ActionGroup();
      this.actNewWorkspace = new TORLAFEN.UI.Actions.Action();
      this.actOpenWorkspace = new TORLAFEN.UI.Actions.Action();
      this.actSaveWorkspace = new TORLAFEN.UI.Actions.Action();
      this.actSaveWorkspaceAs = new TORLAFEN.UI.Actions.Action();
      this.actRestoreDefaultLayout = new TORLAFEN.UI.Actions.Action();
      this.actDownloadWorkspace = new TORLAFEN.UI.Actions.Action();
      this.actSendWorkspace = new TORLAFEN.UI.Actions.Action();
      this.actActivateSnippingTool = new TORLAFEN.UI.Actions.Action();
      this.actSaveAtClose = new TORLAFEN.UI.Actions.Action();
      this.groupResearchAndIdeas = new TORLAFEN.UI.Actions.ActionGroup();
      this.actMarketInsider = new TORLAFEN.UI.Actions.Action();
      this.actEconomicCalendar = new TORLAFEN.UI.Actions.Action();
      this.actAutochartistCompletedPatterns = new TORLAFEN.UI.Actions.Action();
      this.actAutochartistEmergingPatterns = new TORLAFEN.UI.Actions.Action();
      this.actAutochartistTradeIdeas = new TORLAFEN.UI.Actions.Action();
      this.actMarketCommentary = new TORLAFEN.UI.Actions.Action();
      this.actFinancialNews = new TORLAFEN.UI.Actions.Action();
      this.groupGlobalSettings = new TORLAFEN.UI.Actions.ActionGroup();
      this.actLoadSettings = new TORLAFEN.UI.Actions.Action();
      this.actSaveSettings = new TORLAFEN.UI.Actions.Action();
      this.actSaveSettingsAs = new TORLAFEN.UI.Actions.Action();
      this.groupTrading = new TORLAFEN.UI.Actions.ActionGroup();
      this.actConfirmAndNotify = new TORLAFEN.UI.Actions.Action();
      this.actNewWindow = new TORLAFEN.UI.Actions.Action();
      this.actNewTab = new TORLAFEN.UI.Actions.Action();
      this.actMarginCalculator = new TORLAFEN.UI.Actions.Action();
      this.actStrategyManager = new TORLAFEN.UI.Actions.Action();
      this.actPerformanceAnalyze = new TORLAFEN.UI.Actions.Action();
      this.actAccountPLSummary = new TORLAFEN.UI.Actions.Action();
      this.actWorkingOrders = new TORLAFEN.UI.Actions.Action();
      this.actFilledOrders = new TORLAFEN.UI.Actions.Action();
      this.actHypoMarginCalculator = new TORLAFEN.UI.Actions.Action();
      this.groupChartsAndQuotes = new TORLAFEN.UI.Actions.ActionGroup();
      this.actGlobalCrosshair = new TORLAFEN.UI.Actions.Action();
      this.actSelectCrosshair = new TORLAFEN.UI.Actions.Action();
      this.actNewChart = new TORLAFEN.UI.Actions.Action();
      this.actNewQuoteBoard = new TORLAFEN.UI.Actions.Action();
      this.actCustomIndicators = new TORLAFEN.UI.Actions.Action();
      this.actCloseChartConfirmation = new TORLAFEN.UI.Actions.Action();
      this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
      this.connectionStatus1 = new TORLAFEN.API.UI.Controls.ConnectionStatus(this.components);
      this.menuStrip1.SuspendLayout();
      this.contextMenuStrip.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
      this.SuspendLayout();
      // 
      // menuStrip1
      // 
      this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(0);
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.tradingToolStripMenuItem,
            this.chartsQuotesToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.miReports,
            this.researchAndIdeasToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.accountsToolStripMenuItem,
            this.hotKeysToolStripMenuItem});
      this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      resources.ApplyResources(this.menuStrip1, "menuStrip1");
      this.menuStrip1.Name = "menuStrip1";
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem12,
            this.toolStripMenuItem13,
            this.toolStripSeparator5,
            this.fileNewToolStripMenuItem,
            this.workspacesToolStripMenuItem,
            this.globalSettingsToolStripMenuItem,
            this.toolStripSeparator1,
            this.openWindowsToolStripMenuItem,
            this.recentlyClosedToolStripMenuItem,
            this.pluginToolStripSeparator,
            this.pluginToolStripMenuItem,
            this.remotingToolStripSeparator,
            this.allowDDEToolStripMenuItem,
            this.toolStripSeparator2,
            this.toolStripMenuItem16});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
      // 
      // toolStripMenuItem12
      // 
      this.actionList.SetAction(this.toolStripMenuItem12, "actLogon");
      this.toolStripMenuItem12.Name = "toolStripMenuItem12";
      resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
      // 
      // toolStripMenuItem13
      // 
      this.actionList.SetAction(this.toolStripMenuItem13, "actLogoff");
      this.toolStripMenuItem13.Name = "toolStripMenuItem13";
      resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
      // 
      // fileNewToolStripMenuItem
      // 
      this.fileNewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartsToolStripMenuItem1,
            this.depthOfMarketToolStripMenuItem,
            this.quotesToolStripMenuItem1,
            this.optionsChainToolStripMenuItem,
            this.histQuotesToolStripMenuItem,
            this.tickStreamToolStripMenuItem});
      this.fileNewToolStripMenuItem.Name = "fileNewToolStripMenuItem";
      resources.ApplyResources(this.fileNewToolStripMenuItem, "fileNewToolStripMenuItem");
      // 
      // chartsToolStripMenuItem1
      // 
      this.actionList.SetAction(this.chartsToolStripMenuItem1, "actNewCharts");
      this.chartsToolStripMenuItem1.Name = "chartsToolStripMenuItem1";
      resources.ApplyResources(this.chartsToolStripMenuItem1, "chartsToolStripMenuItem1");
      // 
      // depthOfMarketToolStripMenuItem
      // 
      this.actionList.SetAction(this.depthOfMarketToolStripMenuItem, "actNewDOM");
      this.depthOfMarketToolStripMenuItem.Name = "depthOfMarketToolStripMenuItem";
      resources.ApplyResources(this.depthOfMarketToolStripMenuItem, "depthOfMarketToolStripMenuItem");
      // 
      // quotesToolStripMenuItem1
      // 
      this.actionList.SetAction(this.quotesToolStripMenuItem1, "actNewQuotes");
      this.quotesToolStripMenuItem1.Name = "quotesToolStripMenuItem1";
      resources.ApplyResources(this.quotesToolStripMenuItem1, "quotesToolStripMenuItem1");
      // 
      // optionsChainToolStripMenuItem
      // 
      this.actionList.SetAction(this.optionsChainToolStripMenuItem, "actNewOptionChain");
      this.optionsChainToolStripMenuItem.Name = "optionsChainToolStripMenuItem";
      resources.ApplyResources(this.optionsChainToolStripMenuItem, "optionsChainToolStripMenuItem");
      // 
      // histQuotesToolStripMenuItem
      // 
      this.actionList.SetAction(this.histQuotesToolStripMenuItem, "actHistQuotes");
      this.histQuotesToolStripMenuItem.Name = "histQuotesToolStripMenuItem";
      resources.ApplyResources(this.histQuotesToolStripMenuItem, "histQuotesToolStripMenuItem");
      // 
      // tickStreamToolStripMenuItem
      // 
      this.actionList.SetAction(this.tickStreamToolStripMenuItem, "actNewTickStream");
      this.tickStreamToolStripMenuItem.Name = "tickStreamToolStripMenuItem";
      resources.ApplyResources(this.tickStreamToolStripMenuItem, "tickStreamToolStripMenuItem");
      // 
      // workspacesToolStripMenuItem
      // 
      this.workspacesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveAtCloseToolStripMenuItem,
            this.importConfigurationFromOtherVersionToolStripMenuItem,
            this.sendToToolStripMenuItem,
            this.activateSnippingToolToolStripMenuItem,
            this.downloadToolStripMenuItem,
            this.restoreDefaultLayoutToolStripMenuItem});
      this.workspacesToolStripMenuItem.Name = "workspacesToolStripMenuItem";
      resources.ApplyResources(this.workspacesToolStripMenuItem, "workspacesToolStripMenuItem");
      // 
      // newToolStripMenuItem
      // 
      this.actionList.SetAction(this.newToolStripMenuItem, "actNewWorkspace");
      this.newToolStripMenuItem.Name = "newToolStripMenuItem";
      resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
      // 
      // openToolStripMenuItem
      // 
      this.actionList.SetAction(this.openToolStripMenuItem, "actOpenWorkspace");
      this.openToolStripMenuItem.Name = "openToolStripMenuItem";
      resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
      // 
      // saveToolStripMenuItem
      // 
      this.actionList.SetAction(this.saveToolStripMenuItem, "actSaveWorkspace");
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
      // 
      // saveAsToolStripMenuItem
      // 
      this.actionList.SetAction(this.saveAsToolStripMenuItem, "actSaveWorkspaceAs");
      this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
      resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
      // 
      // saveAtCloseToolStripMenuItem
      // 
      this.actionList.SetAction(this.saveAtCloseToolStripMenuItem, "actSaveAtClose");
      this.saveAtCloseToolStripMenuItem.Name = "saveAtCloseToolStripMenuItem";
      resources.ApplyResources(this.saveAtCloseToolStripMenuItem, "saveAtCloseToolStripMenuItem");
      // 
      // importConfigurationFromOtherVersionToolStripMenuItem
      // 
      this.actionList.SetAction(this.importConfigurationFromOtherVersionToolStripMenuItem, "actImportLayouts");
      this.importConfigurationFromOtherVersionToolStripMenuItem.Name = "importConfigurationFromOtherVersionToolStripMenuItem";
      resources.ApplyResources(this.importConfigurationFromOtherVersionToolStripMenuItem, "importConfigurationFromOtherVersionToolStripMenuItem");
      // 
      // sendToToolStripMenuItem
      // 
      this.actionList.SetAction(this.sendToToolStripMenuItem, "actSendWorkspace");
      this.sendToToolStripMenuItem.Name = "sendToToolStripMenuItem";
      resources.ApplyResources(this.sendToToolStripMenuItem, "sendToToolStripMenuItem");
      // 
      // activateSnippingToolToolStripMenuItem
      // 
      this.actionList.SetAction(this.activateSnippingToolToolStripMenuItem, "actActivateSnippingTool");
      this.activateSnippingToolToolStripMenuItem.Name = "activateSnippingToolToolStripMenuItem";
      resources.ApplyResources(this.activateSnippingToolToolStripMenuItem, "activateSnippingToolToolStripMenuItem");
      // 
      // downloadToolStripMenuItem
      // 
      this.actionList.SetAction(this.downloadToolStripMenuItem, "actDownloadWorkspace");
      this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
      resources.ApplyResources(this.downloadToolStripMenuItem, "downloadToolStripMenuItem");
      // 
      // restoreDefaultLayoutToolStripMenuItem
      // 
      this.actionList.SetAction(this.restoreDefaultLayoutToolStripMenuItem, "actRestoreDefaultLayout");
      this.restoreDefaultLayoutToolStripMenuItem.Name = "restoreDefaultLayoutToolStripMenuItem";
      resources.ApplyResources(this.restoreDefaultLayoutToolStripMenuItem, "restoreDefaultLayoutToolStripMenuItem");
      // 
      // globalSettingsToolStripMenuItem
      // 
      this.globalSettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem1,
            this.saveAsToolStripMenuItem1});
      this.globalSettingsToolStripMenuItem.Name = "globalSettingsToolStripMenuItem";
      resources.ApplyResources(this.globalSettingsToolStripMenuItem, "globalSettingsToolStripMenuItem");
      // 
      // loadToolStripMenuItem
      // 
      this.actionList.SetAction(this.loadToolStripMenuItem, "actLoadSettings");
      this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
      resources.ApplyResources(this.loadToolStripMenuItem, "loadToolStripMenuItem");
      // 
      // saveToolStripMenuItem1
      // 
      this.actionList.SetAction(this.saveToolStripMenuItem1, "actSaveSettings");
      this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
      resources.ApplyResources(this.saveToolStripMenuItem1, "saveToolStripMenuItem1");
      // 
      // saveAsToolStripMenuItem1
      // 
      this.actionList.SetAction(this.saveAsToolStripMenuItem1, "actSaveSettingsAs");
      this.saveAsToolStripMenuItem1.Name = "saveAsToolStripMenuItem1";
      resources.ApplyResources(this.saveAsToolStripMenuItem1, "saveAsToolStripMenuItem1");
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // openWindowsToolStripMenuItem
      // 
      this.openWindowsToolStripMenuItem.Name = "openWindowsToolStripMenuItem";
      resources.ApplyResources(this.openWindowsToolStripMenuItem, "openWindowsToolStripMenuItem");
      // 
      // recentlyClosedToolStripMenuItem
      // 
      this.recentlyClosedToolStripMenuItem.Name = "recentlyClosedToolStripMenuItem";
      resources.ApplyResources(this.recentlyClosedToolStripMenuItem, "recentlyClosedToolStripMenuItem");
      // 
      // pluginToolStripSeparator
      // 
      this.pluginToolStripSeparator.Name = "pluginToolStripSeparator";
      resources.ApplyResources(this.pluginToolStripSeparator, "pluginToolStripSeparator");
      // 
      // pluginToolStripMenuItem
      // 
      this.pluginToolStripMenuItem.Name = "pluginToolStripMenuItem";
      resources.ApplyResources(this.pluginToolStripMenuItem, "pluginToolStripMenuItem");
      // 
      // remotingToolStripSeparator
      // 
      this.remotingToolStripSeparator.Name = "remotingToolStripSeparator";
      resources.ApplyResources(this.remotingToolStripSeparator, "remotingToolStripSeparator");
      // 
      // allowDDEToolStripMenuItem
      // 
      this.actionList.SetAction(this.allowDDEToolStripMenuItem, "actAllowDDE");
      this.allowDDEToolStripMenuItem.Name = "allowDDEToolStripMenuItem";
      resources.ApplyResources(this.allowDDEToolStripMenuItem, "allowDDEToolStripMenuItem");
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripMenuItem16
      // 
      this.actionList.SetAction(this.toolStripMenuItem16, "actExit");
      this.toolStripMenuItem16.Name = "toolStripMenuItem16";
      resources.ApplyResources(this.toolStripMenuItem16, "toolStripMenuItem16");
      // 
      // tradingToolStripMenuItem
      // 
      this.tradingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.orderTicketsToolStripMenuItem,
            this.optionChainToolStripMenuItem,
            this.positionOrderManagementToolStripMenuItem,
            this.scheduledOrdersToolStripMenuItem,
            this.dllToolStripMenuItem,
            this.orderDefaultsToolStripMenuItem,
            this.marginCalculatorToolStripMenuItem,
            this.hypoMarginCalculatorToolStripMenuItem,
            this.strategyManagerToolStripMenuItem,
            this.performanceAnalyzeToolStripMenuItem,
            this.tradeConfirmationsNotificationsToolStripSeparator,
            this.tradeConfirmationsNotificationsToolStripMenuItem,
            this.allocationBlocksToolStripSeparator,
            this.allocationBlocksToolStripMenuItem});
      this.tradingToolStripMenuItem.Name = "tradingToolStripMenuItem";
      resources.ApplyResources(this.tradingToolStripMenuItem, "tradingToolStripMenuItem");
      this.tradingToolStripMenuItem.DropDownOpening += new System.EventHandler(this.tradingToolStripMenuItem_DropDownOpening);
      // 
      // orderTicketsToolStripMenuItem
      // 
      this.orderTicketsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.orderTicketDOMToolStripMenuItem,
            this.domStripSeparator,
            this.abbrOrderToolStripMenuItem,
            this.turboOrderToolStripMenuItem,
            this.compoundOrderEntryToolStripMenuItem,
            this.ocoOrderEntryToolStripMenuItem,
            this.osoOrderToolStripMenuItem,
            this.osmOrderEntryToolStripMenuItem,
            this.dealPairToolStripMenuItem,
            this.repeatingOrdersToolStripMenuItem,
            this.optionsSpreadsToolStripMenuItem});
      this.orderTicketsToolStripMenuItem.Name = "orderTicketsToolStripMenuItem";
      resources.ApplyResources(this.orderTicketsToolStripMenuItem, "orderTicketsToolStripMenuItem");
      // 
      // orderTicketDOMToolStripMenuItem
      // 
      this.orderTicketDOMToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newWindowToolStripMenuItem,
            this.newTabToolStripMenuItem});
      this.orderTicketDOMToolStripMenuItem.Name = "orderTicketDOMToolStripMenuItem";
      resources.ApplyResources(this.orderTicketDOMToolStripMenuItem, "orderTicketDOMToolStripMenuItem");
      // 
      // newWindowToolStripMenuItem
      // 
      this.actionList.SetAction(this.newWindowToolStripMenuItem, "actNewWindow");
      this.newWindowToolStripMenuItem.Name = "newWindowToolStripMenuItem";
      resources.ApplyResources(this.newWindowToolStripMenuItem, "newWindowToolStripMenuItem");
      // 
      // newTabToolStripMenuItem
      // 
      this.actionList.SetAction(this.newTabToolStripMenuItem, "actNewTab");
      this.newTabToolStripMenuItem.Name = "newTabToolStripMenuItem";
      resources.ApplyResources(this.newTabToolStripMenuItem, "newTabToolStripMenuItem");
      // 
      // domStripSeparator
      // 
      this.domStripSeparator.Name = "domStripSeparator";
      resources.ApplyResources(this.domStripSeparator, "domStripSeparator");
      // 
      // abbrOrderToolStripMenuItem
      // 
      this.actionList.SetAction(this.abbrOrderToolStripMenuItem, "actAbbrOrder");
      this.abbrOrderToolStripMenuItem.Name = "abbrOrderToolStripMenuItem";
      resources.ApplyResources(this.abbrOrderToolStripMenuItem, "abbrOrderToolStripMenuItem");
      // 
      // turboOrderToolStripMenuItem
      // 
      this.actionList.SetAction(this.turboOrderToolStripMenuItem, "actTurboOrder");
      this.turboOrderToolStripMenuItem.Name = "turboOrderToolStripMenuItem";
      resources.ApplyResources(this.turboOrderToolStripMenuItem, "turboOrderToolStripMenuItem");
      // 
      // compoundOrderEntryToolStripMenuItem
      // 
      this.actionList.SetAction(this.compoundOrderEntryToolStripMenuItem, "actCompoundOrder");
      this.compoundOrderEntryToolStripMenuItem.Name = "compoundOrderEntryToolStripMenuItem";
      resources.ApplyResources(this.compoundOrderEntryToolStripMenuItem, "compoundOrderEntryToolStripMenuItem");
      // 
      // ocoOrderEntryToolStripMenuItem
      // 
      this.actionList.SetAction(this.ocoOrderEntryToolStripMenuItem, "actOCOOrder");
      this.ocoOrderEntryToolStripMenuItem.Name = "ocoOrderEntryToolStripMenuItem";
      resources.ApplyResources(this.ocoOrderEntryToolStripMenuItem, "ocoOrderEntryToolStripMenuItem");
      // 
      // osoOrderToolStripMenuItem
      // 
      this.actionList.SetAction(this.osoOrderToolStripMenuItem, "actOSOOrder");
      this.osoOrderToolStripMenuItem.Name = "osoOrderToolStripMenuItem";
      resources.ApplyResources(this.osoOrderToolStripMenuItem, "osoOrderToolStripMenuItem");
      // 
      // osmOrderEntryToolStripMenuItem
      // 
      this.actionList.SetAction(this.osmOrderEntryToolStripMenuItem, "actOSMOrder");
      this.osmOrderEntryToolStripMenuItem.Name = "osmOrderEntryToolStripMenuItem";
      resources.ApplyResources(this.osmOrderEntryToolStripMenuItem, "osmOrderEntryToolStripMenuItem");
      // 
      // dealPairToolStripMenuItem
      // 
      this.actionList.SetAction(this.dealPairToolStripMenuItem, "actDealPair");
      this.dealPairToolStripMenuItem.Name = "dealPairToolStripMenuItem";
      resources.ApplyResources(this.dealPairToolStripMenuItem, "dealPairToolStripMenuItem");
      // 
      // repeatingOrdersToolStripMenuItem
      // 
      this.actionList.SetAction(this.repeatingOrdersToolStripMenuItem, "actRepeatingOrder");
      this.repeatingOrdersToolStripMenuItem.Name = "repeatingOrdersToolStripMenuItem";
      resources.ApplyResources(this.repeatingOrdersToolStripMenuItem, "repeatingOrdersToolStripMenuItem");
      // 
      // optionsSpreadsToolStripMenuItem
      // 
      this.actionList.SetAction(this.optionsSpreadsToolStripMenuItem, "actOptionsOrder");
      this.optionsSpreadsToolStripMenuItem.Name = "optionsSpreadsToolStripMenuItem";
      resources.ApplyResources(this.optionsSpreadsToolStripMenuItem, "optionsSpreadsToolStripMenuItem");
      // 
      // optionChainToolStripMenuItem
      // 
      this.optionChainToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newWindowToolStripMenuItem1,
            this.newTabToolStripMenuItem1});
      this.optionChainToolStripMenuItem.Name = "optionChainToolStripMenuItem";
      resources.ApplyResources(this.optionChainToolStripMenuItem, "optionChainToolStripMenuItem");
      // 
      // newWindowToolStripMenuItem1
      // 
      this.actionList.SetAction(this.newWindowToolStripMenuItem1, "actNewWindow");
      this.newWindowToolStripMenuItem1.Name = "newWindowToolStripMenuItem1";
      resources.ApplyResources(this.newWindowToolStripMenuItem1, "newWindowToolStripMenuItem1");
      // 
      // newTabToolStripMenuItem1
      // 
      this.actionList.SetAction(this.newTabToolStripMenuItem1, "actNewTab");
      this.newTabToolStripMenuItem1.Name = "newTabToolStripMenuItem1";
      resources.ApplyResources(this.newTabToolStripMenuItem1, "newTabToolStripMenuItem1");
      // 
      // positionOrderManagementToolStripMenuItem
      // 
      this.positionOrderManagementToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.accountPLSummaryToolStripMenuItem,
            this.positionsToolStripMenuItem,
            this.workingOrdersToolStripMenuItem,
            this.filledOrdersToolStripMenuItem});
      this.positionOrderManagementToolStripMenuItem.Name = "positionOrderManagementToolStripMenuItem";
      resources.ApplyResources(this.positionOrderManagementToolStripMenuItem, "positionOrderManagementToolStripMenuItem");
      // 
      // accountPLSummaryToolStripMenuItem
      // 
      this.actionList.SetAction(this.accountPLSummaryToolStripMenuItem, "actAccountPLSummary");
      this.accountPLSummaryToolStripMenuItem.Name = "accountPLSummaryToolStripMenuItem";
      resources.ApplyResources(this.accountPLSummaryToolStripMenuItem, "accountPLSummaryToolStripMenuItem");
      // 
      // positionsToolStripMenuItem
      // 
      this.actionList.SetAction(this.positionsToolStripMenuItem, "actPositions");
      this.positionsToolStripMenuItem.Name = "positionsToolStripMenuItem";
      resources.ApplyResources(this.positionsToolStripMenuItem, "positionsToolStripMenuItem");
      // 
      // workingOrdersToolStripMenuItem
      // 
      this.actionList.SetAction(this.workingOrdersToolStripMenuItem, "actWorkingOrders");
      this.workingOrdersToolStripMenuItem.Name = "workingOrdersToolStripMenuItem";
      resources.ApplyResources(this.workingOrdersToolStripMenuItem, "workingOrdersToolStripMenuItem");
      // 
      // filledOrdersToolStripMenuItem
      // 
      this.actionList.SetAction(this.filledOrdersToolStripMenuItem, "actFilledOrders");
      this.filledOrdersToolStripMenuItem.Name = "filledOrdersToolStripMenuItem";
      resources.ApplyResources(this.filledOrdersToolStripMenuItem, "filledOrdersToolStripMenuItem");
      // 
      // scheduledOrdersToolStripMenuItem
      // 
      this.actionList.SetAction(this.scheduledOrdersToolStripMenuItem, "actPositionTasks");
      this.scheduledOrdersToolStripMenuItem.Name = "scheduledOrdersToolStripMenuItem";
      resources.ApplyResources(this.scheduledOrdersToolStripMenuItem, "scheduledOrdersToolStripMenuItem");
      // 
      // dllToolStripMenuItem
      // 
      this.actionList.SetAction(this.dllToolStripMenuItem, "actDailyLossLimit");
      this.dllToolStripMenuItem.Name = "dllToolStripMenuItem";
      resources.ApplyResources(this.dllToolStripMenuItem, "dllToolStripMenuItem");
      // 
      // orderDefaultsToolStripMenuItem
      // 
      this.actionList.SetAction(this.orderDefaultsToolStripMenuItem, "actOrderDefaults");
      this.orderDefaultsToolStripMenuItem.Name = "orderDefaultsToolStripMenuItem";
      resources.ApplyResources(this.orderDefaultsToolStripMenuItem, "orderDefaultsToolStripMenuItem");
      // 
      // marginCalculatorToolStripMenuItem
      // 
      this.actionList.SetAction(this.marginCalculatorToolStripMenuItem, "actMarginCalculator");
      this.marginCalculatorToolStripMenuItem.Name = "marginCalculatorToolStripMenuItem";
      resources.ApplyResources(this.marginCalculatorToolStripMenuItem, "marginCalculatorToolStripMenuItem");
      // 
      // hypoMarginCalculatorToolStripMenuItem
      // 
      this.actionList.SetAction(this.hypoMarginCalculatorToolStripMenuItem, "actHypoMarginCalculator");
      this.hypoMarginCalculatorToolStripMenuItem.Name = "hypoMarginCalculatorToolStripMenuItem";
      resources.ApplyResources(this.hypoMarginCalculatorToolStripMenuItem, "hypoMarginCalculatorToolStripMenuItem");
      // 
      // strategyManagerToolStripMenuItem
      // 
      this.actionList.SetAction(this.strategyManagerToolStripMenuItem, "actStrategyManager");
      this.strategyManagerToolStripMenuItem.Name = "strategyManagerToolStripMenuItem";
      resources.ApplyResources(this.strategyManagerToolStripMenuItem, "strategyManagerToolStripMenuItem");
      // 
      // performanceAnalyzeToolStripMenuItem
      // 
      this.actionList.SetAction(this.performanceAnalyzeToolStripMenuItem, "actPerformanceAnalyze");
      this.performanceAnalyzeToolStripMenuItem.Name = "performanceAnalyzeToolStripMenuItem";
      resources.ApplyResources(this.performanceAnalyzeToolStripMenuItem, "performanceAnalyzeToolStripMenuItem");
      // 
      // tradeConfirmationsNotificationsToolStripSeparator
      // 
      this.tradeConfirmationsNotificationsToolStripSeparator.Name = "tradeConfirmationsNotificationsToolStripSeparator";
      resources.ApplyResources(this.tradeConfirmationsNotificationsToolStripSeparator, "tradeConfirmationsNotificationsToolStripSeparator");
      // 
      // tradeConfirmationsNotificationsToolStripMenuItem
      // 
      this.actionList.SetAction(this.tradeConfirmationsNotificationsToolStripMenuItem, "actConfirmAndNotify");
      this.tradeConfirmationsNotificationsToolStripMenuItem.Name = "tradeConfirmationsNotificationsToolStripMenuItem";
      resources.ApplyResources(this.tradeConfirmationsNotificationsToolStripMenuItem, "tradeConfirmationsNotificationsToolStripMenuItem");
      // 
      // allocationBlocksToolStripSeparator
      // 
      this.allocationBlocksToolStripSeparator.Name = "allocationBlocksToolStripSeparator";
      resources.ApplyResources(this.allocationBlocksToolStripSeparator, "allocationBlocksToolStripSeparator");
      // 
      // allocationBlocksToolStripMenuItem
      // 
      this.allocationBlocksToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem9,
            this.importABDefinitionsToolStripMenuItem,
            this.exportABDefinitionsToolStripMenuItem,
            this.toolStripMenuItem11,
            this.suggestResendingABOrdersToolStripMenuItem});
      this.allocationBlocksToolStripMenuItem.Name = "allocationBlocksToolStripMenuItem";
      resources.ApplyResources(this.allocationBlocksToolStripMenuItem, "allocationBlocksToolStripMenuItem");
      // 
      // toolStripMenuItem9
      // 
      this.actionList.SetAction(this.toolStripMenuItem9, "actAllocBlockManager");
      this.toolStripMenuItem9.Name = "toolStripMenuItem9";
      resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
      // 
      // importABDefinitionsToolStripMenuItem
      // 
      this.actionList.SetAction(this.importABDefinitionsToolStripMenuItem, "actImportABs");
      this.importABDefinitionsToolStripMenuItem.Name = "importABDefinitionsToolStripMenuItem";
      resources.ApplyResources(this.importABDefinitionsToolStripMenuItem, "importABDefinitionsToolStripMenuItem");
      // 
      // exportABDefinitionsToolStripMenuItem
      // 
      this.actionList.SetAction(this.exportABDefinitionsToolStripMenuItem, "actExportABs");
      this.exportABDefinitionsToolStripMenuItem.Name = "exportABDefinitionsToolStripMenuItem";
      resources.ApplyResources(this.exportABDefinitionsToolStripMenuItem, "exportABDefinitionsToolStripMenuItem");
      // 
      // toolStripMenuItem11
      // 
      this.toolStripMenuItem11.Name = "toolStripMenuItem11";
      resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
      // 
      // suggestResendingABOrdersToolStripMenuItem
      // 
      this.actionList.SetAction(this.suggestResendingABOrdersToolStripMenuItem, "actResendABOrders");
      this.suggestResendingABOrdersToolStripMenuItem.Checked = true;
      this.suggestResendingABOrdersToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.suggestResendingABOrdersToolStripMenuItem.Name = "suggestResendingABOrdersToolStripMenuItem";
      resources.ApplyResources(this.suggestResendingABOrdersToolStripMenuItem, "suggestResendingABOrdersToolStripMenuItem");
      // 
      // chartsQuotesToolStripMenuItem
      // 
      this.chartsQuotesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newChartToolStripMenuItem,
            this.newQuoteBoardToolStripMenuItem,
            this.globalCrosshairToolStripSeparator,
            this.closeChartConfirmationToolStripMenuItem,
            this.toolStripSeparator4,
            this.globalCrosshairToolStripMenuItem,
            this.toolStripSeparator13});
      this.chartsQuotesToolStripMenuItem.Name = "chartsQuotesToolStripMenuItem";
      resources.ApplyResources(this.chartsQuotesToolStripMenuItem, "chartsQuotesToolStripMenuItem");
      // 
      // newChartToolStripMenuItem
      // 
      this.actionList.SetAction(this.newChartToolStripMenuItem, "actNewChart");
      this.newChartToolStripMenuItem.Name = "newChartToolStripMenuItem";
      resources.ApplyResources(this.newChartToolStripMenuItem, "newChartToolStripMenuItem");
      // 
      // newQuoteBoardToolStripMenuItem
      // 
      this.actionList.SetAction(this.newQuoteBoardToolStripMenuItem, "actNewQuoteBoard");
      this.newQuoteBoardToolStripMenuItem.Name = "newQuoteBoardToolStripMenuItem";
      resources.ApplyResources(this.newQuoteBoardToolStripMenuItem, "newQuoteBoardToolStripMenuItem");
      // 
      // globalCrosshairToolStripSeparator
      // 
      this.globalCrosshairToolStripSeparator.Name = "globalCrosshairToolStripSeparator";
      resources.ApplyResources(this.globalCrosshairToolStripSeparator, "globalCrosshairToolStripSeparator");
      // 
      // closeChartConfirmationToolStripMenuItem
      // 
      this.actionList.SetAction(this.closeChartConfirmationToolStripMenuItem, "actCloseChartConfirmation");
      this.closeChartConfirmationToolStripMenuItem.Name = "closeChartConfirmationToolStripMenuItem";
      resources.ApplyResources(this.closeChartConfirmationToolStripMenuItem, "closeChartConfirmationToolStripMenuItem");
      this.closeChartConfirmationToolStripMenuItem.Click += new System.EventHandler(this.saveChartTemplateOnCloseToolStripMenuItem_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // globalCrosshairToolStripMenuItem
      // 
      this.globalCrosshairToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.globalCrosshairToolStripRadioButtonMenuItem,
            this.selectCrosshairToolStripRadioButtonMenuItem});
      this.globalCrosshairToolStripMenuItem.Name = "globalCrosshairToolStripMenuItem";
      resources.ApplyResources(this.globalCrosshairToolStripMenuItem, "globalCrosshairToolStripMenuItem");
      // 
      // globalCrosshairToolStripRadioButtonMenuItem
      // 
      this.actionList.SetAction(this.globalCrosshairToolStripRadioButtonMenuItem, "actGlobalCrosshair");
      this.globalCrosshairToolStripRadioButtonMenuItem.CheckOnClick = true;
      this.globalCrosshairToolStripRadioButtonMenuItem.Name = "globalCrosshairToolStripRadioButtonMenuItem";
      resources.ApplyResources(this.globalCrosshairToolStripRadioButtonMenuItem, "globalCrosshairToolStripRadioButtonMenuItem");
      // 
      // selectCrosshairToolStripRadioButtonMenuItem
      // 
      this.actionList.SetAction(this.selectCrosshairToolStripRadioButtonMenuItem, "actSelectCrosshair");
      this.selectCrosshairToolStripRadioButtonMenuItem.Checked = true;
      this.selectCrosshairToolStripRadioButtonMenuItem.CheckOnClick = true;
      this.selectCrosshairToolStripRadioButtonMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.selectCrosshairToolStripRadioButtonMenuItem.Name = "selectCrosshairToolStripRadioButtonMenuItem";
      resources.ApplyResources(this.selectCrosshairToolStripRadioButtonMenuItem, "selectCrosshairToolStripRadioButtonMenuItem");
      // 
      // toolStripSeparator13
      // 
      this.toolStripSeparator13.Name = "toolStripSeparator13";
      resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
      // 
      // toolsToolStripMenuItem
      // 
      this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.symbolLookupToolStripMenuItem,
            this.historicalQuotesToolStripMenuItem,
            this.tickStreamToolStripMenuItem1,
            this.toolStripMenuItemRollSettings,
            this.alertsToolStripMenuItem,
            this.priceAlertsToolStripMenuItem,
            this.emailNotificationsToolStripMenuItem,
            this.toolStripSeparator3,
            this.toolStripMenuItemPlugins,
            this.communictionsToolStripMenuItem,
            this.toolStripSeparator8,
            this.continuousContractRulesToolStripMenuItem,
            this.toolStripMenuItemCurrentSessions,
            this.toolStripMenuItem5,
            this.shortcutsToolStripMenuItem});
      this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
      resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
      // 
      // symbolLookupToolStripMenuItem
      // 
      this.actionList.SetAction(this.symbolLookupToolStripMenuItem, "actSymbolLookup");
      this.symbolLookupToolStripMenuItem.Name = "symbolLookupToolStripMenuItem";
      resources.ApplyResources(this.symbolLookupToolStripMenuItem, "symbolLookupToolStripMenuItem");
      // 
      // historicalQuotesToolStripMenuItem
      // 
      this.actionList.SetAction(this.historicalQuotesToolStripMenuItem, "actHistQuotes");
      this.historicalQuotesToolStripMenuItem.Name = "historicalQuotesToolStripMenuItem";
      resources.ApplyResources(this.historicalQuotesToolStripMenuItem, "historicalQuotesToolStripMenuItem");
      // 
      // tickStreamToolStripMenuItem1
      // 
      this.actionList.SetAction(this.tickStreamToolStripMenuItem1, "actNewTickStream");
      this.tickStreamToolStripMenuItem1.Name = "tickStreamToolStripMenuItem1";
      resources.ApplyResources(this.tickStreamToolStripMenuItem1, "tickStreamToolStripMenuItem1");
      // 
      // toolStripMenuItemRollSettings
      // 
      this.actionList.SetAction(this.toolStripMenuItemRollSettings, "actRollConfig");
      this.toolStripMenuItemRollSettings.Name = "toolStripMenuItemRollSettings";
      resources.ApplyResources(this.toolStripMenuItemRollSettings, "toolStripMenuItemRollSettings");
      // 
      // alertsToolStripMenuItem
      // 
      this.actionList.SetAction(this.alertsToolStripMenuItem, "actSoundAlerts");
      this.alertsToolStripMenuItem.Name = "alertsToolStripMenuItem";
      resources.ApplyResources(this.alertsToolStripMenuItem, "alertsToolStripMenuItem");
      // 
      // priceAlertsToolStripMenuItem
      // 
      this.actionList.SetAction(this.priceAlertsToolStripMenuItem, "actAlertsManager");
      this.priceAlertsToolStripMenuItem.Name = "priceAlertsToolStripMenuItem";
      resources.ApplyResources(this.priceAlertsToolStripMenuItem, "priceAlertsToolStripMenuItem");
      // 
      // emailNotificationsToolStripMenuItem
      // 
      this.actionList.SetAction(this.emailNotificationsToolStripMenuItem, "actNotifyMail");
      this.emailNotificationsToolStripMenuItem.Name = "emailNotificationsToolStripMenuItem";
      resources.ApplyResources(this.emailNotificationsToolStripMenuItem, "emailNotificationsToolStripMenuItem");
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // toolStripMenuItemPlugins
      // 
      this.actionList.SetAction(this.toolStripMenuItemPlugins, "actPlugins");
      this.toolStripMenuItemPlugins.Name = "toolStripMenuItemPlugins";
      resources.ApplyResources(this.toolStripMenuItemPlugins, "toolStripMenuItemPlugins");
      // 
      // communictionsToolStripMenuItem
      // 
      this.communictionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chatToolStripMenuItem,
            this.marketAnalysisToolStripMenuItem});
      this.communictionsToolStripMenuItem.Name = "communictionsToolStripMenuItem";
      resources.ApplyResources(this.communictionsToolStripMenuItem, "communictionsToolStripMenuItem");
      // 
      // chatToolStripMenuItem
      // 
      this.actionList.SetAction(this.chatToolStripMenuItem, "actChat");
      this.chatToolStripMenuItem.Name = "chatToolStripMenuItem";
      resources.ApplyResources(this.chatToolStripMenuItem, "chatToolStripMenuItem");
      // 
      // marketAnalysisToolStripMenuItem
      // 
      this.actionList.SetAction(this.marketAnalysisToolStripMenuItem, "actMarketAnalysis");
      this.marketAnalysisToolStripMenuItem.Name = "marketAnalysisToolStripMenuItem";
      resources.ApplyResources(this.marketAnalysisToolStripMenuItem, "marketAnalysisToolStripMenuItem");
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
      // 
      // continuousContractRulesToolStripMenuItem
      // 
      this.actionList.SetAction(this.continuousContractRulesToolStripMenuItem, "actContinuousContractRules");
      this.continuousContractRulesToolStripMenuItem.Name = "continuousContractRulesToolStripMenuItem";
      resources.ApplyResources(this.continuousContractRulesToolStripMenuItem, "continuousContractRulesToolStripMenuItem");
      // 
      // toolStripMenuItemCurrentSessions
      // 
      this.actionList.SetAction(this.toolStripMenuItemCurrentSessions, "actCurSessions");
      this.toolStripMenuItemCurrentSessions.Name = "toolStripMenuItemCurrentSessions";
      resources.ApplyResources(this.toolStripMenuItemCurrentSessions, "toolStripMenuItemCurrentSessions");
      // 
      // toolStripMenuItem5
      // 
      this.toolStripMenuItem5.Name = "toolStripMenuItem5";
      resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
      // 
      // shortcutsToolStripMenuItem
      // 
      this.actionList.SetAction(this.shortcutsToolStripMenuItem, "actShortcuts");
      this.shortcutsToolStripMenuItem.Name = "shortcutsToolStripMenuItem";
      resources.ApplyResources(this.shortcutsToolStripMenuItem, "shortcutsToolStripMenuItem");
      // 
      // miReports
      // 
      this.miReports.Name = "miReports";
      resources.ApplyResources(this.miReports, "miReports");
      // 
      // researchAndIdeasToolStripMenuItem
      // 
      this.researchAndIdeasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.marketInsiderToolStripMenuItem,
            this.economicClendarToolStripMenuItem,
            this.toolStripSeparator11,
            this.marketCommentaryToolStripMenuItem,
            this.financialNewsToolStripMenuItem,
            this.cmpletedPatternsToolStripMenuItem,
            this.emergingPatternsToolStripMenuItem,
            this.tradeIdeasToolStripMenuItem});
      this.researchAndIdeasToolStripMenuItem.Name = "researchAndIdeasToolStripMenuItem";
      resources.ApplyResources(this.researchAndIdeasToolStripMenuItem, "researchAndIdeasToolStripMenuItem");
      // 
      // marketInsiderToolStripMenuItem
      // 
      this.actionList.SetAction(this.marketInsiderToolStripMenuItem, "actMarketInsider");
      this.marketInsiderToolStripMenuItem.Name = "marketInsiderToolStripMenuItem";
      resources.ApplyResources(this.marketInsiderToolStripMenuItem, "marketInsiderToolStripMenuItem");
      // 
      // economicClendarToolStripMenuItem
      // 
      this.actionList.SetAction(this.economicClendarToolStripMenuItem, "actEconomicCalendar");
      this.economicClendarToolStripMenuItem.Name = "economicClendarToolStripMenuItem";
      resources.ApplyResources(this.economicClendarToolStripMenuItem, "economicClendarToolStripMenuItem");
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
      // 
      // marketCommentaryToolStripMenuItem
      // 
      this.actionList.SetAction(this.marketCommentaryToolStripMenuItem, "actMarketCommentary");
      this.marketCommentaryToolStripMenuItem.Name = "marketCommentaryToolStripMenuItem";
      resources.ApplyResources(this.marketCommentaryToolStripMenuItem, "marketCommentaryToolStripMenuItem");
      // 
      // financialNewsToolStripMenuItem
      // 
      this.actionList.SetAction(this.financialNewsToolStripMenuItem, "actFinancialNews");
      this.financialNewsToolStripMenuItem.Name = "financialNewsToolStripMenuItem";
      resources.ApplyResources(this.financialNewsToolStripMenuItem, "financialNewsToolStripMenuItem");
      // 
      // cmpletedPatternsToolStripMenuItem
      // 
      this.actionList.SetAction(this.cmpletedPatternsToolStripMenuItem, "actAutochartistCompletedPatterns");
      this.cmpletedPatternsToolStripMenuItem.Name = "cmpletedPatternsToolStripMenuItem";
      resources.ApplyResources(this.cmpletedPatternsToolStripMenuItem, "cmpletedPatternsToolStripMenuItem");
      // 
      // emergingPatternsToolStripMenuItem
      // 
      this.actionList.SetAction(this.emergingPatternsToolStripMenuItem, "actAutochartistEmergingPatterns");
      this.emergingPatternsToolStripMenuItem.Name = "emergingPatternsToolStripMenuItem";
      resources.ApplyResources(this.emergingPatternsToolStripMenuItem, "emergingPatternsToolStripMenuItem");
      // 
      // tradeIdeasToolStripMenuItem
      // 
      this.actionList.SetAction(this.tradeIdeasToolStripMenuItem, "actAutochartistTradeIdeas");
      this.tradeIdeasToolStripMenuItem.Name = "tradeIdeasToolStripMenuItem";
      resources.ApplyResources(this.tradeIdeasToolStripMenuItem, "tradeIdeasToolStripMenuItem");
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tutorialsToolStripMenuItem,
            this.contactUsToolStripMenuItem,
            this.marketDataToolStripMenuItem,
            this.toolStripMenuItemAfterVideo,
            this.toolStripMenuItemRollback,
            this.toolStripMenuItemChangePwd,
            this.toolStripSeparator6,
            this.aboutToolStripMenuItem});
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
      // 
      // tutorialsToolStripMenuItem
      // 
      this.tutorialsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dOMToolStripMenuItem,
            this.chartsToolStripMenuItem,
            this.blockTradesToolStripMenuItem,
            this.otherToolStripMenuItem});
      this.tutorialsToolStripMenuItem.Name = "tutorialsToolStripMenuItem";
      resources.ApplyResources(this.tutorialsToolStripMenuItem, "tutorialsToolStripMenuItem");
      // 
      // dOMToolStripMenuItem
      // 
      this.dOMToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.overviewToolStripMenuItem,
            this.dOMSetupToolStripMenuItem,
            this.orderingOnTheDOMToolStripMenuItem,
            this.openingADOMToolStripMenuItem,
            this.advancedOrdersToolStripMenuItem});
      this.dOMToolStripMenuItem.Name = "dOMToolStripMenuItem";
      resources.ApplyResources(this.dOMToolStripMenuItem, "dOMToolStripMenuItem");
      // 
      // overviewToolStripMenuItem
      // 
      this.actionList.SetAction(this.overviewToolStripMenuItem, "actTutorialDOMOverview");
      this.overviewToolStripMenuItem.Name = "overviewToolStripMenuItem";
      resources.ApplyResources(this.overviewToolStripMenuItem, "overviewToolStripMenuItem");
      // 
      // dOMSetupToolStripMenuItem
      // 
      this.actionList.SetAction(this.dOMSetupToolStripMenuItem, "actTutorialDOMSetup");
      this.dOMSetupToolStripMenuItem.Name = "dOMSetupToolStripMenuItem";
      resources.ApplyResources(this.dOMSetupToolStripMenuItem, "dOMSetupToolStripMenuItem");
      // 
      // orderingOnTheDOMToolStripMenuItem
      // 
      this.actionList.SetAction(this.orderingOnTheDOMToolStripMenuItem, "actTutorialDOMOrdering");
      this.orderingOnTheDOMToolStripMenuItem.Name = "orderingOnTheDOMToolStripMenuItem";
      resources.ApplyResources(this.orderingOnTheDOMToolStripMenuItem, "orderingOnTheDOMToolStripMenuItem");
      // 
      // openingADOMToolStripMenuItem
      // 
      this.actionList.SetAction(this.openingADOMToolStripMenuItem, "actTutorialDOMOpening");
      this.openingADOMToolStripMenuItem.Name = "openingADOMToolStripMenuItem";
      resources.ApplyResources(this.openingADOMToolStripMenuItem, "openingADOMToolStripMenuItem");
      // 
      // advancedOrdersToolStripMenuItem
      // 
      this.actionList.SetAction(this.advancedOrdersToolStripMenuItem, "actTutorialDOMAdvOrders");
      this.advancedOrdersToolStripMenuItem.Name = "advancedOrdersToolStripMenuItem";
      resources.ApplyResources(this.advancedOrdersToolStripMenuItem, "advancedOrdersToolStripMenuItem");
      // 
      // chartsToolStripMenuItem
      // 
      this.chartsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openingAChartToolStripMenuItem,
            this.chartOverviewToolStripMenuItem,
            this.chartConfigurationToolStripMenuItem,
            this.chartIndicatorsToolStripMenuItem,
            this.tradeFromTheChartToolStripMenuItem});
      this.chartsToolStripMenuItem.Name = "chartsToolStripMenuItem";
      resources.ApplyResources(this.chartsToolStripMenuItem, "chartsToolStripMenuItem");
      // 
      // openingAChartToolStripMenuItem
      // 
      this.actionList.SetAction(this.openingAChartToolStripMenuItem, "actTutorialChartOpening");
      this.openingAChartToolStripMenuItem.Name = "openingAChartToolStripMenuItem";
      resources.ApplyResources(this.openingAChartToolStripMenuItem, "openingAChartToolStripMenuItem");
      // 
      // chartOverviewToolStripMenuItem
      // 
      this.actionList.SetAction(this.chartOverviewToolStripMenuItem, "actTutorialChartOverview");
      this.chartOverviewToolStripMenuItem.Name = "chartOverviewToolStripMenuItem";
      resources.ApplyResources(this.chartOverviewToolStripMenuItem, "chartOverviewToolStripMenuItem");
      // 
      // chartConfigurationToolStripMenuItem
      // 
      this.actionList.SetAction(this.chartConfigurationToolStripMenuItem, "actTutorialChartConfiguration");
      this.chartConfigurationToolStripMenuItem.Name = "chartConfigurationToolStripMenuItem";
      resources.ApplyResources(this.chartConfigurationToolStripMenuItem, "chartConfigurationToolStripMenuItem");
      // 
      // chartIndicatorsToolStripMenuItem
      // 
      this.actionList.SetAction(this.chartIndicatorsToolStripMenuItem, "actTutorialChartIndicators");
      this.chartIndicatorsToolStripMenuItem.Name = "chartIndicatorsToolStripMenuItem";
      resources.ApplyResources(this.chartIndicatorsToolStripMenuItem, "chartIndicatorsToolStripMenuItem");
      // 
      // tradeFromTheChartToolStripMenuItem
      // 
      this.actionList.SetAction(this.tradeFromTheChartToolStripMenuItem, "actTutorialChartTrading");
      this.tradeFromTheChartToolStripMenuItem.Name = "tradeFromTheChartToolStripMenuItem";
      resources.ApplyResources(this.tradeFromTheChartToolStripMenuItem, "tradeFromTheChartToolStripMenuItem");
      // 
      // blockTradesToolStripMenuItem
      // 
      this.blockTradesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allocationBlockOverviewToolStripMenuItem});
      this.blockTradesToolStripMenuItem.Name = "blockTradesToolStripMenuItem";
      resources.ApplyResources(this.blockTradesToolStripMenuItem, "blockTradesToolStripMenuItem");
      // 
      // allocationBlockOverviewToolStripMenuItem
      // 
      this.actionList.SetAction(this.allocationBlockOverviewToolStripMenuItem, "actTutorialBlockTrading");
      this.allocationBlockOverviewToolStripMenuItem.Name = "allocationBlockOverviewToolStripMenuItem";
      resources.ApplyResources(this.allocationBlockOverviewToolStripMenuItem, "allocationBlockOverviewToolStripMenuItem");
      // 
      // otherToolStripMenuItem
      // 
      this.otherToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quotesOverviewToolStripMenuItem,
            this.quotesConfigurationToolStripMenuItem});
      this.otherToolStripMenuItem.Name = "otherToolStripMenuItem";
      resources.ApplyResources(this.otherToolStripMenuItem, "otherToolStripMenuItem");
      // 
      // quotesOverviewToolStripMenuItem
      // 
      this.actionList.SetAction(this.quotesOverviewToolStripMenuItem, "actTutorialOtherQuotes");
      this.quotesOverviewToolStripMenuItem.Name = "quotesOverviewToolStripMenuItem";
      resources.ApplyResources(this.quotesOverviewToolStripMenuItem, "quotesOverviewToolStripMenuItem");
      // 
      // quotesConfigurationToolStripMenuItem
      // 
      this.actionList.SetAction(this.quotesConfigurationToolStripMenuItem, "actTutorialOtherQuotesConfig");
      this.quotesConfigurationToolStripMenuItem.Name = "quotesConfigurationToolStripMenuItem";
      resources.ApplyResources(this.quotesConfigurationToolStripMenuItem, "quotesConfigurationToolStripMenuItem");
      // 
      // contactUsToolStripMenuItem
      // 
      this.actionList.SetAction(this.contactUsToolStripMenuItem, "actContactUs");
      this.contactUsToolStripMenuItem.Name = "contactUsToolStripMenuItem";
      resources.ApplyResources(this.contactUsToolStripMenuItem, "contactUsToolStripMenuItem");
      // 
      // marketDataToolStripMenuItem
      // 
      this.actionList.SetAction(this.marketDataToolStripMenuItem, "actDataFeedEntitlement");
      this.marketDataToolStripMenuItem.Name = "marketDataToolStripMenuItem";
      resources.ApplyResources(this.marketDataToolStripMenuItem, "marketDataToolStripMenuItem");
      // 
      // toolStripMenuItemAfterVideo
      // 
      this.toolStripMenuItemAfterVideo.Name = "toolStripMenuItemAfterVideo";
      resources.ApplyResources(this.toolStripMenuItemAfterVideo, "toolStripMenuItemAfterVideo");
      // 
      // toolStripMenuItemRollback
      // 
      this.actionList.SetAction(this.toolStripMenuItemRollback, "actRollback");
      this.toolStripMenuItemRollback.Name = "toolStripMenuItemRollback";
      resources.ApplyResources(this.toolStripMenuItemRollback, "toolStripMenuItemRollback");
      // 
      // toolStripMenuItemChangePwd
      // 
      this.actionList.SetAction(this.toolStripMenuItemChangePwd, "actChangePassword");
      this.toolStripMenuItemChangePwd.Name = "toolStripMenuItemChangePwd";
      resources.ApplyResources(this.toolStripMenuItemChangePwd, "toolStripMenuItemChangePwd");
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // aboutToolStripMenuItem
      // 
      this.actionList.SetAction(this.aboutToolStripMenuItem, "actAbout");
      this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
      resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
      // 
      // accountsToolStripMenuItem
      // 
      this.actionList.SetAction(this.accountsToolStripMenuItem, "actSelectAccount");
      this.accountsToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.accountsToolStripMenuItem.Name = "accountsToolStripMenuItem";
      resources.ApplyResources(this.accountsToolStripMenuItem, "accountsToolStripMenuItem");
      // 
      // hotKeysToolStripMenuItem
      // 
      this.hotKeysToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showAccountsToolStripMenuItem,
            this.selectAccountToolStripMenuItem});
      this.hotKeysToolStripMenuItem.Name = "hotKeysToolStripMenuItem";
      resources.ApplyResources(this.hotKeysToolStripMenuItem, "hotKeysToolStripMenuItem");
      // 
      // showAccountsToolStripMenuItem
      // 
      this.showAccountsToolStripMenuItem.Name = "showAccountsToolStripMenuItem";
      resources.ApplyResources(this.showAccountsToolStripMenuItem, "showAccountsToolStripMenuItem");
      this.showAccountsToolStripMenuItem.Click += new System.EventHandler(this.showAccountsToolStripMenuItem_Click);
      // 
      // selectAccountToolStripMenuItem
      // 
      this.actionList.SetAction(this.selectAccountToolStripMenuItem, "actSelectAccount2");
      this.selectAccountToolStripMenuItem.Name = "selectAccountToolStripMenuItem";
      resources.ApplyResources(this.selectAccountToolStripMenuItem, "selectAccountToolStripMenuItem");
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showFullDateToolStripMenuItem});
      this.contextMenuStrip.Name = "contextMenuStrip";
      resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
      // 
      // showFullDateToolStripMenuItem
      // 
      this.showFullDateToolStripMenuItem.CheckOnClick = true;
      this.showFullDateToolStripMenuItem.Name = "showFullDateToolStripMenuItem";
      resources.ApplyResources(this.showFullDateToolStripMenuItem, "showFullDateToolStripMenuItem");
      // 
      // timerClock
      // 
      this.timerClock.Enabled = true;
      this.timerClock.Tick += new System.EventHandler(this.timerClock_Tick);
      // 
      // sfdExportXML
      // 
      this.sfdExportXML.DefaultExt = "XML";
      resources.ApplyResources(this.sfdExportXML, "sfdExportXML");
      // 
      // ofdImportXml
      // 
      this.ofdImportXml.DefaultExt = "XML";
      resources.ApplyResources(this.ofdImportXml, "ofdImportXml");
      // 
      // imgTrafficLights
      // 
      this.imgTrafficLights.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTrafficLights.ImageStream")));
      this.imgTrafficLights.TransparentColor = System.Drawing.Color.Transparent;
      this.imgTrafficLights.Images.SetKeyName(0, "red");
      this.imgTrafficLights.Images.SetKeyName(1, "yellow");
      this.imgTrafficLights.Images.SetKeyName(2, "green");
      // 
      // lbConnectionStatus
      // 
      resources.ApplyResources(this.lbConnectionStatus, "lbConnectionStatus");
      this.lbConnectionStatus.Name = "lbConnectionStatus";
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbConnectionStatus,
            this.lbAutoX,
            this.lbMarketReplay,
            this.lbInternationalDisclaimer,
            this.lbNotice,
            this.lbServerStrategies,
            this.lbCurrentWorkspace,
            this.lbClock});
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.ContextMenuStrip = this.contextMenuStrip;
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.ShowItemToolTips = true;
      // 
      // lbAutoX
      // 
      this.lbAutoX.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.lbAutoX.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
      this.lbAutoX.DoubleClickEnabled = true;
      this.lbAutoX.Image = global::TORLAFEN.Trader.Properties.Resources.redIcon;
      this.lbAutoX.Name = "lbAutoX";
      resources.ApplyResources(this.lbAutoX, "lbAutoX");
      this.lbAutoX.DoubleClick += new System.EventHandler(this.tsslTradeStation_DoubleClick);
      // 
      // lbMarketReplay
      // 
      this.lbMarketReplay.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.lbMarketReplay.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
      this.lbMarketReplay.DoubleClickEnabled = true;
      this.lbMarketReplay.Name = "lbMarketReplay";
      resources.ApplyResources(this.lbMarketReplay, "lbMarketReplay");
      // 
      // lbInternationalDisclaimer
      // 
      this.lbInternationalDisclaimer.Margin = new System.Windows.Forms.Padding(5, 3, 5, 2);
      this.lbInternationalDisclaimer.Name = "lbInternationalDisclaimer";
      resources.ApplyResources(this.lbInternationalDisclaimer, "lbInternationalDisclaimer");
      this.lbInternationalDisclaimer.Spring = true;
      // 
      // lbNotice
      // 
      resources.ApplyResources(this.lbNotice, "lbNotice");
      this.lbNotice.Name = "lbNotice";
      this.lbNotice.Click += new System.EventHandler(this.lbNotice_Click);
      // 
      // lbServerStrategies
      // 
      this.lbServerStrategies.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.lbServerStrategies.Name = "lbServerStrategies";
      resources.ApplyResources(this.lbServerStrategies, "lbServerStrategies");
      this.lbServerStrategies.Click += new System.EventHandler(this.lbServerStrategies_Click);
      // 
      // lbCurrentWorkspace
      // 
      this.lbCurrentWorkspace.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.lbCurrentWorkspace.DoubleClickEnabled = true;
      this.lbCurrentWorkspace.Name = "lbCurrentWorkspace";
      resources.ApplyResources(this.lbCurrentWorkspace, "lbCurrentWorkspace");
      this.lbCurrentWorkspace.DoubleClick += new System.EventHandler(this.lbCurrentWorkspace_DoubleClick);
      this.lbCurrentWorkspace.MouseEnter += new System.EventHandler(this.lbCurrentWorkspace_MouseEnter);
      this.lbCurrentWorkspace.MouseLeave += new System.EventHandler(this.lbCurrentWorkspace_MouseLeave);
      // 
      // lbClock
      // 
      this.lbClock.Name = "lbClock";
      resources.ApplyResources(this.lbClock, "lbClock");
      // 
      // workspaceContainer
      // 
      this.workspaceContainer.BackColor = System.Drawing.SystemColors.Control;
      resources.ApplyResources(this.workspaceContainer, "workspaceContainer");
      this.workspaceContainer.Name = "workspaceContainer";
      // 
      // groupFile
      // 
      this.groupFile.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actLogon,
            this.actLogoff,
            this.actExit,
            this.actExportXML,
            this.actImportXML,
            this.actAllowDDE,
            this.actNewQuotes,
            this.actNewDOM,
            this.actNewCharts,
            this.actNewOptionChain,
            this.actHistQuotes,
            this.actImportLayouts,
            this.actSaveConfig,
            this.actConfModifyOrder,
            this.actBackupSettings,
            this.actRestoreSettings,
            this.actNewTickStream,
            this.actChat});
      this.groupFile.Name = "groupFile";
      resources.ApplyResources(this.groupFile, "groupFile");
      // 
      // actLogon
      // 
      this.actLogon.Name = "actLogon";
      resources.ApplyResources(this.actLogon, "actLogon");
      this.actLogon.Click += new System.EventHandler(this.actLogon_Click);
      // 
      // actLogoff
      // 
      this.actLogoff.Name = "actLogoff";
      resources.ApplyResources(this.actLogoff, "actLogoff");
      this.actLogoff.Click += new System.EventHandler(this.actLogoff_Click);
      // 
      // actExit
      // 
      this.actExit.Name = "actExit";
      resources.ApplyResources(this.actExit, "actExit");
      this.actExit.Click += new System.EventHandler(this.actExit_Click);
      // 
      // actExportXML
      // 
      this.actExportXML.Name = "actExportXML";
      resources.ApplyResources(this.actExportXML, "actExportXML");
      this.actExportXML.Click += new System.EventHandler(this.actExportXML_Click);
      // 
      // actImportXML
      // 
      this.actImportXML.Name = "actImportXML";
      resources.ApplyResources(this.actImportXML, "actImportXML");
      this.actImportXML.Click += new System.EventHandler(this.actImportXML_Click);
      // 
      // actAllowDDE
      // 
      this.actAllowDDE.Name = "actAllowDDE";
      resources.ApplyResources(this.actAllowDDE, "actAllowDDE");
      this.actAllowDDE.Click += new System.EventHandler(this.actAllowDDE_Click);
      // 
      // actNewQuotes
      // 
      this.actNewQuotes.IntroductionDate = new System.DateTime(2009, 6, 24, 11, 47, 4, 609);
      this.actNewQuotes.Name = "actNewQuotes";
      resources.ApplyResources(this.actNewQuotes, "actNewQuotes");
      this.actNewQuotes.Click += new System.EventHandler(this.actNewQuotes_Click);
      // 
      // actNewDOM
      // 
      this.actNewDOM.IntroductionDate = new System.DateTime(2009, 6, 24, 11, 47, 5, 750);
      this.actNewDOM.Name = "actNewDOM";
      resources.ApplyResources(this.actNewDOM, "actNewDOM");
      this.actNewDOM.Click += new System.EventHandler(this.actNewDOM_Click);
      // 
      // actNewCharts
      // 
      this.actNewCharts.IntroductionDate = new System.DateTime(2009, 6, 24, 11, 47, 6, 46);
      this.actNewCharts.Name = "actNewCharts";
      resources.ApplyResources(this.actNewCharts, "actNewCharts");
      this.actNewCharts.Click += new System.EventHandler(this.actNewCharts_Click);
      // 
      // actNewOptionChain
      // 
      this.actNewOptionChain.IntroductionDate = new System.DateTime(2009, 6, 24, 11, 47, 6, 359);
      this.actNewOptionChain.Name = "actNewOptionChain";
      resources.ApplyResources(this.actNewOptionChain, "actNewOptionChain");
      this.actNewOptionChain.Click += new System.EventHandler(this.actNewOptionChain_Click);
      // 
      // actHistQuotes
      // 
      this.actHistQuotes.IntroductionDate = new System.DateTime(2009, 8, 14, 18, 37, 39, 296);
      this.actHistQuotes.Name = "actHistQuotes";
      resources.ApplyResources(this.actHistQuotes, "actHistQuotes");
      this.actHistQuotes.Click += new System.EventHandler(this.actHistQuotes_Click);
      // 
      // actImportLayouts
      // 
      this.actImportLayouts.IntroductionDate = new System.DateTime(2010, 6, 4, 20, 8, 42, 703);
      this.actImportLayouts.Name = "actImportLayouts";
      resources.ApplyResources(this.actImportLayouts, "actImportLayouts");
      this.actImportLayouts.Click += new System.EventHandler(this.actImportLayouts_Click);
      // 
      // actSaveConfig
      // 
      this.actSaveConfig.IntroductionDate = new System.DateTime(2012, 2, 29, 13, 24, 3, 226);
      this.actSaveConfig.Name = "actSaveConfig";
      resources.ApplyResources(this.actSaveConfig, "actSaveConfig");
      this.actSaveConfig.Click += new System.EventHandler(this.actSaveConfig_Click);
      // 
      // actConfModifyOrder
      // 
      this.actConfModifyOrder.Name = "actConfModifyOrder";
      resources.ApplyResources(this.actConfModifyOrder, "actConfModifyOrder");
      this.actConfModifyOrder.Click += new System.EventHandler(this.actConfModifyOrder_Click);
      // 
      // actBackupSettings
      // 
      this.actBackupSettings.IntroductionDate = new System.DateTime(2012, 7, 30, 15, 23, 47, 734);
      this.actBackupSettings.Name = "actBackupSettings";
      resources.ApplyResources(this.actBackupSettings, "actBackupSettings");
      this.actBackupSettings.Click += new System.EventHandler(this.actBackupSettings_Click);
      // 
      // actRestoreSettings
      // 
      this.actRestoreSettings.IntroductionDate = new System.DateTime(2012, 7, 30, 15, 23, 48, 330);
      this.actRestoreSettings.Name = "actRestoreSettings";
      resources.ApplyResources(this.actRestoreSettings, "actRestoreSettings");
      this.actRestoreSettings.Click += new System.EventHandler(this.actRestoreSettings_Click);
      // 
      // actNewTickStream
      // 
      this.actNewTickStream.IntroductionDate = new System.DateTime(2013, 8, 22, 9, 9, 0, 0);
      this.actNewTickStream.Name = "actNewTickStream";
      resources.ApplyResources(this.actNewTickStream, "actNewTickStream");
      this.actNewTickStream.Click += new System.EventHandler(this.actNewTickStream_Click);
      // 
      // actChat
      // 
      this.actChat.IntroductionDate = new System.DateTime(2013, 10, 18, 23, 14, 3, 512);
      this.actChat.Name = "actChat";
      resources.ApplyResources(this.actChat, "actChat");
      this.actChat.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // groupOrders
      // 
      this.groupOrders.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAbbrOrder,
            this.actTurboOrder,
            this.actClearAfterSubmit,
            this.actConfNewOrder,
            this.actConfCancelOrder,
            this.actConfExitMkt,
            this.actNotifyNewFill,
            this.actNotifyCmdFailed,
            this.actOrderDefaults,
            this.actShowCancelled,
            this.actShowRejected,
            this.actOCOOrder,
            this.actOSOOrder,
            this.actConfClearTurbo,
            this.actVisibleOrdersOnly,
            this.actCompoundOrder,
            this.actOSMOrder,
            this.actRepeatingOrder,
            this.actDealPair,
            this.actOptionsOrder});
      this.groupOrders.Name = "groupOrders";
      resources.ApplyResources(this.groupOrders, "groupOrders");
      // 
      // actAbbrOrder
      // 
      this.actAbbrOrder.Name = "actAbbrOrder";
      this.actAbbrOrder.Shortcut = (Keys.LButton | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actAbbrOrder, "actAbbrOrder");
      this.actAbbrOrder.Click += new System.EventHandler(this.actAbbrOrder_Click);
      // 
      // actTurboOrder
      // 
      this.actTurboOrder.Name = "actTurboOrder";
      this.actTurboOrder.Shortcut = (Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actTurboOrder, "actTurboOrder");
      this.actTurboOrder.Click += new System.EventHandler(this.actTurboOrder_Click);
      // 
      // actClearAfterSubmit
      // 
      this.actClearAfterSubmit.Name = "actClearAfterSubmit";
      resources.ApplyResources(this.actClearAfterSubmit, "actClearAfterSubmit");
      this.actClearAfterSubmit.Click += new System.EventHandler(this.actClearAfterSubmit_Click);
      // 
      // actConfNewOrder
      // 
      this.actConfNewOrder.Name = "actConfNewOrder";
      resources.ApplyResources(this.actConfNewOrder, "actConfNewOrder");
      this.actConfNewOrder.Click += new System.EventHandler(this.actConfNewOrder_Click);
      // 
      // actConfCancelOrder
      // 
      this.actConfCancelOrder.Name = "actConfCancelOrder";
      resources.ApplyResources(this.actConfCancelOrder, "actConfCancelOrder");
      this.actConfCancelOrder.Click += new System.EventHandler(this.actConfCancelOrder_Click);
      // 
      // actConfExitMkt
      // 
      this.actConfExitMkt.Name = "actConfExitMkt";
      resources.ApplyResources(this.actConfExitMkt, "actConfExitMkt");
      this.actConfExitMkt.Click += new System.EventHandler(this.actConfExitAtMkt_Click);
      // 
      // actNotifyNewFill
      // 
      this.actNotifyNewFill.Name = "actNotifyNewFill";
      resources.ApplyResources(this.actNotifyNewFill, "actNotifyNewFill");
      this.actNotifyNewFill.Click += new System.EventHandler(this.actNotifyNewFill_Click);
      // 
      // actNotifyCmdFailed
      // 
      this.actNotifyCmdFailed.Name = "actNotifyCmdFailed";
      resources.ApplyResources(this.actNotifyCmdFailed, "actNotifyCmdFailed");
      this.actNotifyCmdFailed.Click += new System.EventHandler(this.actNotifyCmdFailed_Click);
      // 
      // actOrderDefaults
      // 
      this.actOrderDefaults.Name = "actOrderDefaults";
      resources.ApplyResources(this.actOrderDefaults, "actOrderDefaults");
      this.actOrderDefaults.Click += new System.EventHandler(this.actOrderDefaults_Click);
      // 
      // actShowCancelled
      // 
      this.actShowCancelled.Name = "actShowCancelled";
      resources.ApplyResources(this.actShowCancelled, "actShowCancelled");
      this.actShowCancelled.Click += new System.EventHandler(this.actShowCancelled_Click);
      // 
      // actShowRejected
      // 
      this.actShowRejected.Name = "actShowRejected";
      resources.ApplyResources(this.actShowRejected, "actShowRejected");
      this.actShowRejected.Click += new System.EventHandler(this.actShowRejected_Click);
      // 
      // actOCOOrder
      // 
      this.actOCOOrder.Name = "actOCOOrder";
      this.actOCOOrder.Shortcut = (Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actOCOOrder, "actOCOOrder");
      this.actOCOOrder.Click += new System.EventHandler(this.actOCOOrder_Click);
      // 
      // actOSOOrder
      // 
      this.actOSOOrder.Name = "actOSOOrder";
      this.actOSOOrder.Shortcut = (Keys.LButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actOSOOrder, "actOSOOrder");
      this.actOSOOrder.Click += new System.EventHandler(this.actOSOOrder_Click);
      // 
      // actConfClearTurbo
      // 
      this.actConfClearTurbo.Name = "actConfClearTurbo";
      resources.ApplyResources(this.actConfClearTurbo, "actConfClearTurbo");
      this.actConfClearTurbo.Click += new System.EventHandler(this.actConfClearTurbo_Click);
      // 
      // actVisibleOrdersOnly
      // 
      this.actVisibleOrdersOnly.IntroductionDate = new System.DateTime(2008, 1, 3, 19, 43, 0, 875);
      this.actVisibleOrdersOnly.Name = "actVisibleOrdersOnly";
      resources.ApplyResources(this.actVisibleOrdersOnly, "actVisibleOrdersOnly");
      this.actVisibleOrdersOnly.Click += new System.EventHandler(this.actVisibleOrdersOnly_Click);
      // 
      // actCompoundOrder
      // 
      this.actCompoundOrder.IntroductionDate = new System.DateTime(2008, 4, 4, 22, 37, 14, 156);
      this.actCompoundOrder.Name = "actCompoundOrder";
      this.actCompoundOrder.Shortcut = (Keys.LButton | Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actCompoundOrder, "actCompoundOrder");
      this.actCompoundOrder.Click += new System.EventHandler(this.actCompoundOrder_Click);
      // 
      // actOSMOrder
      // 
      this.actOSMOrder.IntroductionDate = new System.DateTime(2008, 11, 24, 20, 16, 26, 338);
      this.actOSMOrder.Name = "actOSMOrder";
      this.actOSMOrder.Shortcut = (Keys.RButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actOSMOrder, "actOSMOrder");
      this.actOSMOrder.Visible = false;
      this.actOSMOrder.Click += new System.EventHandler(this.actOSMOrder_Click);
      // 
      // actRepeatingOrder
      // 
      this.actRepeatingOrder.IntroductionDate = new System.DateTime(2013, 2, 26, 20, 16, 29, 0);
      this.actRepeatingOrder.Name = "actRepeatingOrder";
      this.actRepeatingOrder.Shortcut = (Keys.Back | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actRepeatingOrder, "actRepeatingOrder");
      this.actRepeatingOrder.Click += new System.EventHandler(this.actRepeatingOrder_Click);
      // 
      // actDealPair
      // 
      this.actDealPair.IntroductionDate = new System.DateTime(2013, 8, 22, 10, 52, 0, 0);
      this.actDealPair.Name = "actDealPair";
      this.actDealPair.Shortcut = (Keys.LButton | Keys.RButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actDealPair, "actDealPair");
      this.actDealPair.Click += new System.EventHandler(this.actDealPair_Click);
      // 
      // actOptionsOrder
      // 
      this.actOptionsOrder.IntroductionDate = new System.DateTime(2014, 6, 27, 9, 56, 4, 540);
      this.actOptionsOrder.Name = "actOptionsOrder";
      this.actOptionsOrder.Shortcut = (Keys.LButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.Control);
      resources.ApplyResources(this.actOptionsOrder, "actOptionsOrder");
      this.actOptionsOrder.Click += new System.EventHandler(this.actOptionsOrder_Click);
      // 
      // groupAccount
      // 
      this.groupAccount.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actSelectAccount,
            this.actSelectAccount2,
            this.actAllocBlockManager,
            this.actDailyLossLimit,
            this.actPositions,
            this.actExportABs,
            this.actImportABs,
            this.actResendABOrders});
      this.groupAccount.Name = "groupAccount";
      resources.ApplyResources(this.groupAccount, "groupAccount");
      // 
      // actSelectAccount
      // 
      this.actSelectAccount.CustomChecked = true;
      this.actSelectAccount.HasCases = true;
      this.actSelectAccount.Name = "actSelectAccount";
      resources.ApplyResources(this.actSelectAccount, "actSelectAccount");
      this.actSelectAccount.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actSelectAccount_CaseClick);
      this.actSelectAccount.CaseDetails += new TORLAFEN.UI.Actions.CaseDetailsEventHandler(this.actSelectAccount_CaseDetails);
      // 
      // actSelectAccount2
      // 
      this.actSelectAccount2.CustomChecked = true;
      this.actSelectAccount2.HasCases = true;
      this.actSelectAccount2.Name = "actSelectAccount2";
      this.actSelectAccount2.RefreshControlText = false;
      resources.ApplyResources(this.actSelectAccount2, "actSelectAccount2");
      this.actSelectAccount2.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actSelectAccount_CaseClick);
      this.actSelectAccount2.CaseDetails += new TORLAFEN.UI.Actions.CaseDetailsEventHandler(this.actSelectAccount_CaseDetails);
      // 
      // actAllocBlockManager
      // 
      this.actAllocBlockManager.Name = "actAllocBlockManager";
      resources.ApplyResources(this.actAllocBlockManager, "actAllocBlockManager");
      this.actAllocBlockManager.Click += new System.EventHandler(this.actAllocBlockManager_Click);
      // 
      // actDailyLossLimit
      // 
      this.actDailyLossLimit.IntroductionDate = new System.DateTime(2008, 8, 11, 11, 5, 18, 551);
      this.actDailyLossLimit.Name = "actDailyLossLimit";
      resources.ApplyResources(this.actDailyLossLimit, "actDailyLossLimit");
      this.actDailyLossLimit.Click += new System.EventHandler(this.actDailyLossLimit_Click);
      // 
      // actPositions
      // 
      this.actPositions.IntroductionDate = new System.DateTime(2009, 6, 24, 13, 44, 4, 593);
      this.actPositions.Name = "actPositions";
      resources.ApplyResources(this.actPositions, "actPositions");
      this.actPositions.Click += new System.EventHandler(this.actPositions_Click);
      // 
      // actExportABs
      // 
      this.actExportABs.Name = "actExportABs";
      resources.ApplyResources(this.actExportABs, "actExportABs");
      this.actExportABs.Click += new System.EventHandler(this.actExportABs_Click);
      // 
      // actImportABs
      // 
      this.actImportABs.Name = "actImportABs";
      resources.ApplyResources(this.actImportABs, "actImportABs");
      this.actImportABs.Click += new System.EventHandler(this.actImportABs_Click);
      // 
      // actResendABOrders
      // 
      this.actResendABOrders.Checked = true;
      this.actResendABOrders.IntroductionDate = new System.DateTime(2011, 7, 21, 16, 42, 10, 766);
      this.actResendABOrders.Name = "actResendABOrders";
      resources.ApplyResources(this.actResendABOrders, "actResendABOrders");
      this.actResendABOrders.Click += new System.EventHandler(this.actResendABOrders_Click);
      // 
      // groupReports
      // 
      this.groupReports.Name = "groupReports";
      resources.ApplyResources(this.groupReports, "groupReports");
      // 
      // groupHelp
      // 
      this.groupHelp.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actContactUs,
            this.actAbout,
            this.actRemoteAssistance,
            this.actReleaseNotes,
            this.actNewFeatures,
            this.actQuickStart,
            this.actPlugins,
            this.actRollback,
            this.actChangePassword,
            this.actDataFeedEntitlement});
      this.groupHelp.Name = "groupHelp";
      resources.ApplyResources(this.groupHelp, "groupHelp");
      // 
      // actContactUs
      // 
      this.actContactUs.Name = "actContactUs";
      resources.ApplyResources(this.actContactUs, "actContactUs");
      this.actContactUs.Click += new System.EventHandler(this.actContactUs_Click);
      // 
      // actAbout
      // 
      this.actAbout.Name = "actAbout";
      resources.ApplyResources(this.actAbout, "actAbout");
      this.actAbout.Click += new System.EventHandler(this.actAbout_Click);
      // 
      // actRemoteAssistance
      // 
      this.actRemoteAssistance.Name = "actRemoteAssistance";
      resources.ApplyResources(this.actRemoteAssistance, "actRemoteAssistance");
      this.actRemoteAssistance.Click += new System.EventHandler(this.actRemoteAssistance_Click);
      // 
      // actReleaseNotes
      // 
      this.actReleaseNotes.IntroductionDate = new System.DateTime(2008, 6, 22, 22, 34, 15, 609);
      this.actReleaseNotes.Name = "actReleaseNotes";
      resources.ApplyResources(this.actReleaseNotes, "actReleaseNotes");
      this.actReleaseNotes.Click += new System.EventHandler(this.actReleaseNotes_Click);
      // 
      // actNewFeatures
      // 
      this.actNewFeatures.IntroductionDate = new System.DateTime(2008, 6, 22, 22, 34, 48, 125);
      this.actNewFeatures.Name = "actNewFeatures";
      resources.ApplyResources(this.actNewFeatures, "actNewFeatures");
      this.actNewFeatures.Click += new System.EventHandler(this.actNewFeatures_Click);
      // 
      // actQuickStart
      // 
      this.actQuickStart.Name = "actQuickStart";
      resources.ApplyResources(this.actQuickStart, "actQuickStart");
      this.actQuickStart.Click += new System.EventHandler(this.actQuickStart_Click);
      // 
      // actPlugins
      // 
      this.actPlugins.IntroductionDate = new System.DateTime(2011, 11, 9, 14, 21, 40, 348);
      this.actPlugins.Name = "actPlugins";
      resources.ApplyResources(this.actPlugins, "actPlugins");
      this.actPlugins.Click += new System.EventHandler(this.actPlugins_Click);
      // 
      // actRollback
      // 
      this.actRollback.IntroductionDate = new System.DateTime(2012, 3, 26, 11, 28, 25, 588);
      this.actRollback.Name = "actRollback";
      resources.ApplyResources(this.actRollback, "actRollback");
      this.actRollback.Click += new System.EventHandler(this.actRollback_Click);
      // 
      // actChangePassword
      // 
      this.actChangePassword.IntroductionDate = new System.DateTime(2012, 5, 17, 16, 42, 54, 590);
      this.actChangePassword.Name = "actChangePassword";
      resources.ApplyResources(this.actChangePassword, "actChangePassword");
      this.actChangePassword.Click += new System.EventHandler(this.actChangePassword_Click);
      // 
      // actDataFeedEntitlement
      // 
      this.actDataFeedEntitlement.IntroductionDate = new System.DateTime(2014, 2, 18, 14, 35, 17, 359);
      this.actDataFeedEntitlement.Name = "actDataFeedEntitlement";
      resources.ApplyResources(this.actDataFeedEntitlement, "actDataFeedEntitlement");
      this.actDataFeedEntitlement.Click += new System.EventHandler(this.actDataFeedEntitlement_Click);
      // 
      // groupTutorials
      // 
      this.groupTutorials.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actTutorialDOMOverview,
            this.actTutorialDOMSetup,
            this.actTutorialDOMOrdering,
            this.actTutorialDOMOpening,
            this.actTutorialDOMAdvOrders,
            this.actTutorialChartOpening,
            this.actTutorialChartOverview,
            this.actTutorialChartConfiguration,
            this.actTutorialBlockTrading,
            this.actTutorialChartIndicators,
            this.actTutorialChartTrading,
            this.actTutorialOtherQuotes,
            this.actTutorialOtherQuotesConfig});
      this.groupTutorials.Name = "groupTutorials";
      resources.ApplyResources(this.groupTutorials, "groupTutorials");
      // 
      // actTutorialDOMOverview
      // 
      this.actTutorialDOMOverview.Name = "actTutorialDOMOverview";
      resources.ApplyResources(this.actTutorialDOMOverview, "actTutorialDOMOverview");
      this.actTutorialDOMOverview.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialDOMSetup
      // 
      this.actTutorialDOMSetup.Name = "actTutorialDOMSetup";
      resources.ApplyResources(this.actTutorialDOMSetup, "actTutorialDOMSetup");
      this.actTutorialDOMSetup.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialDOMOrdering
      // 
      this.actTutorialDOMOrdering.Name = "actTutorialDOMOrdering";
      resources.ApplyResources(this.actTutorialDOMOrdering, "actTutorialDOMOrdering");
      this.actTutorialDOMOrdering.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialDOMOpening
      // 
      this.actTutorialDOMOpening.Name = "actTutorialDOMOpening";
      resources.ApplyResources(this.actTutorialDOMOpening, "actTutorialDOMOpening");
      this.actTutorialDOMOpening.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialDOMAdvOrders
      // 
      this.actTutorialDOMAdvOrders.Name = "actTutorialDOMAdvOrders";
      resources.ApplyResources(this.actTutorialDOMAdvOrders, "actTutorialDOMAdvOrders");
      this.actTutorialDOMAdvOrders.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialChartOpening
      // 
      this.actTutorialChartOpening.Name = "actTutorialChartOpening";
      resources.ApplyResources(this.actTutorialChartOpening, "actTutorialChartOpening");
      this.actTutorialChartOpening.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialChartOverview
      // 
      this.actTutorialChartOverview.Name = "actTutorialChartOverview";
      resources.ApplyResources(this.actTutorialChartOverview, "actTutorialChartOverview");
      this.actTutorialChartOverview.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialChartConfiguration
      // 
      this.actTutorialChartConfiguration.Name = "actTutorialChartConfiguration";
      resources.ApplyResources(this.actTutorialChartConfiguration, "actTutorialChartConfiguration");
      this.actTutorialChartConfiguration.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialBlockTrading
      // 
      this.actTutorialBlockTrading.Name = "actTutorialBlockTrading";
      resources.ApplyResources(this.actTutorialBlockTrading, "actTutorialBlockTrading");
      this.actTutorialBlockTrading.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialChartIndicators
      // 
      this.actTutorialChartIndicators.Name = "actTutorialChartIndicators";
      resources.ApplyResources(this.actTutorialChartIndicators, "actTutorialChartIndicators");
      this.actTutorialChartIndicators.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialChartTrading
      // 
      this.actTutorialChartTrading.Name = "actTutorialChartTrading";
      resources.ApplyResources(this.actTutorialChartTrading, "actTutorialChartTrading");
      this.actTutorialChartTrading.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialOtherQuotes
      // 
      this.actTutorialOtherQuotes.Name = "actTutorialOtherQuotes";
      resources.ApplyResources(this.actTutorialOtherQuotes, "actTutorialOtherQuotes");
      this.actTutorialOtherQuotes.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // actTutorialOtherQuotesConfig
      // 
      this.actTutorialOtherQuotesConfig.Name = "actTutorialOtherQuotesConfig";
      resources.ApplyResources(this.actTutorialOtherQuotesConfig, "actTutorialOtherQuotesConfig");
      this.actTutorialOtherQuotesConfig.Click += new System.EventHandler(this.actTutorialAction_Click);
      // 
      // groupTools
      // 
      this.groupTools.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actSoundAlerts,
            this.actPositionTasks,
            this.actAlertsManager,
            this.actShortcuts,
            this.actNotifyMail,
            this.actSymbolLookup,
            this.actCurSessions,
            this.actRollConfig,
            this.actContinuousContractRules,
            this.actMarketAnalysis});
      this.groupTools.Name = "groupTools";
      resources.ApplyResources(this.groupTools, "groupTools");
      // 
      // actSoundAlerts
      // 
      this.actSoundAlerts.Name = "actSoundAlerts";
      resources.ApplyResources(this.actSoundAlerts, "actSoundAlerts");
      this.actSoundAlerts.Click += new System.EventHandler(this.actSoundAlerts_Click);
      // 
      // actPositionTasks
      // 
      this.actPositionTasks.Name = "actPositionTasks";
      resources.ApplyResources(this.actPositionTasks, "actPositionTasks");
      this.actPositionTasks.Click += new System.EventHandler(this.actPositionTasks_Click);
      // 
      // actAlertsManager
      // 
      this.actAlertsManager.Name = "actAlertsManager";
      resources.ApplyResources(this.actAlertsManager, "actAlertsManager");
      this.actAlertsManager.Click += new System.EventHandler(this.actAlertsManager_Click);
      // 
      // actShortcuts
      // 
      this.actShortcuts.Name = "actShortcuts";
      resources.ApplyResources(this.actShortcuts, "actShortcuts");
      this.actShortcuts.Click += new System.EventHandler(this.actShortcuts_Click);
      // 
      // actNotifyMail
      // 
      this.actNotifyMail.Name = "actNotifyMail";
      resources.ApplyResources(this.actNotifyMail, "actNotifyMail");
      this.actNotifyMail.Click += new System.EventHandler(this.actNotifyMail_Click);
      // 
      // actSymbolLookup
      // 
      this.actSymbolLookup.IntroductionDate = new System.DateTime(2009, 11, 10, 16, 42, 5, 141);
      this.actSymbolLookup.Name = "actSymbolLookup";
      resources.ApplyResources(this.actSymbolLookup, "actSymbolLookup");
      this.actSymbolLookup.Click += new System.EventHandler(this.actSymbolLookup_Click);
      // 
      // actCurSessions
      // 
      this.actCurSessions.IntroductionDate = new System.DateTime(2011, 9, 15, 14, 58, 21, 907);
      this.actCurSessions.Name = "actCurSessions";
      resources.ApplyResources(this.actCurSessions, "actCurSessions");
      this.actCurSessions.Click += new System.EventHandler(this.actCurSessions_Click);
      // 
      // actRollConfig
      // 
      this.actRollConfig.IntroductionDate = new System.DateTime(2012, 5, 10, 12, 9, 3, 924);
      this.actRollConfig.Name = "actRollConfig";
      resources.ApplyResources(this.actRollConfig, "actRollConfig");
      this.actRollConfig.Click += new System.EventHandler(this.actRollConfig_Click);
      // 
      // actContinuousContractRules
      // 
      this.actContinuousContractRules.IntroductionDate = new System.DateTime(2012, 7, 17, 0, 0, 0, 0);
      this.actContinuousContractRules.Name = "actContinuousContractRules";
      resources.ApplyResources(this.actContinuousContractRules, "actContinuousContractRules");
      this.actContinuousContractRules.Click += new System.EventHandler(this.actContinuousContractRules_Click);
      // 
      // actMarketAnalysis
      // 
      this.actMarketAnalysis.IntroductionDate = new System.DateTime(2013, 10, 18, 23, 13, 44, 592);
      this.actMarketAnalysis.Name = "actMarketAnalysis";
      resources.ApplyResources(this.actMarketAnalysis, "actMarketAnalysis");
      this.actMarketAnalysis.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // groupWorkspaces
      // 
      this.groupWorkspaces.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actNewWorkspace,
            this.actOpenWorkspace,
            this.actSaveWorkspace,
            this.actSaveWorkspaceAs,
            this.actRestoreDefaultLayout,
            this.actDownloadWorkspace,
            this.actSendWorkspace,
            this.actActivateSnippingTool,
            this.actSaveAtClose});
      this.groupWorkspaces.Name = "groupWorkspaces";
      resources.ApplyResources(this.groupWorkspaces, "groupWorkspaces");
      // 
      // actNewWorkspace
      // 
      this.actNewWorkspace.IntroductionDate = new System.DateTime(2013, 8, 15, 11, 2, 7, 564);
      this.actNewWorkspace.Name = "actNewWorkspace";
      resources.ApplyResources(this.actNewWorkspace, "actNewWorkspace");
      this.actNewWorkspace.Click += new System.EventHandler(this.actNewWorkspace_Click);
      // 
      // actOpenWorkspace
      // 
      this.actOpenWorkspace.IntroductionDate = new System.DateTime(2013, 8, 14, 19, 6, 43, 212);
      this.actOpenWorkspace.Name = "actOpenWorkspace";
      resources.ApplyResources(this.actOpenWorkspace, "actOpenWorkspace");
      this.actOpenWorkspace.Click += new System.EventHandler(this.actOpenWorkspace_Click);
      // 
      // actSaveWorkspace
      // 
      this.actSaveWorkspace.IntroductionDate = new System.DateTime(2013, 8, 15, 10, 56, 58, 353);
      this.actSaveWorkspace.Name = "actSaveWorkspace";
      resources.ApplyResources(this.actSaveWorkspace, "actSaveWorkspace");
      this.actSaveWorkspace.Click += new System.EventHandler(this.actSaveWorkspace_Click);
      // 
      // actSaveWorkspaceAs
      // 
      this.actSaveWorkspaceAs.IntroductionDate = new System.DateTime(2013, 8, 15, 10, 58, 25, 793);
      this.actSaveWorkspaceAs.Name = "actSaveWorkspaceAs";
      resources.ApplyResources(this.actSaveWorkspaceAs, "actSaveWorkspaceAs");
      this.actSaveWorkspaceAs.Click += new System.EventHandler(this.actSaveWorkspaceAs_Click);
      // 
      // actRestoreDefaultLayout
      // 
      this.actRestoreDefaultLayout.IntroductionDate = new System.DateTime(2013, 8, 15, 11, 18, 28, 51);
      this.actRestoreDefaultLayout.Name = "actRestoreDefaultLayout";
      resources.ApplyResources(this.actRestoreDefaultLayout, "actRestoreDefaultLayout");
      this.actRestoreDefaultLayout.Click += new System.EventHandler(this.actRestoreDefaultLayout_Click);
      // 
      // actDownloadWorkspace
      // 
      this.actDownloadWorkspace.IntroductionDate = new System.DateTime(2013, 8, 15, 11, 29, 16, 680);
      this.actDownloadWorkspace.Name = "actDownloadWorkspace";
      resources.ApplyResources(this.actDownloadWorkspace, "actDownloadWorkspace");
      this.actDownloadWorkspace.Click += new System.EventHandler(this.actDownloadWorkspace_Click);
      // 
      // actSendWorkspace
      // 
      this.actSendWorkspace.IntroductionDate = new System.DateTime(2013, 8, 15, 13, 38, 21, 181);
      this.actSendWorkspace.Name = "actSendWorkspace";
      resources.ApplyResources(this.actSendWorkspace, "actSendWorkspace");
      this.actSendWorkspace.Click += new System.EventHandler(this.actSendWorkspace_Click);
      // 
      // actActivateSnippingTool
      // 
      this.actActivateSnippingTool.IntroductionDate = new System.DateTime(2013, 8, 15, 13, 41, 18, 52);
      this.actActivateSnippingTool.Name = "actActivateSnippingTool";
      resources.ApplyResources(this.actActivateSnippingTool, "actActivateSnippingTool");
      this.actActivateSnippingTool.Click += new System.EventHandler(this.actActivateSnippingTool_Click);
      // 
      // actSaveAtClose
      // 
      this.actSaveAtClose.Name = "actSaveAtClose";
      resources.ApplyResources(this.actSaveAtClose, "actSaveAtClose");
      this.actSaveAtClose.Click += new System.EventHandler(this.actSaveAtClose_Click);
      // 
      // groupResearchAndIdeas
      // 
      this.groupResearchAndIdeas.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actMarketInsider,
            this.actEconomicCalendar,
            this.actAutochartistCompletedPatterns,
            this.actAutochartistEmergingPatterns,
            this.actAutochartistTradeIdeas,
            this.actMarketCommentary,
            this.actFinancialNews});
      this.groupResearchAndIdeas.Name = "groupResearchAndIdeas";
      resources.ApplyResources(this.groupResearchAndIdeas, "groupResearchAndIdeas");
      // 
      // actMarketInsider
      // 
      this.actMarketInsider.IntroductionDate = new System.DateTime(2013, 8, 27, 19, 21, 8, 739);
      this.actMarketInsider.Name = "actMarketInsider";
      resources.ApplyResources(this.actMarketInsider, "actMarketInsider");
      this.actMarketInsider.Click += new System.EventHandler(this.actMarketInsider_Click);
      // 
      // actEconomicCalendar
      // 
      this.actEconomicCalendar.IntroductionDate = new System.DateTime(2013, 8, 20, 20, 32, 27, 0);
      this.actEconomicCalendar.Name = "actEconomicCalendar";
      resources.ApplyResources(this.actEconomicCalendar, "actEconomicCalendar");
      this.actEconomicCalendar.Click += new System.EventHandler(this.actEconomicCalendar_Click);
      // 
      // actAutochartistCompletedPatterns
      // 
      this.actAutochartistCompletedPatterns.IntroductionDate = new System.DateTime(2013, 8, 21, 6, 22, 9, 0);
      this.actAutochartistCompletedPatterns.Name = "actAutochartistCompletedPatterns";
      resources.ApplyResources(this.actAutochartistCompletedPatterns, "actAutochartistCompletedPatterns");
      this.actAutochartistCompletedPatterns.Visible = false;
      this.actAutochartistCompletedPatterns.Click += new System.EventHandler(this.actAutochartist_Click);
      // 
      // actAutochartistEmergingPatterns
      // 
      this.actAutochartistEmergingPatterns.IntroductionDate = new System.DateTime(2013, 8, 21, 6, 22, 16, 0);
      this.actAutochartistEmergingPatterns.Name = "actAutochartistEmergingPatterns";
      resources.ApplyResources(this.actAutochartistEmergingPatterns, "actAutochartistEmergingPatterns");
      this.actAutochartistEmergingPatterns.Visible = false;
      this.actAutochartistEmergingPatterns.Click += new System.EventHandler(this.actAutochartist_Click);
      // 
      // actAutochartistTradeIdeas
      // 
      this.actAutochartistTradeIdeas.IntroductionDate = new System.DateTime(2013, 8, 21, 6, 22, 20, 0);
      this.actAutochartistTradeIdeas.Name = "actAutochartistTradeIdeas";
      resources.ApplyResources(this.actAutochartistTradeIdeas, "actAutochartistTradeIdeas");
      this.actAutochartistTradeIdeas.Visible = false;
      this.actAutochartistTradeIdeas.Click += new System.EventHandler(this.actAutochartist_Click);
      // 
      // actMarketCommentary
      // 
      this.actMarketCommentary.IntroductionDate = new System.DateTime(2013, 10, 18, 21, 41, 49, 441);
      this.actMarketCommentary.Name = "actMarketCommentary";
      resources.ApplyResources(this.actMarketCommentary, "actMarketCommentary");
      this.actMarketCommentary.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // actFinancialNews
      // 
      this.actFinancialNews.IntroductionDate = new System.DateTime(2013, 10, 18, 21, 44, 43, 69);
      this.actFinancialNews.Name = "actFinancialNews";
      resources.ApplyResources(this.actFinancialNews, "actFinancialNews");
      this.actFinancialNews.Click += new System.EventHandler(this.actFinancialNews_Click);
      // 
      // groupGlobalSettings
      // 
      this.groupGlobalSettings.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actLoadSettings,
            this.actSaveSettings,
            this.actSaveSettingsAs});
      this.groupGlobalSettings.Name = "groupGlobalSettings";
      resources.ApplyResources(this.groupGlobalSettings, "groupGlobalSettings");
      // 
      // actLoadSettings
      // 
      this.actLoadSettings.IntroductionDate = new System.DateTime(2013, 9, 16, 15, 8, 0, 0);
      this.actLoadSettings.Name = "actLoadSettings";
      resources.ApplyResources(this.actLoadSettings, "actLoadSettings");
      this.actLoadSettings.Click += new System.EventHandler(this.actLoadSettings_Click);
      // 
      // actSaveSettings
      // 
      this.actSaveSettings.IntroductionDate = new System.DateTime(2013, 9, 16, 15, 9, 0, 0);
      this.actSaveSettings.Name = "actSaveSettings";
      resources.ApplyResources(this.actSaveSettings, "actSaveSettings");
      this.actSaveSettings.Click += new System.EventHandler(this.actSaveSettings_Click);
      // 
      // actSaveSettingsAs
      // 
      this.actSaveSettingsAs.IntroductionDate = new System.DateTime(2013, 9, 16, 15, 9, 0, 0);
      this.actSaveSettingsAs.Name = "actSaveSettingsAs";
      resources.ApplyResources(this.actSaveSettingsAs, "actSaveSettingsAs");
      this.actSaveSettingsAs.Click += new System.EventHandler(this.actSaveSettingsAs_Click);
      // 
      // groupTrading
      // 
      this.groupTrading.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actConfirmAndNotify,
            this.actNewWindow,
            this.actNewTab,
            this.actMarginCalculator,
            this.actStrategyManager,
            this.actPerformanceAnalyze,
            this.actAccountPLSummary,
            this.actWorkingOrders,
            this.actFilledOrders,
            this.actHypoMarginCalculator});
      this.groupTrading.Name = "groupTrading";
      resources.ApplyResources(this.groupTrading, "groupTrading");
      // 
      // actConfirmAndNotify
      // 
      this.actConfirmAndNotify.IntroductionDate = new System.DateTime(2013, 9, 27, 13, 34, 0, 0);
      this.actConfirmAndNotify.Name = "actConfirmAndNotify";
      resources.ApplyResources(this.actConfirmAndNotify, "actConfirmAndNotify");
      this.actConfirmAndNotify.Click += new System.EventHandler(this.actConfirmAndNotify_Click);
      // 
      // actNewWindow
      // 
      this.actNewWindow.IntroductionDate = new System.DateTime(2013, 10, 3, 8, 23, 24, 267);
      this.actNewWindow.Name = "actNewWindow";
      resources.ApplyResources(this.actNewWindow, "actNewWindow");
      this.actNewWindow.Click += new System.EventHandler(this.actNewWindow_Click);
      // 
      // actNewTab
      // 
      this.actNewTab.IntroductionDate = new System.DateTime(2013, 10, 3, 8, 23, 25, 77);
      this.actNewTab.Name = "actNewTab";
      resources.ApplyResources(this.actNewTab, "actNewTab");
      this.actNewTab.Click += new System.EventHandler(this.actNewTab_Click);
      // 
      // actMarginCalculator
      // 
      this.actMarginCalculator.IntroductionDate = new System.DateTime(2013, 10, 18, 20, 20, 36, 313);
      this.actMarginCalculator.Name = "actMarginCalculator";
      resources.ApplyResources(this.actMarginCalculator, "actMarginCalculator");
      this.actMarginCalculator.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // actStrategyManager
      // 
      this.actStrategyManager.IntroductionDate = new System.DateTime(2013, 10, 18, 20, 21, 8, 353);
      this.actStrategyManager.Name = "actStrategyManager";
      resources.ApplyResources(this.actStrategyManager, "actStrategyManager");
      this.actStrategyManager.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // actPerformanceAnalyze
      // 
      this.actPerformanceAnalyze.IntroductionDate = new System.DateTime(2013, 10, 18, 20, 29, 47, 5);
      this.actPerformanceAnalyze.Name = "actPerformanceAnalyze";
      resources.ApplyResources(this.actPerformanceAnalyze, "actPerformanceAnalyze");
      this.actPerformanceAnalyze.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // actAccountPLSummary
      // 
      this.actAccountPLSummary.IntroductionDate = new System.DateTime(2013, 10, 18, 22, 8, 25, 939);
      this.actAccountPLSummary.Name = "actAccountPLSummary";
      resources.ApplyResources(this.actAccountPLSummary, "actAccountPLSummary");
      this.actAccountPLSummary.Click += new System.EventHandler(this.actAccountPLSummary_Click);
      // 
      // actWorkingOrders
      // 
      this.actWorkingOrders.IntroductionDate = new System.DateTime(2013, 10, 18, 22, 16, 40, 64);
      this.actWorkingOrders.Name = "actWorkingOrders";
      resources.ApplyResources(this.actWorkingOrders, "actWorkingOrders");
      this.actWorkingOrders.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // actFilledOrders
      // 
      this.actFilledOrders.IntroductionDate = new System.DateTime(2013, 10, 18, 22, 18, 49, 465);
      this.actFilledOrders.Name = "actFilledOrders";
      resources.ApplyResources(this.actFilledOrders, "actFilledOrders");
      this.actFilledOrders.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // actHypoMarginCalculator
      // 
      this.actHypoMarginCalculator.IntroductionDate = new System.DateTime(2014, 2, 27, 11, 11, 38, 1);
      this.actHypoMarginCalculator.Name = "actHypoMarginCalculator";
      resources.ApplyResources(this.actHypoMarginCalculator, "actHypoMarginCalculator");
      this.actHypoMarginCalculator.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // groupChartsAndQuotes
      // 
      this.groupChartsAndQuotes.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actGlobalCrosshair,
            this.actSelectCrosshair,
            this.actNewChart,
            this.actNewQuoteBoard,
            this.actCustomIndicators,
            this.actCloseChartConfirmation});
      this.groupChartsAndQuotes.Name = "groupChartsAndQuotes";
      resources.ApplyResources(this.groupChartsAndQuotes, "groupChartsAndQuotes");
      // 
      // actGlobalCrosshair
      // 
      this.actGlobalCrosshair.IntroductionDate = new System.DateTime(2013, 9, 30, 14, 46, 0, 0);
      this.actGlobalCrosshair.Name = "actGlobalCrosshair";
      resources.ApplyResources(this.actGlobalCrosshair, "actGlobalCrosshair");
      this.actGlobalCrosshair.Click += new System.EventHandler(this.actGlobalCrosshair_Click);
      // 
      // actSelectCrosshair
      // 
      this.actSelectCrosshair.Checked = true;
      this.actSelectCrosshair.IntroductionDate = new System.DateTime(2013, 9, 30, 14, 47, 0, 0);
      this.actSelectCrosshair.Name = "actSelectCrosshair";
      resources.ApplyResources(this.actSelectCrosshair, "actSelectCrosshair");
      this.actSelectCrosshair.Click += new System.EventHandler(this.actSelectCrosshair_Click);
      // 
      // actNewChart
      // 
      this.actNewChart.IntroductionDate = new System.DateTime(2013, 10, 3, 9, 47, 41, 198);
      this.actNewChart.Name = "actNewChart";
      resources.ApplyResources(this.actNewChart, "actNewChart");
      this.actNewChart.Click += new System.EventHandler(this.actNewChart_Click);
      // 
      // actNewQuoteBoard
      // 
      this.actNewQuoteBoard.IntroductionDate = new System.DateTime(2013, 10, 3, 9, 47, 42, 298);
      this.actNewQuoteBoard.Name = "actNewQuoteBoard";
      resources.ApplyResources(this.actNewQuoteBoard, "actNewQuoteBoard");
      this.actNewQuoteBoard.Click += new System.EventHandler(this.actNewQuoteBoard_Click);
      // 
      // actCustomIndicators
      // 
      this.actCustomIndicators.IntroductionDate = new System.DateTime(2013, 10, 18, 22, 4, 59, 237);
      this.actCustomIndicators.Name = "actCustomIndicators";
      resources.ApplyResources(this.actCustomIndicators, "actCustomIndicators");
      this.actCustomIndicators.Click += new System.EventHandler(this.actClick_NewPanel);
      // 
      // actCloseChartConfirmation
      // 
      this.actCloseChartConfirmation.IntroductionDate = new System.DateTime(2016, 7, 14, 10, 4, 25, 615);
      this.actCloseChartConfirmation.Name = "actCloseChartConfirmation";
      resources.ApplyResources(this.actCloseChartConfirmation, "actCloseChartConfirmation");
      // 
      // actionList
      // 
      this.actionList.ActionGroups.Add(this.groupFile);
      this.actionList.ActionGroups.Add(this.groupOrders);
      this.actionList.ActionGroups.Add(this.groupAccount);
      this.actionList.ActionGroups.Add(this.groupReports);
      this.actionList.ActionGroups.Add(this.groupHelp);
      this.actionList.ActionGroups.Add(this.groupTutorials);
      this.actionList.ActionGroups.Add(this.groupTools);
      this.actionList.ActionGroups.Add(this.groupWorkspaces);
      this.actionList.ActionGroups.Add(this.groupResearchAndIdeas);
      this.actionList.ActionGroups.Add(this.groupGlobalSettings);
      this.actionList.ActionGroups.Add(this.groupTrading);
      this.actionList.ActionGroups.Add(this.groupChartsAndQuotes);
      this.actionList.DesignAtRuntime = false;
      this.actionList.Images = null;
      this.actionList.UpdateEnabled = true;
      this.actionList.Update += new System.EventHandler(this.actionList_Update);
      // 
      // connectionStatus1
      // 
      this.connectionStatus1.ConnectionItem = this.lbConnectionStatus;
      this.connectionStatus1.Green = null;
      this.connectionStatus1.Red = null;
      this.connectionStatus1.Yellow = null;
      // 
      // MainForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.workspaceContainer);
      this.Controls.Add(this.menuStrip1);
      this.Controls.Add(this.statusStrip1);
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "MainForm";
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.contextMenuStrip.ResumeLayout(false);
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
