/*
 * Keeps the chart panel's toolbar and menu actions in step with the chart and profile state, and
 * carries out what those actions do. actionList_Update is the refresh hub: it stops when the
 * profile has no master series, runs the per-group Update methods, then derives combined actions
 * from their results, so those group updates must run first. Click handlers change the selected
 * series or area, the timeframe, the active profile or the axis bounds, and the next update
 * reflects those changes. History loading shares the LastRequest field between
 * LoadSourcesAdditionally and actRefresh_Click, so each request starts from the earliest time
 * asked for so far. ApplyProfile swaps the whole profile while keeping the symbol and the visible
 * X range, with X view change notifications frozen until it finishes.
 */
namespace TORLAFEN.Chart {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using TORLAFEN.API;
    using TORLAFEN.Chart.Controls;
    using TORLAFEN.Chart.Details;
    using TORLAFEN.Chart.Dialogs;
    using PropertyDialog = TORLAFEN.Chart.Dialogs.PropertyDialog;
    using TORLAFEN.Chart.Properties;
    using TORLAFEN.UI;
    using TORLAFEN.UI.Actions;
    using TORLAFEN.UI.Layout;
    using TORLAFEN.UI.Storage;

    public partial class SimpleChartPanel : BasePanel {
        /// <summary>
        /// Runs on every action list update. The early return matters because the group updates
        /// below read Profile.MasterSeries directly; UpdateDrawingActions, for one, reads
        /// MasterSeries.MainSeries.Count.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e) {
            if (this.Profile.MasterSeries == null)
            {
                return;
            }
            this.UpdateSeriesActions();
            this.UpdateAreaActions();
            this.UpdateDrawingActions();
            this.UpdateViewActions();
            this.UpdateDataBoxActions();
            // Template deletion is offered when more than one template is stored, or when the
            // single stored one is not named "Default". If "Default" is the only template, the
            // action is disabled, which matches actDeleteProfile_Click leaving "Default" out of
            // its choices.
            this.actDeleteProfile.Enabled = ProfileStorage.Instance.List.Count > 1 || ((ProfileStorage.Instance.List.Count == 1) && (ProfileStorage.Instance.List[0].Name != "Default"));
            // The generic Properties and Remove actions take their state from the series and
            // drawing-tool variants. They therefore depend on UpdateSeriesActions and
            // UpdateDrawingActions having run earlier in this method.
            this.actProperties.Enabled = this.actSeriesProps.Enabled || this.actDTProperties.Enabled;
            this.actRemove.Enabled = this.actSeriesRemove.Enabled || this.actDTRemove.Enabled;
            this.actChartProperties.Checked = this.ToolsVisible;
            // Both alert actions need bars to exist, so they are disabled while the master series
            // has no points.
            this.actAlertList.Enabled = this.actCreateAlert.Enabled = this.Profile.MasterSeries.HasPoints;
            this.UpdateCrosshairActions();
        }

        /// <summary>
        /// Copies the data box settings from the panel and the profile into the data box actions.
        /// </summary>
        private void UpdateDataBoxActions() {
            // The column count 100 is shown as the OneRow case; any other count is used directly
            // as the selected case.
            if (this.DataBoxColumns == 100)
            {
                this.actDBColumns.SelectedCase = OneRow;
            }
            else
            {
                this.actDBColumns.SelectedCase = this.DataBoxColumns;
            }
            this.actDBShowOHLC.Checked = this.Profile.DataBoxShowOHLC;
            this.actDBVisible.Checked = this.Profile.DataBoxVisible;
        }

        /// <summary>
        /// Builds "Symbol: Timeframe (ProfileName)". For example, symbol "XYZ" and profile "Swing"
        /// give "XYZ: " followed by the timeframe text and then " (Swing)". The symbol part is left
        /// out when there is no master series or its symbol is empty, and the profile part is left
        /// out when the name is empty. With no current profile the result is "Chart".
        /// </summary>
        public string ChartName {
            get{
                if (this.chart.CurrentProfile == null)
                {
                    return "Chart";
                }
                string name = string.Empty;
                HistoryTimeSeries masterSeries = this.chart.CurrentProfile.MasterSeries;
                if ((masterSeries != null) && !string.IsNullOrEmpty(masterSeries.Symbol))
                {
                    name = name + masterSeries.Symbol + ": ";
                }
                name += this.State.Timeframe;
                if (!string.IsNullOrEmpty(this.chart.CurrentProfile.Name))
                {
                    name = name + " (" + this.chart.CurrentProfile.Name + ")";
                }
                return name;
            }
        }

        /// <summary>
        /// Writes the status header only when ShowStatus is set. The time caption, if there is one,
        /// is appended after " : ".
        /// </summary>
        private void UpdateHeader() {
            if (this.ShowStatus)
            {
                string chartName = this.ChartName;
                string timeCaption = string.Empty;
                if (!string.IsNullOrEmpty(this.m_timeCaption))
                {
                    timeCaption = " : " + this.m_timeCaption;
                }
                this.HeaderText = chartName + timeCaption;
            }
            // Assigning TabHeader to itself runs the getter, which rebuilds the text from the
            // symbol, timeframe and time caption, and then the setter stores it in base.TabHeader.
            // Without this line the tab text would keep whatever it showed before.
            this.TabHeader = this.TabHeader;
        }

