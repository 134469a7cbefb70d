namespace TORLAFEN.Chart {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Chart.Alerts;
    using Details;
    using Indicators;
    using UI.Layout;
    using UI;
    using UI.Actions;
    using Action=TORLAFEN.UI.Actions.Action;
    using Thread=System.Threading.Thread;
    using Chart.Controls;
    using ComboBox = System.Windows.Forms.ComboBox;
    using Label = System.Windows.Forms.Label;


    public partial class SimpleChartPanel : BasePanel {
        /// <summary>
        /// Designer-generated layout; the chart's default profile shares objects, so
        /// lineProperties2 serves as both grid and profile daily separator, and storedFont2 is both
        /// label and axis font.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleChartPanel));
            TORLAFEN.Chart.ChartProfile chartProfile1 = new TORLAFEN.Chart.ChartProfile();
            TORLAFEN.Chart.Details.LineProperties lineProperties1 = new TORLAFEN.Chart.Details.LineProperties();
            TORLAFEN.UI.StoredColor storedColor1 = new TORLAFEN.UI.StoredColor();
            TORLAFEN.Chart.Details.LineProperties lineProperties2 = new TORLAFEN.Chart.Details.LineProperties();
            TORLAFEN.UI.StoredColor storedColor2 = new TORLAFEN.UI.StoredColor();
            TORLAFEN.UI.StoredFont storedFont1 = new TORLAFEN.UI.StoredFont();
            TORLAFEN.Chart.GridSettings gridSettings1 = new TORLAFEN.Chart.GridSettings();
            TORLAFEN.Chart.Details.LineProperties lineProperties3 = new TORLAFEN.Chart.Details.LineProperties();
            TORLAFEN.UI.StoredColor storedColor3 = new TORLAFEN.UI.StoredColor();
            TORLAFEN.UI.StoredColor storedColor4 = new TORLAFEN.UI.StoredColor();
            TORLAFEN.UI.StoredFont storedFont2 = new TORLAFEN.UI.StoredFont();
            TORLAFEN.Chart.Details.LineProperties lineProperties4 = new TORLAFEN.Chart.Details.LineProperties();
            TORLAFEN.UI.StoredColor storedColor5 = new TORLAFEN.UI.StoredColor();
            TORLAFEN.Chart.Details.LineProperties lineProperties5 = new TORLAFEN.Chart.Details.LineProperties();
            TORLAFEN.UI.StoredColor storedColor6 = new TORLAFEN.UI.StoredColor();
            TORLAFEN.UI.StoredFont storedFont3 = new TORLAFEN.UI.StoredFont();
            TORLAFEN.Chart.Details.LineProperties lineProperties6 = new TORLAFEN.Chart.Details.LineProperties();
            TORLAFEN.UI.StoredColor storedColor7 = new TORLAFEN.UI.StoredColor();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.periodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.crosshairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.addIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataBoxToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.showTableToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveXmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.loadMoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.alertsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.creataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alertListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tradingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tracingListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.areaSubmenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.areaRemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.autoLimitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freezeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.seriesSubmenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToNewAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsDefaultSeriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pluginsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupDefault = new TORLAFEN.UI.Actions.ActionGroup();
            this.actIndicatorAdd = new TORLAFEN.UI.Actions.Action();
            this.actPeriods = new TORLAFEN.UI.Actions.Action();
            this.actProperties = new TORLAFEN.UI.Actions.Action();
            this.actRemove = new TORLAFEN.UI.Actions.Action();
            this.actChartProperties = new TORLAFEN.UI.Actions.Action();
            this.actOnTop = new TORLAFEN.UI.Actions.Action();
            this.actIndicatorTree = new TORLAFEN.UI.Actions.Action();
            this.actIndicatorMenuTree = new TORLAFEN.UI.Actions.Action();
            this.actCustomIndicators = new TORLAFEN.UI.Actions.Action();
            this.actCrosshair = new TORLAFEN.UI.Actions.Action();
            this.actCrosshairProps = new TORLAFEN.UI.Actions.Action();
            this.actAutoScroll = new TORLAFEN.UI.Actions.Action();
            this.actOffset = new TORLAFEN.UI.Actions.Action();
            this.actSetDefaultProfile = new TORLAFEN.UI.Actions.Action();
            this.groupArea = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAreaProps = new TORLAFEN.UI.Actions.Action();
            this.actAreaRemove = new TORLAFEN.UI.Actions.Action();
            this.actFreeze = new TORLAFEN.UI.Actions.Action();
            this.actAutoLimits = new TORLAFEN.UI.Actions.Action();
            this.groupSeries = new TORLAFEN.UI.Actions.ActionGroup();
            this.actSeriesProps = new TORLAFEN.UI.Actions.Action();
            this.actSeriesRemove = new TORLAFEN.UI.Actions.Action();
            this.actMoveToNewArea = new TORLAFEN.UI.Actions.Action();
            this.actSetDefault = new TORLAFEN.UI.Actions.Action();
            this.actBarStyle = new TORLAFEN.UI.Actions.Action();
            this.actSeriesList = new TORLAFEN.UI.Actions.Action();
            this.actMoveToAnotherArea = new TORLAFEN.UI.Actions.Action();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.groupData = new TORLAFEN.UI.Actions.ActionGroup();
            this.actVolume = new TORLAFEN.UI.Actions.Action();
            this.actLoadAdditionally = new TORLAFEN.UI.Actions.Action();
            this.actRefresh = new TORLAFEN.UI.Actions.Action();
            this.actImportData = new TORLAFEN.UI.Actions.Action();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.splitHistogram = new System.Windows.Forms.SplitContainer();
            this.splitHistogramLeft = new System.Windows.Forms.SplitContainer();
            this.chart = new TORLAFEN.Chart.ChartControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.propertyGrid = new TORLAFEN.UI.PropertyGrid(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.cmbObjects = new TORLAFEN.Chart.Controls.ComboBoxEditObjects();
            this.groupDrawing = new TORLAFEN.UI.Actions.ActionGroup();
            this.actPointer = new TORLAFEN.UI.Actions.Action();
            this.actCallout = new TORLAFEN.UI.Actions.Action();
            this.actLine = new TORLAFEN.UI.Actions.Action();
            this.actTrend = new TORLAFEN.UI.Actions.Action();
            this.actText = new TORLAFEN.UI.Actions.Action();
            this.actHorizontal = new TORLAFEN.UI.Actions.Action();
            this.actVerticalLine = new TORLAFEN.UI.Actions.Action();
            this.actArrow = new TORLAFEN.UI.Actions.Action();
            this.actImage = new TORLAFEN.UI.Actions.Action();
            this.actDrawingTools = new TORLAFEN.UI.Actions.Action();
            this.actFiboArcs = new TORLAFEN.UI.Actions.Action();
            this.actFiboRetracements = new TORLAFEN.UI.Actions.Action();
            this.actFiboFans = new TORLAFEN.UI.Actions.Action();
            this.actGannLine = new TORLAFEN.UI.Actions.Action();
            this.actGannFans = new TORLAFEN.UI.Actions.Action();
            this.actAndrewPitchfork = new TORLAFEN.UI.Actions.Action();
            this.actFiboExtension = new TORLAFEN.UI.Actions.Action();
            this.groupDrawingSettings = new TORLAFEN.UI.Actions.ActionGroup();
            this.actDTProperties = new TORLAFEN.UI.Actions.Action();
            this.actDTRemove = new TORLAFEN.UI.Actions.Action();
            this.actDTSelectAll = new TORLAFEN.UI.Actions.Action();
            this.actSendToBack = new TORLAFEN.UI.Actions.Action();
            this.actBringToFront = new TORLAFEN.UI.Actions.Action();
            this.actDTSelecting = new TORLAFEN.UI.Actions.Action();
            this.actDTList = new TORLAFEN.UI.Actions.Action();
            this.actSnapLines = new TORLAFEN.UI.Actions.Action();
            this.actLockUnlock = new TORLAFEN.UI.Actions.Action();
            this.ilDummy = new System.Windows.Forms.ImageList(this.components);
            this.groupPrint = new TORLAFEN.UI.Actions.ActionGroup();
            this.actPrint = new TORLAFEN.UI.Actions.Action();
            this.actSaveImage = new TORLAFEN.UI.Actions.Action();
            this.actSaveXML = new TORLAFEN.UI.Actions.Action();
            this.actCopyToClipboard = new TORLAFEN.UI.Actions.Action();
            this.actShowTable = new TORLAFEN.UI.Actions.Action();
            this.sfdImage = new System.Windows.Forms.SaveFileDialog();
            this.sfdSerialize = new System.Windows.Forms.SaveFileDialog();
            this.groupDataBox = new TORLAFEN.UI.Actions.ActionGroup();
            this.actDBColumns = new TORLAFEN.UI.Actions.Action();
            this.actDBShowOHLC = new TORLAFEN.UI.Actions.Action();
            this.actDBVisible = new TORLAFEN.UI.Actions.Action();
            this.cmDataBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showOHLCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnHideLeftPanel = new System.Windows.Forms.Button();
            this.groupProfile = new TORLAFEN.UI.Actions.ActionGroup();
            this.actSelectProfile = new TORLAFEN.UI.Actions.Action();
            this.actSaveProfile = new TORLAFEN.UI.Actions.Action();
            this.actDeleteProfile = new TORLAFEN.UI.Actions.Action();
            this.actManageProfiles = new TORLAFEN.UI.Actions.Action();
            this.actApplyTemplate = new TORLAFEN.UI.Actions.Action();
            this.actExport = new TORLAFEN.UI.Actions.Action();
            this.actImport = new TORLAFEN.UI.Actions.Action();
            this.groupZoom = new TORLAFEN.UI.Actions.ActionGroup();
            this.actPredefinedZoom = new TORLAFEN.UI.Actions.Action();
            this.actZoomIn = new TORLAFEN.UI.Actions.Action();
            this.actZoomOut = new TORLAFEN.UI.Actions.Action();
            this.actZoomInterval = new TORLAFEN.UI.Actions.Action();
            this.actZoomPercents = new TORLAFEN.UI.Actions.Action();
            this.actSelection = new TORLAFEN.UI.Actions.Action();
            this.groupAlerts = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAlertList = new TORLAFEN.UI.Actions.Action();
            this.actCreateAlert = new TORLAFEN.UI.Actions.Action();
            this.groupCrosshair = new TORLAFEN.UI.Actions.ActionGroup();
            this.actCH_Hidden = new TORLAFEN.UI.Actions.Action();
            this.actCH_Mouse = new TORLAFEN.UI.Actions.Action();
            this.actCH_Free = new TORLAFEN.UI.Actions.Action();
            this.actCH_Sticky = new TORLAFEN.UI.Actions.Action();
            this.actCH_StickyClick = new TORLAFEN.UI.Actions.Action();
            this.ofdImportData = new System.Windows.Forms.OpenFileDialog();
            this.countDownTimer = new System.Windows.Forms.Timer(this.components);
            this.actDTSnapLines = new TORLAFEN.UI.Actions.Action();
            this.SnapLines = new TORLAFEN.UI.Actions.Action();
            this.ofdImportFile = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.splitHistogram.Panel1.SuspendLayout();
            this.splitHistogram.SuspendLayout();
            this.splitHistogramLeft.Panel2.SuspendLayout();
            this.splitHistogramLeft.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.cmDataBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.AddRange(new TORLAFEN.UI.Actions.ActionGroup[] {
            this.groupDefault,
            this.groupProfile,
            this.groupArea,
            this.groupSeries,
            this.groupData,
            this.groupZoom,
            this.groupDrawing,
            this.groupDrawingSettings,
            this.groupPrint,
            this.groupDataBox,
            this.groupAlerts,
            this.groupCrosshair});
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // imageList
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
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem1,
            this.toolStripMenuItem7,
            this.periodToolStripMenuItem,
            this.viewToolStripMenuItem1,
            this.crosshairToolStripMenuItem,
            this.toolStripMenuItem1,
            this.addIndicatorToolStripMenuItem,
            this.profileToolStripMenuItem1,
            this.dataToolStripMenuItem,
            this.toolStripMenuItem2,
            this.alertsToolStripMenuItem,
            this.tradingToolStripMenuItem,
            this.toolStripMenuItem4,
            this.areaSubmenuToolStripMenuItem,
            this.seriesSubmenuToolStripMenuItem,
            this.pluginsToolStripMenuItem,
            this.chartPropertiesToolStripMenuItem,
            this.removeToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(147, 336);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // propertiesToolStripMenuItem1
            // 
            this.actionList.SetAction(this.propertiesToolStripMenuItem1, "actProperties");
            this.propertiesToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("propertiesToolStripMenuItem1.Image")));
            this.propertiesToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.propertiesToolStripMenuItem1.Name = "propertiesToolStripMenuItem1";
            this.propertiesToolStripMenuItem1.Size = new System.Drawing.Size(146, 22);
            this.propertiesToolStripMenuItem1.Text = PropertiesString;
            this.propertiesToolStripMenuItem1.ToolTipText = "Properties of selected object";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(143, 6);
            // 
            // periodToolStripMenuItem
            // 
            this.actionList.SetAction(this.periodToolStripMenuItem, "actPeriods");
            this.periodToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("periodToolStripMenuItem.Image")));
            this.periodToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(81)))), ((int)(((byte)(111)))), ((int)(((byte)(163)))));
            this.periodToolStripMenuItem.Name = "periodToolStripMenuItem";
            this.periodToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.periodToolStripMenuItem.Text = "Period";
            this.periodToolStripMenuItem.ToolTipText = "Select Period";
            // 
            // viewToolStripMenuItem1
            // 
            this.actionList.SetAction(this.viewToolStripMenuItem1, "actPredefinedZoom");
            this.viewToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("viewToolStripMenuItem1.Image")));
            this.viewToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.viewToolStripMenuItem1.Name = "viewToolStripMenuItem1";
            this.viewToolStripMenuItem1.Size = new System.Drawing.Size(146, 22);
            this.viewToolStripMenuItem1.Text = "View";
            this.viewToolStripMenuItem1.ToolTipText = "View";
            // 
            // crosshairToolStripMenuItem
            // 
            this.actionList.SetAction(this.crosshairToolStripMenuItem, "actCrosshair");
            this.crosshairToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("crosshairToolStripMenuItem.Image")));
            this.crosshairToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(181)))), ((int)(((byte)(203)))));
            this.crosshairToolStripMenuItem.Name = "crosshairToolStripMenuItem";
            this.crosshairToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.crosshairToolStripMenuItem.Text = "Crosshair";
            this.crosshairToolStripMenuItem.ToolTipText = "Crosshair";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(143, 6);
            // 
            // addIndicatorToolStripMenuItem
            // 
            this.actionList.SetAction(this.addIndicatorToolStripMenuItem, "actIndicatorAdd");
            this.addIndicatorToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addIndicatorToolStripMenuItem.Image")));
            this.addIndicatorToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.addIndicatorToolStripMenuItem.Name = "addIndicatorToolStripMenuItem";
            this.addIndicatorToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.addIndicatorToolStripMenuItem.Text = "Indicators";
            this.addIndicatorToolStripMenuItem.ToolTipText = "Indicators";
            // 
            // profileToolStripMenuItem1
            // 
            this.actionList.SetAction(this.profileToolStripMenuItem1, "actSelectProfile");
            this.profileToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("profileToolStripMenuItem1.Image")));
            this.profileToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.profileToolStripMenuItem1.Name = "profileToolStripMenuItem1";
            this.profileToolStripMenuItem1.Size = new System.Drawing.Size(146, 22);
            this.profileToolStripMenuItem1.Text = "Template";
            this.profileToolStripMenuItem1.ToolTipText = "Template";
            // 
            // dataToolStripMenuItem
            // 
            this.dataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataBoxToolStripMenuItem1,
            this.showTableToolStripMenuItem1,
            this.toolStripMenuItem5,
            this.saveImageToolStripMenuItem,
            this.saveXmlToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripMenuItem6,
            this.loadMoreToolStripMenuItem,
            this.refreshToolStripMenuItem});
            this.dataToolStripMenuItem.Name = "dataToolStripMenuItem";
            this.dataToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.dataToolStripMenuItem.Text = "Data";
            // 
            // dataBoxToolStripMenuItem1
            // 
            this.actionList.SetAction(this.dataBoxToolStripMenuItem1, "actDBVisible");
            this.dataBoxToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("dataBoxToolStripMenuItem1.Image")));
            this.dataBoxToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.dataBoxToolStripMenuItem1.Name = "dataBoxToolStripMenuItem1";
            this.dataBoxToolStripMenuItem1.Size = new System.Drawing.Size(186, 22);
            this.dataBoxToolStripMenuItem1.Text = "Show Data Box";
            this.dataBoxToolStripMenuItem1.ToolTipText = "Show Data Box";
            // 
            // showTableToolStripMenuItem1
            // 
            this.actionList.SetAction(this.showTableToolStripMenuItem1, "actShowTable");
            this.showTableToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("showTableToolStripMenuItem1.Image")));
            this.showTableToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.showTableToolStripMenuItem1.Name = "showTableToolStripMenuItem1";
            this.showTableToolStripMenuItem1.Size = new System.Drawing.Size(186, 22);
            this.showTableToolStripMenuItem1.Text = "Show Table";
            this.showTableToolStripMenuItem1.ToolTipText = "Show Table";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(183, 6);
            // 
            // saveImageToolStripMenuItem
            // 
            this.actionList.SetAction(this.saveImageToolStripMenuItem, "actSaveImage");
            this.saveImageToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveImageToolStripMenuItem.Image")));
            this.saveImageToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.saveImageToolStripMenuItem.Text = "Save Image...";
            this.saveImageToolStripMenuItem.ToolTipText = "Save Image to File";
            // 
            // saveXmlToolStripMenuItem
            // 
            this.actionList.SetAction(this.saveXmlToolStripMenuItem, "actSaveXML");
            this.saveXmlToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveXmlToolStripMenuItem.Image")));
            this.saveXmlToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.saveXmlToolStripMenuItem.Name = "saveXmlToolStripMenuItem";
            this.saveXmlToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.saveXmlToolStripMenuItem.Text = "Save Dump to XML...";
            this.saveXmlToolStripMenuItem.ToolTipText = "Serialize to XML file";
            // 
            // copyToolStripMenuItem
            // 
            this.actionList.SetAction(this.copyToolStripMenuItem, "actCopyToClipboard");
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.ToolTipText = "Copy to Clipboard";
            // 
            // printToolStripMenuItem
            // 
            this.actionList.SetAction(this.printToolStripMenuItem, "actPrint");
            this.printToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripMenuItem.Image")));
            this.printToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.printToolStripMenuItem.Text = "Print...";
            this.printToolStripMenuItem.ToolTipText = "Print Chart";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(183, 6);
            // 
            // loadMoreToolStripMenuItem
            // 
            this.actionList.SetAction(this.loadMoreToolStripMenuItem, "actLoadAdditionally");
            this.loadMoreToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("loadMoreToolStripMenuItem.Image")));
            this.loadMoreToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.loadMoreToolStripMenuItem.Name = "loadMoreToolStripMenuItem";
            this.loadMoreToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.loadMoreToolStripMenuItem.Text = "Load More Data";
            this.loadMoreToolStripMenuItem.ToolTipText = "Load More Data";
            // 
            // refreshToolStripMenuItem
            // 
            this.actionList.SetAction(this.refreshToolStripMenuItem, "actRefresh");
            this.refreshToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("refreshToolStripMenuItem.Image")));
            this.refreshToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.ToolTipText = "Refresh";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(143, 6);
            // 
            // alertsToolStripMenuItem
            // 
            this.alertsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.creataToolStripMenuItem,
            this.alertListToolStripMenuItem});
            this.alertsToolStripMenuItem.Name = "alertsToolStripMenuItem";
            this.alertsToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.alertsToolStripMenuItem.Text = "Alerts";
            // 
            // creataToolStripMenuItem
            // 
            this.actionList.SetAction(this.creataToolStripMenuItem, "actCreateAlert");
            this.creataToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("creataToolStripMenuItem.Image")));
            this.creataToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.creataToolStripMenuItem.Name = "creataToolStripMenuItem";
            this.creataToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.creataToolStripMenuItem.Text = "Create Alert...";
            this.creataToolStripMenuItem.ToolTipText = "Create Alert...";
            // 
            // alertListToolStripMenuItem
            // 
            this.actionList.SetAction(this.alertListToolStripMenuItem, "actAlertList");
            this.alertListToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("alertListToolStripMenuItem.Image")));
            this.alertListToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.alertListToolStripMenuItem.Name = "alertListToolStripMenuItem";
            this.alertListToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.alertListToolStripMenuItem.Text = "Alert List...";
            this.alertListToolStripMenuItem.ToolTipText = "Alert List...";
            // 
            // tradingToolStripMenuItem
            // 
            this.tradingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tracingListToolStripMenuItem});
            this.tradingToolStripMenuItem.Name = "tradingToolStripMenuItem";
            this.tradingToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.tradingToolStripMenuItem.Text = "Orders";
            // 
            // tracingListToolStripMenuItem
            // 
            this.tracingListToolStripMenuItem.Name = "tracingListToolStripMenuItem";
            this.tracingListToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.tracingListToolStripMenuItem.Text = "Traced Orders...";
            this.tracingListToolStripMenuItem.ToolTipText = "Traced Orders...";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(143, 6);
            // 
            // areaSubmenuToolStripMenuItem
            // 
            this.areaSubmenuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem,
            this.areaRemoveToolStripMenuItem,
            this.toolStripMenuItem3,
            this.autoLimitsToolStripMenuItem,
            this.freezeToolStripMenuItem});
            this.areaSubmenuToolStripMenuItem.Name = "areaSubmenuToolStripMenuItem";
            this.areaSubmenuToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.areaSubmenuToolStripMenuItem.Text = "Area";
            // 
            // propertiesToolStripMenuItem
            // 
            this.actionList.SetAction(this.propertiesToolStripMenuItem, "actAreaProps");
            this.propertiesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("propertiesToolStripMenuItem.Image")));
            this.propertiesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.propertiesToolStripMenuItem.Text = "Area Properties";
            this.propertiesToolStripMenuItem.ToolTipText = "Properties of Selected Area";
            // 
            // areaRemoveToolStripMenuItem
            // 
            this.actionList.SetAction(this.areaRemoveToolStripMenuItem, "actAreaRemove");
            this.areaRemoveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("areaRemoveToolStripMenuItem.Image")));
            this.areaRemoveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.areaRemoveToolStripMenuItem.Name = "areaRemoveToolStripMenuItem";
            this.areaRemoveToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.areaRemoveToolStripMenuItem.Text = "Area Remove";
            this.areaRemoveToolStripMenuItem.ToolTipText = "Remove Selected Area";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(184, 6);
            // 
            // autoLimitsToolStripMenuItem
            // 
            this.actionList.SetAction(this.autoLimitsToolStripMenuItem, "actAutoLimits");
            this.autoLimitsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("autoLimitsToolStripMenuItem.Image")));
            this.autoLimitsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(81)))), ((int)(((byte)(111)))), ((int)(((byte)(163)))));
            this.autoLimitsToolStripMenuItem.Name = "autoLimitsToolStripMenuItem";
            this.autoLimitsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.autoLimitsToolStripMenuItem.Text = "Auto Min/Max Price";
            this.autoLimitsToolStripMenuItem.ToolTipText = "Auto Min/Max Price";
            // 
            // freezeToolStripMenuItem
            // 
            this.actionList.SetAction(this.freezeToolStripMenuItem, "actFreeze");
            this.freezeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("freezeToolStripMenuItem.Image")));
            this.freezeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.freezeToolStripMenuItem.Name = "freezeToolStripMenuItem";
            this.freezeToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.freezeToolStripMenuItem.Text = "Freeze Min/Max Price";
            this.freezeToolStripMenuItem.ToolTipText = "Freeze Current Limits";
            // 
            // seriesSubmenuToolStripMenuItem
            // 
            this.seriesSubmenuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveToNewAreaToolStripMenuItem,
            this.saveAsDefaultSeriesToolStripMenuItem,
            this.moveToToolStripMenuItem});
            this.seriesSubmenuToolStripMenuItem.Name = "seriesSubmenuToolStripMenuItem";
            this.seriesSubmenuToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.seriesSubmenuToolStripMenuItem.Text = "Series";
            // 
            // moveToNewAreaToolStripMenuItem
            // 
            this.actionList.SetAction(this.moveToNewAreaToolStripMenuItem, "actMoveToNewArea");
            this.moveToNewAreaToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("moveToNewAreaToolStripMenuItem.Image")));
            this.moveToNewAreaToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(113)))), ((int)(((byte)(113)))));
            this.moveToNewAreaToolStripMenuItem.Name = "moveToNewAreaToolStripMenuItem";
            this.moveToNewAreaToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.moveToNewAreaToolStripMenuItem.Text = "Move to New Area";
            this.moveToNewAreaToolStripMenuItem.ToolTipText = "Move to New Area";
            // 
            // saveAsDefaultSeriesToolStripMenuItem
            // 
            this.actionList.SetAction(this.saveAsDefaultSeriesToolStripMenuItem, "actSetDefault");
            this.saveAsDefaultSeriesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveAsDefaultSeriesToolStripMenuItem.Image")));
            this.saveAsDefaultSeriesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.saveAsDefaultSeriesToolStripMenuItem.Name = "saveAsDefaultSeriesToolStripMenuItem";
            this.saveAsDefaultSeriesToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.saveAsDefaultSeriesToolStripMenuItem.Text = "Save As Default";
            this.saveAsDefaultSeriesToolStripMenuItem.ToolTipText = "Save properies as default for newly created series of the same type";
            // 
            // moveToToolStripMenuItem
            // 
            this.actionList.SetAction(this.moveToToolStripMenuItem, "actMoveToAnotherArea");
            this.moveToToolStripMenuItem.Name = "moveToToolStripMenuItem";
            this.moveToToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.moveToToolStripMenuItem.Text = "Move To...";
            this.moveToToolStripMenuItem.ToolTipText = "Move To...";
            // 
            // pluginsToolStripMenuItem
            // 
            this.pluginsToolStripMenuItem.Name = "pluginsToolStripMenuItem";
            this.pluginsToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.pluginsToolStripMenuItem.Text = "Plugins";
            this.pluginsToolStripMenuItem.Visible = false;
            // 
            // chartPropertiesToolStripMenuItem
            // 
            this.actionList.SetAction(this.chartPropertiesToolStripMenuItem, "actChartProperties");
            this.chartPropertiesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("chartPropertiesToolStripMenuItem.Image")));
            this.chartPropertiesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.chartPropertiesToolStripMenuItem.Name = "chartPropertiesToolStripMenuItem";
            this.chartPropertiesToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.chartPropertiesToolStripMenuItem.Text = "Configure";
            this.chartPropertiesToolStripMenuItem.ToolTipText = "Expand Chart Properties";
            // 
            // removeToolStripMenuItem
            // 
            this.actionList.SetAction(this.removeToolStripMenuItem, "actRemove");
            this.removeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripMenuItem.Image")));
            this.removeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.ToolTipText = "Remove object from chart";
            // 
            // groupDefault
            // 
            this.groupDefault.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actIndicatorAdd,
            this.actPeriods,
            this.actProperties,
            this.actRemove,
            this.actChartProperties,
            this.actOnTop,
            this.actIndicatorTree,
            this.actIndicatorMenuTree,
            this.actCustomIndicators});
            this.groupDefault.Name = "groupDefault";
            this.groupDefault.Text = "Default";
            // 
            // actIndicatorAdd
            // 
            this.actIndicatorAdd.HasCases = true;
            this.actIndicatorAdd.ImageIndex = 31;
            this.actIndicatorAdd.IntroductionDate = new System.DateTime(((long)(0)));
            this.actIndicatorAdd.Name = "actIndicatorAdd";
            this.actIndicatorAdd.Text = "Indicators";
            this.actIndicatorAdd.TreeCases = true;
            this.actIndicatorAdd.CaseDetails += new TORLAFEN.UI.Actions.CaseDetailsEventHandler(this.actIndicatorAdd_CaseDetails);
            this.actIndicatorAdd.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actIndicatorAdd_CaseClick);
            // 
            // actPeriods
            // 
            this.actPeriods.HasCases = true;
            this.actPeriods.ImageIndex = 40;
            this.actPeriods.IntroductionDate = new System.DateTime(((long)(0)));
            this.actPeriods.Name = "actPeriods";
            this.actPeriods.Text = "Period";
            this.actPeriods.ToolTipText = "Select Period";
            this.actPeriods.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actPeriods_CaseClick);
            // 
            // actProperties
            // 
            this.actProperties.ImageIndex = 6;
            this.actProperties.IntroductionDate = new System.DateTime(((long)(0)));
            this.actProperties.Name = "actProperties";
            this.actProperties.Text = PropertiesString;
            this.actProperties.ToolTipText = "Properties of selected object";
            this.actProperties.Click += new System.EventHandler(this.actProperties_Click);
            // 
            // actRemove
            // 
            this.actRemove.ImageIndex = 21;
            this.actRemove.IntroductionDate = new System.DateTime(((long)(0)));
            this.actRemove.Name = "actRemove";
            this.actRemove.Text = "Remove";
            this.actRemove.ToolTipText = "Remove object from chart";
            this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
            // 
            // actChartProperties
            // 
            this.actChartProperties.ImageIndex = 49;
            this.actChartProperties.IntroductionDate = new System.DateTime(((long)(0)));
            this.actChartProperties.Name = "actChartProperties";
            this.actChartProperties.Text = "Configure";
            this.actChartProperties.ToolTipText = "Expand Chart Properties";
            this.actChartProperties.Click += new System.EventHandler(this.actChartProperties_Click);
            // 
            // actOnTop
            // 
            this.actOnTop.IntroductionDate = new System.DateTime(((long)(0)));
            this.actOnTop.Name = "actOnTop";
            this.actOnTop.Text = "Stay On Top";
            this.actOnTop.Click += new System.EventHandler(this.actOnTop_Click);
            // 
            // actIndicatorTree
            // 
            this.actIndicatorTree.Image = ((System.Drawing.Image)(resources.GetObject("actIndicatorTree.Image")));
            this.actIndicatorTree.IntroductionDate = new System.DateTime(0L);
            this.actIndicatorTree.Name = "actIndicatorTree";
            this.actIndicatorTree.Text = "Indicator Tree";
            this.actIndicatorTree.Click += new System.EventHandler(this.actIndicatorTree_Click);
            // 
            // actIndicatorMenuTree
            // 
            this.actIndicatorMenuTree.AutoUsing = false;
            this.actIndicatorMenuTree.HasCases = true;
            this.actIndicatorMenuTree.ImageIndex = 31;
            this.actIndicatorMenuTree.IntroductionDate = new System.DateTime(2008, 2, 6, 13, 44, 4, 203);
            this.actIndicatorMenuTree.Name = "actIndicatorMenuTree";
            this.actIndicatorMenuTree.Text = "Indicators";
            this.actIndicatorMenuTree.TreeCases = true;
            this.actIndicatorMenuTree.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actIndicatorAdd_CaseClick);
            // 
            // actCustomIndicators
            // 
            this.actCustomIndicators.AutoUsing = false;
            this.actCustomIndicators.HasCases = true;
            this.actCustomIndicators.Image = ((System.Drawing.Image)(resources.GetObject("actCustomIndicators.Image")));
            this.actCustomIndicators.IntroductionDate = new System.DateTime(2008, 2, 7, 10, 3, 30, 828);
            this.actCustomIndicators.Name = "actCustomIndicators";
            this.actCustomIndicators.Text = "Custom Indicators";
            this.actCustomIndicators.TreeCases = true;
            this.actCustomIndicators.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actIndicatorAdd_CaseClick);
            // 
            // actCrosshair
            // 
            this.actCrosshair.HasCases = true;
            this.actCrosshair.ImageIndex = 25;
            this.actCrosshair.IntroductionDate = new System.DateTime(((long)(0)));
            this.actCrosshair.Name = "actCrosshair";
            this.actCrosshair.Text = "Crosshair";
            this.actCrosshair.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actCrosshair_CaseClick);
            // 
            // actCrosshairProps
            // 
            this.actCrosshairProps.ImageIndex = 6;
            this.actCrosshairProps.IntroductionDate = new System.DateTime(((long)(0)));
            this.actCrosshairProps.Name = "actCrosshairProps";
            this.actCrosshairProps.Text = PropertiesString;
            this.actCrosshairProps.ToolTipText = "Show Crosshair Properties";
            this.actCrosshairProps.Click += new System.EventHandler(this.actCrosshairProps_Click);
            // 
            // actAutoScroll
            // 
            this.actAutoScroll.ImageIndex = 48;
            this.actAutoScroll.IntroductionDate = new System.DateTime(((long)(0)));
            this.actAutoScroll.Name = "actAutoScroll";
            this.actAutoScroll.Text = "Lock Latest Bar";
            this.actAutoScroll.Click += new System.EventHandler(this.actAutoScroll_Click);
            // 
            // actOffset
            // 
            this.actOffset.ImageIndex = 15;
            this.actOffset.IntroductionDate = new System.DateTime(((long)(0)));
            this.actOffset.Name = "actOffset";
            this.actOffset.Text = "Right Margin";
            this.actOffset.Click += new System.EventHandler(this.actOffset_Click);
            // 
            // actSetDefaultProfile
            // 
            this.actSetDefaultProfile.ImageIndex = 73;
            this.actSetDefaultProfile.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSetDefaultProfile.Name = "actSetDefaultProfile";
            this.actSetDefaultProfile.Text = "Save As Default...";
            this.actSetDefaultProfile.ToolTipText = "Save Current Profile As Default Template";
            this.actSetDefaultProfile.Click += new System.EventHandler(this.actSetDefaultProfile_Click);
            // 
            // groupArea
            // 
            this.groupArea.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAreaProps,
            this.actAreaRemove,
            this.actFreeze,
            this.actAutoLimits});
            this.groupArea.Name = "groupArea";
            this.groupArea.Text = "Area";
            // 
            // actAreaProps
            // 
            this.actAreaProps.ImageIndex = 6;
            this.actAreaProps.IntroductionDate = new System.DateTime(((long)(0)));
            this.actAreaProps.Name = "actAreaProps";
            this.actAreaProps.Text = "Area Properties";
            this.actAreaProps.ToolTipText = "Properties of Selected Area";
            this.actAreaProps.Click += new System.EventHandler(this.actAreaProps_Click);
            // 
            // actAreaRemove
            // 
            this.actAreaRemove.ImageIndex = 21;
            this.actAreaRemove.IntroductionDate = new System.DateTime(((long)(0)));
            this.actAreaRemove.Name = "actAreaRemove";
            this.actAreaRemove.Text = "Area Remove";
            this.actAreaRemove.ToolTipText = "Remove Selected Area";
            this.actAreaRemove.Click += new System.EventHandler(this.actAreaRemove_Click);
            // 
            // actFreeze
            // 
            this.actFreeze.ImageIndex = 58;
            this.actFreeze.IntroductionDate = new System.DateTime(((long)(0)));
            this.actFreeze.Name = "actFreeze";
            this.actFreeze.Text = "Freeze Min/Max Price";
            this.actFreeze.ToolTipText = "Freeze Current Limits";
            this.actFreeze.Click += new System.EventHandler(this.actFreeze_Click);
            // 
            // actAutoLimits
            // 
            this.actAutoLimits.ImageIndex = 39;
            this.actAutoLimits.IntroductionDate = new System.DateTime(((long)(0)));
            this.actAutoLimits.Name = "actAutoLimits";
            this.actAutoLimits.Text = "Auto Min/Max Price";
            this.actAutoLimits.Click += new System.EventHandler(this.actAutoLimits_Click);
            // 
            // groupSeries
            // 
            this.groupSeries.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actSeriesProps,
            this.actSeriesRemove,
            this.actMoveToNewArea,
            this.actSetDefault,
            this.actBarStyle,
            this.actSeriesList,
            this.actMoveToAnotherArea});
            this.groupSeries.Name = "groupSeries";
            this.groupSeries.Text = "Series";
            // 
            // actSeriesProps
            // 
            this.actSeriesProps.ImageIndex = 6;
            this.actSeriesProps.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSeriesProps.Name = "actSeriesProps";
            this.actSeriesProps.Text = "Series Properties";
            this.actSeriesProps.Visible = false;
            this.actSeriesProps.Click += new System.EventHandler(this.actSeriesProps_Click);
            // 
            // actSeriesRemove
            // 
            this.actSeriesRemove.ImageIndex = 21;
            this.actSeriesRemove.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSeriesRemove.Name = "actSeriesRemove";
            this.actSeriesRemove.Text = "Remove";
            this.actSeriesRemove.ToolTipText = "Remove Selected Series";
            this.actSeriesRemove.Visible = false;
            this.actSeriesRemove.Click += new System.EventHandler(this.actSeriesRemove_Click);
            // 
            // actMoveToNewArea
            // 
            this.actMoveToNewArea.ImageIndex = 11;
            this.actMoveToNewArea.IntroductionDate = new System.DateTime(((long)(0)));
            this.actMoveToNewArea.Name = "actMoveToNewArea";
            this.actMoveToNewArea.Text = "Move to New Area";
            this.actMoveToNewArea.Click += new System.EventHandler(this.actMoveToNewArea_Click);
            // 
            // actSetDefault
            // 
            this.actSetDefault.ImageIndex = 73;
            this.actSetDefault.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSetDefault.Name = "actSetDefault";
            this.actSetDefault.Text = "Save As Default";
            this.actSetDefault.ToolTipText = "Save properies as default for newly created series of the same type";
            this.actSetDefault.Click += new System.EventHandler(this.actSetDefault_Click);
            // 
            // actBarStyle
            // 
            this.actBarStyle.HasCases = true;
            this.actBarStyle.IntroductionDate = new System.DateTime(((long)(0)));
            this.actBarStyle.Name = "actBarStyle";
            this.actBarStyle.Text = "Style";
            this.actBarStyle.ToolTipText = "Chart Display Style";
            this.actBarStyle.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actBarStyle_CaseClick);
            // 
            // actSeriesList
            // 
            this.actSeriesList.Image = ((System.Drawing.Image)(resources.GetObject("actSeriesList.Image")));
            this.actSeriesList.IntroductionDate = new System.DateTime(0L);
            this.actSeriesList.Name = "actSeriesList";
            this.actSeriesList.Text = "All Active Indicators";
            this.actSeriesList.ToolTipText = "Show Indicator List Dialog";
            this.actSeriesList.Click += new System.EventHandler(this.actSeriesList_Click);
            // 
            // actMoveToAnotherArea
            // 
            this.actMoveToAnotherArea.HasCases = true;
            this.actMoveToAnotherArea.IntroductionDate = new System.DateTime(0L);
            this.actMoveToAnotherArea.Name = "actMoveToAnotherArea";
            this.actMoveToAnotherArea.Text = "Move To...";
            this.actMoveToAnotherArea.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actMoveToAnotherArea_CaseClick);
            // 
            // timerProgress
            // 
            this.timerProgress.Interval = 5000;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // groupData
            // 
            this.groupData.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actVolume,
            this.actLoadAdditionally,
            this.actRefresh,
            this.actImportData});
            this.groupData.Name = "groupData";
            this.groupData.Text = "Data";
            // 
            // actVolume
            // 
            this.actVolume.ImageIndex = 30;
            this.actVolume.IntroductionDate = new System.DateTime(0L);
            this.actVolume.Name = "actVolume";
            this.actVolume.Text = "Volume";
            this.actVolume.Click += new System.EventHandler(this.actVolume_Click);
            // 
            // actLoadAdditionally
            // 
            this.actLoadAdditionally.ImageIndex = 43;
            this.actLoadAdditionally.IntroductionDate = new System.DateTime(0L);
            this.actLoadAdditionally.Name = "actLoadAdditionally";
            this.actLoadAdditionally.Text = "Load More Data";
            this.actLoadAdditionally.Click += new System.EventHandler(this.actLoadAdditionally_Click);
            // 
            // actRefresh
            // 
            this.actRefresh.ImageIndex = 57;
            this.actRefresh.IntroductionDate = new System.DateTime(0L);
            this.actRefresh.Name = "actRefresh";
            this.actRefresh.Text = "Refresh";
            this.actRefresh.Click += new System.EventHandler(this.actRefresh_Click);
            // 
            // actImportData
            // 
            this.actImportData.IntroductionDate = new System.DateTime(0L);
            this.actImportData.Name = "actImportData";
            this.actImportData.Text = "Import Data";
            this.actImportData.Click += new System.EventHandler(this.actImportData_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.splitHistogram);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panel1);
            this.splitContainer.Size = new System.Drawing.Size(870, 535);
            this.splitContainer.SplitterDistance = 651;
            this.splitContainer.TabIndex = 0;
            // 
            // splitHistogram
            // 
            this.splitHistogram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitHistogram.Location = new System.Drawing.Point(0, 0);
            this.splitHistogram.Name = "splitHistogram";
            // 
            // splitHistogram.Panel1
            // 
            this.splitHistogram.Panel1.Controls.Add(this.splitHistogramLeft);
            this.splitHistogram.Panel2Collapsed = true;
            this.splitHistogram.Size = new System.Drawing.Size(651, 535);
            this.splitHistogram.SplitterDistance = 216;
            this.splitHistogram.TabIndex = 2;
            // 
            // splitHistogramLeft
            // 
            this.splitHistogramLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitHistogramLeft.Location = new System.Drawing.Point(0, 0);
            this.splitHistogramLeft.Name = "splitHistogramLeft";
            // 
            // splitHistogramLeft.Panel1
            // 
            this.splitHistogramLeft.Panel1Collapsed = true;
            // 
            // splitHistogramLeft.Panel2
            // 
            this.splitHistogramLeft.Panel2.Controls.Add(this.chart);
            this.splitHistogramLeft.Size = new System.Drawing.Size(651, 535);
            this.splitHistogramLeft.SplitterDistance = 147;
            this.splitHistogramLeft.TabIndex = 2;
            // 
            // chart
            // 
            this.chart.AllowDrawingSelection = true;
            this.chart.AllowDrop = true;
            this.chart.ContextMenuStrip = this.contextMenuStrip;
            chartProfile1.AutoScroll = true;
            chartProfile1.CrosshairOnMouse = TORLAFEN.Chart.CrosshairOnMouse.Sticky;
            storedColor1.Name = "Black";
            lineProperties1.Color = storedColor1;
            lineProperties1.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties1.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            chartProfile1.Cursor = lineProperties1;
            storedColor2.Name = "Black";
            lineProperties2.Color = storedColor2;
            lineProperties2.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties2.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties2.Width = 2;
            chartProfile1.DailySeparator = lineProperties2;
            storedFont1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            storedFont1.Size = 7F;
            chartProfile1.DataBoxFont = storedFont1;
            gridSettings1.DailySeparator = lineProperties2;
            storedColor3.Name = "Black";
            lineProperties3.Color = storedColor3;
            lineProperties3.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties3.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            gridSettings1.Grid = lineProperties3;
            storedColor4.Name = "Black";
            gridSettings1.LabelColor = storedColor4;
            storedFont2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            storedFont2.Size = 7F;
            gridSettings1.LabelFont = storedFont2;
            gridSettings1.ShowHorizontal = true;
            gridSettings1.ShowVertical = true;
            storedColor5.Name = "Black";
            lineProperties4.Color = storedColor5;
            lineProperties4.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties4.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            gridSettings1.TickMarks = lineProperties4;
            gridSettings1.VisibleGrid = true;
            gridSettings1.VisibleTickMarks = true;
            chartProfile1.Grid = gridSettings1;
            chartProfile1.GridAxisFont = storedFont2;
            chartProfile1.GridShowTickmarks = true;
            chartProfile1.GridStyle = lineProperties3;
            chartProfile1.GridTickmarkStyle = lineProperties4;
            storedColor6.Name = "Black";
            lineProperties5.Color = storedColor6;
            lineProperties5.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties5.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties5.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            chartProfile1.HighLineProperties = lineProperties5;
            storedFont3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            storedFont3.Size = 7F;
            chartProfile1.HistogramNumbersFont = storedFont3;
            chartProfile1.Horizontal = gridSettings1;
            storedColor7.Name = "Black";
            lineProperties6.Color = storedColor7;
            lineProperties6.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties6.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            lineProperties6.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            chartProfile1.LowLineProperties = lineProperties6;
            chartProfile1.Name = "";
            chartProfile1.Offset = false;
            chartProfile1.SelectedArea = null;
            chartProfile1.ShowPrimaryAxis = true;
            chartProfile1.ShowSecondaryAxis = false;
            this.chart.CurrentProfile = chartProfile1;
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Name = "chart";
            this.chart.ShowLoadingImage = false;
            this.chart.Size = new System.Drawing.Size(651, 535);
            this.chart.TabIndex = 1;
            this.chart.Text = "chart1";
            this.chart.XViewChanged += new System.EventHandler(this.chart_XViewChanged);
            this.chart.DoubleClick += new System.EventHandler(this.chart_DoubleClick);
            this.chart.DragDrop += new System.Windows.Forms.DragEventHandler(this.chart_DragDrop);
            this.chart.SelectedObjectChanged += new System.EventHandler(this.chart_SelectedObjectChanged);
            this.chart.DragOver += new System.Windows.Forms.DragEventHandler(this.chart_DragOver);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.propertyGrid);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(215, 535);
            this.panel1.TabIndex = 4;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new System.Drawing.Point(0, 21);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(215, 514);
            this.propertyGrid.TabIndex = 3;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cmbObjects);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 0, 19, 0);
            this.panel2.Size = new System.Drawing.Size(215, 21);
            this.panel2.TabIndex = 4;
            // 
            // cmbObjects
            // 
            this.cmbObjects.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbObjects.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbObjects.DropDownHeight = 150;
            this.cmbObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObjects.FormattingEnabled = true;
            this.cmbObjects.IntegralHeight = false;
            this.cmbObjects.Location = new System.Drawing.Point(0, 0);
            this.cmbObjects.MaxDropDownItems = 20;
            this.cmbObjects.Name = "cmbObjects";
            this.cmbObjects.Panel = null;
            this.cmbObjects.SelectedValue = ((TORLAFEN.Chart.Controls.EditableObject)(null));
            this.cmbObjects.Size = new System.Drawing.Size(196, 21);
            this.cmbObjects.TabIndex = 3;
            this.cmbObjects.SelectedValueChanged += new System.EventHandler(this.cmbObjects_SelectedValueChanged);
            // 
            // groupDrawing
            // 
            this.groupDrawing.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actPointer,
            this.actCallout,
            this.actLine,
            this.actTrend,
            this.actText,
            this.actHorizontal,
            this.actVerticalLine,
            this.actArrow,
            this.actImage,
            this.actDrawingTools,
            this.actFiboArcs,
            this.actFiboRetracements,
            this.actFiboFans,
            this.actGannLine,
            this.actGannFans,
            this.actAndrewPitchfork,
            this.actFiboExtension});
            this.groupDrawing.Name = "groupDrawing";
            this.groupDrawing.Text = "Drawing Tools";
            // 
            // actPointer
            // 
            this.actPointer.ImageIndex = 27;
            this.actPointer.IntroductionDate = new System.DateTime(((long)(0)));
            this.actPointer.Name = "actPointer";
            this.actPointer.Text = "Pointer";
            // 
            // actCallout
            // 
            this.actCallout.ImageIndex = 53;
            this.actCallout.IntroductionDate = new System.DateTime(((long)(0)));
            this.actCallout.Name = "actCallout";
            this.actCallout.Text = "Callout";
            // 
            // actLine
            // 
            this.actLine.ImageIndex = 0;
            this.actLine.IntroductionDate = new System.DateTime(((long)(0)));
            this.actLine.Name = "actLine";
            this.actLine.Text = "Line";
            // 
            // actTrend
            // 
            this.actTrend.ImageIndex = 1;
            this.actTrend.IntroductionDate = new System.DateTime(((long)(0)));
            this.actTrend.Name = "actTrend";
            this.actTrend.Text = "Linear Regression Channel";
            // 
            // actText
            // 
            this.actText.ImageIndex = 32;
            this.actText.IntroductionDate = new System.DateTime(((long)(0)));
            this.actText.Name = "actText";
            this.actText.Text = "Text";
            // 
            // actHorizontal
            // 
            this.actHorizontal.ImageIndex = 2;
            this.actHorizontal.IntroductionDate = new System.DateTime(((long)(0)));
            this.actHorizontal.Name = "actHorizontal";
            this.actHorizontal.Text = "Horizontal Line";
            // 
            // actVerticalLine
            // 
            this.actVerticalLine.ImageIndex = 3;
            this.actVerticalLine.IntroductionDate = new System.DateTime(((long)(0)));
            this.actVerticalLine.Name = "actVerticalLine";
            this.actVerticalLine.Text = "Vertical Line";
            // 
            // actArrow
            // 
            this.actArrow.ImageIndex = 52;
            this.actArrow.IntroductionDate = new System.DateTime(((long)(0)));
            this.actArrow.Name = "actArrow";
            this.actArrow.Text = "Arrow";
            // 
            // actImage
            // 
            this.actImage.ImageIndex = 38;
            this.actImage.IntroductionDate = new System.DateTime(((long)(0)));
            this.actImage.Name = "actImage";
            this.actImage.Text = "Image";
            this.actImage.Visible = false;
            // 
            // actDrawingTools
            // 
            this.actDrawingTools.AutoUsing = false;
            this.actDrawingTools.HasCases = true;
            this.actDrawingTools.Image = ((System.Drawing.Image)(resources.GetObject("actDrawingTools.Image")));
            this.actDrawingTools.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDrawingTools.Name = "actDrawingTools";
            this.actDrawingTools.Text = "Drawing Tools";
            // 
            // actFiboArcs
            // 
            this.actFiboArcs.Image = ((System.Drawing.Image)(resources.GetObject("actFiboArcs.Image")));
            this.actFiboArcs.IntroductionDate = new System.DateTime(0L);
            this.actFiboArcs.Name = "actFiboArcs";
            this.actFiboArcs.Text = "Fibonacci Arcs";
            // 
            // actFiboRetracements
            // 
            this.actFiboRetracements.Image = ((System.Drawing.Image)(resources.GetObject("actFiboRetracements.Image")));
            this.actFiboRetracements.IntroductionDate = new System.DateTime(0L);
            this.actFiboRetracements.Name = "actFiboRetracements";
            this.actFiboRetracements.Text = "Fibonacci Retracements";
            // 
            // actFiboFans
            // 
            this.actFiboFans.Image = ((System.Drawing.Image)(resources.GetObject("actFiboFans.Image")));
            this.actFiboFans.IntroductionDate = new System.DateTime(0L);
            this.actFiboFans.Name = "actFiboFans";
            this.actFiboFans.Text = "Fibonacci Fans";
            // 
            // actGannLine
            // 
            this.actGannLine.Image = ((System.Drawing.Image)(resources.GetObject("actGannLine.Image")));
            this.actGannLine.IntroductionDate = new System.DateTime(0L);
            this.actGannLine.Name = "actGannLine";
            this.actGannLine.Text = "Gann Line";
            // 
            // actGannFans
            // 
            this.actGannFans.Image = ((System.Drawing.Image)(resources.GetObject("actGannFans.Image")));
            this.actGannFans.IntroductionDate = new System.DateTime(0L);
            this.actGannFans.Name = "actGannFans";
            this.actGannFans.Text = "Gann Fans";
            // 
            // actAndrewPitchfork
            // 
            this.actAndrewPitchfork.Image = ((System.Drawing.Image)(resources.GetObject("actAndrewPitchfork.Image")));
            this.actAndrewPitchfork.IntroductionDate = new System.DateTime(0L);
            this.actAndrewPitchfork.Name = "actAndrewPitchfork";
            this.actAndrewPitchfork.Text = "Andrew\'s Pitchfork";
            // 
            // actFiboExtension
            // 
            this.actFiboExtension.Image = ((System.Drawing.Image)(resources.GetObject("actFiboExtension.Image")));
            this.actFiboExtension.IntroductionDate = new System.DateTime(2008, 6, 18, 13, 23, 4, 859);
            this.actFiboExtension.Name = "actFiboExtension";
            this.actFiboExtension.Text = "Fibonacci Price Extension";
            // 
            // groupDrawingSettings
            // 
            this.groupDrawingSettings.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actDTProperties,
            this.actDTRemove,
            this.actDTSelectAll,
            this.actSendToBack,
            this.actBringToFront,
            this.actDTSelecting,
            this.actDTList,
            this.actSnapLines,
            this.actLockUnlock});
            this.groupDrawingSettings.Name = "groupDrawingSettings";
            this.groupDrawingSettings.Text = "Drawing Operations";
            // 
            // actDTProperties
            // 
            this.actDTProperties.ImageIndex = 6;
            this.actDTProperties.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDTProperties.Name = "actDTProperties";
            this.actDTProperties.Text = "Drawing Properties";
            this.actDTProperties.Click += new System.EventHandler(this.actDTProperties_Click);
            // 
            // actDTRemove
            // 
            this.actDTRemove.ImageIndex = 21;
            this.actDTRemove.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDTRemove.Name = "actDTRemove";
            this.actDTRemove.Text = "Remove";
            this.actDTRemove.ToolTipText = "Remove Drawing Object";
            this.actDTRemove.Click += new System.EventHandler(this.actDTRemove_Click);
            // 
            // actDTSelectAll
            // 
            this.actDTSelectAll.ImageIndex = 46;
            this.actDTSelectAll.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDTSelectAll.Name = "actDTSelectAll";
            this.actDTSelectAll.Text = "Select All";
            this.actDTSelectAll.Click += new System.EventHandler(this.actDTSelectAll_Click);
            // 
            // actSendToBack
            // 
            this.actSendToBack.ImageIndex = 22;
            this.actSendToBack.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSendToBack.Name = "actSendToBack";
            this.actSendToBack.Text = "Send To Back";
            this.actSendToBack.Click += new System.EventHandler(this.actSendToBack_Click);
            // 
            // actBringToFront
            // 
            this.actBringToFront.ImageIndex = 23;
            this.actBringToFront.IntroductionDate = new System.DateTime(((long)(0)));
            this.actBringToFront.Name = "actBringToFront";
            this.actBringToFront.Text = "Bring To Front";
            this.actBringToFront.Click += new System.EventHandler(this.actBringToFront_Click);
            // 
            // actDTSelecting
            // 
            this.actDTSelecting.ImageIndex = 9;
            this.actDTSelecting.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDTSelecting.Name = "actDTSelecting";
            this.actDTSelecting.Text = "Allow Selecting";
            this.actDTSelecting.Click += new System.EventHandler(this.actDTSelecting_Click);
            // 
            // actDTList
            // 
            this.actDTList.Image = ((System.Drawing.Image)(resources.GetObject("actDTList.Image")));
            this.actDTList.IntroductionDate = new System.DateTime(0L);
            this.actDTList.Name = "actDTList";
            this.actDTList.Text = "Object List...";
            this.actDTList.ToolTipText = "Show list of all drawing objects";
            this.actDTList.Click += new System.EventHandler(this.actDTList_Click);
            // 
            // actSnapLines
            // 
            this.actSnapLines.Image = ((System.Drawing.Image)(resources.GetObject("actSnapLines.Image")));
            this.actSnapLines.IntroductionDate = new System.DateTime(2007, 12, 7, 16, 42, 11, 984);
            this.actSnapLines.Name = "actSnapLines";
            this.actSnapLines.Text = "Snap Lines";
            this.actSnapLines.Click += new System.EventHandler(this.actDTSnapLines_Click);
            // 
            // actLockUnlock
            // 
            this.actLockUnlock.Image = ((System.Drawing.Image)(resources.GetObject("actLockUnlock.Image")));
            this.actLockUnlock.IntroductionDate = new System.DateTime(2008, 8, 4, 1, 29, 52, 296);
            this.actLockUnlock.Name = "actLockUnlock";
            this.actLockUnlock.Text = "Lock";
            this.actLockUnlock.Click += new System.EventHandler(this.actLockUnlock_Click);
            // 
            // ilDummy
            // 
            this.ilDummy.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDummy.ImageStream")));
            this.ilDummy.TransparentColor = System.Drawing.Color.Transparent;
            this.ilDummy.Images.SetKeyName(0, "CIRC1.ICO");
            this.ilDummy.Images.SetKeyName(1, "CIRC2.ICO");
            this.ilDummy.Images.SetKeyName(2, "CIRC3.ICO");
            this.ilDummy.Images.SetKeyName(3, "FACE01.ICO");
            this.ilDummy.Images.SetKeyName(4, "FACE02.ICO");
            this.ilDummy.Images.SetKeyName(5, "FACE03.ICO");
            this.ilDummy.Images.SetKeyName(6, "FACE04.ICO");
            this.ilDummy.Images.SetKeyName(7, "FACE05.ICO");
            this.ilDummy.Images.SetKeyName(8, "MISC05.ICO");
            this.ilDummy.Images.SetKeyName(9, "MISC06.ICO");
            this.ilDummy.Images.SetKeyName(10, "MSGBOX01.ICO");
            this.ilDummy.Images.SetKeyName(11, "MSGBOX02.ICO");
            this.ilDummy.Images.SetKeyName(12, "MSGBOX03.ICO");
            this.ilDummy.Images.SetKeyName(13, "MSGBOX04.ICO");
            this.ilDummy.Images.SetKeyName(14, "QUESTION.ICO");
            this.ilDummy.Images.SetKeyName(15, "W95MBX01.ICO");
            this.ilDummy.Images.SetKeyName(16, "W95MBX02.ICO");
            this.ilDummy.Images.SetKeyName(17, "W95MBX03.ICO");
            this.ilDummy.Images.SetKeyName(18, "W95MBX04.ICO");
            // 
            // groupPrint
            // 
            this.groupPrint.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actPrint,
            this.actSaveImage,
            this.actSaveXML,
            this.actCopyToClipboard,
            this.actShowTable});
            this.groupPrint.Name = "groupPrint";
            this.groupPrint.Text = "Export";
            // 
            // actPrint
            // 
            this.actPrint.ImageIndex = 42;
            this.actPrint.IntroductionDate = new System.DateTime(((long)(0)));
            this.actPrint.Name = "actPrint";
            this.actPrint.Text = "Print...";
            this.actPrint.ToolTipText = "Print Chart";
            this.actPrint.Click += new System.EventHandler(this.actPrint_Click);
            // 
            // actSaveImage
            // 
            this.actSaveImage.ImageIndex = 20;
            this.actSaveImage.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSaveImage.Name = "actSaveImage";
            this.actSaveImage.Text = "Save Image...";
            this.actSaveImage.ToolTipText = "Save Image to File";
            this.actSaveImage.Click += new System.EventHandler(this.actSaveImage_Click);
            // 
            // actSaveXML
            // 
            this.actSaveXML.ImageIndex = 7;
            this.actSaveXML.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSaveXML.Name = "actSaveXML";
            this.actSaveXML.Text = "Save Dump to XML...";
            this.actSaveXML.ToolTipText = "Serialize to XML file";
            this.actSaveXML.Click += new System.EventHandler(this.actSaveXML_Click);
            // 
            // actCopyToClipboard
            // 
            this.actCopyToClipboard.ImageIndex = 37;
            this.actCopyToClipboard.IntroductionDate = new System.DateTime(((long)(0)));
            this.actCopyToClipboard.Name = "actCopyToClipboard";
            this.actCopyToClipboard.Text = "Copy";
            this.actCopyToClipboard.ToolTipText = "Copy to Clipboard";
            this.actCopyToClipboard.Click += new System.EventHandler(this.actCopyToClipboard_Click);
            // 
            // actShowTable
            // 
            this.actShowTable.ImageIndex = 17;
            this.actShowTable.IntroductionDate = new System.DateTime(((long)(0)));
            this.actShowTable.Name = "actShowTable";
            this.actShowTable.Text = "Show Table";
            this.actShowTable.Click += new System.EventHandler(this.actShowTable_Click);
            // 
            // sfdImage
            // 
            this.sfdImage.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png|GIF (*." +
                "gif)|*.gif|TIFF (*.tif)|*.tif";
            this.sfdImage.FilterIndex = 2;
            this.sfdImage.RestoreDirectory = true;
            // 
            // sfdSerialize
            // 
            this.sfdSerialize.Filter = "XML (*.xml)|*.xml";
            this.sfdSerialize.RestoreDirectory = true;
            // 
            // groupDataBox
            // 
            this.groupDataBox.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actDBColumns,
            this.actDBShowOHLC,
            this.actDBVisible});
            this.groupDataBox.ImageIndex = 50;
            this.groupDataBox.Name = "groupDataBox";
            this.groupDataBox.Text = "Data Box";
            // 
            // actDBColumns
            // 
            this.actDBColumns.HasCases = true;
            this.actDBColumns.ImageIndex = 13;
            this.actDBColumns.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDBColumns.Name = "actDBColumns";
            this.actDBColumns.Text = "Data Box Columns";
            this.actDBColumns.ToolTipText = "Count of columns in Data Box";
            this.actDBColumns.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actDBColumns_CaseClick);
            // 
            // actDBShowOHLC
            // 
            this.actDBShowOHLC.ImageIndex = 59;
            this.actDBShowOHLC.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDBShowOHLC.Name = "actDBShowOHLC";
            this.actDBShowOHLC.Text = "Show OHLC";
            this.actDBShowOHLC.ToolTipText = "Show OHLC in Data Box";
            this.actDBShowOHLC.Click += new System.EventHandler(this.actDBShowOHLC_Click);
            // 
            // actDBVisible
            // 
            this.actDBVisible.ImageIndex = 50;
            this.actDBVisible.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDBVisible.Name = "actDBVisible";
            this.actDBVisible.Text = "Show Data Box";
            this.actDBVisible.Click += new System.EventHandler(this.actDBVisible_Click);
            // 
            // cmDataBox
            // 
            this.cmDataBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showOHLCToolStripMenuItem,
            this.visibleToolStripMenuItem,
            this.columnsToolStripMenuItem});
            this.cmDataBox.Name = "cmDataBox";
            this.cmDataBox.Size = new System.Drawing.Size(173, 70);
            // 
            // showOHLCToolStripMenuItem
            // 
            this.actionList.SetAction(this.showOHLCToolStripMenuItem, "actDBShowOHLC");
            this.showOHLCToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showOHLCToolStripMenuItem.Image")));
            this.showOHLCToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.showOHLCToolStripMenuItem.Name = "showOHLCToolStripMenuItem";
            this.showOHLCToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.showOHLCToolStripMenuItem.Text = "Show OHLC";
            this.showOHLCToolStripMenuItem.ToolTipText = "Show OHLC in Data Box";
            // 
            // visibleToolStripMenuItem
            // 
            this.actionList.SetAction(this.visibleToolStripMenuItem, "actDBVisible");
            this.visibleToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("visibleToolStripMenuItem.Image")));
            this.visibleToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.visibleToolStripMenuItem.Name = "visibleToolStripMenuItem";
            this.visibleToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.visibleToolStripMenuItem.Text = "Show Data Box";
            this.visibleToolStripMenuItem.ToolTipText = "Show Data Box";
            // 
            // columnsToolStripMenuItem
            // 
            this.actionList.SetAction(this.columnsToolStripMenuItem, "actDBColumns");
            this.columnsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("columnsToolStripMenuItem.Image")));
            this.columnsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.columnsToolStripMenuItem.Name = "columnsToolStripMenuItem";
            this.columnsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.columnsToolStripMenuItem.Text = "Data Box Columns";
            this.columnsToolStripMenuItem.ToolTipText = "Count of columns in Data Box";
            // 
            // btnHideLeftPanel
            // 
            this.btnHideLeftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHideLeftPanel.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnHideLeftPanel.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnHideLeftPanel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnHideLeftPanel.ImageIndex = 34;
            this.btnHideLeftPanel.ImageList = this.imageList;
            this.btnHideLeftPanel.Location = new System.Drawing.Point(850, 0);
            this.btnHideLeftPanel.Margin = new System.Windows.Forms.Padding(0);
            this.btnHideLeftPanel.Name = "btnHideLeftPanel";
            this.btnHideLeftPanel.Size = new System.Drawing.Size(19, 11);
            this.btnHideLeftPanel.TabIndex = 2;
            this.btnHideLeftPanel.TabStop = false;
            this.toolTip.SetToolTip(this.btnHideLeftPanel, "Expand Properties of Chart");
            this.btnHideLeftPanel.Click += new System.EventHandler(this.btnHideLeftPanel_Click);
            // 
            // groupProfile
            // 
            this.groupProfile.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actSelectProfile,
            this.actSaveProfile,
            this.actDeleteProfile,
            this.actSetDefaultProfile,
            this.actManageProfiles,
            this.actApplyTemplate,
            this.actExport,
            this.actImport});
            this.groupProfile.ImageIndex = 38;
            this.groupProfile.Name = "groupProfile";
            this.groupProfile.Text = "Template";
            // 
            // actSelectProfile
            // 
            this.actSelectProfile.HasCases = true;
            this.actSelectProfile.ImageIndex = 38;
            this.actSelectProfile.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSelectProfile.Name = "actSelectProfile";
            this.actSelectProfile.Text = "Template";
            this.actSelectProfile.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actSelectProfile_CaseClick);
            // 
            // actSaveProfile
            // 
            this.actSaveProfile.ImageIndex = 45;
            this.actSaveProfile.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSaveProfile.Name = "actSaveProfile";
            this.actSaveProfile.Text = "Save Template...";
            this.actSaveProfile.ToolTipText = "Save Current Profile As Template";
            this.actSaveProfile.Click += new System.EventHandler(this.actSaveProfile_Click);
            // 
            // actDeleteProfile
            // 
            this.actDeleteProfile.ImageIndex = 21;
            this.actDeleteProfile.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDeleteProfile.Name = "actDeleteProfile";
            this.actDeleteProfile.Text = "Delete Template...";
            this.actDeleteProfile.ToolTipText = "Delete Template";
            this.actDeleteProfile.Click += new System.EventHandler(this.actDeleteProfile_Click);
            // 
            // actManageProfiles
            // 
            this.actManageProfiles.ImageIndex = 38;
            this.actManageProfiles.IntroductionDate = new System.DateTime(((long)(0)));
            this.actManageProfiles.Name = "actManageProfiles";
            this.actManageProfiles.Text = "Manage Templates...";
            this.actManageProfiles.ToolTipText = "Manage Templates";
            this.actManageProfiles.Click += new System.EventHandler(this.actManageProfiles_Click);
            // 
            // actApplyTemplate
            // 
            this.actApplyTemplate.HasCases = true;
            this.actApplyTemplate.ImageIndex = 74;
            this.actApplyTemplate.IntroductionDate = new System.DateTime(0L);
            this.actApplyTemplate.Name = "actApplyTemplate";
            this.actApplyTemplate.Text = "Apply Template";
            this.actApplyTemplate.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actSelectProfile_CaseClick);
            // 
            // actExport
            // 
            this.actExport.ImageIndex = 44;
            this.actExport.IntroductionDate = new System.DateTime(2008, 2, 21, 9, 48, 55, 859);
            this.actExport.Name = "actExport";
            this.actExport.Text = "Save to File";
            this.actExport.Click += new System.EventHandler(this.actExport_Click);
            // 
            // actImport
            // 
            this.actImport.Image = ((System.Drawing.Image)(resources.GetObject("actImport.Image")));
            this.actImport.IntroductionDate = new System.DateTime(2008, 2, 21, 9, 59, 52, 515);
            this.actImport.Name = "actImport";
            this.actImport.Text = "Load from File";
            this.actImport.Click += new System.EventHandler(this.actImport_Click);
            // 
            // groupZoom
            // 
            this.groupZoom.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actPredefinedZoom,
            this.actZoomIn,
            this.actZoomOut,
            this.actZoomInterval,
            this.actZoomPercents,
            this.actAutoScroll,
            this.actOffset,
            this.actSelection});
            this.groupZoom.ImageIndex = 24;
            this.groupZoom.Name = "groupZoom";
            this.groupZoom.Text = "View";
            // 
            // actPredefinedZoom
            // 
            this.actPredefinedZoom.HasCases = true;
            this.actPredefinedZoom.ImageIndex = 24;
            this.actPredefinedZoom.IntroductionDate = new System.DateTime(((long)(0)));
            this.actPredefinedZoom.Name = "actPredefinedZoom";
            this.actPredefinedZoom.Text = "View";
            this.actPredefinedZoom.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actPredefinedZoom_CaseClick);
            // 
            // actZoomIn
            // 
            this.actZoomIn.ImageIndex = 51;
            this.actZoomIn.IntroductionDate = new System.DateTime(((long)(0)));
            this.actZoomIn.Name = "actZoomIn";
            this.actZoomIn.Shortcut = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control))));
            this.actZoomIn.Text = "Zoom In";
            this.actZoomIn.Click += new System.EventHandler(this.actZoomIn_Click);
            // 
            // actZoomOut
            // 
            this.actZoomOut.ImageIndex = 28;
            this.actZoomOut.IntroductionDate = new System.DateTime(((long)(0)));
            this.actZoomOut.Name = "actZoomOut";
            this.actZoomOut.Shortcut = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control))));
            this.actZoomOut.Text = "Zoom Out";
            this.actZoomOut.Click += new System.EventHandler(this.actZoomOut_Click);
            // 
            // actZoomInterval
            // 
            this.actZoomInterval.HasCases = true;
            this.actZoomInterval.ImageIndex = 24;
            this.actZoomInterval.IntroductionDate = new System.DateTime(((long)(0)));
            this.actZoomInterval.Name = "actZoomInterval";
            this.actZoomInterval.Text = "Zoom Interval";
            this.actZoomInterval.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actPredefinedZoom_CaseClick);
            // 
            // actZoomPercents
            // 
            this.actZoomPercents.HasCases = true;
            this.actZoomPercents.ImageIndex = 24;
            this.actZoomPercents.IntroductionDate = new System.DateTime(((long)(0)));
            this.actZoomPercents.Name = "actZoomPercents";
            this.actZoomPercents.Text = "Zoom %";
            this.actZoomPercents.ToolTipText = "Zoom a part of loaded history";
            this.actZoomPercents.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actZoomPercents_CaseClick);
            // 
            // actSelection
            // 
            this.actSelection.ImageIndex = 46;
            this.actSelection.IntroductionDate = new System.DateTime(((long)(0)));
            this.actSelection.Name = "actSelection";
            this.actSelection.Text = "Selection";
            this.actSelection.Click += new System.EventHandler(this.actSelection_Click);
            // 
            // groupAlerts
            // 
            this.groupAlerts.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAlertList,
            this.actCreateAlert});
            this.groupAlerts.ImageIndex = 29;
            this.groupAlerts.Name = "groupAlerts";
            this.groupAlerts.Text = "Alerts";
            // 
            // actAlertList
            // 
            this.actAlertList.ImageIndex = 55;
            this.actAlertList.IntroductionDate = new System.DateTime(((long)(0)));
            this.actAlertList.Name = "actAlertList";
            this.actAlertList.Text = "Alert List...";
            this.actAlertList.Click += new System.EventHandler(this.actAlertList_Click);
            // 
            // actCreateAlert
            // 
            this.actCreateAlert.ImageIndex = 54;
            this.actCreateAlert.IntroductionDate = new System.DateTime(((long)(0)));
            this.actCreateAlert.Name = "actCreateAlert";
            this.actCreateAlert.Text = "Create Alert...";
            this.actCreateAlert.Click += new System.EventHandler(this.actCreateAlert_Click);
            // 
            // groupCrosshair
            // 
            this.groupCrosshair.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actCrosshair,
            this.actCrosshairProps,
            this.actCH_Hidden,
            this.actCH_Mouse,
            this.actCH_Free,
            this.actCH_Sticky,
            this.actCH_StickyClick});
            this.groupCrosshair.Name = "groupCrosshair";
            this.groupCrosshair.Text = "Crosshair";
            // 
            // actCH_Hidden
            // 
            this.actCH_Hidden.ImageIndex = 27;
            this.actCH_Hidden.IntroductionDate = new System.DateTime(((long)(0)));
            this.actCH_Hidden.Name = "actCH_Hidden";
            this.actCH_Hidden.Text = "Hidden";
            this.actCH_Hidden.Click += new System.EventHandler(this.actCH_Hidden_Click);
            // 
            // actCH_Mouse
            // 
            this.actCH_Mouse.Image = ((System.Drawing.Image)(resources.GetObject("actCH_Mouse.Image")));
            this.actCH_Mouse.IntroductionDate = new System.DateTime(0L);
            this.actCH_Mouse.Name = "actCH_Mouse";
            this.actCH_Mouse.Text = "Mouse";
            this.actCH_Mouse.Click += new System.EventHandler(this.actCH_Hidden_Click);
            // 
            // actCH_Free
            // 
            this.actCH_Free.Image = ((System.Drawing.Image)(resources.GetObject("actCH_Free.Image")));
            this.actCH_Free.IntroductionDate = new System.DateTime(0L);
            this.actCH_Free.Name = "actCH_Free";
            this.actCH_Free.Text = "Free";
            this.actCH_Free.Click += new System.EventHandler(this.actCH_Hidden_Click);
            // 
            // actCH_Sticky
            // 
            this.actCH_Sticky.Image = ((System.Drawing.Image)(resources.GetObject("actCH_Sticky.Image")));
            this.actCH_Sticky.IntroductionDate = new System.DateTime(0L);
            this.actCH_Sticky.Name = "actCH_Sticky";
            this.actCH_Sticky.Text = "Sticky";
            this.actCH_Sticky.Click += new System.EventHandler(this.actCH_Hidden_Click);
            // 
            // actCH_StickyClick
            // 
            this.actCH_StickyClick.Image = ((System.Drawing.Image)(resources.GetObject("actCH_StickyClick.Image")));
            this.actCH_StickyClick.IntroductionDate = new System.DateTime(0L);
            this.actCH_StickyClick.Name = "actCH_StickyClick";
            this.actCH_StickyClick.Text = "StickyClick";
            this.actCH_StickyClick.Click += new System.EventHandler(this.actCH_Hidden_Click);
            // 
            // ofdImportData
            // 
            this.ofdImportData.DefaultExt = "csv";
            this.ofdImportData.Filter = "CSV files|*.csv|All files|*.*";
            this.ofdImportData.Title = "Import Data";
            // 
            // countDownTimer
            // 
            this.countDownTimer.Interval = 1000;
            // 
            // actDTSnapLines
            // 
            this.actDTSnapLines.Image = ((System.Drawing.Image)(resources.GetObject("actDTSnapLines.Image")));
            this.actDTSnapLines.IntroductionDate = new System.DateTime(2007, 12, 7, 16, 42, 11, 984);
            this.actDTSnapLines.Name = "actDTSnapLines";
            this.actDTSnapLines.Text = "Snap Lines";
            this.actDTSnapLines.Click += new System.EventHandler(this.actDTSnapLines_Click);
            // 
            // SnapLines
            // 
            this.SnapLines.Image = ((System.Drawing.Image)(resources.GetObject("SnapLines.Image")));
            this.SnapLines.IntroductionDate = new System.DateTime(2007, 12, 7, 16, 42, 11, 984);
            this.SnapLines.Name = "SnapLines";
            this.SnapLines.Click += new System.EventHandler(this.actDTSnapLines_Click);
            // 
            // ofdImportFile
            // 
            this.ofdImportFile.DefaultExt = "XML";
            this.ofdImportFile.Filter = "XML files|*.xml|All files|*.*";
            // 
            // SimpleChartPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.btnHideLeftPanel);
            this.Controls.Add(this.splitContainer);
            this.MinimumSize = new System.Drawing.Size(200, 123);
            this.Name = "SimpleChartPanel";
            this.Size = new System.Drawing.Size(870, 535);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.splitHistogram.Panel1.ResumeLayout(false);
            this.splitHistogram.ResumeLayout(false);
            this.splitHistogramLeft.Panel2.ResumeLayout(false);
            this.splitHistogramLeft.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.cmDataBox.ResumeLayout(false);
            this.ResumeLayout(false);

		}
    }
}
