using TORLAFEN.UI.Actions;

namespace TORLAFEN.API.UI.Chart
{
    partial class ChartPanel
    {
        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPanel));
            this.actChangeContract = new TORLAFEN.UI.Actions.Action();
            this.groupTORLAFEN = new TORLAFEN.UI.Actions.ActionGroup();
            this.actDOM = new TORLAFEN.UI.Actions.Action();
            this.actChartProfileSettings = new TORLAFEN.UI.Actions.Action();
            this.actAddContract = new TORLAFEN.UI.Actions.Action();
            this.actHistogram = new TORLAFEN.UI.Actions.Action();
            this.actLinkToQuotes = new TORLAFEN.UI.Actions.Action();
            this.groupTrading = new TORLAFEN.UI.Actions.ActionGroup();
            this.actSwitchMode = new TORLAFEN.UI.Actions.Action();
            this.actTracedOrders = new TORLAFEN.UI.Actions.Action();
            this.actOrderDisplaySettings = new TORLAFEN.UI.Actions.Action();
            this.actTradeModeSettings = new TORLAFEN.UI.Actions.Action();
            this.actAccount = new TORLAFEN.UI.Actions.Action();
            this.actBuyMKT = new TORLAFEN.UI.Actions.Action();
            this.actSellMKT = new TORLAFEN.UI.Actions.Action();
            this.actExitPos = new TORLAFEN.UI.Actions.Action();
            this.actReversePos = new TORLAFEN.UI.Actions.Action();
            this.actShowNumpad = new TORLAFEN.UI.Actions.Action();
            this.toolStripTrading = new TORLAFEN.UI.Layout.ToolStripUnhidden();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tbNumPad = new System.Windows.Forms.ToolStripButton();
            this.tsQtyEditor = new TORLAFEN.UI.Controls.ToolQtyEditor();
            this.tslPos = new System.Windows.Forms.ToolStripLabel();
            this.tstbPos = new System.Windows.Forms.ToolStripTextBox();
            this.tslPLCap = new System.Windows.Forms.ToolStripLabel();
            this.tstbPnL = new System.Windows.Forms.ToolStripTextBox();
            this.tsbBuyMKT = new System.Windows.Forms.ToolStripButton();
            this.tsbSellMKT = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolSeparator1 = new TORLAFEN.UI.Layout.ToolSeparator();
            this.toolButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.tsbStrategy = new TORLAFEN.UI.Layout.ToolSplitButton();
            this.actionListTrade = new TORLAFEN.UI.Actions.ActionList(this.components);
            this.groupTrade = new TORLAFEN.UI.Actions.ActionGroup();
            this.actCancelAll = new TORLAFEN.UI.Actions.Action();
            this.actCancelOffers = new TORLAFEN.UI.Actions.Action();
            this.actCancelBids = new TORLAFEN.UI.Actions.Action();
            this.groupSettings = new TORLAFEN.UI.Actions.ActionGroup();
            this.actExtOrderOptions = new TORLAFEN.UI.Actions.Action();
            this.actDisplaySettings = new TORLAFEN.UI.Actions.Action();
            this.actStrategy = new TORLAFEN.UI.Actions.Action();
            this.actAttachOrders = new TORLAFEN.UI.Actions.Action();
            this.actPnlMode = new TORLAFEN.UI.Actions.Action();
            this.contextMenuPnL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newQuotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newCustomIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.profileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllProfilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageProfilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.recentChartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomIntervalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.autoScrollToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightMarginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.loadMoreDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.showDataBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataBoxColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.selectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.minMaxPriceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.auToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freezeLimitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.allActiveIndicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indicatorTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tradeModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tradeModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingToolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customIndicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addContractToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alertsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orderDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tradeModeToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.torlaFenChartVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indicatorDefinitionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupHelp = new TORLAFEN.UI.Actions.ActionGroup();
            this.actHelpTORLAFENChartVideo = new TORLAFEN.UI.Actions.Action();
            this.actHelpTORLAFENTraderUserGuide = new TORLAFEN.UI.Actions.Action();
            this.actHelpIndicatorDefinitions = new TORLAFEN.UI.Actions.Action();
            this.actHelpContactUs = new TORLAFEN.UI.Actions.Action();
            this.actHelpAbout = new TORLAFEN.UI.Actions.Action();
            this.awcNumpad = new TORLAFEN.UI.AutoWindowController(this.components);
            this.groupFile = new TORLAFEN.UI.Actions.ActionGroup();
            this.actNewChart = new TORLAFEN.UI.Actions.Action();
            this.actNewQuotes = new TORLAFEN.UI.Actions.Action();
            this.actNewTab = new TORLAFEN.UI.Actions.Action();
            this.actClose = new TORLAFEN.UI.Actions.Action();
            this.actCloseAll = new TORLAFEN.UI.Actions.Action();
            this.actRecentCharts = new TORLAFEN.UI.Actions.Action();
            this.actToolbars = new TORLAFEN.UI.Actions.Action();
            this.actNewCustomIndicator = new TORLAFEN.UI.Actions.Action();
            this.actionListHistogram = new TORLAFEN.UI.Actions.ActionList(this.components);
            this.groupHistogram = new TORLAFEN.UI.Actions.ActionGroup();
            this.actGeneralProperties = new TORLAFEN.UI.Actions.Action();
            this.actSeriesProperties = new TORLAFEN.UI.Actions.Action();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHistogram = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.countDownTimer = new System.Windows.Forms.Timer(this.components);
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.splitHistogram.Panel1.SuspendLayout();
            this.splitHistogram.SuspendLayout();
            this.splitHistogramLeft.Panel2.SuspendLayout();
            this.splitHistogramLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.toolStripTrading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionListTrade)).BeginInit();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionListHistogram)).BeginInit();
            this.menuHistogram.SuspendLayout();
            this.SuspendLayout();
            //
            //splitContainer
            //
            this.splitContainer.Location = new System.Drawing.Point(0, 24);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer.Size = new System.Drawing.Size(800, 476);
            this.splitContainer.SplitterDistance = 501;
            this.splitContainer.SplitterWidth = 5;
            //
            //propertyGrid
            //
            this.propertyGrid.Margin = new System.Windows.Forms.Padding(4);
            this.propertyGrid.Size = new System.Drawing.Size(294, 455);
            //
            //chart
            //
            this.chart.Margin = new System.Windows.Forms.Padding(4);
            this.chart.Size = new System.Drawing.Size(501, 476);
            this.chart.ProfileChanged += new System.EventHandler(this.chart_ProfileChanged);
            this.chart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart_MouseMove);
            this.chart.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chart_KeyUp);
            this.chart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chart_MouseDown);
            this.chart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chart_MouseUp);
            this.chart.CustomMinMax += new TORLAFEN.Chart.Details.CustomMinMaxEvent(this.chart_CustomMinMax);
            this.chart.UpdateLastBar += new System.EventHandler(this.chart_UpdateLastBar);
            this.chart.GetToolTipText += new TORLAFEN.Chart.Details.GetToolTipTextDelegate(this.chart_GetToolTipText);
            this.chart.CustomPaint += new TORLAFEN.Chart.Details.CustomPaintEvent(this.chart_CustomPaint);
            this.chart.AxisPnLFormatter += new TORLAFEN.Chart.Details.FormatDelegate(this.chart_AxisPnLFormatter);
            //
            //splitHistogram
            //
            this.splitHistogram.Margin = new System.Windows.Forms.Padding(4);
            this.splitHistogram.Size = new System.Drawing.Size(501, 476);
            this.splitHistogram.SplitterWidth = 5;
            //
            //splitHistogramLeft
            //
            this.splitHistogramLeft.Margin = new System.Windows.Forms.Padding(4);
            this.splitHistogramLeft.Size = new System.Drawing.Size(501, 476);
            this.splitHistogramLeft.SplitterWidth = 5;
            //
            //actionList
            //
            this.actionList.ActionGroups.Add(this.groupFile);
            this.actionList.ActionGroups.Add(this.groupTORLAFEN);
            this.actionList.ActionGroups.Add(this.groupTrading);
            this.actionList.ActionGroups.Add(this.groupHelp);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            //
            //imageList
            //
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "");
            this.imageList.Images.SetKeyName(12, "");
            this.imageList.Images.SetKeyName(13, "");
            this.imageList.Images.SetKeyName(14, "");
            this.imageList.Images.SetKeyName(15, "");
            this.imageList.Images.SetKeyName(16, "");
            this.imageList.Images.SetKeyName(17, "");
            this.imageList.Images.SetKeyName(18, "");
            this.imageList.Images.SetKeyName(19, "");
            this.imageList.Images.SetKeyName(20, "");
            this.imageList.Images.SetKeyName(21, "");
            this.imageList.Images.SetKeyName(22, "");
            this.imageList.Images.SetKeyName(23, "");
            this.imageList.Images.SetKeyName(24, "");
            this.imageList.Images.SetKeyName(25, "");
            this.imageList.Images.SetKeyName(26, "");
            this.imageList.Images.SetKeyName(27, "");
            this.imageList.Images.SetKeyName(28, "Zoom Out.png");
            this.imageList.Images.SetKeyName(29, "Alerts.png");
            this.imageList.Images.SetKeyName(30, "Chart Bar.png");
            this.imageList.Images.SetKeyName(31, "Chart Line.png");
            this.imageList.Images.SetKeyName(32, "Clipboard.png");
            this.imageList.Images.SetKeyName(33, "Collapse Left");
            this.imageList.Images.SetKeyName(34, "Collapse Right");
            this.imageList.Images.SetKeyName(35, "Configuration Tools.png");
            this.imageList.Images.SetKeyName(36, "Configuration.png");
            this.imageList.Images.SetKeyName(37, "Copy.png");
            this.imageList.Images.SetKeyName(38, "Favorites.png");
            this.imageList.Images.SetKeyName(39, "Fit to Height.png");
            this.imageList.Images.SetKeyName(40, "Fit to Width.png");
            this.imageList.Images.SetKeyName(41, "Presentation.png");
            this.imageList.Images.SetKeyName(42, "Printer 3.png");
            this.imageList.Images.SetKeyName(43, "Refresh.png");
            this.imageList.Images.SetKeyName(44, "Save As.png");
            this.imageList.Images.SetKeyName(45, "Save.png");
            this.imageList.Images.SetKeyName(46, "Selection.png");
            this.imageList.Images.SetKeyName(47, "Symbol Delete.png");
            this.imageList.Images.SetKeyName(48, "Symbol Security.png");
            this.imageList.Images.SetKeyName(49, "Window Right Pane.png");
            this.imageList.Images.SetKeyName(50, "Window.png");
            this.imageList.Images.SetKeyName(51, "Zoom In.png");
            this.imageList.Images.SetKeyName(52, "Arrow Left.png");
            this.imageList.Images.SetKeyName(53, "Chat.png");
            this.imageList.Images.SetKeyName(54, "Alerts Add.png");
            this.imageList.Images.SetKeyName(55, "Alerts Edit.png");
            this.imageList.Images.SetKeyName(56, "Mouse.png");
            this.imageList.Images.SetKeyName(57, "RefreshDocViewHS.png");
            this.imageList.Images.SetKeyName(58, "frozen.PNG");
            this.imageList.Images.SetKeyName(59, "ohlc.bmp");
            this.imageList.Images.SetKeyName(60, "Chart Dot Add.png");
            this.imageList.Images.SetKeyName(61, "Chart Dot Help.png");
            this.imageList.Images.SetKeyName(62, "Display Edit.png");
            this.imageList.Images.SetKeyName(63, "Email Help.png");
            this.imageList.Images.SetKeyName(64, "Globe Help.png");
            this.imageList.Images.SetKeyName(65, "History Add.png");
            this.imageList.Images.SetKeyName(66, "Mouse Check.png");
            this.imageList.Images.SetKeyName(67, "Navigation 1 Up Right.png");
            this.imageList.Images.SetKeyName(68, "Navigation 2 Up Right.png");
            this.imageList.Images.SetKeyName(69, "PDA.png");
            this.imageList.Images.SetKeyName(70, "Photograph Help.png");
            this.imageList.Images.SetKeyName(71, "Tech Support Blue Help.png");
            this.imageList.Images.SetKeyName(72, "Window Add.png");
            this.imageList.Images.SetKeyName(73, "Favorites Check.png");
            this.imageList.Images.SetKeyName(74, "Favorites Refresh.png");
            this.imageList.Images.SetKeyName(75, "App.ico");
            //
            //actChangeContract
            //
            this.actChangeContract.ImageIndex = 35;
            this.actChangeContract.IntroductionDate = new System.DateTime(0L);
            this.actChangeContract.Name = "actChangeContract";
            this.actChangeContract.Text = "Contract...";
            this.actChangeContract.ToolTipText = "Select Contract";
            this.actChangeContract.Click += new System.EventHandler(this.actChangeContract_Click);
            //
            //groupTORLAFEN
            //
            this.groupTORLAFEN.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actChangeContract,
            this.actDOM,
            this.actChartProfileSettings,
            this.actAddContract,
            this.actHistogram,
            this.actLinkToQuotes});
            this.groupTORLAFEN.Name = "groupTORLAFEN";
            this.groupTORLAFEN.Text = "General";
            //
            //actDOM
            //
            this.actDOM.ImageIndex = 69;
            this.actDOM.IntroductionDate = new System.DateTime(0L);
            this.actDOM.Name = "actDOM";
            this.actDOM.Text = "DOM";
            this.actDOM.Click += new System.EventHandler(this.actDOM_Click);
            //
            //actChartProfileSettings
            //
            this.actChartProfileSettings.ImageIndex = 49;
            this.actChartProfileSettings.IntroductionDate = new System.DateTime(0L);
            this.actChartProfileSettings.Name = "actChartProfileSettings";
            this.actChartProfileSettings.Text = "Chart Profile";
            this.actChartProfileSettings.Click += new System.EventHandler(this.actChartProfileSettings_Click);
            //
            //actAddContract
            //
            this.actAddContract.Image = ((System.Drawing.Image)(resources.GetObject("actAddContract.Image")));
            this.actAddContract.IntroductionDate = new System.DateTime(0L);
            this.actAddContract.Name = "actAddContract";
            this.actAddContract.Text = "Add Contract...";
            this.actAddContract.ToolTipText = "Add additional contract to chart";
            this.actAddContract.Click += new System.EventHandler(this.actAddContract_Click);
            //
            //actHistogram
            //
            this.actHistogram.Image = global::TORLAFEN.API.UI.Properties.Resources.chartbar2;
            this.actHistogram.IntroductionDate = new System.DateTime(0L);
            this.actHistogram.Name = "actHistogram";
            this.actHistogram.Text = "Histogram";
            this.actHistogram.Click += new System.EventHandler(this.actHistogram_Click);
            //
            //actLinkToQuotes
            //
            this.actLinkToQuotes.Image = global::TORLAFEN.API.UI.Properties.Resources.infinity_icon;
            this.actLinkToQuotes.IntroductionDate = new System.DateTime(0L);
            this.actLinkToQuotes.Name = "actLinkToQuotes";
            this.actLinkToQuotes.Text = "Link To Quotes";
            this.actLinkToQuotes.Click += new System.EventHandler(this.actLinkToQuotes_Click);
            //
            //groupTrading
            //
            this.groupTrading.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actSwitchMode,
            this.actTracedOrders,
            this.actOrderDisplaySettings,
            this.actTradeModeSettings});
            this.groupTrading.Name = "groupTrading";
            this.groupTrading.Text = "Trading";
            //
            //actSwitchMode
            //
            this.actSwitchMode.ImageIndex = 56;
            this.actSwitchMode.IntroductionDate = new System.DateTime(0L);
            this.actSwitchMode.Name = "actSwitchMode";
            this.actSwitchMode.Text = "Trade Mode";
            this.actSwitchMode.Click += new System.EventHandler(this.actSwitchMode_Click);
            //
            //actTracedOrders
            //
            this.actTracedOrders.Image = ((System.Drawing.Image)(resources.GetObject("actTracedOrders.Image")));
            this.actTracedOrders.IntroductionDate = new System.DateTime(0L);
            this.actTracedOrders.Name = "actTracedOrders";
            this.actTracedOrders.Text = "Traced Orders...";
            this.actTracedOrders.Visible = false;
            this.actTracedOrders.Click += new System.EventHandler(this.actTracedOrders_Click);
            //
            //actOrderDisplaySettings
            //
            this.actOrderDisplaySettings.ImageIndex = 62;
            this.actOrderDisplaySettings.IntroductionDate = new System.DateTime(0L);
            this.actOrderDisplaySettings.Name = "actOrderDisplaySettings";
            this.actOrderDisplaySettings.Text = "Order Display";
            this.actOrderDisplaySettings.Click += new System.EventHandler(this.actOrderDisplaySettings_Click);
            //
            //actTradeModeSettings
            //
            this.actTradeModeSettings.ImageIndex = 66;
            this.actTradeModeSettings.IntroductionDate = new System.DateTime(0L);
            this.actTradeModeSettings.Name = "actTradeModeSettings";
            this.actTradeModeSettings.RefreshControlText = false;
            this.actTradeModeSettings.Text = "Trade Mode Preferences";
            this.actTradeModeSettings.ToolTipText = "Trade Mode Preferences";
            this.actTradeModeSettings.Click += new System.EventHandler(this.actTradeModeSettings_Click);
            //
            //actAccount
            //
            this.actAccount.HasCases = true;
            this.actAccount.ImageIndex = 53;
            this.actAccount.IntroductionDate = new System.DateTime(0L);
            this.actAccount.Name = "actAccount";
            this.actAccount.Text = "Account";
            this.actAccount.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actAccount_CaseClick);
            //
            //actBuyMKT
            //
            this.actBuyMKT.IntroductionDate = new System.DateTime(0L);
            this.actBuyMKT.Name = "actBuyMKT";
            this.actBuyMKT.Text = "Buy MKT";
            this.actBuyMKT.Click += new System.EventHandler(this.actBuyMKT_Click);
            //
            //actSellMKT
            //
            this.actSellMKT.IntroductionDate = new System.DateTime(0L);
            this.actSellMKT.Name = "actSellMKT";
            this.actSellMKT.Text = "Sell MKT";
            this.actSellMKT.Click += new System.EventHandler(this.actSellMKT_Click);
            //
            //actExitPos
            //
            this.actExitPos.IntroductionDate = new System.DateTime(0L);
            this.actExitPos.Name = "actExitPos";
            this.actExitPos.Text = "Exit";
            this.actExitPos.Click += new System.EventHandler(this.actExitPos_Click);
            //
            //actReversePos
            //
            this.actReversePos.ImageIndex = 71;
            this.actReversePos.IntroductionDate = new System.DateTime(0L);
            this.actReversePos.Name = "actReversePos";
            this.actReversePos.Text = "Reverse";
            this.actReversePos.Click += new System.EventHandler(this.actReversePos_Click);
            //
            //actShowNumpad
            //
            this.actShowNumpad.Image = global::TORLAFEN.API.UI.Properties.Resources.CalculatorHS;
            this.actShowNumpad.IntroductionDate = new System.DateTime(0L);
            this.actShowNumpad.Name = "actShowNumpad";
            this.actShowNumpad.Text = "Show Numpad";
            this.actShowNumpad.Click += new System.EventHandler(this.actShowNumpad_Click);
            //
            //toolStripTrading
            //
            this.toolStripTrading.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolStripTrading.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this.tbNumPad,
            this.tsQtyEditor,
            this.tslPos,
            this.tstbPos,
            this.tslPLCap,
            this.tstbPnL,
            this.tsbBuyMKT,
            this.tsbSellMKT,
            this.toolStripSeparator3,
            this.toolStripButton4,
            this.toolStripButton5,
            this.toolButton3,
            this.toolButton4,
            this.toolStripButton1,
            this.toolSeparator1,
            this.toolButton2,
            this.toolButton1,
            this.toolStripButton2,
            this.tsbStrategy});
            this.toolStripTrading.Location = new System.Drawing.Point(695, 0);
            this.toolStripTrading.Name = "toolStripTrading";
            this.toolStripTrading.Size = new System.Drawing.Size(105, 500);
            this.toolStripTrading.Stretch = true;
            this.toolStripTrading.TabIndex = 6;
            this.toolStripTrading.Text = "Trading";
            this.toolStripTrading.Visible = false;
            //
            //toolStripDropDownButton1
            //
            this.actionListTrade.SetAction(this.toolStripDropDownButton1, "actAccount");
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(102, 17);
            this.toolStripDropDownButton1.Text = "Account";
            this.toolStripDropDownButton1.ToolTipText = "Account";
            //
            //tbNumPad
            //
            this.actionListTrade.SetAction(this.tbNumPad, "actShowNumpad");
            this.tbNumPad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbNumPad.Image = ((System.Drawing.Image)(resources.GetObject("tbNumPad.Image")));
            this.tbNumPad.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tbNumPad.Name = "tbNumPad";
            this.tbNumPad.Size = new System.Drawing.Size(102, 20);
            this.tbNumPad.Text = "Show Numpad";
            this.tbNumPad.ToolTipText = "Show Numpad";
            //
            //tsQtyEditor
            //
            this.tsQtyEditor.AutoSize = false;
            this.tsQtyEditor.BackColor = System.Drawing.Color.Transparent;
            this.tsQtyEditor.Increment = 1;
            this.tsQtyEditor.Maximum = 100;
            this.tsQtyEditor.Name = "tsQtyEditor";
            this.tsQtyEditor.Size = new System.Drawing.Size(90, 22);
            this.tsQtyEditor.Text = "Show Numpad";
            this.tsQtyEditor.ToolTipText = "Show Numpad";
            this.tsQtyEditor.Value = 1;
            this.tsQtyEditor.Changed += new System.EventHandler(this.txtQty_TextChanged);
            this.tsQtyEditor.Click += new System.EventHandler(this.tsQtyEditor_Click);
            //
            //tslPos
            //
            this.tslPos.Name = "tslPos";
            this.tslPos.Size = new System.Drawing.Size(102, 13);
            this.tslPos.Text = "Pos:";
            //
            //tstbPos
            //
            this.tstbPos.AutoSize = false;
            this.tstbPos.BackColor = System.Drawing.SystemColors.Window;
            this.tstbPos.Name = "tstbPos";
            this.tstbPos.ReadOnly = true;
            this.tstbPos.Size = new System.Drawing.Size(99, 21);
            this.tstbPos.Text = "0";
            this.tstbPos.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            //tslPLCap
            //
            this.tslPLCap.Name = "tslPLCap";
            this.tslPLCap.Size = new System.Drawing.Size(102, 13);
            this.tslPLCap.Text = "Total P/L:";
            //
            //tstbPnL
            //
            this.tstbPnL.AutoSize = false;
            this.tstbPnL.BackColor = System.Drawing.SystemColors.Window;
            this.tstbPnL.Name = "tstbPnL";
            this.tstbPnL.ReadOnly = true;
            this.tstbPnL.Size = new System.Drawing.Size(99, 21);
            this.tstbPnL.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            //tsbBuyMKT
            //
            this.actionListTrade.SetAction(this.tsbBuyMKT, "actBuyMKT");
            this.tsbBuyMKT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbBuyMKT.Image = ((System.Drawing.Image)(resources.GetObject("tsbBuyMKT.Image")));
            this.tsbBuyMKT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBuyMKT.Name = "tsbBuyMKT";
            this.tsbBuyMKT.Size = new System.Drawing.Size(102, 17);
            this.tsbBuyMKT.Text = "Buy MKT";
            this.tsbBuyMKT.ToolTipText = "Buy MKT";
            //
            //tsbSellMKT
            //
            this.actionListTrade.SetAction(this.tsbSellMKT, "actSellMKT");
            this.tsbSellMKT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbSellMKT.Image = ((System.Drawing.Image)(resources.GetObject("tsbSellMKT.Image")));
            this.tsbSellMKT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSellMKT.Name = "tsbSellMKT";
            this.tsbSellMKT.Size = new System.Drawing.Size(102, 17);
            this.tsbSellMKT.Text = "Sell MKT";
            this.tsbSellMKT.ToolTipText = "Sell MKT";
            //
            //toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(102, 6);
            //
            //toolStripButton4
            //
            this.actionListTrade.SetAction(this.toolStripButton4, "actExitPos");
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(102, 17);
            this.toolStripButton4.Text = "Exit";
            this.toolStripButton4.ToolTipText = "Exit";
            //
            //toolStripButton5
            //
            this.actionListTrade.SetAction(this.toolStripButton5, "actReversePos");
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(102, 17);
            this.toolStripButton5.Text = "Reverse";
            this.toolStripButton5.ToolTipText = "Reverse";
            //
            //toolButton3
            //
            this.actionListTrade.SetAction(this.toolButton3, "actCancelOffers");
            this.toolButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolButton3.Image")));
            this.toolButton3.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolButton3.Name = "toolButton3";
            this.toolButton3.Size = new System.Drawing.Size(102, 17);
            this.toolButton3.Text = "Cxl Offers";
            this.toolButton3.ToolTipText = "Cxl Offers";
            //
            //toolButton4
            //
            this.actionListTrade.SetAction(this.toolButton4, "actCancelBids");
            this.toolButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolButton4.Image")));
            this.toolButton4.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolButton4.Name = "toolButton4";
            this.toolButton4.Size = new System.Drawing.Size(102, 17);
            this.toolButton4.Text = "Cxl Bids";
            this.toolButton4.ToolTipText = "Cxl Bids";
            //
            //toolStripButton1
            //
            this.actionListTrade.SetAction(this.toolStripButton1, "actCancelAll");
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(102, 17);
            this.toolStripButton1.Text = "Cancel All";
            this.toolStripButton1.ToolTipText = "Cancel All";
            //
            //toolSeparator1
            //
            this.toolSeparator1.Name = "toolSeparator1";
            this.toolSeparator1.Size = new System.Drawing.Size(102, 6);
            //
            //toolButton2
            //
            this.actionListTrade.SetAction(this.toolButton2, "actDisplaySettings");
            this.toolButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolButton2.Image")));
            this.toolButton2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolButton2.Name = "toolButton2";
            this.toolButton2.Size = new System.Drawing.Size(102, 20);
            this.toolButton2.Text = "Display Settings";
            this.toolButton2.ToolTipText = "Display Settings";
            //
            //toolButton1
            //
            this.actionListTrade.SetAction(this.toolButton1, "actExtOrderOptions");
            this.toolButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolButton1.Image")));
            this.toolButton1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolButton1.Name = "toolButton1";
            this.toolButton1.Size = new System.Drawing.Size(102, 20);
            this.toolButton1.Text = "Ext. Options";
            this.toolButton1.ToolTipText = "Show Extended Options";
            //
            //toolStripButton2
            //
            this.actionListTrade.SetAction(this.toolStripButton2, "actAttachOrders");
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(102, 20);
            this.toolStripButton2.Text = "Order Attaching";
            this.toolStripButton2.ToolTipText = "New order will be attaching to the nearest indicator or line";
            //
            //tsbStrategy
            //
            this.actionListTrade.SetAction(this.tsbStrategy, "actStrategy");
            this.tsbStrategy.Checked = false;
            this.tsbStrategy.Image = ((System.Drawing.Image)(resources.GetObject("tsbStrategy.Image")));
            this.tsbStrategy.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tsbStrategy.Name = "tsbStrategy";
            this.tsbStrategy.Size = new System.Drawing.Size(102, 20);
            this.tsbStrategy.Text = "Strategy";
            this.tsbStrategy.ToolTipText = "Strategy";
            //
            //actionListTrade
            //
            this.actionListTrade.ActionGroups.Add(this.groupTrade);
            this.actionListTrade.ActionGroups.Add(this.groupSettings);
            this.actionListTrade.DesignAtRuntime = false;
            this.actionListTrade.Images = this.imageList;
            this.actionListTrade.UpdateEnabled = true;
            //
            //groupTrade
            //
            this.groupTrade.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAccount,
            this.actBuyMKT,
            this.actSellMKT,
            this.actExitPos,
            this.actReversePos,
            this.actCancelAll,
            this.actShowNumpad,
            this.actCancelOffers,
            this.actCancelBids});
            this.groupTrade.Name = "groupTrade";
            this.groupTrade.Text = "Trade";
            //
            //actCancelAll
            //
            this.actCancelAll.IntroductionDate = new System.DateTime(0L);
            this.actCancelAll.Name = "actCancelAll";
            this.actCancelAll.Text = "Cancel All";
            this.actCancelAll.Click += new System.EventHandler(this.actCancelAll_Click);
            //
            //actCancelOffers
            //
            this.actCancelOffers.IntroductionDate = new System.DateTime(0L);
            this.actCancelOffers.Name = "actCancelOffers";
            this.actCancelOffers.Text = "Cxl Offers";
            this.actCancelOffers.Click += new System.EventHandler(this.actCancelOffers_Click);
            //
            //actCancelBids
            //
            this.actCancelBids.IntroductionDate = new System.DateTime(0L);
            this.actCancelBids.Name = "actCancelBids";
            this.actCancelBids.Text = "Cxl Bids";
            this.actCancelBids.Click += new System.EventHandler(this.actCancelBids_Click);
            //
            //groupSettings
            //
            this.groupSettings.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actExtOrderOptions,
            this.actDisplaySettings,
            this.actStrategy,
            this.actAttachOrders,
            this.actPnlMode});
            this.groupSettings.Name = "groupSettings";
            this.groupSettings.Text = "Settings";
            //
            //actExtOrderOptions
            //
            this.actExtOrderOptions.Image = global::TORLAFEN.API.UI.Properties.Resources.Configuration_Tools;
            this.actExtOrderOptions.IntroductionDate = new System.DateTime(0L);
            this.actExtOrderOptions.Name = "actExtOrderOptions";
            this.actExtOrderOptions.Text = "Ext. Options";
            this.actExtOrderOptions.ToolTipText = "Show Extended Options";
            this.actExtOrderOptions.Click += new System.EventHandler(this.actExtOrderOptions_Click);
            //
            //actDisplaySettings
            //
            this.actDisplaySettings.Image = global::TORLAFEN.API.UI.Properties.Resources.Config;
            this.actDisplaySettings.IntroductionDate = new System.DateTime(0L);
            this.actDisplaySettings.Name = "actDisplaySettings";
            this.actDisplaySettings.Text = "Display Settings";
            this.actDisplaySettings.Click += new System.EventHandler(this.actDisplaySettings_Click);
            //
            //actStrategy
            //
            this.actStrategy.AutoUsing = false;
            this.actStrategy.HasCases = true;
            this.actStrategy.Image = global::TORLAFEN.API.UI.Properties.Resources.Thumbs_Up;
            this.actStrategy.IntroductionDate = new System.DateTime(2008, 1, 25, 10, 23, 20, 812);
            this.actStrategy.Name = "actStrategy";
            this.actStrategy.SplitButton = true;
            this.actStrategy.Text = "Strategy";
            //
            //actAttachOrders
            //
            this.actAttachOrders.Image = ((System.Drawing.Image)(resources.GetObject("actAttachOrders.Image")));
            this.actAttachOrders.IntroductionDate = new System.DateTime(0L);
            this.actAttachOrders.Name = "actAttachOrders";
            this.actAttachOrders.Text = "Order Attaching";
            this.actAttachOrders.ToolTipText = "New order will be attaching to the nearest indicator or line";
            this.actAttachOrders.Click += new System.EventHandler(this.actAttachOrders_Click);
            //
            //actPnlMode
            //
            this.actPnlMode.HasCases = true;
            this.actPnlMode.IntroductionDate = new System.DateTime(0L);
            this.actPnlMode.Name = "actPnlMode";
            this.actPnlMode.Text = "P/L Show Mode";
            this.actPnlMode.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actPnlMode_CaseClick);
            //
            //contextMenuPnL
            //
            this.actionListTrade.SetAction(this.contextMenuPnL, "actPnlMode");
            this.contextMenuPnL.Name = "contextMenuPnL";
            this.contextMenuPnL.Size = new System.Drawing.Size(61, 4);
            //
            //menuStrip
            //
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.quotesToolStripMenuItem,
            this.tradeModeToolStripMenuItem,
            this.insertToolStripMenuItem,
            this.preferencesToolStripMenuItem,
            this.toolboxToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(800, 24);
            this.menuStrip.TabIndex = 7;
            this.menuStrip.Text = "menuStrip1";
            this.menuStrip.Visible = false;
            //
            //fileToolStripMenuItem
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newChartToolStripMenuItem,
            this.newQuotesToolStripMenuItem,
            this.newTabToolStripMenuItem,
            this.newCustomIndicatorToolStripMenuItem,
            this.toolStripMenuItem1,
            this.profileToolStripMenuItem,
            this.saveProfileToolStripMenuItem,
            this.saveAllProfilesToolStripMenuItem,
            this.manageProfilesToolStripMenuItem,
            this.toolStripMenuItem2,
            this.saveImageToolStripMenuItem,
            this.saveXMLToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.showTableToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripMenuItem3,
            this.recentChartsToolStripMenuItem,
            this.toolStripMenuItem4,
            this.closeToolStripMenuItem,
            this.closeAllToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            //
            //newChartToolStripMenuItem
            //
            this.actionList.SetAction(this.newChartToolStripMenuItem, "actNewChart");
            this.newChartToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newChartToolStripMenuItem.Image")));
            this.newChartToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(51)))));
            this.newChartToolStripMenuItem.Name = "newChartToolStripMenuItem";
            this.newChartToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.newChartToolStripMenuItem.Text = "New Chart";
            this.newChartToolStripMenuItem.ToolTipText = "New Chart";
            //
            //newQuotesToolStripMenuItem
            //
            this.actionList.SetAction(this.newQuotesToolStripMenuItem, "actNewQuotes");
            this.newQuotesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newQuotesToolStripMenuItem.Image")));
            this.newQuotesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.newQuotesToolStripMenuItem.Name = "newQuotesToolStripMenuItem";
            this.newQuotesToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.newQuotesToolStripMenuItem.Text = "New Quotes";
            this.newQuotesToolStripMenuItem.ToolTipText = "New Quotes";
            //
            //newTabToolStripMenuItem
            //
            this.actionList.SetAction(this.newTabToolStripMenuItem, "actNewTab");
            this.newTabToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newTabToolStripMenuItem.Image")));
            this.newTabToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(113)))), ((int)(((byte)(113)))), ((int)(((byte)(158)))));
            this.newTabToolStripMenuItem.Name = "newTabToolStripMenuItem";
            this.newTabToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.newTabToolStripMenuItem.Text = "New Tab";
            this.newTabToolStripMenuItem.ToolTipText = "New Tab";
            //
            //newCustomIndicatorToolStripMenuItem
            //
            this.actionList.SetAction(this.newCustomIndicatorToolStripMenuItem, "actNewCustomIndicator");
            this.newCustomIndicatorToolStripMenuItem.Name = "newCustomIndicatorToolStripMenuItem";
            this.newCustomIndicatorToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.newCustomIndicatorToolStripMenuItem.Text = "New Custom Indicator";
            this.newCustomIndicatorToolStripMenuItem.ToolTipText = "New Custom Indicator";
            //
            //toolStripMenuItem1
            //
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(188, 6);
            //
            //profileToolStripMenuItem
            //
            this.actionList.SetAction(this.profileToolStripMenuItem, "actApplyTemplate");
            this.profileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("profileToolStripMenuItem.Image")));
            this.profileToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.profileToolStripMenuItem.Name = "profileToolStripMenuItem";
            this.profileToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.profileToolStripMenuItem.Text = "Apply Template";
            this.profileToolStripMenuItem.ToolTipText = "Apply Template";
            //
            //saveProfileToolStripMenuItem
            //
            this.actionList.SetAction(this.saveProfileToolStripMenuItem, "actSaveProfile");
            this.saveProfileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveProfileToolStripMenuItem.Image")));
            this.saveProfileToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.saveProfileToolStripMenuItem.Name = "saveProfileToolStripMenuItem";
            this.saveProfileToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.saveProfileToolStripMenuItem.Text = "Save Template...";
            this.saveProfileToolStripMenuItem.ToolTipText = "Save Current Profile As Template";
            //
            //saveAllProfilesToolStripMenuItem
            //
            this.actionList.SetAction(this.saveAllProfilesToolStripMenuItem, "actSetDefaultProfile");
            this.saveAllProfilesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveAllProfilesToolStripMenuItem.Image")));
            this.saveAllProfilesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.saveAllProfilesToolStripMenuItem.Name = "saveAllProfilesToolStripMenuItem";
            this.saveAllProfilesToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.saveAllProfilesToolStripMenuItem.Text = "Save As Default...";
            this.saveAllProfilesToolStripMenuItem.ToolTipText = "Save Current Profile As Default Template";
            //
            //manageProfilesToolStripMenuItem
            //
            this.actionList.SetAction(this.manageProfilesToolStripMenuItem, "actManageProfiles");
            this.manageProfilesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("manageProfilesToolStripMenuItem.Image")));
            this.manageProfilesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.manageProfilesToolStripMenuItem.Name = "manageProfilesToolStripMenuItem";
            this.manageProfilesToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.manageProfilesToolStripMenuItem.Text = "Manage Templates...";
            this.manageProfilesToolStripMenuItem.ToolTipText = "Manage Templates";
            //
            //toolStripMenuItem2
            //
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(188, 6);
            //
            //saveImageToolStripMenuItem
            //
            this.actionList.SetAction(this.saveImageToolStripMenuItem, "actSaveImage");
            this.saveImageToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveImageToolStripMenuItem.Image")));
            this.saveImageToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.saveImageToolStripMenuItem.Text = "Save Image...";
            this.saveImageToolStripMenuItem.ToolTipText = "Save Image to File";
            //
            //saveXMLToolStripMenuItem
            //
            this.actionList.SetAction(this.saveXMLToolStripMenuItem, "actSaveXML");
            this.saveXMLToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveXMLToolStripMenuItem.Image")));
            this.saveXMLToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.saveXMLToolStripMenuItem.Name = "saveXMLToolStripMenuItem";
            this.saveXMLToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.saveXMLToolStripMenuItem.Text = "Save XML...";
            this.saveXMLToolStripMenuItem.ToolTipText = "Serialize to XML file";
            //
            //copyToolStripMenuItem
            //
            this.actionList.SetAction(this.copyToolStripMenuItem, "actCopyToClipboard");
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.ToolTipText = "Copy to Clipboard";
            //
            //showTableToolStripMenuItem
            //
            this.actionList.SetAction(this.showTableToolStripMenuItem, "actShowTable");
            this.showTableToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showTableToolStripMenuItem.Image")));
            this.showTableToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.showTableToolStripMenuItem.Name = "showTableToolStripMenuItem";
            this.showTableToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.showTableToolStripMenuItem.Text = "Show Table";
            this.showTableToolStripMenuItem.ToolTipText = "Show Table";
            //
            //printToolStripMenuItem
            //
            this.actionList.SetAction(this.printToolStripMenuItem, "actPrint");
            this.printToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripMenuItem.Image")));
            this.printToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.printToolStripMenuItem.Text = "Print...";
            this.printToolStripMenuItem.ToolTipText = "Print Chart";
            //
            //toolStripMenuItem3
            //
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(188, 6);
            //
            //recentChartsToolStripMenuItem
            //
            this.actionList.SetAction(this.recentChartsToolStripMenuItem, "actRecentCharts");
            this.recentChartsToolStripMenuItem.Name = "recentChartsToolStripMenuItem";
            this.recentChartsToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.recentChartsToolStripMenuItem.Text = "Recent";
            this.recentChartsToolStripMenuItem.ToolTipText = "Recent";
            //
            //toolStripMenuItem4
            //
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(188, 6);
            //
            //closeToolStripMenuItem
            //
            this.actionList.SetAction(this.closeToolStripMenuItem, "actClose");
            this.closeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("closeToolStripMenuItem.Image")));
            this.closeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.ToolTipText = "Close";
            //
            //closeAllToolStripMenuItem
            //
            this.actionList.SetAction(this.closeAllToolStripMenuItem, "actCloseAll");
            this.closeAllToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("closeAllToolStripMenuItem.Image")));
            this.closeAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.closeAllToolStripMenuItem.Text = "Close All";
            this.closeAllToolStripMenuItem.ToolTipText = "Close All";
            //
            //viewToolStripMenuItem
            //
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomIntervalToolStripMenuItem,
            this.zoomToolStripMenuItem,
            this.zoomInToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.toolStripMenuItem5,
            this.autoScrollToolStripMenuItem,
            this.rightMarginToolStripMenuItem,
            this.toolStripMenuItem6,
            this.toolbarsToolStripMenuItem,
            this.toolStripMenuItem7,
            this.loadMoreDataToolStripMenuItem,
            this.toolStripMenuItem8,
            this.showDataBoxToolStripMenuItem,
            this.dataBoxColumnsToolStripMenuItem,
            this.toolStripMenuItem9,
            this.selectionToolStripMenuItem,
            this.minMaxPriceToolStripMenuItem,
            this.toolStripMenuItem12,
            this.allActiveIndicatorsToolStripMenuItem,
            this.indicatorTreeToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "View";
            //
            //zoomIntervalToolStripMenuItem
            //
            this.actionList.SetAction(this.zoomIntervalToolStripMenuItem, "actZoomInterval");
            this.zoomIntervalToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("zoomIntervalToolStripMenuItem.Image")));
            this.zoomIntervalToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zoomIntervalToolStripMenuItem.Name = "zoomIntervalToolStripMenuItem";
            this.zoomIntervalToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.zoomIntervalToolStripMenuItem.Text = "Zoom Interval";
            this.zoomIntervalToolStripMenuItem.ToolTipText = "Zoom Interval";
            //
            //zoomToolStripMenuItem
            //
            this.actionList.SetAction(this.zoomToolStripMenuItem, "actZoomPercents");
            this.zoomToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("zoomToolStripMenuItem.Image")));
            this.zoomToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.zoomToolStripMenuItem.Text = "Zoom %";
            this.zoomToolStripMenuItem.ToolTipText = "Zoom a part of loaded history";
            //
            //zoomInToolStripMenuItem
            //
            this.actionList.SetAction(this.zoomInToolStripMenuItem, "actZoomIn");
            this.zoomInToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("zoomInToolStripMenuItem.Image")));
            this.zoomInToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            this.zoomInToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.zoomInToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.zoomInToolStripMenuItem.Text = "Zoom In";
            this.zoomInToolStripMenuItem.ToolTipText = "Zoom In";
            //
            //zoomOutToolStripMenuItem
            //
            this.actionList.SetAction(this.zoomOutToolStripMenuItem, "actZoomOut");
            this.zoomOutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("zoomOutToolStripMenuItem.Image")));
            this.zoomOutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
            this.zoomOutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.zoomOutToolStripMenuItem.Text = "Zoom Out";
            this.zoomOutToolStripMenuItem.ToolTipText = "Zoom Out";
            //
            //toolStripMenuItem5
            //
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(177, 6);
            //
            //autoScrollToolStripMenuItem
            //
            this.actionList.SetAction(this.autoScrollToolStripMenuItem, "actAutoScroll");
            this.autoScrollToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("autoScrollToolStripMenuItem.Image")));
            this.autoScrollToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.autoScrollToolStripMenuItem.Name = "autoScrollToolStripMenuItem";
            this.autoScrollToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.autoScrollToolStripMenuItem.Text = "Lock Latest Bar";
            this.autoScrollToolStripMenuItem.ToolTipText = "Lock Latest Bar";
            //
            //rightMarginToolStripMenuItem
            //
            this.actionList.SetAction(this.rightMarginToolStripMenuItem, "actOffset");
            this.rightMarginToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("rightMarginToolStripMenuItem.Image")));
            this.rightMarginToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.rightMarginToolStripMenuItem.Name = "rightMarginToolStripMenuItem";
            this.rightMarginToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.rightMarginToolStripMenuItem.Text = "Right Margin";
            this.rightMarginToolStripMenuItem.ToolTipText = "Right Margin";
            //
            //toolStripMenuItem6
            //
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(177, 6);
            //
            //toolbarsToolStripMenuItem
            //
            this.actionList.SetAction(this.toolbarsToolStripMenuItem, "actToolbars");
            this.toolbarsToolStripMenuItem.Name = "toolbarsToolStripMenuItem";
            this.toolbarsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.toolbarsToolStripMenuItem.Text = "Toolbars";
            this.toolbarsToolStripMenuItem.ToolTipText = "Toolbars";
            //
            //toolStripMenuItem7
            //
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(177, 6);
            //
            //loadMoreDataToolStripMenuItem
            //
            this.actionList.SetAction(this.loadMoreDataToolStripMenuItem, "actLoadAdditionally");
            this.loadMoreDataToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("loadMoreDataToolStripMenuItem.Image")));
            this.loadMoreDataToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.loadMoreDataToolStripMenuItem.Name = "loadMoreDataToolStripMenuItem";
            this.loadMoreDataToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.loadMoreDataToolStripMenuItem.Text = "Load More Data";
            this.loadMoreDataToolStripMenuItem.ToolTipText = "Load More Data";
            //
            //toolStripMenuItem8
            //
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(177, 6);
            //
            //showDataBoxToolStripMenuItem
            //
            this.actionList.SetAction(this.showDataBoxToolStripMenuItem, "actDBVisible");
            this.showDataBoxToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showDataBoxToolStripMenuItem.Image")));
            this.showDataBoxToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.showDataBoxToolStripMenuItem.Name = "showDataBoxToolStripMenuItem";
            this.showDataBoxToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.showDataBoxToolStripMenuItem.Text = "Show Data Box";
            this.showDataBoxToolStripMenuItem.ToolTipText = "Show Data Box";
            //
            //dataBoxColumnsToolStripMenuItem
            //
            this.actionList.SetAction(this.dataBoxColumnsToolStripMenuItem, "actDBColumns");
            this.dataBoxColumnsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("dataBoxColumnsToolStripMenuItem.Image")));
            this.dataBoxColumnsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.dataBoxColumnsToolStripMenuItem.Name = "dataBoxColumnsToolStripMenuItem";
            this.dataBoxColumnsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.dataBoxColumnsToolStripMenuItem.Text = "Data Box Columns";
            this.dataBoxColumnsToolStripMenuItem.ToolTipText = "Count of columns in Data Box";
            //
            //toolStripMenuItem9
            //
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(177, 6);
            //
            //selectionToolStripMenuItem
            //
            this.actionList.SetAction(this.selectionToolStripMenuItem, "actSelection");
            this.selectionToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("selectionToolStripMenuItem.Image")));
            this.selectionToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(14)))), ((int)(((byte)(24)))), ((int)(((byte)(94)))));
            this.selectionToolStripMenuItem.Name = "selectionToolStripMenuItem";
            this.selectionToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.selectionToolStripMenuItem.Text = "Selection";
            this.selectionToolStripMenuItem.ToolTipText = "Selection";
            //
            //minMaxPriceToolStripMenuItem
            //
            this.minMaxPriceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.auToolStripMenuItem,
            this.freezeLimitsToolStripMenuItem});
            this.minMaxPriceToolStripMenuItem.Name = "minMaxPriceToolStripMenuItem";
            this.minMaxPriceToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.minMaxPriceToolStripMenuItem.Text = "Min/Max Price";
            //
            //auToolStripMenuItem
            //
            this.actionList.SetAction(this.auToolStripMenuItem, "actAutoLimits");
            this.auToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("auToolStripMenuItem.Image")));
            this.auToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(81)))), ((int)(((byte)(111)))), ((int)(((byte)(162)))));
            this.auToolStripMenuItem.Name = "auToolStripMenuItem";
            this.auToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.auToolStripMenuItem.Text = "Auto Min/Max Price";
            this.auToolStripMenuItem.ToolTipText = "Auto Min/Max Price";
            //
            //freezeLimitsToolStripMenuItem
            //
            this.actionList.SetAction(this.freezeLimitsToolStripMenuItem, "actFreeze");
            this.freezeLimitsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("freezeLimitsToolStripMenuItem.Image")));
            this.freezeLimitsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.freezeLimitsToolStripMenuItem.Name = "freezeLimitsToolStripMenuItem";
            this.freezeLimitsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.freezeLimitsToolStripMenuItem.Text = "Freeze Min/Max Price";
            this.freezeLimitsToolStripMenuItem.ToolTipText = "Freeze Current Limits";
            //
            //toolStripMenuItem12
            //
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(177, 6);
            //
            //allActiveIndicatorsToolStripMenuItem
            //
            this.actionList.SetAction(this.allActiveIndicatorsToolStripMenuItem, "actSeriesList");
            this.allActiveIndicatorsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("allActiveIndicatorsToolStripMenuItem.Image")));
            this.allActiveIndicatorsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.allActiveIndicatorsToolStripMenuItem.Name = "allActiveIndicatorsToolStripMenuItem";
            this.allActiveIndicatorsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.allActiveIndicatorsToolStripMenuItem.Text = "All Active Indicators";
            this.allActiveIndicatorsToolStripMenuItem.ToolTipText = "Show Indicator List Dialog";
            //
            //indicatorTreeToolStripMenuItem
            //
            this.actionList.SetAction(this.indicatorTreeToolStripMenuItem, "actIndicatorTree");
            this.indicatorTreeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("indicatorTreeToolStripMenuItem.Image")));
            this.indicatorTreeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.indicatorTreeToolStripMenuItem.Name = "indicatorTreeToolStripMenuItem";
            this.indicatorTreeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.indicatorTreeToolStripMenuItem.Text = "Indicator Tree";
            this.indicatorTreeToolStripMenuItem.ToolTipText = "Indicator Tree";
            //
            //quotesToolStripMenuItem
            //
            this.quotesToolStripMenuItem.Name = "quotesToolStripMenuItem";
            this.quotesToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.quotesToolStripMenuItem.Text = "Quotes";
            //
            //tradeModeToolStripMenuItem
            //
            this.tradeModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tradeModeToolStripMenuItem1});
            this.tradeModeToolStripMenuItem.Name = "tradeModeToolStripMenuItem";
            this.tradeModeToolStripMenuItem.Size = new System.Drawing.Size(76, 20);
            this.tradeModeToolStripMenuItem.Text = "Trade Mode";
            //
            //tradeModeToolStripMenuItem1
            //
            this.actionList.SetAction(this.tradeModeToolStripMenuItem1, "actSwitchMode");
            this.tradeModeToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("tradeModeToolStripMenuItem1.Image")));
            this.tradeModeToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tradeModeToolStripMenuItem1.Name = "tradeModeToolStripMenuItem1";
            this.tradeModeToolStripMenuItem1.Size = new System.Drawing.Size(142, 22);
            this.tradeModeToolStripMenuItem1.Text = "Trade Mode";
            this.tradeModeToolStripMenuItem1.ToolTipText = "Trade Mode";
            //
            //insertToolStripMenuItem
            //
            this.insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.drawingToolsToolStripMenuItem,
            this.indicatorsToolStripMenuItem,
            this.customIndicatorsToolStripMenuItem,
            this.addContractToolStripMenuItem,
            this.alertsToolStripMenuItem1});
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.insertToolStripMenuItem.Text = "Insert";
            //
            //drawingToolsToolStripMenuItem
            //
            this.actionList.SetAction(this.drawingToolsToolStripMenuItem, "actDrawingTools");
            this.drawingToolsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("drawingToolsToolStripMenuItem.Image")));
            this.drawingToolsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.drawingToolsToolStripMenuItem.Name = "drawingToolsToolStripMenuItem";
            this.drawingToolsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.drawingToolsToolStripMenuItem.Text = "Drawing Tools";
            this.drawingToolsToolStripMenuItem.ToolTipText = "Drawing Tools";
            //
            //indicatorsToolStripMenuItem
            //
            this.actionList.SetAction(this.indicatorsToolStripMenuItem, "actIndicatorMenuTree");
            this.indicatorsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("indicatorsToolStripMenuItem.Image")));
            this.indicatorsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.indicatorsToolStripMenuItem.Name = "indicatorsToolStripMenuItem";
            this.indicatorsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.indicatorsToolStripMenuItem.Text = "Indicators";
            this.indicatorsToolStripMenuItem.ToolTipText = "Indicators";
            //
            //customIndicatorsToolStripMenuItem
            //
            this.actionList.SetAction(this.customIndicatorsToolStripMenuItem, "actCustomIndicators");
            this.customIndicatorsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("customIndicatorsToolStripMenuItem.Image")));
            this.customIndicatorsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.customIndicatorsToolStripMenuItem.Name = "customIndicatorsToolStripMenuItem";
            this.customIndicatorsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.customIndicatorsToolStripMenuItem.Text = "Custom Indicators";
            this.customIndicatorsToolStripMenuItem.ToolTipText = "Custom Indicators";
            //
            //addContractToolStripMenuItem
            //
            this.actionList.SetAction(this.addContractToolStripMenuItem, "actAddContract");
            this.addContractToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addContractToolStripMenuItem.Image")));
            this.addContractToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.addContractToolStripMenuItem.Name = "addContractToolStripMenuItem";
            this.addContractToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.addContractToolStripMenuItem.Text = "Add Contract...";
            this.addContractToolStripMenuItem.ToolTipText = "Add additional contract to chart";
            //
            //alertsToolStripMenuItem1
            //
            this.actionList.SetAction(this.alertsToolStripMenuItem1, "actAlertList");
            this.alertsToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("alertsToolStripMenuItem1.Image")));
            this.alertsToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.alertsToolStripMenuItem1.Name = "alertsToolStripMenuItem1";
            this.alertsToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.alertsToolStripMenuItem1.Text = "Alert List...";
            this.alertsToolStripMenuItem1.ToolTipText = "Alert List...";
            //
            //preferencesToolStripMenuItem
            //
            this.preferencesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartProfileToolStripMenuItem,
            this.orderDisplayToolStripMenuItem,
            this.tradeModeToolStripMenuItem3});
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(77, 20);
            this.preferencesToolStripMenuItem.Text = "Preferences";
            //
            //chartProfileToolStripMenuItem
            //
            this.actionList.SetAction(this.chartProfileToolStripMenuItem, "actChartProfileSettings");
            this.chartProfileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("chartProfileToolStripMenuItem.Image")));
            this.chartProfileToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.chartProfileToolStripMenuItem.Name = "chartProfileToolStripMenuItem";
            this.chartProfileToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.chartProfileToolStripMenuItem.Text = "Chart Profile";
            this.chartProfileToolStripMenuItem.ToolTipText = "Chart Profile";
            //
            //orderDisplayToolStripMenuItem
            //
            this.actionList.SetAction(this.orderDisplayToolStripMenuItem, "actOrderDisplaySettings");
            this.orderDisplayToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("orderDisplayToolStripMenuItem.Image")));
            this.orderDisplayToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(234)))), ((int)(((byte)(234)))));
            this.orderDisplayToolStripMenuItem.Name = "orderDisplayToolStripMenuItem";
            this.orderDisplayToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.orderDisplayToolStripMenuItem.Text = "Order Display";
            this.orderDisplayToolStripMenuItem.ToolTipText = "Order Display";
            //
            //tradeModeToolStripMenuItem3
            //
            this.actionList.SetAction(this.tradeModeToolStripMenuItem3, "actTradeModeSettings");
            this.tradeModeToolStripMenuItem3.Image = ((System.Drawing.Image)(resources.GetObject("tradeModeToolStripMenuItem3.Image")));
            this.tradeModeToolStripMenuItem3.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tradeModeToolStripMenuItem3.Name = "tradeModeToolStripMenuItem3";
            this.tradeModeToolStripMenuItem3.Size = new System.Drawing.Size(150, 22);
            this.tradeModeToolStripMenuItem3.Text = "Trade Mode";
            this.tradeModeToolStripMenuItem3.ToolTipText = "Trade Mode Preferences";
            this.tradeModeToolStripMenuItem3.Click += new System.EventHandler(this.tradeModeToolStripMenuItem3_Click);
            //
            //toolboxToolStripMenuItem
            //
            this.toolboxToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.torlaFenChartVideoToolStripMenuItem,
            this.userGuideToolStripMenuItem,
            this.indicatorDefinitionsToolStripMenuItem});
            this.toolboxToolStripMenuItem.Name = "toolboxToolStripMenuItem";
            this.toolboxToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.toolboxToolStripMenuItem.Text = "Toolbox";
            //
            //torlaFenChartVideoToolStripMenuItem
            //
            this.actionList.SetAction(this.torlaFenChartVideoToolStripMenuItem, "actHelpTORLAFENChartVideo");
            this.torlaFenChartVideoToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("torlaFenChartVideoToolStripMenuItem.Image")));
            this.torlaFenChartVideoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(22)))));
            this.torlaFenChartVideoToolStripMenuItem.Name = "torlaFenChartVideoToolStripMenuItem";
            this.torlaFenChartVideoToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.torlaFenChartVideoToolStripMenuItem.Text = "TORLAFEN Chart Video";
            this.torlaFenChartVideoToolStripMenuItem.ToolTipText = "TORLAFEN Chart Video";
            //
            //userGuideToolStripMenuItem
            //
            this.actionList.SetAction(this.userGuideToolStripMenuItem, "actHelpTORLAFENTraderUserGuide");
            this.userGuideToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("userGuideToolStripMenuItem.Image")));
            this.userGuideToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.userGuideToolStripMenuItem.Name = "userGuideToolStripMenuItem";
            this.userGuideToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.userGuideToolStripMenuItem.Text = "TORLAFEN Trader User Guide";
            this.userGuideToolStripMenuItem.ToolTipText = "TORLAFEN Trader User Guide";
            //
            //indicatorDefinitionsToolStripMenuItem
            //
            this.actionList.SetAction(this.indicatorDefinitionsToolStripMenuItem, "actHelpIndicatorDefinitions");
            this.indicatorDefinitionsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("indicatorDefinitionsToolStripMenuItem.Image")));
            this.indicatorDefinitionsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(113)))), ((int)(((byte)(113)))), ((int)(((byte)(158)))));
            this.indicatorDefinitionsToolStripMenuItem.Name = "indicatorDefinitionsToolStripMenuItem";
            this.indicatorDefinitionsToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.indicatorDefinitionsToolStripMenuItem.Text = "Indicator Definitions";
            this.indicatorDefinitionsToolStripMenuItem.ToolTipText = "Indicator Definitions";
            //
            //helpToolStripMenuItem
            //
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contactUsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            //
            //contactUsToolStripMenuItem
            //
            this.actionList.SetAction(this.contactUsToolStripMenuItem, "actHelpContactUs");
            this.contactUsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("contactUsToolStripMenuItem.Image")));
            this.contactUsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.contactUsToolStripMenuItem.Name = "contactUsToolStripMenuItem";
            this.contactUsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.contactUsToolStripMenuItem.Text = "Contact Us";
            this.contactUsToolStripMenuItem.ToolTipText = "Contact Us";
            //
            //aboutToolStripMenuItem
            //
            this.actionList.SetAction(this.aboutToolStripMenuItem, "actHelpAbout");
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
            this.aboutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.ToolTipText = "About";
            //
            //groupHelp
            //
            this.groupHelp.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actHelpTORLAFENChartVideo,
            this.actHelpTORLAFENTraderUserGuide,
            this.actHelpIndicatorDefinitions,
            this.actHelpContactUs,
            this.actHelpAbout});
            this.groupHelp.Name = "groupHelp";
            this.groupHelp.Text = "Help";
            //
            //actHelpTORLAFENChartVideo
            //
            this.actHelpTORLAFENChartVideo.ImageIndex = 70;
            this.actHelpTORLAFENChartVideo.IntroductionDate = new System.DateTime(0L);
            this.actHelpTORLAFENChartVideo.Name = "actHelpTORLAFENChartVideo";
            this.actHelpTORLAFENChartVideo.Text = "TORLAFEN Chart Video";
            this.actHelpTORLAFENChartVideo.Click += new System.EventHandler(this.actHelpTORLAFENChartVideo_Click);
            //
            //actHelpTORLAFENTraderUserGuide
            //
            this.actHelpTORLAFENTraderUserGuide.ImageIndex = 64;
            this.actHelpTORLAFENTraderUserGuide.IntroductionDate = new System.DateTime(0L);
            this.actHelpTORLAFENTraderUserGuide.Name = "actHelpTORLAFENTraderUserGuide";
            this.actHelpTORLAFENTraderUserGuide.Text = "TORLAFEN Trader User Guide";
            this.actHelpTORLAFENTraderUserGuide.Click += new System.EventHandler(this.actHelpTORLAFENTraderUserGuide_Click);
            //
            //actHelpIndicatorDefinitions
            //
            this.actHelpIndicatorDefinitions.ImageIndex = 61;
            this.actHelpIndicatorDefinitions.IntroductionDate = new System.DateTime(0L);
            this.actHelpIndicatorDefinitions.Name = "actHelpIndicatorDefinitions";
            this.actHelpIndicatorDefinitions.Text = "Indicator Definitions";
            this.actHelpIndicatorDefinitions.Click += new System.EventHandler(this.actHelpIndicatorDefinitions_Click);
            //
            //actHelpContactUs
            //
            this.actHelpContactUs.ImageIndex = 71;
            this.actHelpContactUs.IntroductionDate = new System.DateTime(0L);
            this.actHelpContactUs.Name = "actHelpContactUs";
            this.actHelpContactUs.Text = "Contact Us";
            this.actHelpContactUs.Click += new System.EventHandler(this.actHelpContactUs_Click);
            //
            //actHelpAbout
            //
            this.actHelpAbout.IntroductionDate = new System.DateTime(0L);
            this.actHelpAbout.Name = "actHelpAbout";
            this.actHelpAbout.Text = "About";
            this.actHelpAbout.Click += new System.EventHandler(this.actHelpAbout_Click);
            //
            //awcNumpad
            //
            this.awcNumpad.Alignment = System.Drawing.ContentAlignment.TopLeft;
            this.awcNumpad.AutoClose = false;
            this.awcNumpad.AutoPopup = false;
            this.awcNumpad.Caption = "Quantity";
            this.awcNumpad.Content = typeof(TORLAFEN.API.UI.Controls.NumberPad);
            this.awcNumpad.Controlled = this;
            this.awcNumpad.EnterEsc = false;
            this.awcNumpad.InitialDelay = 200;
            this.awcNumpad.OutsideInterval = 500;
            this.awcNumpad.ControlDestroyed += new TORLAFEN.UI.AutoWindowController.PoppedControlEvent(this.awcNumpad_ControlDestroyed);
            //
            //groupFile
            //
            this.groupFile.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actNewChart,
            this.actNewQuotes,
            this.actNewTab,
            this.actClose,
            this.actCloseAll,
            this.actRecentCharts,
            this.actToolbars,
            this.actNewCustomIndicator});
            this.groupFile.Name = "groupFile";
            this.groupFile.Text = "File";
            //
            //actNewChart
            //
            this.actNewChart.ImageIndex = 72;
            this.actNewChart.IntroductionDate = new System.DateTime(0L);
            this.actNewChart.Name = "actNewChart";
            this.actNewChart.Text = "New Chart";
            this.actNewChart.Click += new System.EventHandler(this.actNewChart_Click);
            //
            //actNewQuotes
            //
            this.actNewQuotes.ImageIndex = 65;
            this.actNewQuotes.IntroductionDate = new System.DateTime(0L);
            this.actNewQuotes.Name = "actNewQuotes";
            this.actNewQuotes.Text = "New Quotes";
            this.actNewQuotes.Click += new System.EventHandler(this.actNewQuotes_Click);
            //
            //actNewTab
            //
            this.actNewTab.ImageIndex = 60;
            this.actNewTab.IntroductionDate = new System.DateTime(0L);
            this.actNewTab.Name = "actNewTab";
            this.actNewTab.Text = "New Tab";
            this.actNewTab.Click += new System.EventHandler(this.actNewTab_Click);
            //
            //actClose
            //
            this.actClose.ImageIndex = 67;
            this.actClose.IntroductionDate = new System.DateTime(0L);
            this.actClose.Name = "actClose";
            this.actClose.Text = "Close";
            this.actClose.Click += new System.EventHandler(this.actClose_Click);
            //
            //actCloseAll
            //
            this.actCloseAll.ImageIndex = 68;
            this.actCloseAll.IntroductionDate = new System.DateTime(0L);
            this.actCloseAll.Name = "actCloseAll";
            this.actCloseAll.Text = "Close All";
            this.actCloseAll.Click += new System.EventHandler(this.actCloseAll_Click);
            //
            //actRecentCharts
            //
            this.actRecentCharts.HasCases = true;
            this.actRecentCharts.IntroductionDate = new System.DateTime(0L);
            this.actRecentCharts.Name = "actRecentCharts";
            this.actRecentCharts.Text = "Recent";
            this.actRecentCharts.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actRecentCharts_CaseClick);
            //
            //actToolbars
            //
            this.actToolbars.CustomChecked = true;
            this.actToolbars.HasCases = true;
            this.actToolbars.IntroductionDate = new System.DateTime(0L);
            this.actToolbars.Name = "actToolbars";
            this.actToolbars.Text = "Toolbars";
            this.actToolbars.CaseDetails += new TORLAFEN.UI.Actions.CaseDetailsEventHandler(this.actToolbars_CaseDetails);
            this.actToolbars.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actToolbars_CaseClick);
            //
            //actNewCustomIndicator
            //
            this.actNewCustomIndicator.IntroductionDate = new System.DateTime(2008, 2, 8, 15, 4, 34, 406);
            this.actNewCustomIndicator.Name = "actNewCustomIndicator";
            this.actNewCustomIndicator.Text = "New Custom Indicator";
            this.actNewCustomIndicator.Visible = false;
            this.actNewCustomIndicator.Click += new System.EventHandler(this.actNewCustomIndicator_Click);
            //
            //actionListHistogram
            //
            this.actionListHistogram.ActionGroups.Add(this.groupHistogram);
            this.actionListHistogram.DesignAtRuntime = false;
            this.actionListHistogram.Images = null;
            this.actionListHistogram.UpdateEnabled = true;
            this.actionListHistogram.Update += new System.EventHandler(this.actionListHistogram_Update);
            //
            //groupHistogram
            //
            this.groupHistogram.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actGeneralProperties,
            this.actSeriesProperties});
            this.groupHistogram.Name = "groupHistogram";
            this.groupHistogram.Text = "Histogram";
            //
            //actGeneralProperties
            //
            this.actGeneralProperties.IntroductionDate = new System.DateTime(0L);
            this.actGeneralProperties.Name = "actGeneralProperties";
            this.actGeneralProperties.Text = "General Properties";
            this.actGeneralProperties.Click += new System.EventHandler(this.actGeneralProperties_Click);
            //
            //actSeriesProperties
            //
            this.actSeriesProperties.HasCases = true;
            this.actSeriesProperties.IntroductionDate = new System.DateTime(0L);
            this.actSeriesProperties.Name = "actSeriesProperties";
            this.actSeriesProperties.Text = "Series Properties";
            this.actSeriesProperties.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actSeriesProperties_CaseClick);
            //
            //toolStripMenuItem10
            //
            this.actionListHistogram.SetAction(this.toolStripMenuItem10, "actGeneralProperties");
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(174, 22);
            this.toolStripMenuItem10.Text = "General Properties";
            this.toolStripMenuItem10.ToolTipText = "General Properties";
            //
            //toolStripMenuItem11
            //
            this.actionListHistogram.SetAction(this.toolStripMenuItem11, "actSeriesProperties");
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(174, 22);
            this.toolStripMenuItem11.Text = "Series Properties";
            this.toolStripMenuItem11.ToolTipText = "Series Properties";
            //
            //menuHistogram
            //
            this.menuHistogram.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10,
            this.toolStripMenuItem11});
            this.menuHistogram.Name = "menuHistogram";
            this.menuHistogram.Size = new System.Drawing.Size(175, 48);
            //
            //countDownTimer
            //
            this.countDownTimer.Interval = 1000;
            //
            //ChartPanel
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.toolStripTrading);
            this.Controls.Add(this.menuStrip);
            this.MinimumSize = new System.Drawing.Size(267, 151);
            this.Name = "ChartPanel";
            this.Size = new System.Drawing.Size(800, 500);
            this.SplitterRatio = 0.62625D;
            this.Controls.SetChildIndex(this.menuStrip, 0);
            this.Controls.SetChildIndex(this.splitContainer, 0);
            this.Controls.SetChildIndex(this.toolStripTrading, 0);

            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.splitHistogram.Panel1.ResumeLayout(false);
            this.splitHistogram.ResumeLayout(false);
            this.splitHistogramLeft.Panel2.ResumeLayout(false);
            this.splitHistogramLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.toolStripTrading.ResumeLayout(false);
            this.toolStripTrading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionListTrade)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionListHistogram)).EndInit();
            this.menuHistogram.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private TORLAFEN.UI.Actions.Action actAccount;
        private TORLAFEN.UI.Actions.Action actAddContract;
        private TORLAFEN.UI.Actions.Action actAttachOrders;
        private TORLAFEN.UI.Actions.Action actBuyMKT;
        private TORLAFEN.UI.Actions.Action actCancelAll;
        private TORLAFEN.UI.Actions.Action actCancelBids;
        private TORLAFEN.UI.Actions.Action actCancelOffers;
        private TORLAFEN.UI.Actions.Action actChangeContract;
        private TORLAFEN.UI.Actions.Action actChartProfileSettings;
        private TORLAFEN.UI.Actions.Action actClose;
        private TORLAFEN.UI.Actions.Action actCloseAll;
        private TORLAFEN.UI.Actions.Action actDOM;
        private TORLAFEN.UI.Actions.Action actDisplaySettings;
        private TORLAFEN.UI.Actions.Action actExitPos;
        private TORLAFEN.UI.Actions.Action actExtOrderOptions;
        private TORLAFEN.UI.Actions.Action actGeneralProperties;
        private TORLAFEN.UI.Actions.Action actHelpAbout;
        private TORLAFEN.UI.Actions.Action actHelpContactUs;
        private TORLAFEN.UI.Actions.Action actHelpIndicatorDefinitions;
        private TORLAFEN.UI.Actions.Action actHelpTORLAFENChartVideo;
        private TORLAFEN.UI.Actions.Action actHelpTORLAFENTraderUserGuide;
        private TORLAFEN.UI.Actions.Action actHistogram;
        private TORLAFEN.UI.Actions.Action actLinkToQuotes;
        private TORLAFEN.UI.Actions.Action actNewChart;
        private TORLAFEN.UI.Actions.Action actNewCustomIndicator;
        private TORLAFEN.UI.Actions.Action actNewQuotes;
        private TORLAFEN.UI.Actions.Action actNewTab;
        private TORLAFEN.UI.Actions.Action actOrderDisplaySettings;
        private TORLAFEN.UI.Actions.Action actPnlMode;
        private TORLAFEN.UI.Actions.Action actRecentCharts;
        private TORLAFEN.UI.Actions.Action actReversePos;
        private TORLAFEN.UI.Actions.Action actSellMKT;
        private TORLAFEN.UI.Actions.Action actSeriesProperties;
        private TORLAFEN.UI.Actions.Action actShowNumpad;
        private TORLAFEN.UI.Actions.Action actStrategy;
        private TORLAFEN.UI.Actions.Action actSwitchMode;
        private TORLAFEN.UI.Actions.Action actToolbars;
        private TORLAFEN.UI.Actions.Action actTracedOrders;
        private TORLAFEN.UI.Actions.Action actTradeModeSettings;
        private TORLAFEN.UI.Actions.ActionList actionListHistogram;
        private TORLAFEN.UI.Actions.ActionList actionListTrade;
        private System.Windows.Forms.ToolStripMenuItem addContractToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alertsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem allActiveIndicatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem auToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoScrollToolStripMenuItem;
        private TORLAFEN.UI.AutoWindowController awcNumpad;
        private System.Windows.Forms.ToolStripMenuItem chartProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactUsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuPnL;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.Timer countDownTimer;
        private System.Windows.Forms.ToolStripMenuItem customIndicatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataBoxColumnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem drawingToolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem freezeLimitsToolStripMenuItem;
        private TORLAFEN.UI.Actions.ActionGroup groupFile;
        private TORLAFEN.UI.Actions.ActionGroup groupHelp;
        private TORLAFEN.UI.Actions.ActionGroup groupHistogram;
        private TORLAFEN.UI.Actions.ActionGroup groupSettings;
        private TORLAFEN.UI.Actions.ActionGroup groupTORLAFEN;
        private TORLAFEN.UI.Actions.ActionGroup groupTrade;
        private TORLAFEN.UI.Actions.ActionGroup groupTrading;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indicatorDefinitionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indicatorTreeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indicatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadMoreDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageProfilesToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip menuHistogram;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem minMaxPriceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newChartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newCustomIndicatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newQuotesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem orderDisplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quotesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recentChartsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightMarginToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllProfilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showDataBoxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showTableToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tbNumPad;
        private System.Windows.Forms.ToolStripButton toolButton1;
        private System.Windows.Forms.ToolStripButton toolButton2;
        private System.Windows.Forms.ToolStripButton toolButton3;
        private System.Windows.Forms.ToolStripButton toolButton4;
        private TORLAFEN.UI.Layout.ToolSeparator toolSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private TORLAFEN.UI.Layout.ToolStripUnhidden toolStripTrading;
        private System.Windows.Forms.ToolStripMenuItem toolbarsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolboxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem torlaFenChartVideoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tradeModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tradeModeToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tradeModeToolStripMenuItem3;
        private TORLAFEN.UI.Controls.ToolQtyEditor tsQtyEditor;
        private System.Windows.Forms.ToolStripButton tsbBuyMKT;
        private System.Windows.Forms.ToolStripButton tsbSellMKT;
        private TORLAFEN.UI.Layout.ToolSplitButton tsbStrategy;
        private System.Windows.Forms.ToolStripLabel tslPLCap;
        private System.Windows.Forms.ToolStripLabel tslPos;
        private System.Windows.Forms.ToolStripTextBox tstbPnL;
        private System.Windows.Forms.ToolStripTextBox tstbPos;
        private System.Windows.Forms.ToolStripMenuItem userGuideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomIntervalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;


    }
}