        /// <summary>
        /// Syncs the scroll, offset, zoom, bar style, refresh and on-top actions. When there is a
        /// current profile, it also refreshes the header on every update.
        /// </summary>
        private void UpdateViewActions() {
            if (this.chart.CurrentProfile != null)
            {
                this.actAutoScroll.Enabled = true;
                this.actOffset.Enabled = true;
                this.actAutoScroll.Checked = this.chart.CurrentProfile.AutoScroll;
                this.actOffset.Checked = this.chart.CurrentProfile.Offset;
                this.UpdateHeader();
                this.actVolume.Checked = this.Profile.VolumeSeries != null;
            }
            else
            {
                this.actAutoScroll.Enabled = false;
                this.actOffset.Enabled = false;
            }
            if ((this.Profile.MasterSeries != null) && this.Profile.MasterSeries.HasPoints)
            {
                // When ZoomOutLimit is set, zoom out stays enabled only while the view size is
                // below the working area's width. When the limit is off, zoom out is always
                // enabled here.
                this.actZoomOut.Enabled = (!this.ZoomOutLimit || (this.chart.AxisX.ViewSize < this.chart.WorkingArea.Width));
                // Zoom in stops once the view shows 10 or fewer positions. This matches the
                // Maximum/10 base used by the zoom steps in actZoomIn_Click.
                this.actZoomIn.Enabled = this.chart.AxisX.ViewSize > 10;
                this.actZoomPercents.Enabled = this.Profile.MasterSeries.HasPoints;
            }
            else
            {
                this.actZoomPercents.Enabled = false;
                this.actZoomIn.Enabled = false;
                this.actZoomOut.Enabled = false;
            }
            if (this.Profile.MasterSeries != null)
            {
                // Resyncs the bar style action when it has no case or its case differs from the
                // master series chart type. It calls the case handler directly, so the same steps
                // run as when a user picks a style.
                if ((this.actBarStyle.SelectedCase == null) || (this.Profile.MasterSeries.MainSeries.Style.ChartType != ((TORLAFEN.Chart.Details.SeriesChartType) this.actBarStyle.SelectedCase)))
                {
                    this.actBarStyle.SelectedCase = this.Profile.MasterSeries.MainSeries.Style.ChartType;
                    this.actBarStyle_CaseClick(this.actBarStyle, this.Profile.MasterSeries.MainSeries.Style.ChartType);
                }
                // Refresh depends on contract info because actRefresh_Click calls
                // ContractInfo.Refresh on the sources.
                this.actRefresh.Enabled = this.Profile.MasterSeries.ContractInfo != null;
            }
            else
            {
                this.actRefresh.Enabled = false;
            }
            // Sets the bar style image only while it has none, taking it from m_TypeImages keyed
            // by the master series chart type.
            if (this.actBarStyle.Image == null)
            {
                if (this.Profile.MasterSeries != null)
                {
                    this.actBarStyle.Image = this.m_TypeImages[this.Profile.MasterSeries.ChartType];
                }
            }
            // Reset when the pin's checked state disagrees with the parent form's TopMost, or when
            // the pin has no image yet. The image then follows the checked state.
            if ((((base.ParentForm != null) && (this.actOnTop.Checked != base.ParentForm.TopMost)) || (this.actOnTop.Image == null)))
            {
                this.actOnTop.Checked = (base.ParentForm != null) && base.ParentForm.TopMost;
                this.actOnTop.Image = this.actOnTop.Checked ? Properties.Resources.Push_Pin_and_Note : Properties.Resources.Push_Pin;
            }
        }

        protected bool ZoomOutLimit {
            get{
                return this.chart.ZoomOutLimit;
            }
            set{
                this.chart.ZoomOutLimit = value;
            }
        }

        /// <summary>
        /// Each of the mode actions is checked only when it equals the profile's CrosshairOnMouse
        /// value, so at most one of them is checked. When the chart ignores the mouse, the
        /// crosshair menu is disabled.
        /// </summary>
        private void UpdateCrosshairActions() {
            this.actCrosshair.SelectedCase = this.Profile.CrosshairOnMouse;
            this.actCrosshair.Enabled = !this.chart.NoMouse;
            this.actCH_Free.Checked = this.Profile.CrosshairOnMouse == TORLAFEN.Chart.CrosshairOnMouse.Free;
            this.actCH_Hidden.Checked = this.Profile.CrosshairOnMouse == TORLAFEN.Chart.CrosshairOnMouse.Hidden;
            this.actCH_Mouse.Checked = this.Profile.CrosshairOnMouse == TORLAFEN.Chart.CrosshairOnMouse.Mouse;
            this.actCH_Sticky.Checked = this.Profile.CrosshairOnMouse == TORLAFEN.Chart.CrosshairOnMouse.Sticky;
            this.actCH_StickyClick.Checked = this.Profile.CrosshairOnMouse == TORLAFEN.Chart.CrosshairOnMouse.StickyClick;
        }

        /// <summary>
        /// Drawing tools need at least two points in the master main series and mouse input on the
        /// chart.
        /// </summary>
        private void UpdateDrawingActions() {
            foreach (TORLAFEN.UI.Actions.Action action in this.groupDrawing.Actions)
            {
                action.Enabled = (this.Profile.MasterSeries.MainSeries.Count > 1) && !this.chart.NoMouse;
            }
            // This chained assignment gives all five selected-tool actions one enabled flag:
            // whether a drawing tool is selected.
            this.actSendToBack.Enabled = this.actBringToFront.Enabled = this.actDTRemove.Enabled = this.actDTProperties.Enabled = this.actLockUnlock.Enabled = this.chart.SelectedDrawingTool != null;
            this.actLockUnlock.Checked = (this.chart.SelectedDrawingTool != null) && this.chart.SelectedDrawingTool.Locked;
            this.actDTSelecting.Checked = this.chart.AllowDrawingSelection;
            this.actDTSelecting.Enabled = !this.chart.NoMouse;
            this.actDTSelectAll.Enabled = this.chart.AllowDrawingSelection;
            this.actSelection.Checked = this.chart.Selection.Allow;
            this.actSelection.Enabled = !this.chart.NoMouse;
            this.actSnapLines.Checked = this.Profile.SnapLines;
            // When the chart has returned to standard mouse operation but the pointer action is
            // not checked, selecting the pointer brings the tool buttons back in line.
            if ((this.chart.CurrentMouseOperation == MouseOperation.Standard) && !this.actPointer.Checked)
            {
                this.SelectDrawingTool(this.actPointer);
            }
            // The button's own text serves as its state: "Unlock" means it currently shows a
            // locked tool. The text and tooltip are rewritten only on a mismatch. For example, a
            // locked tool with the text "Lock" makes it read "Unlock".
            bool showsUnlock = this.actLockUnlock.Text == "Unlock";
            if ((this.chart.SelectedDrawingTool != null) && (showsUnlock != this.chart.SelectedDrawingTool.Locked))
            {
                this.actLockUnlock.ToolTipText = this.actLockUnlock.Text = this.chart.SelectedDrawingTool.Locked ? "Unlock" : "Lock";
            }
        }

