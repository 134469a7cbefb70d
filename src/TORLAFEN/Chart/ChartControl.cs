/*
 * Hosts a multi-pane financial chart as a WinForms control. A ChartProfile supplies the panes
 * (Area objects), series and settings, and the control stacks the panes vertically and maps mouse,
 * wheel and keyboard input to scrolling, zooming, pane resizing, range selection and
 * drawing-object placement. Painting has two layers: RefreshBuffer renders the background (grid,
 * axes, areas, separators) into a BufferedGraphics, and OnPaint copies that buffer and draws
 * cursors and runners over it through DrawQuick. Refresh requests are coalesced through flags and
 * BeginInvoke, and layout (AdjustPositions) runs only inside a requested refresh. The horizontal
 * view lives in AxisX and is saved to and restored from State, and automatic annotation providers
 * are cloned per history series and requeried for the visible range on each layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Xml.Serialization;

using TORLAFEN.Chart.Details;
using System.Drawing.Drawing2D;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.Chart.Controls;
using TORLAFEN.UI;
using System.Reflection;
using System.Xml;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.Chart
{
    public class ChartControl : Control
    {
        /// <summary>
        /// Pixel height of the raised bar drawn between stacked areas; AdjustPositions advances by
        /// PhisicalHeight plus this minus InternalBottomMargin, so neighbouring areas sit 3 pixels
        /// apart beyond their own heights.
        /// </summary>
        const int AreaSeparatorHeight = 5;
        /// <summary>
        /// Pixel margins around the working area; AdjustPositions adds the widest Y axis label
        /// width to the left and right margins and the X axis height to the bottom one.
        /// </summary>
        internal const int InternalLeftMargin = 3;
        internal const int InternalRightMargin = 3;
        internal const int InternalTopMargin = 2;
        internal const int InternalBottomMargin = 2;
        const string DefaultCopyrightText = "© 2008 Example Markets Inc.";

        /// <summary>
        /// AxisX holds the horizontal view (ViewPosition, ViewSize, Maximum) that scrolling,
        /// zooming and the scroll bar read and write; the constructor creates it before assigning a
        /// profile because the profile setter uses it.
        /// </summary>
        public readonly AxisX AxisX;
        public readonly CursorX CursorX;
        public readonly Selection Selection;
        /// <summary>
        /// Panes in top-to-bottom order, one per AreaProfile of the current profile; FindArea and
        /// AdjustPositions rely on this order, and index 0 is the top pane.
        /// </summary>
        public readonly List<Area> Areas = new List<Area>();
        /// <summary>
        /// Saved view (timeframe, right-edge time, first-point time, view size) that StoreView
        /// writes and RestoreView reads; when it is null neither of them does anything.
        /// </summary>
        public ChartLoadState State;

        #region Selection

        #region SelectedSeries

        DataSeries _SelectedSeries = null;

        [Browsable(false)]
        public DataSeries SelectedSeries
        {
            get { return _SelectedSeries; }
            // Clears the Selected flag of the old series before setting it on the new one, and
            // fires SelectedObjectChanged only when the reference changes; assigning null just
            // deselects.
            internal set
            {
                if (_SelectedSeries != value)
                {
                    if (_SelectedSeries != null) _SelectedSeries.Selected = false;
                    _SelectedSeries = value;
                    if (_SelectedSeries != null) _SelectedSeries.Selected = true;
                    RaiseSelectedObjectChanged();
                }
            }
        }

        #endregion

        #region SelectedArea

        Area _SelectedArea = null;

        [Browsable(false)]
        public Area SelectedArea
        {
            get { return _SelectedArea; }
            internal set
            {
                // Mirrors the choice into CurrentProfile.SelectedArea as the area's AreaProfile so
                // the profile keeps the selection; this setter therefore needs a non-null
                // CurrentProfile.
                if (_SelectedArea != value)
                {
                    _SelectedArea = value;
                    if (_SelectedArea != null)
                        CurrentProfile.SelectedArea = _SelectedArea.AreaProfile;
                    else
                        CurrentProfile.SelectedArea = null;
                    RaiseSelectedObjectChanged();
                }
            }
        }

        #endregion

        #region SelectedTimeSeries

        [Browsable(false)]
        public TimeSeriesBase SelectedTimeSeries
        {
            // Derived from SelectedSeries; null when no series is selected.
            get
            {
                if (SelectedSeries != null)
                    return SelectedSeries.TimeSeries;
                return null;
            }
        }
        #endregion

        #region SelectedDrawingTool

        DrawingTools.DrawingObject _SelectedDrawingTool = null;

        [Browsable(false)]
        public DrawingTools.DrawingObject SelectedDrawingTool
        {
            get { return _SelectedDrawingTool; }
            // Same pattern as SelectedSeries but with the Active flag. FindCurrentMouseOperation
            // treats a selected tool that has no Owner as one still waiting to be placed.
            internal set
            {
                if (_SelectedDrawingTool != value)
                {
                    if (_SelectedDrawingTool != null) _SelectedDrawingTool.Active = false;

                    _SelectedDrawingTool = value;
                    if (_SelectedDrawingTool != null) _SelectedDrawingTool.Active = true;

                    RaiseSelectedObjectChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Raises SelectedObjectChanged with null event args; all three selection setters route
        /// through here.
        /// </summary>
        void RaiseSelectedObjectChanged()
        {
            if (SelectedObjectChanged != null)
                SelectedObjectChanged(this, null);
        }

        public event EventHandler SelectedObjectChanged;

        #endregion

        #region Keys Processing
        /// <summary>
        /// PageDown (Next) and PageUp (Prior) scroll a page, Left and Right a small step, with Next
        /// and Left moving forward. Home and End jump to the ends, numeric-pad Add shrinks the view
        /// to 0.75 of its size and Subtract grows it by 1.25, Delete removes the active drawing
        /// objects. Handled is cleared again for any other key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = true;

            if (e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior ||
                e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
                Scroll((e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior),
                    (e.KeyCode == Keys.Next || e.KeyCode == Keys.Left));
            else if (e.KeyCode == Keys.Home)
                MoveToHead();
            else if (e.KeyCode == Keys.End)
                MoveToEnd();
            else if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Subtract)
                Scale((e.KeyCode == Keys.Add) ? 0.75 : 1.25);
            else if (e.KeyCode == Keys.Delete)
                RemoveSelectedAnnotations();
            else
                e.Handled = false;

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Runs before OnKeyDown for the same key: Left and Right also step the crosshair here, and
        /// Up and Down, which OnKeyDown ignores, scroll by a small step with Down moving forward.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                MoveCursor(e.KeyCode == Keys.Right);
            }
            else
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                Scroll(false, e.KeyCode == Keys.Down);
        }

        /// <summary>
        /// Copies the active drawing objects first because removing each from its owner's
        /// collection may change the collection being walked; afterwards the selected tool is
        /// cleared and a full refresh is requested.
        /// </summary>
        public void RemoveSelectedAnnotations()
        {
            List<DrawingTools.DrawingObject> list = 
                new List<DrawingTools.DrawingObject>(CurrentProfile.ActiveDrawingObjects);
            foreach (DrawingTools.DrawingObject drObj in list)
                drObj.Owner.DrawingObjects.Remove(drObj);
            SelectedDrawingTool = null;
            InvalidateAll();
        }

        #endregion

        #region Profile
        ChartProfile _Profile;

        [Browsable(false)]
        public ChartProfile CurrentProfile
        {
            get { return _Profile; }
            // Swapping profiles unsubscribes from the old one and disposes it with the field
            // already null, then subscribes to the new one, rebuilds the areas through Initialize,
            // restores the saved view and raises ProfileChanged. Setting null, as Dispose does,
            // only tears the old profile down.
            set
            {
                if (_Profile != value)
                {
                    if (_Profile != null)
                    {
                        _Profile.RefreshRequired -= new EventHandler(Profile_RefreshRequired);
                        _Profile.AreaAdded -= new AreaEvent(OnAreaAdded);
                        _Profile.AreaRemoved -= new AreaEvent(OnAreaRemoved);
                        ChartProfile t = _Profile;
                        _Profile = null;
                        t.Dispose();
                    }
                    _Profile = value;
                    if (_Profile != null)
                    {
                        _Profile.RefreshRequired += new EventHandler(Profile_RefreshRequired);
                        _Profile.AreaAdded += new AreaEvent(OnAreaAdded);
                        _Profile.AreaRemoved += new AreaEvent(OnAreaRemoved);
                        Initialize();
                        RestoreView();
                        if (ProfileChanged != null)
                            ProfileChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Any profile change that needs a repaint funnels into the coalesced InvalidateAll.
        /// </summary>
        void Profile_RefreshRequired(object sender, EventArgs e)
        {
            InvalidateAll();
        }

        public event EventHandler ProfileChanged;


        /// <summary>
        /// Builds an Area for an added AreaProfile, appends it at the bottom, adds each of the
        /// profile's series to it and points every drawing object's Owner at the new Area.
        /// Initialize also uses this to rebuild every pane.
        /// </summary>
        void OnAreaAdded(AreaProfile AreaProfile)
        {
            Area newArea = new Area(this, AreaProfile);
            Areas.Add(newArea);
            foreach (TimeSeriesBase series in AreaProfile.SeriesList)
                newArea.AddSeries(series);
            foreach (DrawingTools.DrawingObject dro in AreaProfile.DrawingObjects.List)
                dro.Owner = newArea;
            InvalidateAll();
        }

        /// <summary>
        /// Clears the selected area when it belonged to the removed pane and always clears the
        /// selected tool, then removes the first Area bound to that profile; the break right after
        /// Remove stops the foreach before it continues over the changed list.
        /// </summary>
        void OnAreaRemoved(AreaProfile AreaProfile)
        {
            if (SelectedArea != null && SelectedArea.AreaProfile == AreaProfile)
                SelectedArea = null;
            SelectedDrawingTool = null;

            foreach (Area area in Areas)
            {
                if (area.AreaProfile == AreaProfile)
                {
                    Areas.Remove(area);
                    break;
                }
            }
            InvalidateAll();
        }

        ComposedMasterSeries GetMasterSeries( ChartProfile profile )
        {
            List<IMasterSeries> list = new List<IMasterSeries>();
            return new ComposedMasterSeries(this, list);
        }

        /// <summary>
        /// Rebuilds everything from CurrentProfile: the master series, then every Area in profile
        /// order, then one background render. Only the profile setter calls it.
        /// </summary>
        private void Initialize()
        {
            AxisX.MasterSeries = GetMasterSeries(CurrentProfile);

            Areas.Clear();
            foreach (AreaProfile areaProfile in CurrentProfile.Areas)
                OnAreaAdded(areaProfile);
            RefreshBuffer();
        }

        /// <summary>
        /// Records the visible window into State so RestoreView can reproduce it. It skips when
        /// there is no State, fewer than 10 bars are shown, the layout has no width or there is no
        /// data, and for minute bars under 100 minutes it also skips when the newest bar is more
        /// than 10 minutes old.
        /// </summary>
        void StoreView()
        {
            IMasterSeries mrs = AxisX.MasterSeries;
            if (State == null || AxisX.ViewSize < 10 ||
                WorkingArea.Width == 0 || mrs.Count == 0) return;

            if (State.Timeframe.Unit == BarUnit.Minutes && State.Timeframe.Size < 100)
                if ((DateTime.Now - mrs.GetIndex(mrs.Count-1).Timestamp).TotalMinutes > 10) return;

            // save attributes to access later
            int lastPosition = AxisX.ViewPosition + AxisX.ViewSize;
            int firstPosition = AxisX.ViewPosition;

            // DateTime.MaxValue means the view reaches the last bar; otherwise the stored time is
            // the timestamp of the first bar past the view plus one bar length. Example:
            // ViewPosition 90 and ViewSize 50 with 200 bars give lastPosition 140, so bar 140's
            // time plus Timeframe.Minutes is saved; with exactly 140 bars MaxValue stays.
            State.ViewRightSideTime = DateTime.MaxValue;
            if (lastPosition < mrs.Count)
            {
                State.ViewRightSideTime = mrs.GetIndex(lastPosition).Timestamp;
                if (State.ViewRightSideTime != DateTime.MaxValue)
                    State.ViewRightSideTime = State.ViewRightSideTime.AddMinutes(State.Timeframe.Minutes);
            }
            if (0 <= firstPosition && firstPosition < mrs.Count)
                State.FirstPointTime = mrs.GetIndex(firstPosition).Timestamp;
            State.ViewSize = AxisX.ViewSize;
        }

        internal void RestoreView()
        {
            // Freezing makes any RaiseXViewChanged during the assignments below return early, so
            // StoreView cannot overwrite State while it is being read; the finally block unfreezes
            // even if restoring throws.
            FreezeXViewChanged();
            try
            { // restore zoom

                if (this.AxisX.Maximum > 0 && this.State != null)
                {
                    // A saved size outside 10..Maximum falls back to showing all bars.
                    if (State.ViewSize > AxisX.Maximum ||
                        State.ViewSize < 10)
                        AxisX.ViewSize = AxisX.Maximum;
                    else
                        AxisX.ViewSize = State.ViewSize;

                    // restore position
                    if (State.ViewRightSideTime == DateTime.MaxValue)
                    {
                        // With MaxValue stored, the view is moved to end at the last bar unless
                        // that bar is already visible.
                        if (!AxisX.Inside(AxisX.Maximum - 1))
                            AxisX.ViewPosition = AxisX.Maximum - AxisX.ViewSize;
                    }
                    else
                    {
                        // Takes back the one-bar offset added in StoreView and finds that bar's
                        // index; the view then covers the ViewSize bars before it, never starting
                        // below 0. A time that is not found gives index 0, which puts the view at
                        // the start.
                        DateTime firstPointTime = State.ViewRightSideTime.
                            AddMinutes(-State.Timeframe.Minutes);

                        IndexPoint index = AxisX.MasterSeries.GetIndex(firstPointTime, false, false);
                        int lastPosition = index != null ? index.X : 0;
                        if (lastPosition - AxisX.ViewSize < 0)
                            AxisX.ViewPosition = 0;
                        else
                            AxisX.ViewPosition = lastPosition - AxisX.ViewSize;
                    }
                }
            }
            finally
            {
                UnfreezeXViewChanged();
            }
        }

        /// <summary>
        /// Defers recolouring to the UI message loop with BeginInvoke; it is skipped before the
        /// handle exists because BeginInvoke needs one.
        /// </summary>
        internal void PostStyleChanged(bool UpdateLastOnly)
        {
            if (!Created) return;
            BeginInvoke((SimpleDelegate)delegate()
            {
                RefillExternalColors(UpdateLastOnly);
                return;
            });
        }

        /// <summary>
        /// Pushes colours and widths from colorer indicators onto the series they colour. First
        /// every non-colorer series resets its external colours; then for each colorer indicator
        /// with data, each point's own style, or the indicator's defaults for non-empty points, is
        /// applied at the same index of the source series and, when it differs, of the master's
        /// main series.
        /// </summary>
        private void RefillExternalColors( bool UpdateLastOnly )
        {
            foreach (Area area in Areas)
                foreach (DataSeries series in area.SeriesList)
                    if (!(series.TimeSeries is Indicator) || !(series.TimeSeries as Indicator).IsColorer)
                        series.ResetExternalColors( UpdateLastOnly );
            foreach (TimeSeriesBase timeSeries in CurrentProfile.TimeSeries)
            {
                if (timeSeries.MainSeries.Count == 0) continue;
                Indicator ind = timeSeries as Indicator;
                if (ind == null || !ind.IsColorer) continue;

                DataSeries source = ind.SourceSeriesRef.DataSeries;
                DataSeries owner = ind.MasterSeries.MainSeries;
                if (source == owner)
                    owner = null;
                // With UpdateLastOnly only the newest index is processed, otherwise every point;
                // the index i is applied unchanged to the source and owner series.
                for (int i = UpdateLastOnly?ind.MainSeries.Count - 1:0; i < ind.MainSeries.Count; i++)
                {
                    DataPoint point = ind.MainSeries[i];
                    Color color = point.Style.Color;
                    int width = point.Style.Width;
                    bool incBody = point.Style.ExternalColor.IncludeBody;
                    if (color == Color.Empty && !point.Empty)
                        color = (Color)ind.Color;
                    if (width == 0 && !point.Empty)
                        width = ind.MainSeries.Style.Width;
                    if (color != Color.Empty || width > 0)
                    {
                        DataPointStyle style = source[i].Style;
                        if (color != Color.Empty)
                            style.ExternalColor = new ExternalColoring(color, incBody);
                        // Widths add onto the target's own width minus one: an indicator width of
                        // 3 on a source of width 2 gives 3 + 2 - 1 = 4, and width 1 leaves the
                        // source width as it was.
                        if (width > 0)
                            style.Width = width + source.Style.Width - 1;
                        if (owner != null)
                        {
                            style = owner[i].Style;
                            if (color != Color.Empty)
                                style.ExternalColor = new ExternalColoring(color, incBody);
                            if (width > 0)
                                style.Width = width + owner.Style.Width - 1;
                        }
                    }
                }
            }
            InvalidateAll();
        }

        #endregion

        #region Mouse Processing

        #region Programming support
        /// <summary>
        /// Switches set from code: AllowDragChart lets a left-button drag pan the view, and NoMouse
        /// makes the mouse handlers skip all chart operations.
        /// </summary>
        private bool _AllowDrawingSelection = true;
        public bool AllowDragChart = true;
        public bool NoMouse;
        #endregion

        /// <summary>
        /// Crosshair mode comes from the profile; it decides whether the cursors follow mouse moves
        /// (UpdateCursors in OnMouseMove) or clicks (OnMouseClick), and in which paint pass they
        /// are drawn.
        /// </summary>
        [Browsable(false)]
        public CrosshairOnMouse CrosshairOnMouse
        {
            get { return CurrentProfile.CrosshairOnMouse; }
        }

        [Browsable(false)]
        public bool AllowDrawingSelection
        {
            get
            {
                return _AllowDrawingSelection;
            }
            // Turning selection off deactivates each active drawing object, walking a copy because
            // changing Active may alter the active list.
            set
            {
                if (_AllowDrawingSelection != value)
                {
                    _AllowDrawingSelection = value;
                    if (!_AllowDrawingSelection)
                    {
                        List<DrawingTools.DrawingObject> list =
                            new List<DrawingTools.DrawingObject>(CurrentProfile.ActiveDrawingObjects);
                        foreach (DrawingTools.DrawingObject o in list)
                            o.Active = false;
                    }
                }
            }
        }

        #region CurrentMouseOperation

        /// <summary>
        /// Current drag mode and the pixel where it began; the drag code measures its offsets from
        /// _StartMouseOperation.
        /// </summary>
        MouseOperation _CurrentMouseOperation = MouseOperation.Standard;
        Point _StartMouseOperation = new Point();

        [Browsable(false)]
        internal MouseOperation CurrentMouseOperation
        {
            get
            {
                return _CurrentMouseOperation;
            }
            // Invalidate repaints the overlay on a mode change; code that writes
            // _CurrentMouseOperation directly, as OnMouseDown and BeginPlacement do, skips this
            // repaint.
            private set
            {
                if (_CurrentMouseOperation != value)
                {
                    _CurrentMouseOperation = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region PriorPoint for Dragging objects / chart
        /// <summary>
        /// _priorDraggedDelta is the total drag offset, in bars and Y units, already applied, so
        /// each move applies only the new difference. _lastPointWorkaround keeps the last move
        /// location so repeated move events at the same pixel are ignored.
        /// </summary>
        PointF _priorDraggedDelta = new PointF();
        Point _lastPointWorkaround = new Point();
        #endregion

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // workaround to suppress mouse off/on on tooltip
            if (_lastPointWorkaround == e.Location)
                return;
            _lastPointWorkaround = e.Location;
            // activating
            if (!Focused && CaptureFocus && (e.Button == 0) && FindForm() == Form.ActiveForm)
                Focus();
            // Focus is taken only when no button is pressed, CaptureFocus is set and the control's
            // form is active; while unfocused, moves do nothing else.
            if (!Focused) return;

            // noproc marks a move that performs no drag; such moves update the crosshair when it
            // follows the mouse.
            bool noproc = false;
            if (NoMouse)
                noproc = true;
            else
            {
                // Every move restarts the hover timer, and FindCurrentMouseOperation re-evaluates
                // cursor shape and drag mode before the mode is applied below.
                StartHoverTimer(e.Location);

                FindCurrentMouseOperation(e.Location);
                if (_CurrentMouseOperation != MouseOperation.Standard)
                {
                    switch (_CurrentMouseOperation)
                    {
                        case MouseOperation.Selection:
                            Selection.Update(_StartMouseOperation.X, e.Location.X);
                            break;

                        case MouseOperation.ResizeArea:
                            if (_StartMouseOperation.Y != e.Location.Y)
                            {
                                // Heights are fractions of the working area, and moving up grows
                                // the lower pane. Example: start 0.30, 40 pixels up in a 400 pixel
                                // working area gives 0.40, and Relayout grows this area by 0.10 at
                                // the expense of the one above.
                                double newHeight = _ResizingAreaStartHeight +
                                    1.0 * (_StartMouseOperation.Y - e.Location.Y) / WorkingArea.Height;
                                Relayout(_ResizingArea, true, newHeight - Areas[_ResizingArea].Height);
                            }
                            break;

                        case MouseOperation.DragDrawing:
                            if (_TouchedObject == null) break;
                            {
                                // Converts the total pixel offset since the drag began into bars
                                // and Y units, snapping Y to the axis when SnapLines is on, then
                                // drags the object by the part not yet applied and stores the new
                                // total.
                                PointF draggedPoint = new PointF(AxisX.PixelsToPositionDelta(e.Location.X - _StartMouseOperation.X),
                                    (float)_TouchedObject.AxisY.PixelsToValueDelta(
                                    (CurrentProfile.SnapLines ?
                                    (float)_TouchedObject.AxisY.Snap(e.Location.Y) : e.Location.Y) - _StartMouseOperation.Y));
                                _TouchedObject.Drag(draggedPoint.X - _priorDraggedDelta.X,
                                    draggedPoint.Y - _priorDraggedDelta.Y, _TouchedObjectCorner);
                                _priorDraggedDelta = draggedPoint;
                                break;
                            }
                        case MouseOperation.DragChart:
                            {
                                // Total drag in bars; delta is the change since the last applied
                                // step with its sign flipped, so dragging right moves the view to
                                // earlier bars. Example: a drag right that converts to 10 bars
                                // gives delta -10, and ViewPosition drops by 10, clamped to
                                // 0..Maximum-ViewSize. The stored total changes only when at least
                                // one whole bar moved, so small moves add up.
                                PointF draggedPoint = new PointF(AxisX.PixelsToPositionDelta(e.Location.X - _StartMouseOperation.X), 0);
                                int delta = (int)(_priorDraggedDelta.X - draggedPoint.X);
                                if ( delta != 0 )
                                {
                                    AxisX.ViewPosition =
                                        Math.Max(0, Math.Min(AxisX.Maximum - AxisX.ViewSize, AxisX.ViewPosition + delta));
                                    _priorDraggedDelta = draggedPoint;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                    noproc = true;
            }


            if (noproc && this.CrosshairOnMouse != CrosshairOnMouse.Free && this.CrosshairOnMouse != CrosshairOnMouse.Hidden)
                UpdateCursors(e, false);
        }

        #region TouchedObject

        /// <summary>
        /// Shared between UpdateMouseCursor, which finds what is under the pointer, and the drag
        /// code: the touched drawing object and its corner (-1 for the body), and the index of the
        /// area whose top separator is hovered (-1 for none) with its height when hovering began.
        /// </summary>
        DrawingTools.DrawingObject _TouchedObject;
        int _TouchedObjectCorner = -1;
        int _ResizingArea = -1;
        double _ResizingAreaStartHeight;

        #endregion

        #region MouseDown/Up
        Point _LastMousePoint = new Point();
        #region Allow drag chart
        /// <summary>
        /// When set, moving over the chart takes keyboard focus so wheel and key input reach it.
        /// </summary>
        public bool CaptureFocus = true;
        #endregion

        /// <summary>
        /// A press focuses the control. In placement mode with a pending tool, the press places the
        /// tool in the clicked area and, unless the tool is locked, starts dragging its corner 1
        /// with the same press; otherwise the press just evaluates the drag mode. Afterwards the
        /// touched object, if any, becomes the selected tool and all others are deactivated.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused)
                Focus();

            if (NoMouse) return;

            if (_CurrentMouseOperation == MouseOperation.BeginPlacement && SelectedDrawingTool != null)
            {
                Area a = FindArea(e.Location);
                if (a != null)
                {
                    int x = AxisX.PixelsToPosition(e.Location.X);
                    double y = a.AxisY.PixelsToValue(e.Location.Y);
                    if (SelectedDrawingTool.AnchorsRequired)
                    {
                        // Anchored tools attach to a series: the selected one, or else the nearest
                        // in the area with no distance limit.
                        DataSeries ds = SelectedSeries;
                        double dummy = 0;
                        if (ds == null) ds = a.FindNearestSeries(x, y, double.MaxValue, ref dummy);
                        if (ds != null)
                        {
                            DataPoint dp = ds.Find(x, true);
                            // y is read again on the series' own axis unless that is the Right
                            // axis, whose value the area's AxisY already gave above.
                            if (ds.TimeSeries.AxisType != AxisType.Right)
                                y = ds.AxisY.PixelsToValue(e.Location.Y);
                            if (dp != null)
                            {
                                int[] indexes = ds.VisibleYs;
                                double min = double.MaxValue;
                                x = dp.X;
                                string min_name = string.Empty;
                                // Picks the visible Y component of the bar closest to the click;
                                // min starts at MaxValue so the first component wins the first
                                // comparison. Example: components 10 and 12 with y 11.5 choose 12,
                                // and its name becomes the anchor reference.
                                for (int i = 0; i < indexes.Length; i++)
                                {
                                    int n = indexes[i];
                                    if (Math.Abs(dp[n] - y) < Math.Abs(min - y))
                                    {
                                        min = dp[n];
                                        min_name = ds.YValueNames[n];
                                    }
                                }
                                SelectedDrawingTool.AnchoredSeries = ds.TimeSeries.GetReference(min_name);
                                SelectedDrawingTool.PlaceTo(a, x, y);
                            }
                        }
                    }
                    else
                        SelectedDrawingTool.PlaceTo(a, x, y);
                    if (SelectedDrawingTool.Owner != null && !SelectedDrawingTool.Locked)
                    {
                        _CurrentMouseOperation = MouseOperation.DragDrawing;
                        _StartMouseOperation = e.Location;
                        _TouchedObjectCorner = 1;
                        _TouchedObject = SelectedDrawingTool;
                    }
                }

            }
            else
                FindCurrentMouseOperation(e.Location);

            if (_TouchedObject != null)
            {
                SelectedDrawingTool = _TouchedObject;
                SelectedDrawingTool.Active = true;
                DeactivateDrawingObjects();
            }
            else
                SelectedDrawingTool = null;
        }

        /// <summary>
        /// Leaves only SelectedDrawingTool active, across every area.
        /// </summary>
        private void DeactivateDrawingObjects()
        {
            foreach (Area a in Areas)
            {
                foreach (DrawingTools.DrawingObject o in a.DrawingObjects.List)
                {
                    if (o != SelectedDrawingTool) o.Active = false;
                }
            }
        }

        /// <summary>
        /// After a release that ends a pan, a plain click or an empty selection, the area under the
        /// pointer becomes SelectedArea, and a series is selected only when the pointer is within 5
        /// pixels of a bar's X position; otherwise the series selection is cleared.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (NoMouse) return;

            MouseOperation prev = CurrentMouseOperation;
            FindCurrentMouseOperation(e.Location);

            if (prev == MouseOperation.DragChart ||
                prev == MouseOperation.Standard ||
                (prev == MouseOperation.Selection && Selection.IsEmpty) )
            {
                SelectedArea = FindArea(e.Location);
                if (SelectedArea != null)
                {
                    int index = AxisX.PixelsToPosition(e.X);
                    int rindex = (int)(AxisX.PositionToPixels(index) + WorkingArea.X);
                    if (Math.Abs(rindex - e.X) > 5)
                    {
                        SelectedSeries = null;
                    }
                    else
                        SelectedSeries = SelectedArea.FindNearestSeries(index,
                            SelectedArea.AxisY.PixelsToValue(e.Y));
                }
            }
        }
        #endregion
                
        #region FindCurrentMouseOperation

        /// <summary>
        /// Chooses the pointer shape and also the hover targets that FindCurrentMouseOperation
        /// uses: with no button down it looks for a pane separator first, then a drawing object,
        /// preferring a corner of the already active tool. With the left button down on plain chart
        /// it shows the hand that stands for panning.
        /// </summary>
        void UpdateMouseCursor( Point Location )
        {
            if (_CurrentMouseOperation == MouseOperation.BeginPlacement)
            {
                Cursor = Cursors.Cross;
                return;
            }
            if (MouseButtons == 0)
            {
                int new_area = -1;
                // Separators are tested from the second area on, each lying just above an area's
                // top. For an integer PhisicalY, the test |PhisicalY - Y - 2| < 3 accepts Y from
                // PhisicalY-4 to PhisicalY; an exact hit at PhisicalY-2 ends the search, otherwise
                // the last matching area wins.
                for (int i = 1; i < Areas.Count; i++)
                {
                    float dist = Math.Abs(Areas[i].PhisicalY - Location.Y - 2);
                    if (dist < 3)
                    {
                        new_area = i;
                        if (dist == 0) break;
                    }
                }
                _ResizingArea = new_area;
                if (_ResizingArea != -1)
                {
                    _ResizingAreaStartHeight = Areas[_ResizingArea].Height;
                    Cursor = Cursors.HSplit;
                }
                else
                    if (AllowDrawingSelection)
                {
                    Area a = FindArea(Location);
                    if (a != null)
                    {
                        // Corner tests use coordinates relative to the working area's left edge
                        // and the area's top.
                        Point actual = Location;
                        actual.X -= WorkingArea.X;
                        actual.Y -= (int)a.PhisicalY;
                            
                        if (SelectedDrawingTool != null && SelectedDrawingTool.Active
                            && SelectedDrawingTool.FindTouchedCorner(actual) != -1)
                            _TouchedObject = SelectedDrawingTool;
                        else
                            _TouchedObject = a.FindTouchedObject(Location);

                        if (_TouchedObject != null)
                        {
                            _TouchedObjectCorner = _TouchedObject.FindTouchedCorner(actual);
                            if (_TouchedObjectCorner == -1)
                            {
                                Cursor = Cursors.SizeAll;
                            }
                            else
                            {
                                Cursor = Cursors.Cross;
                            }
                        }
                        else
                            Cursor = Cursors.Default;
                    }
                    else
                        Cursor = Cursors.Default;
                }
                else
                {
                    _TouchedObject = null;
                    Cursor = Cursors.Default;
                }
            }
            else
                if (MouseButtons == MouseButtons.Left && !Selection.Allow &&
                    AllowDragChart &&
                    (Cursor == Cursors.Default))
                {
                    // Reached only while a button is held: the hand is shown when the left button
                    // is down over default-cursor space with selection disabled and panning
                    // allowed, and FindCurrentMouseOperation turns that into DragChart.
                    if (CurrentMouseOperation == MouseOperation.DragChart || CurrentMouseOperation == MouseOperation.Standard)
                    {
                        Cursor = Cursors.Hand;
                    }
                }
        }

        /// <summary>
        /// Decides the drag mode after refreshing the cursor, because the decision reads Cursor and
        /// _ResizingArea. A selected tool without an owner forces placement mode, and with the left
        /// button up any selection is finished and the mode returns to Standard. With the left
        /// button down the order is pane resize, then pan, then dragging the selected unlocked
        /// tool, then range selection.
        /// </summary>
        void FindCurrentMouseOperation(Point Location)
        {
            UpdateMouseCursor(Location);
            
            if (SelectedDrawingTool != null && SelectedDrawingTool.Owner == null)
            {
                _CurrentMouseOperation = MouseOperation.BeginPlacement;
                return;
            }

            if (MouseButtons != MouseButtons.Left)
            {
                if (_CurrentMouseOperation == MouseOperation.Selection)
                    Selection.Finish();
                CurrentMouseOperation = MouseOperation.Standard;
                return;
            }

            MouseOperation NewMouseOperation = MouseOperation.Standard;
            if (_ResizingArea > -1) 
                NewMouseOperation = MouseOperation.ResizeArea;
            else
                if (Cursor == Cursors.Hand)
            {
                NewMouseOperation = MouseOperation.DragChart;
                DeactivateDrawingObjects();
            }
            else
                if (WorkingArea.Contains(Location))
            {
                if (SelectedDrawingTool != null)
                {
                    if (!SelectedDrawingTool.Locked)
                        NewMouseOperation = MouseOperation.DragDrawing;
                }
                else
                    if (Selection.Allow) NewMouseOperation = MouseOperation.Selection;
            }
            // On a mode change the start point and applied offset reset. Entering Selection
            // deactivates drawing objects and seeds an empty range at the pointer, while any other
            // mode clears the selection start.
            if (CurrentMouseOperation != NewMouseOperation)
            {
                _StartMouseOperation = Location;
                _priorDraggedDelta = new PointF();
                if (NewMouseOperation != MouseOperation.Selection)
                    Selection.Start = -1;
                else if (NewMouseOperation != MouseOperation.DragDrawing)
                    DeactivateDrawingObjects();

                CurrentMouseOperation = NewMouseOperation;
                switch (NewMouseOperation)
                {
                    case MouseOperation.Selection:
                        Selection.Update(Location.X, Location.X);
                        break;
                    case MouseOperation.DragChart:
                        break;
                    case MouseOperation.ResizeArea:
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Crosshair cursor processing

        /// <summary>
        /// Moves the vertical crosshair to the bar under the pointer and lets the area under the
        /// pointer place its horizontal cursor; a full refresh is requested only for clicks that
        /// moved the bar position.
        /// </summary>
        void UpdateCursors(MouseEventArgs e, bool clicked)
        {
            int val = CursorX.Position;
            CursorX.Position = AxisX.PixelsToPosition(e.X);
            if (val != CursorX.Position)
                if (clicked) InvalidateAll(); // update the main cursor

            Area area = FindArea(e.Location);
            if (area != null)
                area.ProcessCursor(e.Y, clicked);
        }

        /// <summary>
        /// Click-driven crosshair modes (Free and StickyClick) update here; the others follow the
        /// mouse in OnMouseMove.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (this.CrosshairOnMouse == CrosshairOnMouse.Free ||
                this.CrosshairOnMouse == CrosshairOnMouse.StickyClick)
                UpdateCursors(e, true);
        }

        #endregion

        #region Mouse Wheel
        /// <summary>
        /// Over an axis strip beside the working area the wheel acts on that area's Y axis, AxisY
        /// on the right and AxisY2 on the left: Shift scales it, choosing 1.25 when the wheel
        /// direction matches whether the pointer is above the area's middle and 0.75 otherwise, and
        /// a plain wheel scrolls it. Inside, Shift+wheel with positive Delta grows the view by
        /// 1.25, otherwise shrinks it by 0.75, and the plain wheel pages, with negative Delta
        /// moving forward.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (Bounds.Contains(e.Location))
            {
                if (e.X > WorkingArea.Right || e.X < WorkingArea.Left)
                {
                    // The area is looked up at the working area's horizontal centre because
                    // FindArea rejects points outside the working area.
                    Area a = FindArea(new Point((WorkingArea.Left + WorkingArea.Right) / 2, e.Location.Y));
                    if (a != null)
                    {
                        AxisY axisY = e.X > WorkingArea.Right ? a.AxisY : a.AxisY2;
                        if (axisY.Visible)
                        {
                            if (ModifierKeys == Keys.Shift)
                            {
                                bool up = Math.Sign(a.PhisicalY + a.PhisicalHeight / 2 - e.Y) == 1;
                                axisY.DoScale(Math.Sign(e.Delta) > 0 == up ? 1.25 : 0.75, up);
                            }
                            else
                                axisY.Scroll(Math.Sign(e.Delta) > 0);
                        }
                    }
                }
                else
                    if (ModifierKeys == Keys.Shift)
                {
                    Scale(Math.Sign(e.Delta) > 0 ? 1.25 : 0.75);
                }
                else
                {
                    Scroll(true, Math.Sign(e.Delta) < 0);
                }
            }
        }

        /// <summary>
        /// Double-clicking a visible Y axis strip calls ResetBounds on that axis; the tooltip for
        /// the strip calls this auto-zoom.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (Bounds.Contains(e.Location))
            {
                if (e.X > WorkingArea.Right || e.X < WorkingArea.Left)
                {
                    Area a = FindArea(new Point((WorkingArea.Left + WorkingArea.Right) / 2, e.Location.Y));
                    if (a != null)
                    {
                        AxisY axisY = e.X > WorkingArea.Right ? a.AxisY : a.AxisY2;
                        if (axisY.Visible)
                            axisY.ResetBounds();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first area, top to bottom, whose bottom edge lies below the point, or null
        /// outside the working area. Separators are not excluded, so a point on a separator belongs
        /// to the area below it.
        /// </summary>
        public Area FindArea(Point point)
        {
            if (WorkingArea.Contains(point))
            {
                foreach (Area area in Areas)
                    if (point.Y < area.PhisicalY + area.PhisicalHeight)
                        return area;
            }
            return null;
        }

        /// <summary>
        /// Moves Step, a height fraction, between an area and its neighbour above (UpperBound) or
        /// below. The move is refused when there is no neighbour on that side or when either side
        /// would shrink by more than a third of its height at once. Example: upper neighbour 0.30
        /// and Step 0.12 are refused because 0.30 / 3 = 0.10.
        /// </summary>
        private void Relayout(int AreaInitiator, bool UpperBound, double Step)
        {
            if (Areas.Count == 1) return; // nothing to resize
            Area initiator = Areas[AreaInitiator];
            if (Step < 0)
                if (-Step > initiator.Height / 3)
                    return;
            if ((UpperBound && AreaInitiator == 0) ||
                (!UpperBound && AreaInitiator == Areas.Count - 1))
                return;
            Area loser = Areas[AreaInitiator + (UpperBound ? -1 : 1)];
            if (Step > 0)
                if (loser.Height / 3 < Step)
                    return;
            loser.Height -= Step;
            initiator.Height += Step;
            InvalidateAll();
        }
        #endregion

        #region ToolTips
        Timer _HoverTimer;
        ToolTip _ToolTip;

        /// <summary>
        /// The hover timer fires 250 ms after the last mouse move; it starts disabled and
        /// StartHoverTimer arms it.
        /// </summary>
        void InitializeToolTips()
        {
            _ToolTip = new ToolTip();
            _HoverTimer = new Timer();
            _HoverTimer.Tick += new EventHandler(HoverTimer_Tick);
            _HoverTimer.Enabled = false;
            _HoverTimer.Interval = 250;
        }

        /// <summary>
        /// One-shot: the timer disables itself, then shows a tooltip only if tooltips are enabled
        /// and the pointer is still within 5 pixels of where it last moved.
        /// </summary>
        void HoverTimer_Tick(object sender, EventArgs e)
        {
            _HoverTimer.Enabled = false;
            if (CurrentProfile.ShowTooltips)
            {
                Point position = PointToClient(Control.MousePosition);
                if (Math.Abs(_LastMousePoint.X - position.X) < 5 &&
                    Math.Abs(_LastMousePoint.Y - position.Y) < 5)
                {
                    ShowToolTip(position);
                    _LastMousePoint = new Point();
                }
            }
            
        }

        /// <summary>
        /// Builds the tooltip text in this order: help text over a visible axis strip, then the
        /// drawing object under the pointer (its annotation's tooltip when it is tagged with one),
        /// then the nearest series' title, bar time adjusted to the profile's time zone, and
        /// values. Resize help is used when nothing matched over a separator, and GetToolTipText
        /// subscribers can replace the text. The finally block shows whatever was built, so the
        /// early return over an axis strip still shows its help.
        /// </summary>
        private void ShowToolTip( Point location )
        {
            if (NoMouse) return;

            string s = string.Empty;
            try
            {
                Area area = FindArea(location);

                if (area == null)
                {
                    if (Bounds.Contains(location))
                        if (location.X > WorkingArea.Right && CurrentProfile.ShowPrimaryAxis ||
                            location.X < WorkingArea.Left && CurrentProfile.ShowSecondaryAxis)
                        {
                            s = "Use mouse wheel to scroll and scale (with SHIFT)\n" +
                                "Double click - auto-zoom";
                        }
                    return;
                }
                int x = AxisX.PixelsToPosition(location.X);
                double y = area.AxisY.PixelsToValue(location.Y);

                DrawingTools.DrawingObject drObj  =  _TouchedObject;
                if (drObj == null)
                {
                    Point actual = new Point(location.X - WorkingArea.X, (int)(location.Y - area.PhisicalY));
                    foreach (DrawingTools.DrawingObject dro in area.Annotations.List)
                    {
                        if (dro.IsTouched(actual))
                        {
                            drObj = dro;
                            break;
                        }
                    }
                }


                // Both corners need resolved index points before an object's tooltip is used;
                // otherwise the series text is built instead.
                if (drObj != null && drObj.Corner1.IndexPoint != null &&
                    drObj.Corner2.IndexPoint != null)
                {
                    DrawingTools.DrawingObject d = drObj;
                    if (d.Tag is IAutoAnnotation)
                        s = (d.Tag as IAutoAnnotation).Tooltip;
                    else
                        s = d.Tooltip;
                }
                else
                {
                    DataSeries series = area.FindNearestSeries(x, y);
                    if (series != null && x < AxisX.MasterSeries.Count)
                    {
                        s = series.TimeSeries.Title;
                        DataPoint point = series.Find(x, false);
                        if (point != null)
                        {
                            DateTime timestamp;
                            if (point is StockPoint)
                                timestamp = (point as StockPoint).Timestamp;
                            else
                                timestamp = AxisX.MasterSeries.GetIndex(x).Timestamp;

                            timestamp = CurrentProfile.ApplyTimeZone(timestamp);
                                
                            s += timestamp.ToString("\nMMM, dd HH:mm");

                            // One line per Y value: a single-valued series with one sub-series is
                            // labelled just Value, others by component name, each formatted by the
                            // area's primary axis.
                            for (int i = 0; i < series.CountY; i++)
                            {
                                s += "\n";
                                if (series.CountY == 1 && series.TimeSeries.SubSeries.Count == 1)
                                    s += "Value: ";
                                else
                                    s += series.YValueNames[i] + ": ";
                                s += area.AxisY.Format(point[i], true);
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(s) && Cursor == Cursors.HSplit)
                {
                    s = "Press left button and drag mouse up or down to resize area";
                }
                if (GetToolTipText != null)
                {
                    ToolTipEventArgs args = new ToolTipEventArgs(s, location.X, location.Y);
                    GetToolTipText(this, args);
                    s = args.Text;
                }
            }
            finally
            {
                if (!string.IsNullOrEmpty(s))
                {
                    location = Parent.PointToClient(PointToScreen(location));
                    _ToolTip.Show(s, this, location.X, location.Y + 16, 3000);
                }
            }
        }
       
        public event GetToolTipTextDelegate GetToolTipText;

        /// <summary>
        /// Stop then Start restarts the 250 ms countdown on every move.
        /// </summary>
        void StartHoverTimer(Point Location)
        {
            _HoverTimer.Stop();
            _HoverTimer.Start();
            _LastMousePoint = Location;
        }

        #endregion

        #region Hacks external
        /// <summary>
        /// Begins placement of the new drawing tool from my program
        /// </summary>
        /// <param name="drObj"></param>
        public void BeginPlacement(DrawingTools.DrawingObject drObj)
        {
            // Puts the chart in placement mode with drObj as the pending tool, which must have no
            // Owner yet or FindCurrentMouseOperation leaves placement mode on the next move. The
            // field is written directly, so no repaint is requested.
            _CurrentMouseOperation = MouseOperation.BeginPlacement;
            SelectedDrawingTool = drObj;
            _priorDraggedDelta = new PointF();
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Creates the axis, cursor and selection before assigning a fresh profile, since the
        /// profile setter builds the areas and restores the view through AxisX. No buffer context
        /// exists yet (OnCreateControl sets it), so the setter's render has nothing to draw on. The
        /// scroll bar docks at the bottom and drives AxisX.ViewPosition directly.
        /// </summary>
        public ChartControl()
        {
            AxisX = new AxisX(this);
            CursorX = new CursorX(this);
            Selection = new Selection(this);
            CurrentProfile = new ChartProfile();

            scrollBar = new Controls.HScrollBar();
            scrollBar.Parent = this;
            scrollBar.Dock = DockStyle.Bottom;
            scrollBar.Scroll += new ScrollEventHandler(scrollBar_Scroll);

            DoubleBuffered = true;

            InitializeToolTips();

            CopyrightEnabled = DataHub.Instance.CopyrightEnabled;

            // Keeps its own copy of the loader bitmap for the loading animation; the
            // null-conditional access leaves it null when the resource is missing.
            imgLoading = TORLAFEN.Chart.Properties.Resources.loader?.Clone() as Bitmap;
        }

        #endregion

        #region Dtor
        /// <summary>
        /// Removes every provider prototype from the end (Remove also tears down its clones) and
        /// disposes the disposable ones, then sets CurrentProfile to null, which unsubscribes from
        /// and disposes the profile.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                for (int i = AnnotationProviders.Count - 1; i >= 0; i--) {
                    IAutoAnnotationProvider provider = AnnotationProviders[i];
                    Remove(provider);
                    if (provider is IDisposable)
                        (provider as IDisposable).Dispose();
                }
                AnnotationProviders.Clear();
                AnnotationProviderInstances.Clear();
                CurrentProfile = null;
                _ToolTip.Dispose();
                _HoverTimer.Dispose();
            }
            base.Dispose(disposing);

        }

        #endregion

        /// <summary>
        /// Forwards activation to each provider instance; Deactivate also deactivates the profile
        /// first when there is one.
        /// </summary>
        public void Activate() {
            AnnotationProviderInstances.ForEach(delegate(IAutoAnnotationProvider Provider) {
                Provider.Activate();
            });
        }

        public void Deactivate() {
            if (CurrentProfile != null)
                CurrentProfile.Deactivate();
            AnnotationProviderInstances.ForEach(delegate(IAutoAnnotationProvider Provider) {
                Provider.Deactivate();
            });
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The buffer context is obtained only at run time; without it the Graphics property
            // returns null and RefreshBuffer draws nothing.
            if (!DesignMode)
            {
                context = BufferedGraphicsManager.Current;
            }
        }

        #region HScrollBar associated code
        /// <summary>
        /// Scroll bar values are bar indexes, written straight into the view start.
        /// </summary>
        void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            AxisX.ViewPosition = e.NewValue;
        }

        internal readonly Controls.HScrollBar scrollBar;

        /// <summary>
        /// True when there are more bars than fit in the view; this also decides whether the scroll
        /// bar is shown.
        /// </summary>
        bool ScrollVisible
        {
            get
            {
                return AxisX.MasterSeries != null && AxisX.ViewSize < AxisX.Maximum;
            }
        }

        /// <summary>
        /// Hides Control.Size inside this class so layout code subtracts the scroll bar's height
        /// whenever the bar is visible; callers outside still see the real size.
        /// </summary>
        private new Size Size
        {
            get
            {
                if (ScrollVisible)
                {
                    Size sz = base.Size;
                    return new Size(sz.Width,
                        base.Size.Height - scrollBar.Height);
                }
                else
                    return base.Size;
            }
        }
        #endregion

        #region Rendering

        /// <summary>
        /// Paints the finished background by copying the off-screen buffer, rendering it first if
        /// none exists. When the buffer was sized for a different client size, the surface is first
        /// cleared to BackColor so no old pixels remain beside the copy.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (DesignMode)
            {
                base.OnPaintBackground(pevent);
                return;
            }
            if (_Summary == null)
                RefreshBuffer();

            if (reserved != ClientSize)
                pevent.Graphics.Clear(BackColor);
            FlushBuffer(pevent.Graphics);
        }

        /// <summary>
        /// SourceCopy replaces destination pixels instead of blending them, which suits a copy of
        /// the whole buffer.
        /// </summary>
        private void FlushBuffer(Graphics Graphics)
        {
            Graphics.CompositingMode = CompositingMode.SourceCopy;
            _Summary.Render(Graphics);

        }

        /// <summary>
        /// Draws the fast overlay over the copied background on every paint. A failure is swallowed
        /// unless debugDump writes a dump, which happens at most once per minute, and then it is
        /// rethrown wrapped in ChartException. The loading animation, when enabled, is drawn
        /// centred on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!DesignMode)
            {

                try
                {
                    DrawQuick(e.Graphics);
                }
                catch (Exception ex)
                {
                    if (debugDump())
                        throw new ChartException("Unexpected exception", ex);
                }

                if (ShowLoadingImage && imgLoading != null)
                {
                    ImageAnimator.UpdateFrames();
                    Rectangle rect = ClientRectangle;
                    rect.X += (rect.Width - imgLoading.Width) / 2;
                    rect.Y += (rect.Height - imgLoading.Height) / 2;
                    rect.Size = imgLoading.Size;
                    e.Graphics.DrawImage(imgLoading, rect);
                }

            }
        }
        bool _ShowLoadingImage = false;
        Bitmap imgLoading;

        public bool ShowLoadingImage
        {
            get
            {
                return _ShowLoadingImage;
            }
            // Starting registers OnFrameChanged with ImageAnimator so each new frame repaints;
            // stopping unregisters it and repaints once to remove the last frame.
            set
            {
                if (_ShowLoadingImage != value)
                {
                    _ShowLoadingImage = value;
                    if (_ShowLoadingImage)
                        ImageAnimator.Animate(imgLoading,
                            new EventHandler(this.OnFrameChanged));
                    else
                    {
                        ImageAnimator.StopAnimate(imgLoading,
                            new EventHandler(this.OnFrameChanged));
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Frame changes that arrive off the UI thread are marshalled back with BeginInvoke before
        /// Invalidate runs, and calls during or after disposal are ignored.
        /// </summary>
        private void OnFrameChanged(object o, EventArgs e)
        {
            if (Disposing || IsDisposed)
                return;
            if (InvokeRequired && IsHandleCreated)
            {
                lock (this)
                    BeginInvoke(new EventHandler(OnFrameChanged), o, e);
            }
            else
                Invalidate();

        }

        /// <summary>
        /// Draws the per-paint overlay in working-area coordinates: each area's quick layer, then
        /// cursors without anti-aliasing, runners with it, then each area's post layer. Background
        /// cursors are drawn here, after the quick layers, when any area has a filled series;
        /// otherwise RefreshBuffer puts them in the buffer. The surface state is saved and restored
        /// around all of it.
        /// </summary>
        private void DrawQuick(Graphics Graphics)
        {
            GraphicsState state = Graphics.Save();
            try
            {
                Graphics.TranslateTransform(WorkingArea.X, WorkingArea.Y);

                bool existsFilled = false;

                foreach (Area area in Areas)
                {
                    area.DrawQuick(Graphics);
                    if (!existsFilled && area.ExistsFilledSeries)
                        existsFilled = true;
                }
                SetAntiAlias(Graphics, false);
                if (existsFilled)
                    DrawCursors(Graphics, true);
                DrawCursors(Graphics, false);

                SetAntiAlias(Graphics, true);

                AxisX.DrawRunners(Graphics);

                foreach (Area area in Areas)
                    area.DrawPostQuick(Graphics);
            }
            finally
            {
                Graphics.Restore(state);
            }
        }

        private bool ExistsFilledSeries
        {
            get
            {
                foreach (Area area in Areas)
                    if (area.ExistsFilledSeries)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Two passes share this method. The X cursor is drawn in the background pass for Free mode
        /// and in the foreground pass for the other modes; area cursors go in the background pass
        /// for Free or StickyClick and in the foreground pass otherwise. Hidden draws nothing.
        /// </summary>
        private void DrawCursors(Graphics Graphics, bool background)
        {
            if (this.CrosshairOnMouse != CrosshairOnMouse.Hidden)
            {
                if (background && this.CrosshairOnMouse == CrosshairOnMouse.Free ||
                    !background && this.CrosshairOnMouse != CrosshairOnMouse.Free)
                    CursorX.Draw(Graphics);

                if (background == (
                    this.CrosshairOnMouse == CrosshairOnMouse.Free ||
                    this.CrosshairOnMouse == CrosshairOnMouse.StickyClick
                    ))
                    foreach (Area area in Areas)
                        area.DrawCursors(Graphics);
            }
        }

        #region Buffered graph
        /// <summary>
        /// _Summary is the off-screen buffer for the background; reserved is the client size it was
        /// allocated for, used to detect resizes.
        /// </summary>
        internal BufferedGraphics _Summary = null;
        BufferedGraphicsContext context;
        Size reserved = new Size();

        /// <summary>
        /// Allocates the buffer for the current client size when needed and returns its Graphics. A
        /// resize disposes the old buffer, allocates a new one and requests a refresh; an empty
        /// client area leaves no buffer and returns null, as does any call before OnCreateControl.
        /// </summary>
        internal Graphics Graphics
        {
            get
            {
                if (context != null)
                {
                    if (_Summary == null || ClientSize != reserved)
                    {
                        if (!ClientRectangle.Size.IsEmpty)
                        {
                            context = BufferedGraphicsManager.Current;
                            context.MaximumBuffer = ClientRectangle.Size;
                        }
                        else
                            context.Invalidate();

                        reserved = ClientRectangle.Size;
                        if (_Summary != null)
                        {
                            _Summary.Dispose();
                            _Summary = null;
                        }
                        if (!ClientRectangle.Size.IsEmpty)
                        {
                            _Summary = context.Allocate(CreateGraphics(), ClientRectangle);
                            InvalidateAll();
                        }
                    }
                }
                if (_Summary == null)
                    return null;
                return _Summary.Graphics;
            }
        }
        #endregion
        /// <summary>
        /// Both modes use the same pixel offset and text hint; only shape smoothing switches
        /// between anti-aliased and high-speed.
        /// </summary>
        internal static void SetAntiAlias(Graphics Graphics, bool Enabled)
        {
            if (Enabled)
            {
                Graphics.PixelOffsetMode = PixelOffsetMode.Default;
                Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            }
            else
            {
                Graphics.PixelOffsetMode = PixelOffsetMode.Default;
                Graphics.SmoothingMode = SmoothingMode.HighSpeed;
                Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            }
        }

        #region InvalidateAll

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!DesignMode) InvalidateAll();
        }

        public void InvalidateAll()
        {
            InvalidateAll(false);
        }

        /// <summary>
        /// refreshAxes clears the top area's Y axis labels when either of its axes shows PnL, and
        /// needs at least one area. The refresh itself is coalesced: while an adjustment is
        /// pending, further calls do nothing until RefreshBuffer runs AdjustPositions.
        /// </summary>
        public void InvalidateAll(bool refreshAxes)
        {
            if (refreshAxes) {
                Area a = Areas[0];
                if (a.AxisY.PnLVisible || a.AxisY2.PnLVisible) {
                    a.AxisY.Labels.Clear();
                    a.AxisY2.Labels.Clear();
                }
            }
            // This is just SlowDown prevention
            if (!_RequireAdjustment)
            {
                _RequireAdjustment = true;
                InternalInvalidate();
            }
        }

        bool _InternalInvalidateInvoked = false;
        bool _RequireAdjustment = false;

        /// <summary>
        /// Posts one RefreshBuffer to the message loop; the flag keeps further calls from queueing
        /// duplicates until that refresh ends, and nothing is posted before the handle exists.
        /// </summary>
        internal void InternalInvalidate()
        {
            if (_InternalInvalidateInvoked || (!Created)) return;
            _InternalInvalidateInvoked = true;
            BeginInvoke((SimpleDelegate)RefreshBuffer);
        }

        /// <summary>
        /// BackColor is always the profile's; assigning it has no effect.
        /// </summary>
        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                return CurrentProfile.BackColor;
            }
            set
            {
            }
        }


        /// <summary>
        /// Exceptions while rendering the background follow the same once-per-minute
        /// dump-and-rethrow rule as OnPaint.
        /// </summary>
        internal void RefreshBuffer()
        {
            try
            {
                RefreshBuffer(Graphics);
            }
            catch (Exception e)
            {
                if (debugDump())
                    throw new ChartException("Unexpected exception", e);
            }
        }

        internal void RefreshBuffer(Graphics Graphics)
        {
            try
            {
                if (Graphics == null) return;

                if (_RequireAdjustment)
                    AdjustPositions(Graphics);

                Graphics g = Graphics;
                g.Clear(BackColor);
                Matrix te = g.Transform;
                try
                {
                    g.TranslateTransform(WorkingArea.X, WorkingArea.Y);
                    SetAntiAlias(Graphics, false);

                    if (CurrentProfile.GridShowVertical)
                        DrawGridX(g);

                    Selection.Draw(g);

                    AxisX.Draw(g);

                    foreach (Area area in Areas)
                    {
                        area.Refresh(g);
                    }

                    // Draw area separators
                    bool existsFilled = false;
                    for (int i = 0; i < Areas.Count - 1; i++)
                    {
                        Area area = Areas[i];
                        if (!existsFilled && area.ExistsFilledSeries)
                            existsFilled = true;
                        // Each separator spans the whole client width: starting at
                        // -WorkingArea.Left cancels the translation, and subtracting
                        // WorkingArea.Top does the same for the area's bottom edge.
                        ButtonRenderer.DrawButton(g, new Rectangle(
                            -WorkingArea.Left, 
                            (int)(area.PhisicalHeight+area.PhisicalY-
                            WorkingArea.Top), ClientSize.Width, 
                            AreaSeparatorHeight),
                            System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                    }

                    DrawCopyright(g);

                    if (!existsFilled)
                        DrawCursors(Graphics, true);
                }
                finally
                {
                    g.Transform = te;
                }

                // Invalidate followed by Update repaints at once, so the new buffer reaches the
                // screen before this returns.
                Invalidate(ClientRectangle);
                Update();
            }
            finally
            {
                // This is reset in finally so a failed refresh does not block every later
                // InternalInvalidate. A layout asked for during this refresh is refreshed after it.
                _InternalInvalidateInvoked = false;
                if (_RequireAdjustment && Graphics != null) InternalInvalidate();
            }
        }

        /// <summary>
        /// Vertical grid lines at each X label and, with its own pen, at each daily separator;
        /// these positions are relative to the view, so ViewPosition is added back before
        /// converting to pixels.
        /// </summary>
        private void DrawGridX(Graphics g)
        {
            foreach (LabelX label in AxisX.Labels)
            {
                float x = AxisX.PositionToPixels(label.Position + AxisX.ViewPosition);
                g.DrawLine(CurrentProfile.Grid.Grid.Pen, x, 0, x, WorkingArea.Height);
            }
            foreach (int i in AxisX.DailySeparators)
            {
                float x = AxisX.PositionToPixels(i + AxisX.ViewPosition);
                g.DrawLine(CurrentProfile.Grid.DailySeparator.Pen, x, 0, x, WorkingArea.Height);
            }

        }

        /// <summary>
        /// Pixels per bar: a 600 pixel working area showing 150 bars gives 4.
        /// </summary>
        public float XScale
        {
            get
            {
                return 1.0f * WorkingArea.Width / AxisX.ViewSize;
            }
        }

        Rectangle _WorkingArea = new Rectangle();

        [Browsable(false)]
        public Rectangle WorkingArea
        {
            get { return _WorkingArea; }
        }

        /// <summary>
        /// Lays out from the outside in: Y axes adjust first so their label widths are known, then
        /// the working area is inset by the margins, the widest left and right axis labels and the
        /// X axis height. The remaining height, less 3 pixels per separator, is split by each
        /// area's Height fraction. Example: 400 pixels and 3 areas leave 394, so an area with
        /// Height 0.5 gets 197 pixels. X labels, the scroll bar and auto annotations are then
        /// refreshed for the new layout.
        /// </summary>
        private void AdjustPositions(Graphics g)
        {
            _RequireAdjustment = false;
            foreach (Area area in Areas)
            {
                area.AdjustYAxes();
            }
            _WorkingArea.X = InternalLeftMargin + GetMaxAxisYWidth(AxisType.Left);
            _WorkingArea.Width = Size.Width - InternalRightMargin -
                GetMaxAxisYWidth(AxisType.Right) - _WorkingArea.X;
            _WorkingArea.Y = InternalTopMargin;
            _WorkingArea.Height = Size.Height - InternalBottomMargin -
                AxisX.GetHeight(g) - _WorkingArea.Y;
            double FullHeight = Math.Max(0, _WorkingArea.Height - (Areas.Count - 1) * (AreaSeparatorHeight - InternalBottomMargin));
            float y = _WorkingArea.Top;
            foreach (Area area in Areas)
            {
                area.PhisicalY = y;
                area.PhisicalHeight = (float)(area.Height * FullHeight);
                y += area.PhisicalHeight + AreaSeparatorHeight -
                    InternalBottomMargin;
            }
            AxisX.AdjustLabels( true );
            UpdateScrollBar();
            RefreshAAnnotations();
            _RequireAdjustment = false;
        }

        /// <summary>
        /// Right uses each area's primary AxisY when the primary axis is shown, Left uses AxisY2
        /// when the secondary axis is shown; a hidden side gives 0.
        /// </summary>
        private int GetMaxAxisYWidth(AxisType AxisType)
        {
            int width = 0;
            if (AxisType == AxisType.Right && this.CurrentProfile.ShowPrimaryAxis ||
                AxisType == AxisType.Left && this.CurrentProfile.ShowSecondaryAxis)
            {
                foreach (Area area in Areas)
                {
                    int w = AxisType == AxisType.Right ? area.AxisY.LabelWidth : area.AxisY2.LabelWidth;
                    width = Math.Max(width, w);
                }
            }
            return width;
        }

        /// <summary>
        /// Drawn one line high in the working area's bottom-left corner, in the grid axis colour.
        /// </summary>
        private void DrawCopyright(Graphics Graphics)
        {
            if (CopyrightEnabled)
            {
                float h = AxisX.Font.GetHeight(Graphics) + 1;
                using (Brush brush = new SolidBrush(CurrentProfile.GridAxisColor))
                {
                    Graphics.DrawString(CopyrightText, AxisX.Font,
                        brush, 3, WorkingArea.Height - 3 - h);
                }
            }
        }

        #endregion

        #endregion

        #region Save
        internal readonly bool CopyrightEnabled = true;
        internal bool ZoomOutLimit = true;

        private string CopyrightText
        {
            get
            {
                if (!CopyrightEnabled)
                    return "";
                return DefaultCopyrightText;
            }
        }

        /// <summary>
        /// Saves a snapshot of the current chart; a save failure is reported in a message box
        /// instead of being thrown.
        /// </summary>
        public void SaveAsImage(Stream stream, ImageFormat format)
        {
            using (Image image = GetImage())
            {
                try
                {
                    image.Save(stream, format);
                }
                catch (Exception ex)
                {
                    MessageDialog.Alert(OwnerStyle.Default, "Cannot save image: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Renders the chart onto another surface offset to position: a fresh background pass drawn
        /// straight onto it, then the overlay.
        /// </summary>
        public void PrintPaint(Graphics graphics, Rectangle position) {
            Size sz = this.ClientSize;
            int w = sz.Width;
            int h = this.ClientSize.Height;
            
			GraphicsState state = graphics.Save();
			graphics.TranslateTransform(position.X, position.Y);
			RefreshBuffer(graphics);
			DrawQuick(graphics);
			graphics.Restore(state);
		}

        /// <summary>
        /// Snapshot at client size: the existing background buffer is copied in and the overlay is
        /// drawn on top; the caller owns and must dispose the returned bitmap.
        /// </summary>
        private Image GetImage()
        {
            Size sz = this.ClientSize;
            int w = sz.Width;
            int h = this.ClientSize.Height;
            Bitmap bm = new Bitmap(w, this.ClientSize.Height);
            Graphics g = Graphics.FromImage(bm);
            SetAntiAlias(g, false);
            FlushBuffer(g);
            DrawQuick(g);
            g.Dispose();
            return bm;
        }
        #endregion

        #region Events
        bool _PostedDataChanged = false;

        public event EventHandler DataChanged;

        /// <summary>
        /// Coalesces DataChanged so at most one raise is queued at a time; the flag is cleared just
        /// before the handlers run, so changes they make can queue another. Nothing is posted
        /// without subscribers or a handle.
        /// </summary>
        internal void PostDataChanged()
        {
            if (DataChanged == null || !Created || _PostedDataChanged) return;
            _PostedDataChanged = true;
            SimpleDelegate mtd = delegate()
                {
                    _PostedDataChanged = false;
                    DataChanged(this, null);
                };
            BeginInvoke(mtd);
        }

        /// <summary>
        /// Raises DataChanged at once, without the queueing of PostDataChanged.
        /// </summary>
        internal void RaiseDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, null);
        }

        public event CustomMinMaxEvent CustomMinMax;

        public event CustomPaintEvent CustomPaint;

        public event EventHandler XViewChanged;

        public event EventHandler UpdateLastBar;

        /// <summary>
        /// Handlers may change the Y range an area computed through the ref parameters.
        /// </summary>
        internal void GetCustomMinMax(Area Area, AxisType AxisType, ref double min, ref double max)
        {
            if (CustomMinMax != null) CustomMinMax(Area, AxisType, ref min, ref max);
        }

        /// <summary>
        /// Out-of-memory errors from custom painters are ignored; other exceptions propagate.
        /// </summary>
        internal void RaiseCustomPaintEvent(Area Area, Graphics Graphics, PaintStage Stage)
        {
            if (CustomPaint != null)
            {
                try
                {
                    CustomPaint(this, new CustomPaintArgs(Area, Graphics, Stage));
                }
                catch (OutOfMemoryException) { }
            }
        }

        /// <summary>
        /// Each view change saves the view into State and then posts XViewChanged; both are skipped
        /// before the handle exists or while frozen.
        /// </summary>
        internal void RaiseXViewChanged()
        {
            if (!Created || _FreezeXViewChanged != 0) return;
            StoreView();
            if (XViewChanged != null) 
                try { BeginInvoke(new EventHandler(XViewChanged), this, null); }
                catch { } // something wrong with the disposing
        }

        /// <summary>
        /// Nesting counter: each Freeze needs a matching Unfreeze, and Unfreeze never lets it drop
        /// below 0.
        /// </summary>
        internal int _FreezeXViewChanged = 0;

        internal void FreezeXViewChanged()
        {
            _FreezeXViewChanged++;
        }

        internal void UnfreezeXViewChanged()
        {
            _FreezeXViewChanged--;
            if (_FreezeXViewChanged < 0)
                _FreezeXViewChanged = 0;
        }

        bool _RaisedUpdateLastBar = false;

        /// <summary>
        /// Clears the pending flag before raising so a later PostUpdateLastBar can queue again.
        /// </summary>
        protected internal void RaiseUpdateLastBar() 
        {
            _RaisedUpdateLastBar = false;
            if (UpdateLastBar != null)
                UpdateLastBar(this, EventArgs.Empty);
        }

        /// <summary>
        /// Queues at most one UpdateLastBar raise until it has run.
        /// </summary>
        protected internal void PostUpdateLastBar()
        {
            if (UpdateLastBar != null && Created && !_RaisedUpdateLastBar)
            {
                _RaisedUpdateLastBar = true;
                BeginInvoke((SimpleDelegate)RaiseUpdateLastBar);
            }
        }

        #endregion

        #region ViewPosition/ViewSize - Move

        /// <summary>
        /// Steps the crosshair one bar and scrolls just enough to keep it visible, never below bar
        /// 0. Example: view 100..149 with the cursor on 149 moving forward gives 150, so
        /// ViewPosition becomes 150 - 50 + 1 = 101.
        /// </summary>
        public void MoveCursor(bool Forward)
        {
            int pos = CursorX.Position;
            pos += Forward ? 1 : -1;
            if (pos < 0) pos = 0;
            if (pos < AxisX.ViewPosition)
                AxisX.ViewPosition = pos;
            else
                if (pos >= AxisX.ViewPosition + AxisX.ViewSize)
            {
                pos = Math.Min(pos, AxisX.Maximum);
                AxisX.ViewPosition = pos - AxisX.ViewSize + 1;
            }
            CursorX.Position = pos;
        }

        /// <summary>
        /// Zooms to the selected bar range when at least one end is visible, ordering the ends
        /// first; the new view is at least 10 bars wide and the selection is cleared. Returns false
        /// for an empty range or one wholly outside the view.
        /// </summary>
        public bool ZoomSelection()
        {
            if (Selection.End == Selection.Start) return false;
            int a = Selection.Start;
            int b = Selection.End;
            if (a > b)
            {
                int t = b;
                b = a;
                a = t;
            }

            if (AxisX.ViewPosition <= a && a < AxisX.ViewPosition + AxisX.ViewSize ||
                    AxisX.ViewPosition <= b && b < AxisX.ViewPosition + AxisX.ViewSize)
            {
                AxisX.ViewSize = Math.Max(10, b - a);
                AxisX.ViewPosition = a;
                Selection.Start = -1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A WinForms scroll bar only reaches Maximum - LargeChange + 1, so Maximum is set to the
        /// last valid start plus the page minus one. Example: 1000 bars with 200 visible give last
        /// start 800, page max(100, 100) = 100, Maximum 899, reachable 800, and SmallChange max(20,
        /// 50) = 50.
        /// </summary>
        internal void UpdateScrollBar()
        {
            scrollBar.Visible = ScrollVisible;
            if (ScrollVisible)
            {
                scrollBar.Minimum = 0;
                int maxv = AxisX.Maximum - AxisX.ViewSize;
                int step = Math.Max(100, AxisX.Maximum / 10);
                scrollBar.Maximum = maxv + step - 1;
                scrollBar.Value = Math.Min(scrollBar.Maximum, AxisX.ViewPosition);
                scrollBar.LargeChange = step;
                scrollBar.SmallChange = Math.Max(20, AxisX.Maximum / 20);
            }
        }
        #endregion

        public void Scale(double Value)
        {
            Scale(Value, true);
        }

        /// <summary>
        /// A small scroll moves 3 bars; a page moves 10% of the visible bars.
        /// </summary>
        const int SmallStep = 3;
        const double PageStep = 0.1;

        /// <summary>
        /// Moves the view by a page or a small step, clamps it to 0..Maximum-ViewSize and shifts
        /// the crosshair by the distance actually moved, so it stays on the same screen column.
        /// Example: 200 visible bars paged forward from 500 start at 520.
        /// </summary>
        public void Scroll(bool Page, bool Forward)
        {
            int max = AxisX.Maximum;
            int pos = AxisX.ViewPosition;
            int mult = Forward ? 1 : -1;

            if (Page)
                pos = (int)(pos + mult * PageStep * AxisX.ViewSize);
            else
                pos += mult * SmallStep;

            if (pos < 0) pos = 0;
            else
                if (pos + AxisX.ViewSize > max)
                pos = max - AxisX.ViewSize;
            int startPos = AxisX.ViewPosition;
            AxisX.ViewPosition = pos;
            CursorX.Position += AxisX.ViewPosition - startPos;
        }

        /// <summary>
        /// Multiplies the view size (the current one, or all bars when ViewRelatively is false),
        /// clamps it to 10..Maximum and, with ZoomOutLimit, to one bar per working-area pixel. The
        /// start then shifts by the size change so the right edge stays put, since crx works out to
        /// 1 for any non-zero view size. Example: view 100..149 scaled by 2 gets size 100 and start
        /// 50, still ending at 149.
        /// </summary>
        public void Scale(double Value, bool ViewRelatively)
        {
            int max = AxisX.Maximum;
            int viewSize = ViewRelatively ? AxisX.ViewSize : max;
            viewSize = (int)(viewSize * Value);
            if (viewSize < 10) viewSize = 10;
            else
                if (viewSize > max) viewSize = max;
            if (ZoomOutLimit)
            {
                if (viewSize > WorkingArea.Width)
                    viewSize = WorkingArea.Width;
            }

            if (AxisX.ViewSize != viewSize)
            {
                double startx = AxisX.ViewPosition + AxisX.ViewSize;
                double skip = viewSize - AxisX.ViewSize;
                double crx = (startx - AxisX.ViewPosition) / AxisX.ViewSize;
                int pos = AxisX.ViewPosition;
                pos = (int)(pos - skip * crx);
                if (pos < 0) pos = 0;
                else
                    if (pos + viewSize > max) pos = max - viewSize;
                AxisX.ViewSize = viewSize;
                AxisX.ViewPosition = pos;
            }
        }

        /// <summary>
        /// Shows the first bars and puts the crosshair on bar 1.
        /// </summary>
        public void MoveToHead()
        {
            AxisX.ViewPosition = 0;
            CursorX.Position = 1;
        }

        /// <summary>
        /// Shows the last bars and puts the crosshair on the newest bar.
        /// </summary>
        public void MoveToEnd()
        {
            AxisX.ViewPosition = AxisX.Maximum - AxisX.ViewSize;
            CursorX.Position = AxisX.Maximum - 1;
        }

        /// <summary>
        /// Puts the bar for a time two thirds across the view, clamped to the data, and moves the
        /// crosshair to it; a Y other than NaN also sets the top area's horizontal cursor. A time
        /// with no bar changes nothing. Example: bar 500 with 90 visible gives start 500 - 60 =
        /// 440.
        /// </summary>
        public void MoveTo(DateTime dateTime, double Y)
        {
            IndexPoint point = AxisX.MasterSeries.GetIndex(dateTime, false, false);
            if (point != null)
            {
                AxisX.ViewPosition = Math.Min(AxisX.Maximum - AxisX.ViewSize,
                    Math.Max(0, point.X - AxisX.ViewSize*2/3));
                CursorX.Position = point.X;
                if (!double.IsNaN(Y))
                    this.Areas[0].CursorY.Position = Y;
            }
        }

        /// <summary>
        /// PnL labels come only from the AxisPnLFormatter subscriber and only for axes with PnL
        /// turned on; null means no label.
        /// </summary>
        internal string GetAxisPnL(AxisY axisY, double val) {
            if (AxisPnLFormatter != null && axisY.PnLVisible)
                return AxisPnLFormatter(val);
            return null;
        }
        public event FormatDelegate AxisPnLFormatter;

        #region AutoAnnotations

        [Browsable(false)]
        public IEnumerable<IAutoAnnotationProvider> AutoAnnotationProviders {
            get {
                return AnnotationProviderInstances;
            }
        }

        /// <summary>
        /// AnnotationProviders are the registered prototypes; AnnotationProviderInstances are their
        /// clones, one per history series they apply to, and only the clones are activated and
        /// produce annotations. AnnotationIndex maps providers and tags to the drawing objects
        /// created for them so updates and removals can find them.
        /// </summary>
        internal List<IAutoAnnotationProvider> AnnotationProviders = new List<IAutoAnnotationProvider>();
        internal List<IAutoAnnotationProvider> AnnotationProviderInstances = new List<IAutoAnnotationProvider>();

        AnnotationIndex AnnotationIndex = new AnnotationIndex();

        /// <summary>
        /// Registers a prototype once, ignoring duplicates, and at once creates instances for every
        /// current source series.
        /// </summary>
        public void Add(IAutoAnnotationProvider AutoAnnotationProvider) {
            if (AnnotationProviders.IndexOf(AutoAnnotationProvider) == -1) {
                AnnotationProviders.Add(AutoAnnotationProvider);
                foreach (HistoryTimeSeries hts in CurrentProfile.Sources)
                    AssignAnnotationProvider(AutoAnnotationProvider, hts);
            }
        }

        /// <summary>
        /// A MasterOnly provider gets an instance only for the master series. The clone loads its
        /// stored settings, subscribes to the provider events, is activated and bound to its
        /// history, and then its annotations for the visible range are added when there is data.
        /// </summary>
        private void AssignAnnotationProvider(IAutoAnnotationProvider AutoAnnotationProvider, HistoryTimeSeries hts) {
            if ((hts == CurrentProfile.MasterSeries || !AutoAnnotationProvider.MasterOnly)) {
                IAutoAnnotationProvider provider = AutoAnnotationProvider.Clone();
                AnnotationProviderInstances.Add(provider);
                CurrentProfile.AutoAnnotationStorage.GetProps(provider);
                provider.Changed += new EventHandler(AutoAnnotationProvider_Changed);
                provider.Add += new AddAnnotationEvent(AutoAnnotationProvider_Add);
                provider.Remove += new AnnotationEvent(AutoAnnotationProvider_Remove);
                provider.AnnotationChanged += new AnnotationEvent(AutoAnnotationProvider_AnnotationChanged);
                provider.Activate();
                provider.History = hts;
                if (AxisX.MasterSeries.Count > 0)
                    Add(provider.Get(AAHead, AAEnd, State.Timeframe, 
                        AxisX.MasterSeries.GetIndex(AxisX.MasterSeries.Count - 1).Timestamp.TimeOfDay));
            }
        }

        /// <summary>
        /// On a provider-wide change all of its annotations are dropped and requeried for the
        /// visible range.
        /// </summary>
        void AutoAnnotationProvider_Changed(object sender, EventArgs e) {
            if (AxisX.MasterSeries.Count == 0)
                return;
            IAutoAnnotationProvider Provider = sender as IAutoAnnotationProvider;
            AnnotationIndex.Remove(Provider);
            ClearAAnnotations(delegate(IAutoAnnotation AA) {
                return AA.Provider == Provider;
            }, false);
            Add(Provider.Get(AAHead, AAEnd, State.Timeframe, AxisX.MasterSeries.GetIndex(AxisX.MasterSeries.Count - 1).Timestamp.TimeOfDay));
        }

        /// <summary>
        /// Turns one annotation into a drawing object on the area of its history's main series, at
        /// the bar for its time; annotations of hidden series or times without a bar are dropped. Y
        /// comes from the AnchorTo value of that bar, else from a non-zero Price, else the bar's Y,
        /// with the anchor reference named Close in the latter cases. The object is indexed by
        /// provider for later updates.
        /// </summary>
        void AutoAnnotationProvider_Add(IAutoAnnotation AA) {
            HistoryTimeSeries series = AA.Provider.History;
            DataSeries ds = series.MainSeries;
            if (!ds.Visible) return;

            DateTime dt = AA.Point;
            if (State.Timeframe.IsDaily) dt = dt.ToUniversalTime().AddHours(-4);
            IndexPoint ip = AxisX.MasterSeries.GetIndex(dt, false, true);
            if (ip != null) {
                DataPoint point = ds.Find(ip.X, true);
                if (point != null) {
                    DrawingObject drObj = AA.CreateContainer();
                    drObj.Owner = ds.AssignedArea;
                    drObj.Tag = AA;
                    Refresh(drObj);
                    drObj.Corner1.IndexX = ip.X;
                    if (!String.IsNullOrEmpty(AA.AnchorTo)) {
                        drObj.AnchoredSeries = series.GetReference(AA.AnchorTo);
                        drObj.Corner1.Y = point[drObj.AnchoredSeries.YIndex];
                    } else {
                        drObj.AnchoredSeries = series.GetReference("Close");
                        if (AA.Price != 0)
                            drObj.Corner1.Y = AA.Price;
                        else
                            drObj.Corner1.Y = point.Y;
                    }
                    drObj.Owner.Annotations.Add(drObj);
                    AnnotationIndex.Add(AA.Provider, drObj);
                    InvalidateAll();
                }
            }
        }

        /// <summary>
        /// Copies text, colours and tooltip from the tagged annotation onto its container; Line
        /// containers get a width one above the master series' style width, falling back to 1 when
        /// that is NaN.
        /// </summary>
        private void Refresh(DrawingObject Annotation) {
            IAutoAnnotation AA = Annotation.Tag as IAutoAnnotation;
            if (Annotation is CAText) {
                CAText ct = Annotation as CAText;
                ct.Text = AA.Text;
                ct.Color = AA.ForeColor;
            } else if (Annotation is Line) {
                Line ln = Annotation as Line;
                ln.LineStyle.Color = AA.BackColor;
                ln.LineStyle.Width = CurrentProfile.MasterSeries.MainSeries.Style.Width + 1;
                if (double.IsNaN(ln.LineStyle.Width))
                    ln.LineStyle.Width = 1;
            }
            Annotation.Tooltip = AA.Tooltip;
            Annotation.BackColor = AA.BackColor;
            if (AA.Price != 0)
                Annotation.Corner1.Y = AA.Price;
        }

        /// <summary>
        /// Applies the annotation data again to every container the index lists for that provider,
        /// tag and value.
        /// </summary>
        private void AutoAnnotationProvider_AnnotationChanged(IAutoAnnotationProvider Provider, string Tag, object Value) {
            AnnotationIndex.AnnotationList list = AnnotationIndex.Find(Provider, Tag, Value);
            foreach (DrawingObject Annotation in list) {
                Refresh(Annotation);
            }
        }

        /// <summary>
        /// Removes the matching index entries and every container whose annotation has that
        /// provider and tag value.
        /// </summary>
        void AutoAnnotationProvider_Remove(IAutoAnnotationProvider Provider, string Tag, object Value) {
            AnnotationIndex.Remove(Provider, Tag, Value);
            // remove from queue
            ClearAAnnotations(delegate(IAutoAnnotation AA) {
                return AA.Provider == Provider && object.Equals(Value, AA.GetTag(Tag));
            }, false);
        }

        /// <summary>
        /// Unregisters a prototype and removes every instance whose runtime type equals its type,
        /// which includes clones of other prototypes of the same type.
        /// </summary>
        public void Remove(IAutoAnnotationProvider AutoAnnotationProvider) {
            AnnotationIndex.Remove(AutoAnnotationProvider);
            AnnotationProviders.Remove(AutoAnnotationProvider);
            for (int i = AnnotationProviderInstances.Count - 1; i >= 0; i--) {
                IAutoAnnotationProvider aap = AnnotationProviderInstances[i];
                if (aap.GetType() == AutoAnnotationProvider.GetType())
                    RemoveInstance(aap);
            }
        }

        /// <summary>
        /// Tears an instance down: deactivate, unsubscribe, remove its containers from all areas,
        /// drop it from the instance list and dispose it when disposable.
        /// </summary>
        private void RemoveInstance(IAutoAnnotationProvider _AutoAnnotationProvider) {
            _AutoAnnotationProvider.Deactivate();
            _AutoAnnotationProvider.Changed -= new EventHandler(AutoAnnotationProvider_Changed);
            _AutoAnnotationProvider.Add -= new AddAnnotationEvent(AutoAnnotationProvider_Add);
            _AutoAnnotationProvider.Remove -= new AnnotationEvent(AutoAnnotationProvider_Remove);
            _AutoAnnotationProvider.AnnotationChanged -= new AnnotationEvent(AutoAnnotationProvider_AnnotationChanged);
            _AutoAnnotationProvider.Deactivate();
            ClearAAnnotations(delegate(IAutoAnnotation AA) {
                return AA.Provider == _AutoAnnotationProvider;
            }, false);
            AnnotationProviderInstances.Remove(_AutoAnnotationProvider);
            if (_AutoAnnotationProvider is IDisposable)
                (_AutoAnnotationProvider as IDisposable).Dispose();
        }

        /// <summary>
        /// Walks each area's annotation list backwards so RemoveAt does not shift entries not yet
        /// checked. With AndIndex false, as every call here passes, index entries are left to the
        /// caller.
        /// </summary>
        private void ClearAAnnotations(Predicate<IAutoAnnotation> Condition, bool AndIndex) {
            foreach (Area a in Areas) {
                List<DrawingObject> saList = a.Annotations.List;
                for (int i = saList.Count - 1; i >= 0; i--) {
                    IAutoAnnotation AA = saList[i].Tag as IAutoAnnotation;
                    if (AA != null && Condition(AA)) {
                        if (AndIndex)
                            AnnotationIndex.Remove(AA.Provider, saList[i]);
                        saList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Query start: the timestamp of the bar just before the view (bar 0 when the view starts
        /// there), or MaxValue when none is found, which makes RefreshAAnnotations skip the query.
        /// </summary>
        private DateTime AAHead {
            get {
                if (AxisX.ViewPosition >= 0) {
                    int ind = Math.Max(AxisX.ViewPosition - 1, 0);
                    IndexPoint p = AxisX.MasterSeries.GetIndex(ind);
                    if (p != null)
                        return p.Timestamp;
                }
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Query end: the last visible bar, clamped to the data, plus one timeframe span; MinValue
        /// when the view start is negative.
        /// </summary>
        private DateTime AAEnd {
            get {
                if (AxisX.ViewPosition >= 0) {
                    int ind = Math.Min(AxisX.ViewPosition + AxisX.ViewSize - 1, AxisX.MasterSeries.Count - 1);
                    DateTime dt = AxisX.MasterSeries.GetIndex(ind).Timestamp;
                    if (dt != DateTime.MaxValue)
                        dt = dt.Add(State.Timeframe.TimeSpan);
                    return dt;
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Called from AdjustPositions, so each layout clears all auto annotations and queries
        /// every instance again for the visible range.
        /// </summary>
        internal void RefreshAAnnotations() {
            if (AxisX.MasterSeries.Count == 0) return;

            ResetAnnotations();
            if (AAHead < AAEnd)
                foreach (IAutoAnnotationProvider Provider in AnnotationProviderInstances) 
                    Add(Provider.Get(this.AAHead, this.AAEnd, State.Timeframe, 
                        AxisX.MasterSeries.GetIndex(0).Timestamp.TimeOfDay));
        }

        /// <summary>
        /// Adds the annotations of one query, stopping after the 2001st.
        /// </summary>
        private void Add(IEnumerable<IAutoAnnotation> AAnnotations) {
            int count = 0;
            foreach (IAutoAnnotation AA in AAnnotations) {
                AutoAnnotationProvider_Add(AA);
                if (++count > 2000) return;
            }
        }

        private void ResetAnnotations() {
            AnnotationIndex.Clear();
            ClearAAnnotations(aa => true, false);
        }

        /// <summary>
        /// A new history series gets an instance of each registered prototype; a removed one loses
        /// every instance bound to it.
        /// </summary>
        internal void HistoryAnnotationsAdd(HistoryTimeSeries historyTimeSeries) {
            foreach (IAutoAnnotationProvider provider in AnnotationProviders)
                AssignAnnotationProvider(provider, historyTimeSeries);
        }

        internal void HistoryAnnotationsRemove(HistoryTimeSeries historyTimeSeries) {
            for (int i = AnnotationProviderInstances.Count - 1; i >= 0; i--) {
                IAutoAnnotationProvider provider = AnnotationProviderInstances[i];
                if (provider.History == historyTimeSeries)
                    RemoveInstance(provider);
            }
        }
        #endregion

        #region Debug

        /// <summary>
        /// Writes a debug snapshot: a data element with the calling assembly's name, a UTC time and
        /// the axis, selection and area states, followed by the serialized profile. The finally
        /// blocks close open elements so a failure midway still leaves balanced markup.
        /// </summary>
        public void SaveToXML(StreamWriter streamWriter) {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter xml = XmlWriter.Create(streamWriter, settings)) {
                xml.WriteStartDocument();
                xml.WriteStartElement("chart_debug");
                try {
                    xml.WriteStartElement("data");
                    try {
                        xml.WriteAttributeString("version", Assembly.GetCallingAssembly().GetName().FullName);
                        xml.WriteAttributeString("timestamp", DateTime.UtcNow.ToString("s"));
                        AxisX.WriteXml(xml);
                        Selection.WriteXml(xml);
                        xml.WriteStartElement("areas");
                        xml.WriteAttributeString("Count", Areas.Count.ToString());
                        foreach (Area area in Areas)
                            area.WriteXml(xml);
                        xml.WriteEndElement();
                    } finally {
                        xml.WriteEndElement();
                    }
                    Serializer.Serialize(xml, CurrentProfile);
                } finally {
                    xml.WriteEndElement();
                    xml.WriteEndDocument();
                }
            }
        }

        /// <summary>
        /// The dump sits beside the executable with its extension replaced, so app.exe gives
        /// app.chartdump.xml.
        /// </summary>
        internal static string ChartDumpFile {
            get {
                return Path.ChangeExtension(Application.ExecutablePath, "chartdump.xml");
            }
        }

        System.DateTime dtLastDump = DateTime.MinValue;

        /// <summary>
        /// Writes the dump at most once per minute and returns true when it did, which tells
        /// callers to rethrow; a failure while serializing is swallowed but still counts as a dump.
        /// </summary>
        private bool debugDump() {
            if ((DateTime.Now - dtLastDump).TotalMinutes > 1) {
                string path = ChartDumpFile;
                using (StreamWriter stream = new StreamWriter(path)) {
                    try {
                        dtLastDump = DateTime.Now;
                        SaveToXML(stream);
                    } catch { }
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
