/*
 * Hosts a chart control beside a property grid, and ties the chart's actions, menus and floating
 * data box to the chart's current profile and load state. The constructor builds the designer
 * controls. OnLoad then fills the case lists of the actions, adds the data box and hooks the
 * chart's events; it runs that setup only once, because it returns early once the bar-style image
 * table has been filled. OnShow and OnHide attach and detach the data hub, indicator-factory and
 * countdown-timer handlers as the panel appears and disappears. Assigning Profile or State
 * replaces what the chart shows and reloads the sources. RefreshData rebuilds the data box
 * contents from the cursor position whenever the cursor moves, the data box style changes or the
 * tools pane is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Storage;
using TORLAFEN.UI.Layout;

using TORLAFEN.Chart;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart.Details;


namespace TORLAFEN.Chart
{
    /// <summary>
    /// It`s the main panel, which contains everything useful, to display and analyze chart data.
    /// </summary>
    [BusinessPanelAttribute("Chart")]
    public partial class SimpleChartPanel : BasePanel
    {
        #region Variables

        /// <summary>
        /// Text the user gave the tab through a rename; while it is non-empty,
        /// CustomTabHeaderForRename returns it instead of the generated symbol-and-timeframe text.
        /// </summary>
        [XmlSerializable()]
        public string CustomTabHeaderText;

        const string PropertiesString = "Properties...";
        const string CustomTimeframe = "Custom...";
        /// <summary>
        /// Last case of actDBColumns, offered after the numeric column counts 1 to 4.
        /// </summary>
        const string OneRow = "Max";
        /// <summary>
        /// Persisted timeframes that are not among Timeframe.StandardValues; Timeframes lists them
        /// after the standard ones, and OnLoad appends the loaded state's timeframe here when it is
        /// found in neither list.
        /// </summary>
        [XmlSerializable()]
        public List<Timeframe> CustomTimeframes = new List<Timeframe>();

        private ChartLoadState _State = null;
        const int ServerLimit = 100000;

        private CustomInitialRequestEvent en = null;

        /// <summary>
        /// A list with the available images for the beginning
        /// </summary>
        SortedList<SeriesChartType, Image> m_TypeImages = new SortedList<SeriesChartType,Image>();

        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.SplitContainer splitContainer;
        private TORLAFEN.UI.Actions.ActionGroup groupDefault;
        private System.Windows.Forms.Button btnHideLeftPanel;
        private TORLAFEN.UI.Actions.Action actSeriesProps;
        private TORLAFEN.UI.Actions.Action actAreaProps;
        private TORLAFEN.UI.Actions.Action actSeriesRemove;
        private TORLAFEN.UI.Actions.Action actAreaRemove;
        protected TORLAFEN.UI.Actions.Action actIndicatorAdd;
        protected TORLAFEN.UI.Actions.Action actPeriods;
        private TORLAFEN.UI.Actions.ActionGroup groupProfile;
        private TORLAFEN.UI.Actions.Action actSelectProfile;
        protected TORLAFEN.UI.Actions.Action actSaveProfile;
        private TORLAFEN.UI.Actions.Action actDeleteProfile;
        public System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private TORLAFEN.UI.Actions.ActionGroup groupArea;
        private TORLAFEN.UI.Actions.Action actFreeze;
        private TORLAFEN.UI.Actions.Action actAutoLimits;
        private TORLAFEN.UI.Actions.ActionGroup groupSeries;
        private TORLAFEN.UI.Actions.Action actMoveToNewArea;
        private TORLAFEN.UI.Actions.Action actAutoScroll;
        private TORLAFEN.UI.Actions.Action actOffset;
        private TORLAFEN.UI.Actions.Action actVolume;
        protected System.Windows.Forms.Timer timerProgress;
        private TORLAFEN.UI.Actions.ActionGroup groupData;
        protected TORLAFEN.UI.Actions.Action actLoadAdditionally;
        private TORLAFEN.UI.Actions.Action actSetDefault;
        private TORLAFEN.UI.Actions.Action actSetDefaultProfile;
        private TORLAFEN.UI.Actions.ActionGroup groupZoom;
        private TORLAFEN.UI.Actions.Action actZoomIn;
        private TORLAFEN.UI.Actions.Action actZoomOut;
        protected TORLAFEN.UI.Actions.ActionGroup groupDrawing;
        private TORLAFEN.UI.Actions.Action actPointer;
        private TORLAFEN.UI.Actions.Action actCallout;
        private TORLAFEN.UI.Actions.Action actLine;
        private TORLAFEN.UI.Actions.ActionGroup groupDrawingSettings;
        private TORLAFEN.UI.Actions.Action actTrend;
        private TORLAFEN.UI.Actions.Action actText;
        private TORLAFEN.UI.Actions.Action actHorizontal;
        private TORLAFEN.UI.Actions.Action actVerticalLine;
        private TORLAFEN.UI.Actions.Action actArrow;
        private TORLAFEN.UI.Actions.Action actImage;
        private TORLAFEN.UI.Actions.Action actDTProperties;
        private TORLAFEN.UI.Actions.Action actDTRemove;
        private System.Windows.Forms.ToolStripMenuItem addIndicatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem periodToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem areaSubmenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem areaRemoveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem freezeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoLimitsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem seriesSubmenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveToNewAreaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsDefaultSeriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private TORLAFEN.UI.Actions.Action actDTSelectAll;
        private System.Windows.Forms.ImageList ilDummy;
        private TORLAFEN.UI.Actions.Action actSelection;
        private TORLAFEN.UI.Actions.Action actSendToBack;
        private TORLAFEN.UI.Actions.Action actBringToFront;
        private TORLAFEN.UI.Actions.Action actDTSelecting;
        private TORLAFEN.UI.Actions.ActionGroup groupPrint;
        private TORLAFEN.UI.Actions.Action actPrint;
        private TORLAFEN.UI.Actions.Action actSaveImage;
        private TORLAFEN.UI.Actions.Action actSaveXML;
        private System.Windows.Forms.SaveFileDialog sfdImage;
        private System.Windows.Forms.SaveFileDialog sfdSerialize;
        private TORLAFEN.UI.Actions.Action actCopyToClipboard;
        private TORLAFEN.UI.Actions.Action actBarStyle;
        private TORLAFEN.UI.Actions.Action actCrosshair;
        private System.Windows.Forms.ToolStripMenuItem crosshairToolStripMenuItem;
        private TORLAFEN.UI.Actions.ActionGroup groupDataBox;
        private TORLAFEN.UI.Actions.Action actDBColumns;
        private TORLAFEN.UI.Actions.Action actDBShowOHLC;
        private System.Windows.Forms.ContextMenuStrip cmDataBox;
        private System.Windows.Forms.ToolStripMenuItem columnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showOHLCToolStripMenuItem;
        private TORLAFEN.UI.Actions.Action actDBVisible;
        private System.Windows.Forms.ToolStripMenuItem visibleToolStripMenuItem;
        private TORLAFEN.UI.Actions.Action actSeriesList;
        private TORLAFEN.UI.Actions.Action actShowTable;
        private TORLAFEN.UI.Actions.Action actProperties;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private TORLAFEN.UI.Actions.Action actRemove;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        protected TORLAFEN.UI.Actions.ActionGroup groupAlerts;
        protected TORLAFEN.UI.Actions.Action actAlertList;
        protected TORLAFEN.UI.Actions.Action actCreateAlert;
        protected System.Windows.Forms.ToolStripMenuItem alertsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alertListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem creataToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem tradingToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem tracingListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadMoreToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip;
        private TORLAFEN.UI.Actions.Action actChartProperties;
        private System.Windows.Forms.ToolStripMenuItem chartPropertiesToolStripMenuItem;
        private TORLAFEN.UI.Actions.Action actPredefinedZoom;
        private System.Windows.Forms.ToolStripMenuItem profileToolStripMenuItem1;
        private TORLAFEN.UI.Actions.Action actCrosshairProps;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem dataBoxToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem showTableToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveXmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private TORLAFEN.UI.Actions.ActionGroup groupCrosshair;
        private TORLAFEN.UI.Actions.Action actManageProfiles;
        private TORLAFEN.UI.Actions.Action actRefresh;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private TORLAFEN.UI.Actions.Action actZoomPercents;
        private System.Windows.Forms.Panel panel1;
        protected TORLAFEN.UI.PropertyGrid propertyGrid;
        private System.Windows.Forms.Panel panel2;
        internal TORLAFEN.Chart.Controls.ComboBoxEditObjects cmbObjects;
        private TORLAFEN.UI.Actions.Action actApplyTemplate;
        private TORLAFEN.UI.Actions.Action actZoomInterval;
        private TORLAFEN.UI.Actions.Action actImportData;
        private System.Windows.Forms.OpenFileDialog ofdImportData;
        private TORLAFEN.UI.Actions.Action actDrawingTools;
        private TORLAFEN.UI.Actions.Action actMoveToAnotherArea;
        private System.Windows.Forms.ToolStripMenuItem moveToToolStripMenuItem;
        private TORLAFEN.UI.Actions.Action actFiboArcs;
        private TORLAFEN.UI.Actions.Action actFiboRetracements;
        private TORLAFEN.UI.Actions.Action actFiboFans;
        private TORLAFEN.UI.Actions.Action actGannLine;
        private TORLAFEN.UI.Actions.Action actGannFans;
        private TORLAFEN.UI.Actions.Action actAndrewPitchfork;
        public ChartControl chart;
        public System.Windows.Forms.SplitContainer splitHistogram;
        private TORLAFEN.UI.Actions.Action actDTList;
        private TORLAFEN.UI.Actions.Action actOnTop;
        private TORLAFEN.UI.Actions.Action actCH_Hidden;
        private TORLAFEN.UI.Actions.Action actCH_Free;
        private TORLAFEN.UI.Actions.Action actCH_Sticky;
        private TORLAFEN.UI.Actions.Action actCH_StickyClick;
        private TORLAFEN.UI.Actions.Action actCH_Mouse;
        protected System.Windows.Forms.SplitContainer splitHistogramLeft;
        private TORLAFEN.UI.Actions.Action actIndicatorTree;
        private System.Windows.Forms.Timer countDownTimer;
        private TORLAFEN.UI.Actions.Action actSnapLines;
        private TORLAFEN.UI.Actions.Action actDTSnapLines;
        private TORLAFEN.UI.Actions.Action SnapLines;
        protected System.Windows.Forms.ToolStripMenuItem pluginsToolStripMenuItem;
        private TORLAFEN.UI.Actions.Action actIndicatorMenuTree;
        private TORLAFEN.UI.Actions.Action actCustomIndicators;
        private TORLAFEN.UI.Actions.Action actExport;
        private TORLAFEN.UI.Actions.Action actImport;
        private System.Windows.Forms.OpenFileDialog ofdImportFile;
        private TORLAFEN.UI.Actions.Action actFiboExtension;
        private TORLAFEN.UI.Actions.Action actLockUnlock;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SimpleChartPanel()
        {
            // The splitter minimum below refers to splitContainer, so it has to be set after
            // InitializeComponent has created that control.
            InitializeComponent();

            // Do not allow the right panel to disapear
            this.splitContainer.Panel2MinSize = 250;

            DataHub.Instance.Hook();
        }


        /// <summary>
        /// Keeps the data box in step with the crosshair, since DataBoxPosition reads
        /// chart.CursorX.Position while the crosshair is not hidden.
        /// </summary>
        private void CursorX_PositionChanged(object sender, EventArgs e)
        {
            this.RefreshData();
        }

        protected override void OnResize(EventArgs e)
        {
            // OnResize can run while InitializeComponent is still laying out controls, before
            // propertyGrid is assigned, hence the null check.
            base.OnResize(e);
            if (this.propertyGrid != null)
            {
                // Lets the object combo list roughly as many rows as the grid below it is tall,
                // but never fewer than 8; a 400-pixel grid with 16-pixel items gives 25 rows,
                // while a 100-pixel grid gives max(8, 6) = 8.
                this.cmbObjects.MaxDropDownItems = Math.Max(8, this.propertyGrid.Height / this.cmbObjects.ItemHeight);
            }
        }

        #region Initialization

        /// <summary>
        /// Fills the chart-type-to-image table. SortedList.Add throws on a duplicate key, so this
        /// may run only once; the early return in OnLoad relies on that.
        /// </summary>
        private void InitTypes()
        {
            m_TypeImages.Add(SeriesChartType.OHLC, Properties.images.OHLC);
            m_TypeImages.Add(SeriesChartType.HLC, Properties.images.HLC);
            m_TypeImages.Add(SeriesChartType.CandleStick, Properties.images.CandleStick);
            m_TypeImages.Add(SeriesChartType.Line, Properties.images.Line);
            m_TypeImages.Add(SeriesChartType.Point, Properties.images.Point);
            m_TypeImages.Add(SeriesChartType.StepLine, Properties.images.StepLine);
            m_TypeImages.Add(SeriesChartType.Area, Properties.images.Area);
            m_TypeImages.Add(SeriesChartType.Column, Properties.images.Column);
            m_TypeImages.Add(SeriesChartType.Spline, Properties.images.Spline);
            m_TypeImages.Add(SeriesChartType.Range, Properties.images.Range);
        }

        /// <summary>
        /// Provides the icon for each bar-style menu case; a case with no entry in m_TypeImages
        /// keeps whatever image it already had.
        /// </summary>
        private void actBarStyle_CaseDetails(TORLAFEN.UI.Actions.Action sender, ActionCaseDetails Details)
        {
            if (m_TypeImages.ContainsKey((SeriesChartType)Details.Case))
            {
                Details.Image = m_TypeImages[(SeriesChartType)Details.Case];
            }
        }

        public override ContextMenuStrip ContextMenu
        {
            // The panel reports no context menu through this property, so any menu the base class
            // would supply is not used here.
            get { return null; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // A non-empty image table means setup has already run, so later loads only call the
            // base handler. Re-running setup would add duplicate keys in InitTypes and attach
            // every event handler a second time.
            if (m_TypeImages.Count > 0)
            {
                base.OnLoad(e);
                return;
            }
            // In the designer none of this runs, not even base.OnLoad, so the designer surface has
            // no data box and no hooked chart.
            if (!this.DesignMode)
            {
                if (chart.CurrentProfile == null)
                {
                    // Code below reads chart.CurrentProfile (SelectedObject, the bar-style image,
                    // the data box), so a default profile is supplied when none was loaded.
                    chart.CurrentProfile = ChartProfile.Default();
                }
                base.OnLoad(e);
                RefreshIndicators();
                actPeriods.Cases = Timeframes;
                actSelectProfile.Cases = ProfileStorage.Instance.List;
                actApplyTemplate.Cases = ProfileStorage.Instance.List;
                // Zoom cases mix fixed day spans with the scroll, offset, limits, freeze and
                // selection actions, which are separated by empty-string entries.
                actPredefinedZoom.Cases = new object[] {
                    new Timeframe(BarUnit.Days, 1), new Timeframe(BarUnit.Days, 2), new Timeframe(BarUnit.Days, 3),
                    new Timeframe(BarUnit.Days, 7), new Timeframe(BarUnit.Days, 31),
                    "", actAutoScroll, actOffset, "", actAutoLimits, actFreeze, "", actSelection };
                actZoomPercents.Cases = new object[] { "10%", "25%", "50%", "75%", "100%" };
                actZoomInterval.Cases = new object[] {
                    new Timeframe(BarUnit.Days, 1), new Timeframe(BarUnit.Days, 2), new Timeframe(BarUnit.Days, 3),
                    new Timeframe(BarUnit.Days, 7), new Timeframe(BarUnit.Days, 31) };
                // ProperMoveToAreas is an iterator, so the selected series and the area list are
                // read each time the cases are enumerated, not at this assignment.
                actMoveToAnotherArea.Cases = ProperMoveToAreas;
                InitializeDrawingTools();

                // The data box gets a provisional 50x50 size here; a persisted DataBoxBounds value
                // replaces it when it is assigned.
                DataBox.Bounds = new Rectangle(0, 0, 50, 50);
                DataBox.chart = chart;
                this.Controls.Add(DataBox);

                actBarStyle.Cases = new SeriesChartType[] {
                    SeriesChartType.OHLC, SeriesChartType.HLC, SeriesChartType.CandleStick, SeriesChartType.Line,
                    SeriesChartType.Point, SeriesChartType.StepLine, SeriesChartType.Area, SeriesChartType.Column,
                    SeriesChartType.Range, SeriesChartType.Spline };

                // The drawing-tools dropdown offers every action of groupDrawing except itself, so
                // it cannot list itself as one of its own cases.
                List<TORLAFEN.UI.Actions.Action> Tools = new List<TORLAFEN.UI.Actions.Action>();
                foreach (TORLAFEN.UI.Actions.Action Tool in groupDrawing.Actions)
                {
                    if (!object.ReferenceEquals(Tool, actDrawingTools))
                    {
                        Tools.Add(Tool);
                    }
                }
                actDrawingTools.Cases = Tools;

                // Filling the table here also arms the once-only guard at the top of OnLoad.
                InitTypes();
                actBarStyle.CaseDetails += new CaseDetailsEventHandler(actBarStyle_CaseDetails);

                // Crosshair cases are every CrosshairOnMouse value, followed by an empty-string
                // entry and the crosshair properties action.
                ArrayList CrosshairCases = new ArrayList(TORLAFEN.Enum<CrosshairOnMouse>.GetValues());
                CrosshairCases.AddRange(new object[] { "", actCrosshairProps });
                actCrosshair.Cases = CrosshairCases;
                actDBColumns.Cases = new object[] { 1, 2, 3, 4, OneRow };
                DataBox.ContextMenuStrip = cmDataBox;

                chart.CursorX.PositionChanged += new EventHandler(CursorX_PositionChanged);
                chart.DataChanged += new EventHandler(chart_DataChanged);
                // Hands the panel's load state to the chart. The State getter creates an empty
                // ChartLoadState first if none was loaded.
                chart.State = State;

                actOnTop.Image = Properties.Resources.Push_Pin;
                // Each crosshair-mode action carries its CrosshairOnMouse value in Tag.
                actCH_Free.Tag = CrosshairOnMouse.Free;
                actCH_Hidden.Tag = CrosshairOnMouse.Hidden;
                actCH_Mouse.Tag = CrosshairOnMouse.Mouse;
                actCH_Sticky.Tag = CrosshairOnMouse.Sticky;
                actCH_StickyClick.Tag = CrosshairOnMouse.StickyClick;

                cmbObjects.Panel = this;
                btnHideLeftPanel.BringToFront();
                // Pins the hide/show button to the right edge, 1 pixel in from the client border,
                // above the other controls.
                btnHideLeftPanel.Left = this.ClientSize.Width - btnHideLeftPanel.Width - 1;
                SelectedObject = chart.CurrentProfile;

                // A loaded timeframe that is neither standard nor already custom is appended to
                // CustomTimeframes, so actPeriods has a case to show as selected on the next line.
                if ((Array.IndexOf<Timeframe>(Timeframe.StandardValues, State.Timeframe) == -1) && (CustomTimeframes.IndexOf(State.Timeframe) == -1))
                {
                    CustomTimeframes.Add(State.Timeframe);
                }
                actPeriods.SelectedCase = State.Timeframe;

                // Annotation providers are only set up when the chart has none yet. The base
                // InitializeAnnotationProviders is empty, so derived panels supply them.
                if (chart.AnnotationProviders.Count == 0)
                {
                    InitializeAnnotationProviders();
                }
                DataBox.BringToFront();
                chart.Refresh();
            }
        }

        protected internal override void OnShow()
        {
            base.OnShow();
            // These subscriptions are undone one for one in OnHide, so a hidden panel stops
            // reacting to data hub loading and to changes in the indicator list.
            DataHub.Instance.Loading += new LoadingEvent(chart_Loading);
            TimeSeriesFactory.Factory.IndicatorListChanged += new EventHandler(Factory_NewIndicator);
            chart.Activate();
            // Reloads the sources each time the panel is shown, after the chart has been
            // activated.
            ReloadSources();
            countDownTimer.Enabled = true;
            countDownTimer.Start();
            countDownTimer.Tick += new EventHandler(countDownTimer_Tick);
        }

        protected internal override void OnHide()
        {
            base.OnHide();
            TimeSeriesFactory.Factory.IndicatorListChanged -= new EventHandler(Factory_NewIndicator);
            DataHub.Instance.Loading -= new LoadingEvent(chart_Loading);
            chart.Deactivate();
            countDownTimer.Enabled = false;
            countDownTimer.Stop();
            countDownTimer.Tick -= new EventHandler(countDownTimer_Tick);
            // Clears the countdown text before the header is redrawn, so a hidden panel's header
            // shows none.
            m_timeCaption = string.Empty;
            UpdateHeader();
        }

        private void Factory_NewIndicator(object sender, EventArgs e)
        {
            RefreshIndicators();
        }

        /// <summary>
        /// Hook for derived panels to register annotation providers. OnLoad calls it only while
        /// chart.AnnotationProviders is empty.
        /// </summary>
        protected virtual void InitializeAnnotationProviders()
        {
        }

        #region Various menu stubs

        /// <summary>
        /// Rebuilds the indicator menus from the factory; called from OnLoad and whenever the
        /// factory's indicator list changes.
        /// </summary>
        protected void RefreshIndicators()
        {
            ArrayList Cases = new ArrayList();
            // Put all indicators
            foreach (TimeSeriesAttribute A in TimeSeriesFactory.Factory.CategorizedIndicators)
            {
                Cases.Add(new IndicatorStub(A, false));
            }
            // Sorting happens before the volume action is appended, so volume always comes last
            // after the sorted indicators.
            Cases.Sort();
            Cases.Add(this.actVolume);

            actIndicatorMenuTree.Cases = Cases;

            {
                // The add-indicator menu copies the tree cases and appends an empty-string entry,
                // the series list action and the indicator tree action. Because it is a copy,
                // those extras stay out of actIndicatorMenuTree.
                ArrayList TotalCases = new ArrayList(Cases);
                TotalCases.AddRange(new object[] { "", this.actSeriesList, this.actIndicatorTree});

                actIndicatorAdd.Cases = TotalCases;
                {
                    List<IndicatorStub> Customs = new List<IndicatorStub>();
                    foreach (TimeSeriesAttribute A in TimeSeriesFactory.Factory.CustomCategorizedIndicators)
                    {
                        Customs.Add(new IndicatorStub(A, true));
                    }
                    Customs.Sort();
                    actCustomIndicators.Cases = Customs;
                    // The custom-indicator entry is hidden when the factory has no custom
                    // indicators, except in the designer, where it always shows.
                    actCustomIndicators.Visible = Customs.Count > 0 || this.DesignMode;
                }
            }
        }
        #endregion

        public override void OnTabHeaderRenamed(string text)
        {
            this.CustomTabHeaderText = text;
        }

        /// <summary>
        /// The rename text is the custom header when one is set. Otherwise it is the timeframe
        /// text, prefixed by the master series symbol and a space when that symbol is non-empty;
        /// with symbol "ABC" it becomes "ABC " followed by the timeframe text. It needs a non-null
        /// chart.CurrentProfile.
        /// </summary>
        public override string CustomTabHeaderForRename
        {
            get
            {
                if (!string.IsNullOrEmpty(CustomTabHeaderText))
                {
                    return CustomTabHeaderText;
                }

                string Text = this.State.Timeframe.ToString();

                HistoryTimeSeries Series = this.chart.CurrentProfile.MasterSeries;

                if ((Series != null) && (!string.IsNullOrEmpty(Series.Symbol)))
                {
                    Text = Series.Symbol + " " + Text;
                }

                return Text;
            }
        }

        /// <summary>
        /// Target areas for moving the selected series. The sequence is empty when the chart is
        /// null or no series is selected, and it leaves out the area that already holds the
        /// selection.
        /// </summary>
        private IEnumerable<AreaProfile> ProperMoveToAreas
        {
            get
            {
                if (chart != null)
                {
                    TimeSeriesBase ObjectInCurrentArea = chart.SelectedTimeSeries;
                    AreaProfile FromArea = ObjectInCurrentArea == null ? null : ObjectInCurrentArea.AreaProfile;
                    foreach (Area A in chart.Areas)
                    {
                        // An area is offered as a move target only when a series is selected,
                        // and never the area it is already in.
                        if (ObjectInCurrentArea != null && !(A.AreaProfile == FromArea)) yield return A.AreaProfile;
                    }

                }
            }
        }


        /// <summary>
        /// What the object combo above the property grid offers: the profile, its series, its
        /// areas and the chart's annotation providers.
        /// </summary>
        protected internal virtual IEnumerable<EditableObject> Objects
        {
            // Yields, in this order, the profile, each of its series, each of its areas, and then
            // every auto-annotation provider of the chart, each one wrapped in an EditableObject.
            get
            {
                yield return new EditableObject(Profile);
                foreach (TimeSeriesBase series in Profile.TimeSeries)
                    yield return new EditableObject(series);
                foreach (AreaProfile area in Profile.Areas)
                    yield return new EditableObject(area);
                foreach (IAutoAnnotationProvider provider in chart.AutoAnnotationProviders)
                    yield return new EditableObject(provider);
            }
        }

        #region Timeframes

        /// <summary>
        /// Case list for actPeriods: all standard timeframes, then the custom ones in insertion
        /// order, then the "Custom..." string as the last entry.
        /// </summary>
        private IEnumerable Timeframes
        {
            get
            {
                foreach (Timeframe Frame in Timeframe.StandardValues) yield return Frame;
                foreach (Timeframe Frame in CustomTimeframes) yield return Frame;
                yield return CustomTimeframe;
            }
        }

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Storage, which is loaded/saved with the panel
        /// </summary>
        [XmlSerializable()]
        public TypedStorage Storage = new TypedStorage();

        #endregion


        #region Components

        /// <summary>
        /// Floating data box. OnLoad sizes it, adds it to the panel's controls and gives it
        /// cmDataBox as context menu; its bounds and column count are persisted through
        /// DataBoxBounds and DataBoxColumns.
        /// </summary>
        DataBoxPanel DataBox = new DataBoxPanel();

        [XmlSerializable()]
        public bool ToolsVisible
        {
            // The tools pane is splitContainer.Panel2, so being visible means it is not collapsed.
            get { return !this.splitContainer.Panel2Collapsed; }
            set
            {
                // Panel2Collapsed is only written when it differs from the wanted state, which is
                // the case when it equals the requested visibility.
                if (this.splitContainer.Panel2Collapsed == value)
                {
                    this.splitContainer.Panel2Collapsed = !value;
                }
                if (value)
                {
                    // Gives the right pane at most 250 pixels. With a 1000-pixel container and a
                    // 300-pixel Panel2 the distance becomes 1000 - 250 = 750; with a 200-pixel
                    // Panel2 it becomes 800 and the pane stays 200 wide.
                    this.splitContainer.SplitterDistance = this.splitContainer.Width - Math.Min(250, this.splitContainer.Panel2.Width);
                    this.RefreshData();
                }

                // The button image and height follow the resulting collapsed state, not the
                // requested value.
                if (this.splitContainer.Panel2Collapsed)
                {
                    btnHideLeftPanel.ImageKey = "Collapse Left";
                    btnHideLeftPanel.Height = 11;
                }
                else
                {
                    btnHideLeftPanel.ImageKey = "Collapse Right";
                    btnHideLeftPanel.Height = 19;
                }
            }
        }

        [DefaultValue(false)]
        [XmlSerializable()]
        public bool HelpPaneToolsVisible
        {
            get { return this.propertyGrid.HelpVisible; }
            set { this.propertyGrid.HelpVisible = value; }
        }

        [XmlSerializable()]
        public double SplitterRatio
        {
            // Splitter position as a fraction of the container width, e.g. 750 / 1000 = 0.75.
            // Multiplying by 1.0 first keeps the division from being an integer one.
            get { return 1.0 * this.splitContainer.SplitterDistance / this.splitContainer.Width; }
            // Any exception from the resulting distance, such as one outside the panels' minimum
            // sizes, is ignored, and the splitter stays where it was.
            set { try { this.splitContainer.SplitterDistance = (int)(value * this.splitContainer.Width); } catch { } }
        }

        [XmlSerializable()]
        public Rectangle DataBoxBounds
        {
            get { return this.DataBox.Bounds; }
            set { this.DataBox.Bounds = value; }
        }

        [XmlSerializable()]
        public int DataBoxColumns
        {
            get { return this.DataBox.CountColumns; }
            set { this.DataBox.CountColumns = value; }
        }

        #endregion

        #region Profile Operations

        [XmlSerializable()]
        public ChartProfile Profile
        {
            get
            {
                return this.chart.CurrentProfile;
            }
            set
            {
                // Detaches the data box style handler from the old profile before it is replaced,
                // so changes to that old profile no longer restyle this panel.
                if (Profile != null) Profile.DataBoxStyleChanged -= new EventHandler(Profile_DataBoxStyleChanged);
                    
                // The chart receives value.Clone() rather than value itself. A null value throws
                // at this call.
                this.chart.CurrentProfile = value.Clone();
                
                Profile.DataBoxStyleChanged += new EventHandler(Profile_DataBoxStyleChanged);
                // Invoked directly so the new profile's data box font is applied at once, without
                // waiting for a style change.
                Profile_DataBoxStyleChanged(null, null);

                // The bar-style toolbar image follows the master series' chart type when that type
                // has an entry in m_TypeImages.
                if ((Profile.MasterSeries != null) && m_TypeImages.ContainsKey(Profile.MasterSeries.ChartType))
                {
                    actBarStyle.Image = m_TypeImages[Profile.MasterSeries.ChartType];
                }
                if (this.ShowStatus)
                {
                    this.cmbObjects.Panel = this;
                }
            }
        }

        /// <summary>
        /// Applies new databox styles
        /// </summary>
        private void Profile_DataBoxStyleChanged(object sender, EventArgs e)
        {
            // Runs both on DataBoxStyleChanged and right after a profile is assigned.
            this.DataBox.Font = (Font)this.Profile.DataBoxFont;
            this.RefreshData();
        }

        [XmlSerializable()]
        public ChartLoadState State
        {
            get
            {
                // Created on first read, so callers such as OnLoad always get a non-null state.
                if (_State == null) _State = new ChartLoadState();
                return _State;
            }
            set
            {
                // The previous state is kept to carry over the view position and to detect a
                // change to or from the single-tick timeframe.
                ChartLoadState Old = _State;
                _State = value;
                chart.State = value;

                foreach (HistoryTimeSeries Series in this.Profile.Sources)
                {
                    Series.CurrentTimeframe = _State.Timeframe;
                }
                // LastRequest is reset here and then set to the new FirstPointTime at the end of
                // the setter.
                LastRequest = DateTime.MaxValue;

                if (Old != null)
                {
                    foreach (HistoryTimeSeries Series in this.Profile.Sources)
                    {
                        // A 1-tick timeframe switches every source's main series to Line. Leaving
                        // a 1-tick timeframe switches it back to CandleStick. Any other change
                        // keeps the chart type.
                        if (_State.Timeframe.Unit == BarUnit.Ticks && _State.Timeframe.Size == 1)
                        {
                            Series.MainSeries.Style.ChartType = SeriesChartType.Line;
                        }
                        else
                        {
                            if ((Old.Timeframe.Unit == BarUnit.Ticks) && (Old.Timeframe.Size == 1))
                            {
                                Series.MainSeries.Style.ChartType = SeriesChartType.CandleStick;
                            }
                        }
                    }
                    _State.ViewRightSideTime = Old.ViewRightSideTime;

                    DateTime Base = _State.ViewRightSideTime;
                    // A right-side time of DateTime.MaxValue is treated as the current time.
                    if (Base == DateTime.MaxValue) Base = DateTime.Now;
                    int Seconds = _State.Timeframe.Minutes * 60;
                    // A timeframe whose Minutes is 0 is stepped as 10 seconds.
                    if (Seconds == 0) Seconds = 10;
                    // Starts loading twice the old view size back from the right edge. For a
                    // 5-minute timeframe and an old ViewSize of 100: Seconds = 300, so
                    // FirstPointTime = Base - 200 * 300 s = Base - 60000 s.
                    _State.FirstPointTime = Base.AddSeconds(-(2 * Old.ViewSize) * Seconds);
                }
                LastRequest = _State.FirstPointTime;
                ReloadSources();
            }
        }

        protected internal object SelectedObject
        {
            get { return this.propertyGrid.SelectedObject; }
            // Selecting a new object shows it in the grid with all items expanded and moves the
            // combo to it, or clears the combo when value is null or the combo is empty. Selecting
            // the current object again only refreshes the grid.
            set
            {
                if (this.propertyGrid.SelectedObject != value)
                {
                    this.propertyGrid.SelectedObject = value;
                    this.propertyGrid.ExpandAllGridItems();
                    if ((value != null) && (this.cmbObjects.Items.Count > 0))
                    {
                        // The combo is set to a new EditableObject wrapping value, not to value
                        // itself.
                        cmbObjects.SelectedValue = new EditableObject(value);
                    }
                    else
                    {
                        cmbObjects.SelectedValue = null;
                    }
                }
                else
                {
                    this.propertyGrid.Refresh();
                }
            }
        }
        #endregion

        #region Various user interface stuff

        /// <summary>
        /// Set by the State setter to the new state's FirstPointTime; DateTime.MaxValue is the
        /// initial value.
        /// </summary>
        DateTime LastRequest = DateTime.MaxValue;
        DateTime LastSubscription = DateTime.MinValue;
        /// <summary>
        /// Countdown text; OnHide clears it before calling UpdateHeader.
        /// </summary>
        string m_timeCaption = string.Empty;

        /// <summary>
        /// Does nothing until a profile with a master series exists. The data box is only touched
        /// when ShowStatus is set; its visibility is brought in line with Profile.DataBoxVisible
        /// before new cursor data is assigned.
        /// </summary>
        internal void RefreshData()
        {
            if (this.Profile == null) return;
            if (this.Profile.MasterSeries == null) return;

            if (this.ShowStatus)
            {
                if (this.DataBox.Visible != this.Profile.DataBoxVisible)
                {
                    CheckDataBoxVisibility();
                }
                NamedDataPairs Data = this.DataBoxData;
                if (this.DataBox.Visible) this.DataBox.CursorData = Data;
            }
        }

        private NamedDataPairs DataBoxData
        {
            get
            {
                // A negative position gives null data; every other position is turned into data by
                // GetData.
                int Position = this.DataBoxPosition;
                if (Position < 0) return null;
                return GetData(Position);
            }
        }

        [Browsable(false)]
        private int DataBoxPosition
        {
            get
            {
                // With no master series, or one without points, position 0 is used.
                if ((this.Profile.MasterSeries == null) || (this.Profile.MasterSeries.MainSeries.Count == 0)) return 0;
                if (Profile.CrosshairOnMouse != CrosshairOnMouse.Hidden)
                {
                    return chart.CursorX.Position;
                }
                else
                {
                    // When the crosshair is hidden, the data box follows the last bar, using that
                    // point's IndexX truncated to int.
                    return (int)this.Profile.MasterSeries.MainSeries[this.Profile.MasterSeries.MainSeries.Count - 1].IndexX;
                }
            }
        }

        private NamedDataPairs GetData(int Position)
        {
            // The data, which will be displayed

            NamedDataPairs Data = new NamedDataPairs();
            // The first two rows are the bar's date/time, with the third argument true only for
            // non-daily timeframes, and the master series' update time.
            Data.Add(new DateTimeDataPair(Profile.MasterSeries.MainSeries, Position, !this.State.Timeframe.IsDaily, Profile.MasterSeries.Color));
            Data.Add(new UpdateDateTimeDataPair(Profile.MasterSeries));

            foreach (TORLAFEN.Chart.Details.Area Area in this.chart.Areas)
            {
                // Area header rows are added only when the chart has more than one area.
                if (chart.Areas.Count > 1) Data.Add(new HeaderDataPair(Area.Name));
                foreach (TimeSeriesBase Series in Area.AreaProfile.SeriesList)
                {

                    // Series whose ResultScale is AreaScale.None add no rows. For the others, each
                    // visible sub-series appends its own rows for the position.
                    if (Series.Attribute.ResultScale != AreaScale.None)
                    {
                        for (int i = 0; i < Series.SubSeries.Count; i++)
                        {
                            if (Series.SubSeries[i].Visible) Series.SubSeries[i].GetDataBoxData(Position, Data);
                        }
                    }
                }
            }

            return Data;
        }
        #endregion

        #region Chart Dragable

        private void btnHideLeftPanel_Click(object sender, EventArgs e)
        {
            // Toggles the tools pane through ToolsVisible, which also swaps the button image and
            // height.
            ToolsVisible = !ToolsVisible;
        }

        #endregion

    }
}