        /// <summary>
        /// Fills the area actions from the selected area, or disables them and writes placeholder
        /// texts when no area is selected.
        /// </summary>
        private void UpdateAreaActions() {
            if (this.chart.SelectedArea != null)
            {
                AreaProfile selectedArea = this.chart.SelectedArea.AreaProfile;
                this.actAutoLimits.Enabled = this.actFreeze.Enabled = true;
                this.actAreaProps.Enabled = true;
                this.actAreaProps.Text = "Properties: " + selectedArea.Title;
                this.actAreaRemove.Text = "Remove: " + selectedArea.Title;
                // The master area can never be removed from here.
                this.actAreaRemove.Enabled = this.Profile.Areas.MasterArea != selectedArea;
                // Auto limits counts as on only when every bound of both axes is NaN.
                // Volume-scaled areas ignore their lower bounds. For example, a Volume area with
                // NaN upper bounds and lower bounds of 0 still shows auto limits checked.
                this.actAutoLimits.Checked = (double.IsNaN(selectedArea.PrimaryAxis.UpperBound) && ((selectedArea.Scale == AreaScale.Volume) || double.IsNaN(selectedArea.PrimaryAxis.LowerBound)))
                    && ((double.IsNaN(selectedArea.SecondaryAxis.UpperBound) && ((selectedArea.Scale == AreaScale.Volume) || double.IsNaN(selectedArea.SecondaryAxis.LowerBound))));
                // Freeze is the mirror check: every relevant bound is a number. If the bounds are
                // a mix of NaN and numbers, neither action is checked. actFreeze_Click and
                // actAutoLimits_Click write these bounds.
                this.actFreeze.Checked = (!double.IsNaN(selectedArea.PrimaryAxis.UpperBound) && ((selectedArea.Scale == AreaScale.Volume) || !double.IsNaN(selectedArea.PrimaryAxis.LowerBound)))
                    && ((!double.IsNaN(selectedArea.SecondaryAxis.UpperBound) && ((selectedArea.Scale == AreaScale.Volume) || !double.IsNaN(selectedArea.SecondaryAxis.LowerBound))));
            }
            else
            {
                this.actAutoLimits.Checked = this.actFreeze.Checked = false;
                this.actAutoLimits.Enabled = this.actFreeze.Enabled = this.actAreaRemove.Enabled = this.actAreaProps.Enabled = false;
                this.actAreaRemove.Text = "Remove: No area selected";
                this.actAreaProps.Text = "Properties: No area selected";
            }
        }

        /// <summary>
        /// Fills the series actions from the selected series, or disables them and writes
        /// placeholder texts when no series is selected.
        /// </summary>
        private void UpdateSeriesActions() {
            if (this.chart.SelectedSeries != null)
            {
                this.actSeriesProps.Enabled = true;
                this.actSeriesProps.Text = "Properties: " + this.chart.SelectedTimeSeries.Title;
                this.actSeriesRemove.Text = "Remove: " + this.chart.SelectedTimeSeries.Title;
                // The master series cannot be removed or moved to another area.
                this.actSeriesRemove.Enabled = this.chart.SelectedTimeSeries != this.Profile.MasterSeries;
                this.actSetDefault.Enabled = true;
                this.actMoveToAnotherArea.Enabled = this.chart.SelectedTimeSeries != this.Profile.MasterSeries;
                // Moving to a new area needs the series to share its area with at least one other
                // series. A series that is alone in its area gains nothing from a new area.
                this.actMoveToNewArea.Enabled = this.actMoveToAnotherArea.Enabled && (this.chart.SelectedTimeSeries.AreaProfile.SeriesList.Count > 1);
            }
            else
            {
                this.actSetDefault.Enabled = this.actMoveToNewArea.Enabled = this.actMoveToAnotherArea.Enabled = this.actSeriesRemove.Enabled = this.actSeriesProps.Enabled = false;
                this.actSeriesRemove.Text = "Remove: No series selected";
                this.actSeriesProps.Text = "Properties: No series selected";
            }
        }

        /// <summary>
        /// Without custom text, the getter builds "Symbol Timeframe : caption", stores it in
        /// base.TabHeader and returns it. With custom text, it appends the caption without storing
        /// the result: for example, custom "Main" and caption "live" give "Main : live".
        /// </summary>
        public override string TabHeader {
            get{
                if (string.IsNullOrEmpty(this.CustomTabHeaderText))
                {
                    HistoryTimeSeries masterSeries = this.chart.CurrentProfile.MasterSeries;
                    string text = this.State.Timeframe.ToString();
                    if ((masterSeries != null) && !string.IsNullOrEmpty(masterSeries.Symbol))
                    {
                        text = masterSeries.Symbol + " " + text;
                    }
                    if (!string.IsNullOrEmpty(this.m_timeCaption))
                    {
                        text = text + " : " + this.m_timeCaption;
                    }
                    base.TabHeader = text;
                    return base.TabHeader;
                }
                if (!string.IsNullOrEmpty(this.m_timeCaption))
                {
                    return (this.CustomTabHeaderText + " : " + this.m_timeCaption);
                }
                return this.CustomTabHeaderText;
            }
            set{
                base.TabHeader = value;
            }
        }

