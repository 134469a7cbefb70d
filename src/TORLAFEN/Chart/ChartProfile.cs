/*
 * Holds every display setting of a chart apart from its data, together with the collection of
 * areas that own the chart's series and drawing objects, and offers lookups over them. Most
 * setters store a value and then raise RefreshRequired, many only when the value actually changes,
 * while the Data Box setters raise a separate internal event instead. Series, history sources and
 * drawing objects are not stored here; they are enumerated lazily from Areas, walking each area's
 * lists in order, so lookups such as FindSeries, FindID and MasterSeries reflect the areas as they
 * are at the moment of the call. The master series is the first series of the master area, and
 * removal rules, Deactivate and FindReference all depend on it. Clone produces an independent copy
 * through an XML round trip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Alerts;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.Chart
{
	/// <summary>
	/// Profile of chart. Profile keeps all settings of chart except of data
	/// </summary>
	public class ChartProfile: IDisposable
	{
		public ChartProfile()
		{
			// The collection gets a back-reference to this profile; this is the only assignment of
			// _Areas, so every caller of Areas sees the same instance for the profile's whole
			// lifetime.
			_Areas = new AreaCollection(this);
		}

		[Browsable(false)]
		internal BackTestMode BackTestMode;

		[Browsable(false), XmlSerializable]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		string _Name = string.Empty;

		/// <summary>
		/// Extension storage. Is not used in TORLAFEN.Chart, but other TORLAFEN projects store some information here
		/// </summary>
		[XmlSerializable]
		public UI.Storage.TypedStorage Extension = new UI.Storage.TypedStorage();

		/// <summary>
		/// Returns a name of this profile
		/// </summary>
		/// <returns>The name</returns>
		public override string ToString()
		{
			return Name;
		}

		#region DataBox 

		[Category("Data Box"), Description("Font of Data Box")]
		[DisplayName("Font")]
		[XmlSerializable]
		public UI.StoredFont DataBoxFont
		{
			get { return _DataBoxFont; }
			set
			{
                // Data Box setters raise the style event on every assignment, even when the new
                // value equals the old one, unlike most setters further down.
                _DataBoxFont = value;
				RaiseDataBoxStyleChanged();
			}
		}

		UI.StoredFont _DataBoxFont = new UI.StoredFont();

		/// <summary>
		/// Private backing delegate: the internal DataBoxStyleChanged event forwards subscriptions
		/// here, and RaiseDataBoxStyleChanged invokes it with the profile as sender.
		/// </summary>
		event EventHandler _DataBoxStyleChanged;
		internal event EventHandler DataBoxStyleChanged
		{
			add { _DataBoxStyleChanged += value; }
			remove { _DataBoxStyleChanged -= value; }
		}

		void RaiseDataBoxStyleChanged()
		{
			// The delegate is null while nobody has subscribed, so the check avoids invoking a
			// null delegate.
			if (_DataBoxStyleChanged != null)
				_DataBoxStyleChanged(this, EventArgs.Empty);
		}

		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[DisplayName("Show OHLC")]
		[Category("Data Box")]
		[Description("Indicates whether a Open, High, Low, Close are shown in Data Box")]
		[DefaultValue(true)]
		[XmlSerializable]
		public bool DataBoxShowOHLC
		{
			get { return _DataBoxShowOHLC; }
			set
			{
				_DataBoxShowOHLC = value;
				RaiseDataBoxStyleChanged();
			}
		}

		bool _DataBoxShowOHLC = true;

		[DefaultValue(true)]
		[Category("Data Box")]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[Description("Indicates whether a Data Box is visble in the chart")]
		[XmlSerializable]
		[DisplayName("Visibility")]
		public bool DataBoxVisible
		{
			get { return _DataBoxVisible; }
			set
			{
				_DataBoxVisible = value;
				RaiseDataBoxStyleChanged();
			}
		}

		bool _DataBoxVisible = true;

		#endregion

		/// <summary>
		/// Determines whether a time series can be removed from chart
		/// </summary>
		/// <param name="_TimeSeries">Time series to enquire</param>
		/// <returns>True, if time series can be removed from chart</returns>
		internal bool CanRemove(TimeSeriesBase _TimeSeries)
		{
			// The master series can never be removed, whatever else the chart holds.
			if (_TimeSeries == MasterSeries)
				return false;
			// A series also stays while any indicator in any area uses it as its Source; for
			// example, a series feeding an SMA cannot be removed until the SMA itself is gone.
			foreach (TimeSeriesBase t in TimeSeries)
				if (t is Indicator && (t as Indicator).Source == _TimeSeries)
					return false;
			return true;
		}

		internal bool CanRemove(AreaProfile Area)
		{
			// An area is removable only if it is not the master area and every series it holds
			// passes the series check above, so an area whose series feeds an indicator in another
			// area is kept. An empty non-master area is always removable.
			if (Area == Areas.MasterArea)
				return false;
			if (_Areas.MasterArea == Area)
				return false;
			foreach (TimeSeriesBase t in Area.SeriesList)
				if (!CanRemove(t))
					return false;
			return true;
		}

		/// <summary>
		/// Deactivates a chart profile
		/// </summary>
		public void Deactivate()
		{
			// Nothing happens when there is no master series. Otherwise each history source has
			// its symbol read before ContractInfo is cleared and then written back, so the source
			// ends with no contract info but the same symbol.
			if (MasterSeries != null)
				foreach (HistoryTimeSeries h in Sources)
				{
					string s = h.Symbol;
					h.ContractInfo = null;
					h.Symbol = s;
				}
		}

		/// <summary>
		/// Raised by OnAreaAdded and OnAreaRemoved after area heights have been rescaled; handlers
		/// receive the area that was added or removed.
		/// </summary>
		public event AreaEvent AreaAdded;
		public event AreaEvent AreaRemoved;

		#region AreaAdded, AreaRemoved

		/// <summary>
		/// Occurs when an area is added to chart. Rescales areas and raises AreaAdded
		/// </summary>
		protected internal virtual void OnAreaAdded(AreaProfile AreaProfile)
		{
            // Heights are normalized before handlers run, so an AreaAdded handler already sees
            // area sizes that sum to about 100.
            VerticalRescale();
            if( AreaAdded != null)
            {
                AreaAdded(AreaProfile);
            }
		}

		/// <summary>
		/// Occurs when an area is remove from chart. Rescales areas and raises AreaRemoved
		/// </summary>
		protected internal virtual void OnAreaRemoved(AreaProfile AreaProfile)
		{
            // Same order as for additions: the remaining areas are rescaled first, then
            // AreaRemoved is raised.
            VerticalRescale();
            if( AreaRemoved != null)
            {
                AreaRemoved(AreaProfile);
            }
		}

		#endregion

		[DisplayName("Color")]
		[Category("Background")]
		[Description("Background color of the chart")]
		[DefaultValue(typeof(UI.StoredColor), "White")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlSerializable]
		public UI.StoredColor BackColor
		{
			get
			{
				return _BackColor;
			}
			set
			{
				// Transparent is replaced with White, so the stored background is always opaque;
				// HistogramBackColor depends on this, because it falls back to BackColor whenever
				// its own value is Transparent.
				if (value == Color.Transparent)
					value = Color.White;
				_BackColor = value;
			}
		}

		UI.StoredColor _BackGradientEndColor = Color.White;
		UI.StoredColor _BackColor = Color.White;

		#region Grid

		/// <summary>
		/// Chart grid settings
		/// </summary>
		[XmlSerializable]
		[Browsable(false)]
		public GridSettings Grid
		{
			get { return _Grid; }
			set
			{
				_Grid = value;
				RaiseGridChanged();
			}
		}

		/// <summary>
		/// One GridSettings object holds grid line, daily separator, label and tick-mark settings;
		/// the Grid*, DailySeparator and Horizontal properties all read and write through it.
		/// </summary>
		public GridSettings _Grid = new GridSettings();

		void RaiseGridChanged()
		{
		}

		#region Horizontal-specific

		[DefaultValue(true)]
		[Category("Grid")]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[Description("Indicates whether horizontal grid lines are visble")]
		[DisplayName("Show Horizontal")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GridShowHorizontal
		{
			// The grid properties in this region keep no value of their own; each forwards to the
			// current Grid object, so assigning a new Grid changes what all of them return.
			get { return Grid.ShowHorizontal; }
			set
			{
				Grid.ShowHorizontal = value;
				RaiseGridChanged();
			}
		}

		#endregion

		#region Vertical-specific

		[DefaultValue(true)]
		[Category("Grid")]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[Description("Indicates whether vertical grid lines are visble")]
		[DisplayName("Show Vertical")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GridShowVertical
		{
			get { return Grid.ShowVertical; }
			set
			{
				Grid.ShowVertical = value;
				RaiseGridChanged();
			}
		}

		#endregion

		[DisplayName("Style")]
		[Category("Grid")]
		[Description("Style of grid lines")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LineProperties GridStyle
		{
			get { return Grid.Grid; }
			set
			{
				Grid.Grid = value;
				RaiseGridChanged();
			}
		}

		[DisplayName("Daily Separator")]
		[Category("Grid")]
		[Description("Stype of daily separators: vertical lines that separate calendar days")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LineProperties DailySeparator
		{
			get { return Grid.DailySeparator; }
			set
			{
				Grid.DailySeparator = value;
				RaiseGridChanged();
			}
		}

		[DisplayName("Axis Color")]
		[Description("Color of axis labels")]
		[Category("Grid")]
		[DefaultValue(typeof(UI.StoredColor), "Black")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Color GridAxisColor
		{
			get { return Grid.LabelColor; }
			set
			{
				Grid.LabelColor = value;
				RaiseGridChanged();
			}
		}

		[DisplayName("Axis Font")]
		[Category("Grid")]
		[Description("Font of axis labels")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public UI.StoredFont GridAxisFont
		{
			get
			{ return Grid.LabelFont; }
			set
			{
				Grid.LabelFont = value;
				RaiseGridChanged();
			}
		}

		[DisplayName("Show Tickmarks")]
		[Category("Grid")]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool GridShowTickmarks
		{
			get { return Grid.VisibleTickMarks; }
			set
			{
				Grid.VisibleTickMarks = value;
				RaiseGridChanged();
			}
		}

		[DisplayName("Tickmarks")]
		[Category("Grid")]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public LineProperties GridTickmarkStyle
		{
			get { return Grid.TickMarks; }
			set
			{
				Grid.TickMarks = value;
				RaiseGridChanged();
			}
		}

		[XmlSerializable]
		[Category("Grid")]
		[DefaultValue(typeof(UI.StoredColor), "Gray")]
		[DisplayName("Selection Color")]
		[Description("Background color of selected range")]
		public UI.StoredColor SelectionColor
		{
			get { return _SelectionColor; }
			set
			{
				_SelectionColor = value;
				RaiseGridChanged();
			}
		}

		UI.StoredColor _SelectionColor = Color.Gray;


		#endregion

		[XmlSerializable]
		[Browsable(false)]
		public GridSettings Horizontal
		{
			// Horizontal is a second name for the same grid settings, and its setter goes through
			// Grid, so both names always refer to one object.
			get { return _Grid; }
			set { Grid = value; }
		}

		#region Time axis settings

		[Category("Time Axis")]
		[Description("Defines an interval (in minutes) between X labels. Zero is for auto-arrangement")]
		[DisplayName("Time Interval, mins")]
		[DefaultValue(0)]
		[XmlSerializable]
		[TypeConverter(typeof(Controls.TimeIntervalValueConverter))]
		public int TimeInterval
		{
			get { return _TimeInterval; }
			set
			{
				// Only an actual change stores the value and refreshes; assigning the current
				// value does nothing.
				if (_TimeInterval != value)
				{
					_TimeInterval = value;
					RaiseRefresh();
				}
			}
		}

		int _TimeInterval = 0;

		[DisplayName("Session Aligned")]
		[Category("Time Axis")]
		[Description("Indicates whether X labels are aligned relatively session starting time")]
		[DefaultValue(false)]
		[XmlSerializable]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		public bool StartSessionAlinged
		{
			get { return _StartSessionAlinged; }
			set
			{
				if (_StartSessionAlinged != value)
				{
					_StartSessionAlinged = value;
					RaiseRefresh();
				}
			}
		}

		bool _StartSessionAlinged = false;

		[TypeConverter(typeof(Controls.TimeZoneConverter))]
		[DefaultValue(int.MaxValue)]
		[DisplayName("Time Zone")]
		[XmlSerializable]
		[Description("Defines time-zone of X labels")]
		[Category("Time Axis")]
		public int TimeZone
		{
			get { return _TimeZone; }
			set
			{
				// Each history source is notified with DataChangedMode.Insert before the refresh
				// is raised, so anything reacting to data changes runs before the chart redraws
				// with the new zone.
				if (_TimeZone != value)
				{
					_TimeZone = value;
					foreach (HistoryTimeSeries h in Sources)
						h.OnChanged(DataChangedMode.Insert);
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// int.MaxValue marks "no conversion"; while it holds, ApplyTimeZone returns times
		/// unchanged.
		/// </summary>
		int _TimeZone = int.MaxValue;
		#endregion

		#region Y-axes-specifics components

		#region Primary
		[XmlSerializable]
		[Browsable(false)]
		public bool ShowPrimaryAxis
		{
			// Derived view of PrimaryContextAxisY: the right axis counts as shown for any mode
			// other than None. Setting true only turns None into Values and leaves any other shown
			// mode as it was; setting false switches to None through PrimaryContextAxisY, which
			// also moves series off the right axis.
			get { return PrimaryContextAxisY != ContextAxisY.None; }
			set { if (ShowPrimaryAxis != value) PrimaryContextAxisY = value ? ContextAxisY.Values : ContextAxisY.None; }
		}

		[XmlSerializable]
		[DefaultValue(ContextAxisY.Values)]
		[DisplayName("Show Right Axis")]
		[Category("Y-axes")]
		[Description("Indicates whether a right axis is visible")]
		public ContextAxisY PrimaryContextAxisY
		{
			get { return _ShowPrimaryAxis; }
			set { if (_ShowPrimaryAxis != value)
				{
					// The old visibility is captured before the store so series move only on a
					// shown-to-hidden transition; for example Values to None moves every
					// right-axis series to the left axis, while switching between two visible
					// modes moves nothing.
					bool OldShowPrimaryAxis = ShowPrimaryAxis;
					_ShowPrimaryAxis = value;
					if (OldShowPrimaryAxis && !ShowPrimaryAxis)
						ReassignAxis(AxisType.Right);
					RaiseRefresh();
				} 
			}
		}

		ContextAxisY _ShowPrimaryAxis = ContextAxisY.Values;

		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[DisplayName("Snap Lines")]
		[Category("Y-axes")]
		[Description("Indicates whether drawing tools snap to ticks during dragging")]
		[DefaultValue(true)]
		[XmlSerializable]
		public bool SnapLines
		{
			get { return _SnapLines; }
			set
			{
				if (_SnapLines != value)
				{
					_SnapLines = value;
                    RaiseRefresh();
				}
			}
		}

		bool _SnapLines = true;

		#endregion

		#region Secondary
		[Browsable(false), XmlSerializable]
		public bool ShowSecondaryAxis
		{
			get { return SecondaryContextAxisY != ContextAxisY.None; }
			set
			{
				// Same projection as ShowPrimaryAxis, applied to the left axis.
				if (ShowSecondaryAxis != value)
					SecondaryContextAxisY = value ? ContextAxisY.Values : ContextAxisY.None;
			}
		}


		[XmlSerializable]
		[DisplayName("Show Left Axis")]
		[Browsable(true)]
		[Category("Y-axes")]
		[DefaultValue(ContextAxisY.None)]
		[Description("Indicates whether a left axis is visible")]
		public ContextAxisY SecondaryContextAxisY
		{
			get { return _SecondaryContextAxisY; }
			set
			{
				if (_SecondaryContextAxisY != value)
				{
					bool OldShowSecondaryAxis = ShowSecondaryAxis;
					_SecondaryContextAxisY = value;
					// Mirror of the right-axis case: hiding the left axis moves every left-axis
					// series onto the right axis.
					if (OldShowSecondaryAxis && !ShowSecondaryAxis)
						ReassignAxis(AxisType.Left);
					RaiseRefresh();
				}
			}
		}

		/// <summary>
		/// Walks every series in every area and flips only those on the given axis; for example
		/// ReassignAxis(AxisType.Right) turns Right into Left and leaves series already on Left
		/// untouched.
		/// </summary>
		private void ReassignAxis(AxisType axisType)
		{
			AxisType Swap = axisType == AxisType.Left ? AxisType.Right : AxisType.Left;
			foreach (AreaProfile area in Areas)
				foreach (TimeSeriesBase Series in area.SeriesList)
					if (Series.AxisType == axisType)
						Series.AxisType = Swap;
		}

		ContextAxisY _SecondaryContextAxisY = ContextAxisY.None;
		bool _AutoScroll = true;
		
		[Browsable(false), XmlSerializable]
		public bool AutoScroll
		{
			get { return _AutoScroll; }
			set
			{
				_AutoScroll = value;
				RaiseRightSideChanged();
			}
		}

		/// <summary>
		/// AutoScroll and Offset both go through this helper, which raises a general refresh.
		/// </summary>
		void RaiseRightSideChanged()
		{
			RaiseRefresh();
		}
		bool _Offset = false;
		[Browsable(false), XmlSerializable]
		public bool Offset
		{
			get { return _Offset; }
			// Like AutoScroll, Offset stores and refreshes on every assignment, whether or not the
			// value changed.
			set {  _Offset = value; RaiseRightSideChanged(); }
		}

		#endregion
		#endregion

        #region Bid/Ask/Last

		[XmlSerializable]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[DefaultValue(true)]
		[Category("Bid/Ask/Last")]
		[DisplayName("Last Price Line")]
		[Description("Indicates whether a horizontal line for last price is visible")]
		public bool ShowLastPriceLine
		{
			get { return _ShowLastPriceLine; }
			set {
				if (_ShowLastPriceLine != value)
				{
					_ShowLastPriceLine = value;
					RaiseRefresh();
				}
			}
		}

		[DisplayName("Price is up")]
		[DefaultValue(typeof(UI.StoredColor), "LightGreen")]
		[Category("Bid/Ask/Last")]
		[XmlSerializable]
		[Description("Fore color of the last price runner in the case of the price is upper than prev. close price")]
		public UI.StoredColor PriceIsUp
		{
			get { return _PriceIsUp; }
			set {
				if (_PriceIsUp != value)
				{
					_PriceIsUp = value;
					RaiseRefresh();
				}
			}
		}

		[Description("Fore color of the last price runner in the case of the price is lower than prev. close price")]
		[Category("Bid/Ask/Last")]
		[DisplayName("Price is down")]
		[DefaultValue(typeof(UI.StoredColor), "Red")]
		[XmlSerializable]
		public UI.StoredColor PriceIsDown
		{
			get { return _PriceIsDown; }
			set {
				if (_PriceIsDown != value)
				{
					_PriceIsDown = value;
					RaiseRefresh();
				}
			}
		}

		bool _ShowLastPriceLine = true;
		UI.StoredColor _PriceIsUp = Color.LightGreen;
		UI.StoredColor _PriceIsDown = Color.Red;

		#endregion

		#region Crosshair

		[XmlSerializable]
		[DisplayName("Type")]
		[DefaultValue(typeof(CrosshairOnMouse), "Mouse")]
		[Category("Crosshair")]
		[Description("Controls how the crosshair sticks to mouse and indicators")]
		public CrosshairOnMouse CrosshairOnMouse
		{
			get { return _CrosshairOnMouse; }
			set {
				if (_CrosshairOnMouse != value)
				{
					_CrosshairOnMouse = value;
					RaiseRefresh();
				}
			}
		}

		CrosshairOnMouse _CrosshairOnMouse = CrosshairOnMouse.Mouse;

		[DisplayName("Style")]
		[XmlSerializable]
        [DefaultValue(typeof(LineProperties), "Red, 1, Solid")]
        [Category("Crosshair")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Style of crosshair lines")]
		public LineProperties Cursor
		{
			get { return _Cursor; }
			set
			{
				_Cursor = value;
				RaiseRefresh();
			}
		}

		Details.LineProperties _Cursor = new LineProperties(Color.Red);

		#endregion

		#region Bid/Ask

		[Description("Indicates whether bid/ask runners are visible on Y axis")]
		[DisplayName("Bid/Ask")]
		[Category("Bid/Ask/Last")]
		[DefaultValue(false)]
		[XmlSerializable]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		public bool BidAskVisible
		{
			get { return _BidAskVisible; }
			set { _BidAskVisible = value; RaiseRefresh(); }
		}

		bool _BidAskVisible = false;

		#endregion

		/// <summary>
		/// Raised by RaiseRefresh from most setters; listeners redraw in response.
		/// </summary>
		public event EventHandler RefreshRequired;

		#region RaiseRefresh

		internal void RaiseRefresh()
		{
			// The sender is the profile but the event args are null, not EventArgs.Empty, so
			// handlers must not dereference the args.
			if (RefreshRequired != null)
				RefreshRequired(this, null);
		}

		#endregion

		#region Bid/Ask

		[XmlSerializable]
		[DisplayName("Ask Color")]
		[Category("Bid/Ask/Last")]
		[Description("Color of Ask runner")]
		[DefaultValue(typeof(UI.StoredColor), "Silver")]
		public UI.StoredColor AskColor
		{
			get { return _AskColor; }
			set
			{
				_AskColor = value;
				RaiseRefresh();
			}
		}

		UI.StoredColor _AskColor = Color.Silver;

		[Category("Bid/Ask/Last")]
		[DisplayName("Bid Color")]
		[XmlSerializable]
		[DefaultValue(typeof(UI.StoredColor), "Silver")]
		[Description("Color of Bid runner")]
		public UI.StoredColor BidColor
		{
			get { return _BidColor; }
			set
			{
				_BidColor = value;
				RaiseRefresh();
			}
		}

		UI.StoredColor _BidColor = Color.Silver;

		#endregion

		#region Histogram

		[RefreshProperties(RefreshProperties.Repaint)]
		[Category("Histogram")]
		[DisplayName("Back Color")]
		[Description("Back color of histogram pane")]
		[DefaultValue(typeof(UI.StoredColor), "Black")]
		[XmlSerializable]
		public UI.StoredColor HistogramBackColor
		{
			get
			{
				// A stored Transparent means "follow the chart background", and the getter then
				// returns the current BackColor. Because BackColor never holds Transparent, this
				// getter never returns Transparent.
				if (_HistogramBackColor == Color.Transparent)
					return BackColor;
				return _HistogramBackColor;
			}
			set
			{
				// A value equal to the current background is stored as Transparent, so the
				// histogram keeps tracking BackColor; for example, with a White background,
				// setting White stores Transparent, and a later BackColor of Black makes the
				// histogram Black too. The refresh fires only when the stored value changes.
				if (value == BackColor)
					value = Color.Transparent;
				if (value != _HistogramBackColor)
				{
					_HistogramBackColor = value;
					RaiseRefresh();
				}
			}
		}

		UI.StoredColor _HistogramBackColor = Color.Black;

		[XmlSerializable]
		[DisplayName("Number Font")]
		[Description("Font of histogram numbers")]
		[Category("Histogram")]
		public UI.StoredFont HistogramNumbersFont
		{
			get { return _HistogramNumbersFont; }
			set
			{
				if (value != _HistogramNumbersFont)
				{
					_HistogramNumbersFont = value;
					RaiseRefresh();
				}
			}
		}

		UI.StoredFont _HistogramNumbersFont = new UI.StoredFont();

		[XmlSerializable]
		[DisplayName("Show Numbers")]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[Description("Show volume numbers. Numbers will be hidden, if there is not enough space to fit text")]
		[DefaultValue(true)]
		[Category("Histogram")]
		public bool ShowHistogramNumbers
		{
			get { return _ShowHistogramNumbers; }
			set {
				if (_ShowHistogramNumbers != value)
				{
					_ShowHistogramNumbers = value;
                    RaiseRefresh();
				}
			}
		}

		bool _ShowHistogramNumbers = true;

		[Category("Histogram")]
		[DefaultValue(typeof(HistogramNumberAlignment), "Opposite")]
		[DisplayName("Number Alignment")]
		[XmlSerializable]
		[Description("Type of number alignment")]
		public HistogramNumberAlignment HistogramNumberAlignment
		{
			get { return _HistogramNumberAlignment; }
			set
			{
				if (value != _HistogramNumberAlignment)
				{
					_HistogramNumberAlignment = value;
                    RaiseRefresh();
				}
			}
		}

		HistogramNumberAlignment _HistogramNumberAlignment = HistogramNumberAlignment.Opposite;

		#endregion

		#region Tooltips
		
		[DefaultValue(true)]
		[DisplayName("Show Tooltips")]
		[Description("Indicates whether tooltips under mouse will be visible")]
		[XmlSerializable]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[Category("Crosshair")]
		public bool ShowTooltips
		{
			get { return _ShowTooltips; }
			set { 
				if (_ShowTooltips != value)
				{
					_ShowTooltips = value;
					RaiseRefresh();
				} 
			}
		}

		bool _ShowTooltips = true;

		#endregion


		#region High/Low

		[Category("High/Low")]
		[Description("Indicates whether High price are shown as horizontal line")]
		[XmlSerializable]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[DefaultValue(false)]
		[DisplayName("High Line")]
		public bool ShowHighLine
		{
			get { return _ShowHighLine; }
			set {
				if (_ShowHighLine != value)
				{
					_ShowHighLine = value;
					RaiseRefresh();
				}
			}
		}

		bool _ShowHighLine = false;

		[RefreshProperties(RefreshProperties.All)]
		[XmlSerializable]
		[Category("High/Low")]
		[DisplayName("High Line Style")]
		[Description("Style of High line")]
		public LineProperties HighLineProperties
		{
			get { return _HighLineProperties; }
			set
			{
				_HighLineProperties = value;
				RaiseRefresh();
			}
		}

		LineProperties _HighLineProperties = new LineProperties(Color.Green, 1, DashStyle.Dash);

		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[DefaultValue(false)]
		[XmlSerializable]
		[Description("Indicates whether Low price are shown as horizontal line")]
		[Category("High/Low")]
		[DisplayName("Low Line")]
		public bool ShowLowLine
		{
			get { return _ShowLowLine; }
			set {
				if (_ShowLowLine != value)
				{
					_ShowLowLine = value;
					RaiseRefresh();
				}
			}
		}

		bool _ShowLowLine = false;

		[XmlSerializable]
        [RefreshProperties(RefreshProperties.All)]
        [Category("High/Low")]
		[DisplayName("Low Line Style")]
		[Description("Style of Low line")]
		public LineProperties LowLineProperties
		{
			get { return _LowLineProperties; }
			set
			{
				_LowLineProperties = value;
				RaiseRefresh();
			}
		}

		LineProperties _LowLineProperties = new LineProperties(Color.Red, 1, DashStyle.Dash);

		#endregion

		#region Features

		[XmlSerializable]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
        [Category(" General")]
		[DisplayName("Show Open Times")]
		[Description("Switch the chart to show CLOSE or OPEN timestamps")]
		public bool ShowOpenTimes
		{
			get { return _ShowOpenTimes; }
			set {
				if (_ShowOpenTimes != value)
				{
					_ShowOpenTimes = value;
					// Switching between open and close timestamps reloads every history source;
					// this setter does not raise RefreshRequired itself.
					foreach (HistoryTimeSeries h in Sources)
						h.Reload();
				}
			}
		}

		bool _ShowOpenTimes = true;

		#endregion

		#region Multiple axes support

		[DisplayName("Scale")]
		[Browsable(true)]
		[Category("Scale")]
		[Description("Properties of selected area")]
		public AreaProfile SelectedArea
		{
			get
			{
				// With nothing selected, the first area stands in, so callers get null only when
				// the chart has no areas. Assigning null returns the property to this fallback.
				if (_SelectedArea == null && Areas.Count > 0)
					return Areas[0];
				else
					return _SelectedArea;
			}
			set { _SelectedArea = value; }
		}

		AreaProfile _SelectedArea = null;

		[XmlSerializable]
		[Browsable(false)]
		public AreaCollection Areas
		{
			get { return _Areas; }
			set { }
		}
		AreaCollection _Areas;

		#endregion

		#region MaxOffset

		[Browsable(false)]
		internal int MaxOffset
		{
			get
			{
				// -1 marks the cached value as stale. The first read scans every sub-series of
				// every series and keeps the largest SummaryOffset, so offsets 0, 3 and 2 give 3,
				// and a chart with no series gives 0. Later reads return the cache until
				// _MaxOffset is set back to -1.
				if (_MaxOffset == -1)
				{
					_MaxOffset = 0;
					foreach (TimeSeriesBase tsb in TimeSeries)
						foreach (DataSeries ds in tsb.SubSeries)
							_MaxOffset = Math.Max(_MaxOffset, ds.SummaryOffset);
				}
				return _MaxOffset;
			}
		}

		/// <summary>
		/// Internal, so other code in the assembly can set it back to -1 and force the next read of
		/// MaxOffset to rescan.
		/// </summary>
		internal int _MaxOffset = -1;

		#endregion

		/// <summary>
		/// Enumerates all time series in chart
		/// </summary>
		[Browsable(false)]
		public IEnumerable<TimeSeriesBase> TimeSeries
		{
			get
			{
				// Lazy iterator: each enumeration walks the current areas in collection order and
				// each area's series in list order, so the result reflects the areas at the time
				// of iteration.
				foreach (AreaProfile area in Areas)
					foreach (TimeSeriesBase tsb in area.SeriesList)
						yield return tsb;
			}
		}

		[Browsable(false)]
		public IEnumerable<HistoryTimeSeries> Sources
		{
			get
			{
				// Filters TimeSeries down to history series in the same order; indicators and
				// other series kinds are skipped.
				foreach (TimeSeriesBase tsb in TimeSeries)
					if (tsb is HistoryTimeSeries)
						yield return tsb as HistoryTimeSeries;
			}
		}

		[XmlSerializable]
		public AutoAnnotationStorage AutoAnnotationStorage = new AutoAnnotationStorage();

		[XmlSerializable]
		public Alerts.Alerts Alerts = new Alerts.Alerts();

		#region Objects

		[Browsable(false)]
		internal IEnumerable<EditableObject> Objects
		{
			get
			{
				// The profile's own wrapper always comes first, followed by one wrapper per series
				// in TimeSeries order.
				yield return new EditableObject(this);
				foreach (TimeSeriesBase tsb in TimeSeries)
					yield return new EditableObject(tsb);
			}
		}

		#endregion

		#region VolumeSeries

		/// <summary>
		/// Searches a series with volume series object
		/// </summary>
		[Browsable(false)]
		internal VolumeSeries VolumeSeries
		{
			get
			{
				// The volume area is looked up relative to the master area. The result is null
				// when no such area exists, when that area is empty, or when its first series is
				// not a VolumeSeries.
				AreaProfile area = Areas.Find(AreaScale.Volume, Areas.MasterArea);
				if (area == null || area.SeriesList.Count == 0)
					return null;
				return area.SeriesList[0] as VolumeSeries;
			}
		}

		#endregion

		#region MasterSeries

		/// <summary>
		/// Gets a master series
		/// </summary>
		[Browsable(false)]
		public HistoryTimeSeries MasterSeries
		{
			get
			{
				// The first series of the master area is the master series. The result is null
				// when there is no master area, when it is empty, or when that first series is not
				// a HistoryTimeSeries.
				if (Areas.MasterArea != null && Areas.MasterArea.SeriesList.Count > 0)
					return Areas.MasterArea.SeriesList[0] as HistoryTimeSeries;
				return null;
			}
		}

		#endregion

		#region FindSeries

		/// <summary>
		/// Finds a series by its name
		/// </summary>
		/// <param name="Title">Title to find</param>
		/// <returns>Time series object or null, if there is no such time series</returns>
		public TimeSeriesBase FindSeries(string Title)
		{
			// A title also matches when stripping its spaces gives the argument, so "SMA (14)" is
			// found by both "SMA (14)" and "SMA(14)"; only the stored title is stripped, not the
			// argument. The first match in area order wins.
			foreach (TimeSeriesBase ts in TimeSeries)
				if (ts.Title == Title || ts.Title.Replace(" ", string.Empty) == Title)
					return ts;
			return null;
		}

		#endregion

		#region FindReference

		/// <summary>
		/// Finds a series reference 
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public SeriesReference FindReference(string Name)
		{
			// The master series is asked first, so a name it resolves never reaches the parsing
			// below.
			SeriesReference sr = MasterSeries.GetReference(Name);
			if (sr != null)
				return sr;
			string ReferenceName = string.Empty;
			// First form: a series name followed by a dot and an alphanumeric suffix, and the
			// whole string must match. The split is at the last dot, so "SMA(Close,14).Upper"
			// gives series "SMA(Close,14)" with reference "Upper", and "A.B.C" gives series "A.B"
			// with reference "C".
			Regex r = new Regex(@"[A-Z0-9a-z\(\)\.\,]{1,}(\.[A-Z0-9a-z]{1,})");
			Match m = r.Match(Name);
			if (m.Success && m.Index == 0 && m.Length == Name.Length)
			{
				int i = Name.LastIndexOf(".");
				ReferenceName = Name.Substring(i + 1);
				Name = Name.Substring(0, i);
			}
			else
			{
				// Second form: reference, colon, then series, matched from the start only, so
				// "Upper:SMA(Close,14)" gives reference "Upper" and series "SMA(Close,14)". When
				// neither form matches, the whole string is used as the series title and the
				// reference name stays empty.
				r = new Regex(@"[A-Z0-9a-z]{1,}:([A-Z0-9a-z\(\)\.\,]{1,})");
				Match Match = r.Match(Name);
				if (Match.Success && Match.Index == 0)
				{
					int ColonLocation = Name.IndexOf(':');
					ReferenceName = Name.Substring(0, ColonLocation);
					Name = Name.Substring(ColonLocation + 1);
				}
			}
			TimeSeriesBase ts = this.FindSeries(Name);
			// An unknown series title gives null rather than a reference.
			if (ts == null)
				return null;
			return ts.GetReference(ReferenceName);
		}

		#endregion

		#region Rescale

		/// <summary>
		/// Vertically rescales an area sizes to make summary size of areas equal to 100%
		/// </summary>
		internal void VerticalRescale()
		{
			// With no areas there is nothing to scale; this also keeps the divisions below from
			// running on a count of zero.
			if (Areas.Count == 0)
				return;
			double Size = 0;
			foreach (AreaProfile a in Areas)
				Size += a.Height;
			// Heights summing to less than 1 are treated as unset and replaced by equal shares, so
			// three areas get 33.33 each.
			if (Size < 1)
			{
				double Area = 100.0 / Areas.Count;
				foreach (AreaProfile a in Areas)
					a.Height = Area;
			}
			else if (Math.Abs(Size - 100) > 1)
			{
				// Reached only when the total differs from 100 by more than 1; heights are then
				// scaled proportionally, so 50, 50, 50 (sum 150) become 33.33 each, while a total
				// of 100.8 is left as it is.
				double Coeff = 100 / Size;
				foreach (AreaProfile a in Areas)
					a.Height *= Coeff;
			}
		}

		#endregion

		#region FindCustomAnnotation

		public DrawingObject FindCustomAnnotation(int id)
		{
			// Returns the first drawing object in any area whose ID matches, or null; it gives the
			// same result as FindDrawingObject.
			foreach (DrawingObject ca in DrawingObjects)
				if (ca.ID == id)
					return ca;
			return null;
		}

		#endregion

		#region FindID

		public TimeSeriesBase FindID(int ID)
		{
			// Returns the first series in area order with this ID, or null when none has it.
			foreach (TimeSeriesBase t in TimeSeries)
				if (t.ID == ID)
					return t;
			return null;
		}

		#endregion

		#region Clone

		/// <summary>
		/// Creates a clone of chart profile object
		/// </summary>
		/// <returns>Clone created</returns>
		public ChartProfile Clone()
		{
			// The first area's drawing objects are cleaned up before serializing, so this cleanup
			// changes this profile itself, not only the copy.
			if (Areas.Count > 0)
				Areas[0].DrawingObjects.Cleanup();
			// The copy is built by writing this profile to an XML string and reading it back, so
			// it shares no objects with the original. State that XmlSerializer does not write
			// comes back with its initial value; for example, the internal BackTestMode field
			// returns to its default.
			System.IO.StringWriter sw = new System.IO.StringWriter();
			System.Xml.Serialization.XmlSerializer xs = Serializer.Get(typeof(ChartProfile));
			xs.Serialize(sw, this);
			System.IO.StringReader sr = new System.IO.StringReader(sw.ToString());
			return xs.Deserialize(sr) as ChartProfile;
		}

		#endregion

		#region Default

		/// <summary>
		/// Creates new default profile
		/// </summary>
		/// <returns>Profile created</returns>
		public static ChartProfile Default()
		{
			ChartProfile cp = null;
			// The configured default profile name is looked up first; an empty or null name skips
			// the lookup altogether.
			if (!string.IsNullOrEmpty(ChartConfig.Instance.DefaultProfile))
				cp = ProfileStorage.Instance.Find(ChartConfig.Instance.DefaultProfile);
			// When no name is configured, or storage has no profile by that name, a fresh profile
			// is built with one price area holding a single history series from the factory.
			if (cp == null)
			{
				cp = new ChartProfile();
				AreaProfile area = cp.Areas.CreateNew(AreaScale.Price);
				HistoryTimeSeries ts = TimeSeriesFactory.Factory.Create(typeof(HistoryTimeSeries)) as HistoryTimeSeries;
				area.Add(ts);
			}
			return cp;
		}

		#endregion

		#region ShowCountdownTimer

		[DefaultValue(true)]
		[Description("Turns on/off countdown timer in caption of chart")]
		[TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
		[XmlSerializable]
		[DisplayName("Show timer")]
		[Category("Countdown timer")]
		public bool ShowCountdownTimer
		{
			get { return _ShowCountdownTimer; }
			set { if (_ShowCountdownTimer != value) {
					_ShowCountdownTimer = value;
					RaiseRefresh();
				} }
		}

		bool _ShowCountdownTimer = true;

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Sources are deactivated first, while the areas and the master series still exist,
			// because Deactivate does nothing once there is no master series.
			Deactivate();
			// Deletion walks a copied list from the last area to the first, so the loop does not
			// enumerate _Areas itself while areas are being deleted.
			List<AreaProfile> Area = new List<AreaProfile>(_Areas);
			Area.Reverse();
			foreach (AreaProfile ap in Area)
				ap.Delete();
		}

		#endregion

		#region DrawingObjects
        [Browsable(false)]
		public IEnumerable<DrawingObject> DrawingObjects
		{
			get
			{
				// Flattens every area's drawing objects in area order; ActiveDrawingObjects and
				// both ID lookups build on this sequence.
				foreach (AreaProfile ap in Areas)
					foreach (DrawingObject ca in ap.DrawingObjects.List)
						yield return ca;
			}
		}
		#endregion

		[Browsable(false)]
		public IEnumerable<DrawingObject> ActiveDrawingObjects
		{
			get
			{
				// Only objects whose Active flag is set are passed through; the order stays the
				// same as in DrawingObjects.
				foreach (DrawingObject ca in DrawingObjects)
					if (ca.Active)
						yield return ca;
			}
		}

		public DrawingObject FindDrawingObject(int id)
		{
			foreach (DrawingObject ca in DrawingObjects)
				if (ca.ID == id)
					return ca;
			return null;
		}

		#region ApplyTimeZone

		internal DateTime ApplyTimeZone(DateTime dateTime)
		{
			// int.MaxValue leaves the time untouched, including its Kind. Otherwise the time is
			// converted to UTC and shifted by TimeZone whole hours, so 10:00 UTC with TimeZone 3
			// gives 13:00. ToUniversalTime treats an Unspecified value as local time, and the
			// result keeps Kind Utc after the shift.
			if (TimeZone == int.MaxValue)
				return dateTime;
			else
                return dateTime.ToUniversalTime().AddHours(TimeZone);
		}

		#endregion
	}
}