        /// <summary>
        /// Chooses what the property grid shows. The selected series wins, then the selected area
        /// (shown through the profile's SelectedArea property), and otherwise the current profile.
        /// </summary>
        private void chart_SelectedObjectChanged(object sender, EventArgs e) {
            if (this.Profile != null)
            {
                if (this.chart.SelectedSeries != null)
                {
                    this.SelectedObject = this.chart.SelectedSeries.TimeSeries;
                }
                else if (this.chart.SelectedArea != null)
                {
                    this.SelectedObject = this.Profile;
                    // If selecting the SelectedArea property throws, the error is swallowed, so
                    // the grid still shows the profile.
                    try
                    {
                        this.propertyGrid.SelectProperty(this.Profile, this.Profile.GetType().GetProperty("SelectedArea"));
                    }
                    catch
                    {
                    }
                }
                else
                {
                    this.SelectedObject = this.chart.CurrentProfile;
                }
            }
        }

        /// <summary>
        /// Each entry in the object list carries the object to inspect in its obj member; that
        /// object is shown in the grid.
        /// </summary>
        private void cmbObjects_SelectedValueChanged(object sender, EventArgs e) {
            if (this.cmbObjects.SelectedValue != null)
            {
                this.SelectedObject = this.cmbObjects.SelectedValue.obj;
            }
        }

        /// <summary>
        /// The series is unselected while its dialog is open and selected again afterwards, whether
        /// or not the dialog was accepted. setDefault starts true and is passed by reference. The
        /// series settings are stored as defaults only when the dialog returns true and setDefault
        /// is still true.
        /// </summary>
        private void actSeriesProps_Click(object sender, EventArgs e) {
            this.SelectedObject = this.chart.SelectedTimeSeries;
            bool setDefault = true;
            TimeSeriesBase selectedTimeSeries = this.chart.SelectedTimeSeries;
            selectedTimeSeries.MainSeries.Selected = false;
            if (PropertyDialog.EditChartObject(selectedTimeSeries, selectedTimeSeries.Title, ref setDefault) && setDefault)
            {
                this.actSetDefault.Execute();
            }
            selectedTimeSeries.MainSeries.Selected = true;
            this.SelectedObject = selectedTimeSeries;
        }

        /// <summary>
        /// Unlike chart_SelectedObjectChanged, this path has no try around SelectProperty, so any
        /// failure here propagates. It also opens the tools panel.
        /// </summary>
        private void actAreaProps_Click(object sender, EventArgs e) {
            this.SelectedObject = this.Profile;
            this.propertyGrid.SelectProperty(this.Profile, this.Profile.GetType().GetProperty("SelectedArea"));
            this.ToolsVisible = true;
        }

        /// <summary>
        /// When CanRemove returns false, the prompt warns that dependent series are deleted too.
        /// Cancelling either prompt returns without deleting anything.
        /// </summary>
        private void actSeriesRemove_Click(object sender, EventArgs e) {
            if (!this.Profile.CanRemove(this.chart.SelectedTimeSeries))
            {
                if (!MessageDialog.Confirm(FindForm(), string.Format("Do you want to delete {0} and dependent series?", this.chart.SelectedTimeSeries.Title), "Remove Series", true))
                {
                    return;
                }
            }
            else if (!MessageDialog.Confirm(FindForm(), string.Format("Are you sure you want to delete {0}?", this.chart.SelectedTimeSeries.Title), "Remove Series", true))
            {
                return;
            }
            this.chart.SelectedTimeSeries.Delete();
        }

        /// <summary>
        /// Follows the same confirm-then-delete pattern as series removal. Afterwards the grid is
        /// invalidated, because it may still be showing the deleted area.
        /// </summary>
        private void actAreaRemove_Click(object sender, EventArgs e) {
            if (!this.Profile.CanRemove(this.chart.SelectedArea.AreaProfile))
            {
                if (!MessageDialog.Confirm(FindForm(), string.Format("Do you want to delete \"{0}\" and dependent series?", this.chart.SelectedArea.Name), "Remove Area", true))
                {
                    return;
                }
            }
            else if (!MessageDialog.Confirm(FindForm(), string.Format("Do you want to delete {0}?", this.chart.SelectedArea.Name), "Remove Series", true))
            {
                return;
            }
            this.chart.SelectedArea.AreaProfile.Delete();
            this.propertyGrid.Invalidate();
        }

        /// <summary>
        /// Creates an indicator and proposes its input, axis and area. The user then confirms in a
        /// dialog, and the indicator is placed in a fitting area. If the factory does not return an
        /// Indicator, nothing happens.
        /// </summary>
        private void AddIndicator(TimeSeriesAttribute attribute, AreaProfile SelectedArea, TimeSeriesBase SelectedTimeSeries) {
            string name = attribute.Name;
            Indicator indicator = TimeSeriesFactory.Factory.Create(attribute) as Indicator;
            if (indicator != null)
            {
                indicator.Profile = this.Profile;
                TimeSeriesBase target = null;
                string inputValue = string.Empty;
                // The target source is the selected series if there is one. Otherwise it is the
                // first series of the selected area, and failing that, the first series of the
                // master area.
                if (SelectedTimeSeries != null)
                {
                    target = SelectedTimeSeries;
                }
                else if ((SelectedArea != null) && (SelectedArea.SeriesList.Count > 0))
                {
                    target = SelectedArea.SeriesList[0];
                }
                else if ((this.chart.CurrentProfile.Areas.MasterArea != null) && (this.chart.CurrentProfile.Areas.MasterArea.SeriesList.Count > 0))
                {
                    target = this.chart.CurrentProfile.Areas.MasterArea.SeriesList[0];
                }
                // Indicators that need a stock source use the selected series only if it is a
                // HistoryTimeSeries; otherwise they use the master series. The input is that
                // series' title.
                if (indicator.Attribute.SourceScale == AreaScale.Stock)
                {
                    target = ((SelectedTimeSeries == null) || !(SelectedTimeSeries is HistoryTimeSeries)) ? this.chart.CurrentProfile.MasterSeries : SelectedTimeSeries;
                    inputValue = target.Title;
                }
                bool needNewArea = false;
                if (target != null)
                {
                    // Derives the input name when the target's scale fits. A series with one
                    // subseries and one Y value gives its title. A history series gives "Close:"
                    // plus its title, for example "Close:ABC". Any other series gives its first Y
                    // value name, a colon and its title.
                    if (((indicator.Attribute.SourceScale == AreaScale.Any) || (indicator.Attribute.SourceScale == target.Scale)) && string.IsNullOrEmpty(inputValue))
                    {
                        if ((target.SubSeries.Count == 1) && (target.MainSeries.CountY == 1))
                        {
                            inputValue = target.Title;
                        }
                        else if (target is HistoryTimeSeries)
                        {
                            inputValue = "Close:" + target.Title;
                        }
                        else
                        {
                            inputValue = target.MainSeries.YValueNames[0] + ":" + target.Title;
                        }
                    }
                }
                // If nothing fitted, the master series' close value is used as the input.
                if (string.IsNullOrEmpty(inputValue))
                {
                    inputValue = "Close:" + this.chart.CurrentProfile.MasterSeries.Title;
                }
                try
                {
                    indicator.Input = inputValue;
                    // The proposed input is checked against the values the indicator accepts. If
                    // the list is empty, the user is alerted and no indicator is added. If the
                    // proposed input is not in the list, the first listed value replaces it. Any
                    // exception here is swallowed and the current input is kept.
                    List<string> standardValues = DataFeedConverter.GetStandardValues(indicator);
                    if (standardValues.Count == 0)
                    {
                        MessageDialog.Alert(FindForm(), string.Format("The indicator {0} cannot be used: there is not a proper source of data", name));
                        return;
                    }
                    if (standardValues.IndexOf(inputValue) == -1)
                    {
                        inputValue = standardValues[0];
                        indicator.Input = inputValue;
                    }
                }
                catch
                {
                }
                // Free and Percent results start in a new area by default. Otherwise the indicator
                // takes over the target's axis type.
                needNewArea = (indicator.Attribute.ResultScale == AreaScale.Free) || (indicator.Attribute.ResultScale == AreaScale.Percent);
                if ((target != null) && !needNewArea)
                {
                    indicator.AxisType = target.AxisType;
                }
                if (PropertyDialog.EditNewSeries(indicator, ref needNewArea))
                {
                    // The area choice follows indicator.Source after the dialog, not the target
                    // guessed above.
                    target = indicator.Source;
                    AreaProfile profile = null;
                    // The area is chosen as follows: a new area if the dialog asked for one; the
                    // source's own area if the scales match or the indicator has no scale; the
                    // selected area if its scale matches and it is the source's area or that
                    // area's master; otherwise an existing area of that scale found via
                    // Areas.Find, or else a newly created one.
                    if (needNewArea)
                    {
                        profile = this.chart.CurrentProfile.Areas.CreateNew(indicator.Scale);
                    }
                    else if ((indicator.Scale == target.Scale) || (indicator.Scale == AreaScale.None))
                    {
                        profile = target.AreaProfile;
                    }
                    else if ((SelectedArea != null) && (SelectedArea.Scale == indicator.Scale) && ((target.AreaProfile.MasterArea == SelectedArea) || (target.AreaProfile == SelectedArea)))
                    {
                        profile = SelectedArea;
                    }
                    else
                    {
                        profile = this.chart.CurrentProfile.Areas.Find(indicator.Scale, target.AreaProfile);
                        if (profile == null)
                        {
                            profile = this.chart.CurrentProfile.Areas.CreateNew(indicator.Scale);
                        }
                    }
                    profile.Add(indicator);
                    this.SelectedObject = indicator;
                }
            }
        }

        /// <summary>
        /// Handles picks from all three indicator menus. Each pick clears the selected case of all
        /// three. The PropertiesString entry opens the series list instead of adding an indicator.
        /// </summary>
        private void actIndicatorAdd_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case) {
            if (Case != null)
            {
                this.actIndicatorAdd.SelectedCase = null;
                this.actCustomIndicators.SelectedCase = null;
                this.actIndicatorMenuTree.SelectedCase = null;
                if (Case.ToString() == PropertiesString)
                {
                    this.actSeriesList.Execute();
                }
                else
                {
                    this.AddIndicator((Case as IndicatorStub).TimeSeriesAttribute, (this.chart.SelectedArea != null) ? this.chart.SelectedArea.AreaProfile : null, (this.chart.SelectedSeries != null) ? this.chart.SelectedSeries.TimeSeries : null);
                }
            }
        }

        /// <summary>
        /// A custom timeframe comes from a dialog; cancelling it keeps the current timeframe. A new
        /// custom value is remembered only if it is neither a standard value nor already in
        /// CustomTimeframes.
        /// </summary>
        private void actPeriods_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case) {
            if (Case != null)
            {
                Timeframe timeframe;
                if (Case.ToString() == CustomTimeframe)
                {
                    timeframe = CustomTimeframeForm.Execute(this.State.Timeframe);
                    if (timeframe == null)
                    {
                        timeframe = this.State.Timeframe;
                    }
                    else if ((Array.IndexOf<Timeframe>(Timeframe.StandardValues, timeframe) == -1) && (this.CustomTimeframes.IndexOf(timeframe) == -1))
                    {
                        this.CustomTimeframes.Add(timeframe);
                    }
                    this.actPeriods.SelectedCase = timeframe;
                }
                else
                {
                    timeframe = (Timeframe) Case;
                }
                // The load state is rebuilt only for a different timeframe. The wait cursor is
                // restored in finally even if loading throws. Focus returns to the chart in every
                // case.
                if (timeframe != this.State.Timeframe)
                {
                    Cursor cursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    try
                    {
                        this.State = new ChartLoadState(timeframe, this.State);
                    }
                    finally
                    {
                        this.Cursor = cursor;
                    }
                }
                this.chart.Focus();
            }
        }

        /// <summary>
        /// Forces an action update before the context menu opens, so its items reflect the current
        /// selection.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e) {
            this.actionList.ForceUpdate();
        }

        /// <summary>
        /// Freezes the scale by copying the area's currently displayed axis ranges into the profile
        /// bounds. Once all bounds are numbers, UpdateAreaActions shows Freeze as checked.
        /// </summary>
        private void actFreeze_Click(object sender, EventArgs e) {
            this.chart.SelectedArea.AreaProfile.PrimaryAxis.UpperBound = this.chart.SelectedArea.AxisY.Maximum;
            this.chart.SelectedArea.AreaProfile.PrimaryAxis.LowerBound = this.chart.SelectedArea.AxisY.Minimum;
            this.chart.SelectedArea.AreaProfile.SecondaryAxis.UpperBound = this.chart.SelectedArea.AxisY2.Maximum;
            this.chart.SelectedArea.AreaProfile.SecondaryAxis.LowerBound = this.chart.SelectedArea.AxisY2.Minimum;
            this.chart.InvalidateAll();
        }

        /// <summary>
        /// NaN bounds mean automatic limits; this is the state UpdateAreaActions reports as Auto
        /// Limits.
        /// </summary>
        private void actAutoLimits_Click(object sender, EventArgs e) {
            this.chart.SelectedArea.AreaProfile.PrimaryAxis.UpperBound = double.NaN;
            this.chart.SelectedArea.AreaProfile.PrimaryAxis.LowerBound = double.NaN;
            this.chart.SelectedArea.AreaProfile.SecondaryAxis.UpperBound = double.NaN;
            this.chart.SelectedArea.AreaProfile.SecondaryAxis.LowerBound = double.NaN;
            this.chart.InvalidateAll();
        }

        /// <summary>
        /// The scale is read before the series leaves its area, and the new area is created with
        /// that scale.
        /// </summary>
        private void actMoveToNewArea_Click(object sender, EventArgs e) {
            TimeSeriesBase item = this.chart.SelectedSeries.TimeSeries;
            AreaScale scale = item.Scale;
            item.AreaProfile.Remove(item, true);
            AreaProfile profile = this.Profile.Areas.CreateNew(scale);
            profile.Add(item);
        }

        private void chart_DataChanged(object sender, EventArgs e) {
            this.RefreshData();
        }

        private void actAutoScroll_Click(object sender, EventArgs e) {
            this.chart.CurrentProfile.AutoScroll = !this.chart.CurrentProfile.AutoScroll;
        }

        private void actOffset_Click(object sender, EventArgs e) {
            this.chart.CurrentProfile.Offset = !this.chart.CurrentProfile.Offset;
        }

        /// <summary>
        /// Any failure while reading, deserializing or applying the file is reported as one "Cannot
        /// load file" alert. A result that is not a ChartProfile is ignored without a message.
        /// </summary>
        internal void ApplyProfile(string Filename) {
            try
            {
                using (StreamReader reader = new StreamReader(Filename))
                {
                    ChartProfile newProfile = Serializer.Get(typeof(ChartProfile)).Deserialize(reader) as ChartProfile;
                    if (newProfile != null)
                    {
                        this.ApplyProfile(newProfile);
                    }
                }
            }
            catch
            {
                MessageDialog.Alert(FindForm(), "Cannot load file: " + Filename);
            }
        }

        /// <summary>
        /// Any failure while writing the file is reported to the user instead of being thrown.
        /// </summary>
        internal void SaveToFile(string Filename) {
            try {
                using (StreamWriter writer = new StreamWriter(Filename))
                {
                    Serializer.Serialize<ChartProfile>(writer, Profile);
                }
            }
            catch {
                TORLAFEN.UI.MessageDialog.Alert(FindForm(), "Cannot save current chart profile to file: " + Filename);
            }
        }

        /// <summary>
        /// Swaps in a new profile but keeps the old master series' symbol, contract info and X
        /// view. These are read before the swap, because Profile points to the new profile
        /// afterwards. X view change notifications are frozen throughout, and unfrozen in finally
        /// so an exception cannot leave them frozen.
        /// </summary>
        internal void ApplyProfile(ChartProfile NewProfile) {
            this.chart.FreezeXViewChanged();
            try
            {
                string symbol = this.Profile.MasterSeries.Symbol;
                GeneralContractInfo contractInfo = this.Profile.MasterSeries.ContractInfo;
                int viewPosition = this.chart.AxisX.ViewPosition;
                int viewSize = this.chart.AxisX.ViewSize;
                this.Profile = NewProfile;
                // The loaded profile's sources are switched to the panel's current timeframe
                // before ReloadSources fetches their data.
                foreach (HistoryTimeSeries series in this.Profile.Sources)
                {
                    series.CurrentTimeframe = this.State.Timeframe;
                }
                // Contract info wins when present; otherwise only the old symbol is carried over.
                if (contractInfo != null)
                {
                    this.Profile.MasterSeries.ContractInfo = contractInfo;
                }
                else
                {
                    this.Profile.MasterSeries.Symbol = symbol;
                }
                this.ReloadSources();
                this.chart.AxisX.ViewPosition = viewPosition;
                this.chart.AxisX.ViewSize = viewSize;
                this.chart.InvalidateAll();
                this.chart.Focus();
            }
            finally {
                this.chart.UnfreezeXViewChanged();
            }
        }

        /// <summary>
        /// Clears the selected case, then applies the chosen stored profile.
        /// </summary>
        private void actSelectProfile_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case) {
            if (Case != null)
            {
                this.actSelectProfile.SelectedCase = null;
                this.ApplyProfile(Case as ChartProfile);
            }
        }

        /// <summary>
        /// Offers the stored template names and renames the current profile to the entered name
        /// before saving it. If the name is empty or the dialog is cancelled, nothing is saved and
        /// false is returned, so actSetDefaultProfile_Click leaves the defaults alone.
        /// </summary>
        private bool SaveProfile() {
            List<string> list = ProfileStorage.Instance.List.ConvertAll<string>(delegate(ChartProfile cp) {
                return cp.Name;
            });
            string name = InputBox.Execute("Save Template", "Enter or select name:", this.Profile.Name, list, false);
            if (!string.IsNullOrEmpty(name))
            {
                this.Profile.Name = name;
                ProfileStorage.Instance.Save(this.Profile);
                return true;
            }
            return false;
        }

        private void actSaveProfile_Click(object sender, EventArgs e) {
            this.SaveProfile();
        }

        /// <summary>
        /// "Default" is never offered, so it cannot be deleted from this dialog.
        /// </summary>
        private void actDeleteProfile_Click(object sender, EventArgs e) {
            List<string> standardValues = new List<string>();
            foreach (ChartProfile profile in ProfileStorage.Instance.List)
            {
                if (profile.Name != "Default")
                {
                    standardValues.Add(profile.Name);
                }
            }
            string name = InputBox.Execute("Delete Template", "Select template:", this.Profile.Name, standardValues, true);
            if (!string.IsNullOrEmpty(name))
            {
                ProfileStorage.Instance.Remove(name);
            }
        }

        /// <summary>
        /// A drawing tool that is not an auto annotation is edited in place first; if its Edit
        /// returns false, the properties dialog opens instead. If no such tool is selected,
        /// double-clicking a series opens its properties.
        /// </summary>
        private void chart_DoubleClick(object sender, EventArgs e) {
            if ((this.chart.SelectedDrawingTool != null) && !this.chart.SelectedDrawingTool.AutoAnnotation)
            {
                if (!this.chart.SelectedDrawingTool.Edit())
                {
                    this.actDTProperties.Execute();
                }
            }
            else if (this.chart.SelectedSeries != null)
            {
                this.actSeriesProps.Execute();
            }
        }

        /// <summary>
        /// Toggles the volume series. When adding, it reuses a Volume area found for the master
        /// area, or creates one. When removing, it only deletes if CanRemove allows it; otherwise
        /// the click does nothing.
        /// </summary>
        private void actVolume_Click(object sender, EventArgs e) {
            VolumeSeries volumeSeries = this.Profile.VolumeSeries;
            if (volumeSeries == null)
            {
                HistoryTimeSeries masterSeries = this.Profile.MasterSeries;
                if (masterSeries != null)
                {
                    volumeSeries = TimeSeriesFactory.Factory.Create(typeof(VolumeSeries)) as VolumeSeries;
                    volumeSeries.Source = masterSeries;
                    AreaProfile profile = this.Profile.Areas.Find(AreaScale.Volume, masterSeries.AreaProfile);
                    if (profile == null)
                    {
                        profile = this.Profile.Areas.CreateNew(AreaScale.Volume);
                    }
                    profile.Add(volumeSeries);
                }
            }
            else if (this.Profile.CanRemove(volumeSeries))
            {
                volumeSeries.Delete();
            }
        }

        /// <summary>
        /// Only loading events for the master symbol and the current timeframe are handled.
        /// Finished hides the loading image and Loading shows it; other statuses leave it as it is.
        /// </summary>
        private void chart_Loading(string Symbol, Timeframe Timeframe, DateTime Current, LoadingStatus LoadingStatus) {
            if (((this.Profile.MasterSeries.ContractInfo != null) && (this.Profile.MasterSeries.ContractInfo.Symbol == Symbol)) && (this.State.Timeframe == Timeframe))
            {
                if (LoadingStatus == TORLAFEN.Chart.LoadingStatus.Finished)
                {
                    this.chart.ShowLoadingImage = false;
                }
                else if (LoadingStatus == TORLAFEN.Chart.LoadingStatus.Loading)
                {
                    this.chart.ShowLoadingImage = true;
                }
                // While the image is shown, each event restarts the timer with PacketTimeout. If
                // no further event arrives within that time, timerProgress_Tick hides the image.
                if (this.chart.ShowLoadingImage)
                {
                    this.timerProgress.Stop();
                    this.timerProgress.Interval = GeneralContractInfo.PacketTimeout;
                    this.timerProgress.Start();
                }
            }
        }

        /// <summary>
        /// Fires once after loading events stop, then disables itself until chart_Loading starts it
        /// again.
        /// </summary>
        private void timerProgress_Tick(object sender, EventArgs e) {
            this.chart.ShowLoadingImage = false;
            this.timerProgress.Enabled = false;
        }

        /// <summary>
        /// Lets a subscriber push the start of a data request further back, given the timeframe.
        /// </summary>
        public event CustomInitialRequestEvent CustomInitialRequest;

        /// <summary>
        /// Requests a quarter of the visible span in days. For example, 200 visible bars of 60
        /// minutes give 200*60*0.25/1440, about 2.08 days. Intraday results are clamped to 1 to 3
        /// days, daily ones to 15 to 500 days, and tick timeframes always use one hour.
        /// </summary>
        private void LoadSourcesAdditionally() {
            double days = (double) ((this.chart.AxisX.ViewSize * this.State.Timeframe.Minutes) * 0.25) / 1440.0;
            if (this.State.Timeframe.IsDaily)
            {
                days = Math.Min(Math.Max(days, 15.0), 500.0);
            }
            else if (this.State.Timeframe.Unit != BarUnit.Ticks)
            {
                days = Math.Min(Math.Max(days, 1.0), 3.0);
            }
            else
            {
                days = 1.0 / 24.0;
            }
            this.LoadSourcesAdditionally(days, false);
        }

        /// <summary>
        /// Data is requested only while the global client exists and reports a complete connection.
        /// </summary>
        protected virtual bool CanLoadData {
            get{
                return ((TORLAFENClient.Global != null) && TORLAFENClient.Global.CompleteConnected);
            }
        }

        /// <summary>
        /// An initial request, or one with no usable LastRequest, starts from now. Otherwise it
        /// starts from the earlier of the first master bar's time and LastRequest, so repeated
        /// calls keep stepping further back. For example, a first bar 5 days back and LastRequest 3
        /// days back give 5 days, then minus Days.
        /// </summary>
        protected void LoadSourcesAdditionally(double Days, bool InitialRequest) {
            if (this.CanLoadData)
            {
                DateTime requestTime;
                if ((InitialRequest || (this.LastRequest == DateTime.MaxValue)) || (this.LastRequest == DateTime.MinValue))
                {
                    requestTime = DateTime.Now;
                }
                else
                {
                    requestTime = this.chart.AxisX.MasterSeries.Count > 0 ? this.chart.AxisX.MasterSeries.GetIndex(0).RawTimestamp : DateTime.Now;
                    if (this.LastRequest < requestTime)
                    {
                        requestTime = this.LastRequest;
                    }
                    this.chart._FreezeXViewChanged = 0;
                }
                if (((requestTime != DateTime.MaxValue) && (requestTime != DateTime.MinValue)) && (Days != 0.0))
                {
                    requestTime = requestTime.AddDays(-Days);
                }
                // The custom handler can only move the start earlier, and it is asked only for
                // timeframes with Minutes above 0 or Size above 1. For example, 30 returned days
                // replace the start when now minus 30 days is earlier.
                if ((this.CustomInitialRequest != null) && ((this.State.Timeframe.Minutes > 0) || (this.State.Timeframe.Size > 1)))
                {
                    double customDays = 0.0;
                    this.CustomInitialRequest(this.State.Timeframe, ref customDays);
                    DateTime customRequestTime = DateTime.Now - TimeSpan.FromDays(customDays);
                    if (customRequestTime < requestTime)
                    {
                        requestTime = customRequestTime;
                    }
                }
                // LastRequest keeps the local time. The value actually sent is reduced to its date
                // for daily timeframes, or converted to UTC for the others.
                this.LastRequest = requestTime;
                requestTime = this.State.Timeframe.IsDaily ? requestTime.Date : requestTime.ToUniversalTime();
                foreach (HistoryTimeSeries series in this.Profile.Sources)
                {
                    series.RequestData(requestTime);
                }
            }
        }

        /// <summary>
        /// Refreshes are throttled to one every 5 seconds through LastSubscription. The start time
        /// is LastRequest, unless LastRequest is MaxValue.
        /// </summary>
        private void actRefresh_Click(object sender, EventArgs e) {
            if ((DateTime.Now - this.LastSubscription).TotalSeconds > 5.0)
            {
                this.LastSubscription = DateTime.Now;
                DateTime lastSubscription = this.LastRequest;
                int firstIndex;
                // With an empty master series, the start is now minus the initial daily request
                // length. Otherwise it is the bar one view size left of the view position, clamped
                // at 0, and capped at ServerLimit bars. For example, Count 5000, ViewPosition 4800
                // and ViewSize 300 give index 4500; if ServerLimit is below 500, the index becomes
                // 5000 minus ServerLimit.
                if (lastSubscription == DateTime.MaxValue)
                {
                    if (this.chart.AxisX.MasterSeries.Count == 0)
                    {
                        lastSubscription = DateTime.Now.AddDays(-1.0 * GeneralContractInfo.InitialDailyRequest(this.State.Timeframe));
                    }
                    else if (this.LastRequest == DateTime.MaxValue)
                    {
                        firstIndex = this.chart.AxisX.ViewPosition - this.chart.AxisX.ViewSize;
                        if (firstIndex < 0)
                        {
                            firstIndex = 0;
                        }
                        if ((this.chart.AxisX.MasterSeries.Count - firstIndex) > ServerLimit)
                        {
                            firstIndex = this.chart.AxisX.MasterSeries.Count - ServerLimit;
                        }
                        lastSubscription = this.chart.AxisX.MasterSeries.GetIndex(firstIndex).RawTimestamp.ToUniversalTime();
                    }
                }
                foreach (HistoryTimeSeries series in this.Profile.Sources)
                {
                    series.ContractInfo.Refresh(lastSubscription, this.State.Timeframe);
                }
            }
        }

        private void actLoadAdditionally_Click(object sender, EventArgs e) {
            this.LoadSourcesAdditionally();
        }

        /// <summary>
        /// Stores the selected series' settings as the defaults for series.
        /// </summary>
        private void actSetDefault_Click(object sender, EventArgs e) {
            ChartConfig.Instance.DefaultSeriesProperties.Save(this.chart.SelectedSeries.TimeSeries);
        }

        /// <summary>
        /// The default timeframe and profile name change only after the template is actually saved.
        /// </summary>
        private void actSetDefaultProfile_Click(object sender, EventArgs e) {
            if (this.SaveProfile())
            {
                ChartConfig.Instance.DefaultTimeframe = this.State.Timeframe;
                ChartConfig.Instance.DefaultProfile = this.Profile.Name;
            }
        }

        /// <summary>
        /// A pending selection zoom takes priority. Otherwise rate^10 equals 10/Maximum, so ten
        /// steps span a factor of Maximum/10. For example, Maximum 1000 gives 100^0.1, about 1.585,
        /// and a rate of about 0.631.
        /// </summary>
        private void actZoomIn_Click(object sender, EventArgs e) {
            if (!this.chart.ZoomSelection())
            {
                double rate = 1.0 / Math.Pow(this.chart.AxisX.Maximum / 10, 0.1);
                this.chart.Scale(rate);
            }
        }

        /// <summary>
        /// Zooming out when the view already spans Maximum, or when scaling leaves the view size
        /// unchanged, loads more history instead. This way the chart keeps growing past its left
        /// edge.
        /// </summary>
        private void actZoomOut_Click(object sender, EventArgs e) {
            bool zoomedOutFully = false;
            if (this.chart.AxisX.ViewSize == this.chart.AxisX.Maximum)
            {
                zoomedOutFully = true;
            }
            else
            {
                int viewSize = this.chart.AxisX.ViewSize;
                double rate = Math.Pow(this.chart.AxisX.Maximum / 10, 0.1);
                this.chart.Scale(rate);
                zoomedOutFully = viewSize == this.chart.AxisX.ViewSize;
            }
            if (zoomedOutFully)
            {
                this.LoadSourcesAdditionally();
            }
        }
    }
}
