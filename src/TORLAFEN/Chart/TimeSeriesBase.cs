/*
 * Abstract base for chart time series that holds display flags, the Y-axis binding and a lazily
 * built list of DataSeries subseries. The first access through SubSeries, MainSeries or
 * GetSubSeries calls CreateSeries, which takes the subclass's DefaultSubseries, applies any
 * matching styles stored in Lines, and then calls Initialize. Initialized becomes true only when
 * that list is non-empty and its first series has a non-empty name; until then, style
 * notifications and OnChanged do nothing. Style edits raise StyleChanged, while data-affecting
 * edits go through OnChanged to the overridable Refresh. GetValue and SetValue map a (point,
 * subseries) pair onto either the columns of a multi-value main series or separate single-value
 * subseries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart {
	/// <summary>
	/// Base class for all time series
	/// </summary>
    public abstract class TimeSeriesBase
    {
        #region Fields
        private bool _Visible = true;
        private bool _ShowRunners = true;
        private bool _ShowDataBox = true;
        private bool _AutoZoom = true;
        private AxisType _AxisType;
        /// <summary>
        /// Not read or written by any member of this class.
        /// </summary>
        internal DateTime LastUpdate = DateTime.MinValue;
        /// <summary>
        /// Backing delegates for the three events below; they are invoked only from OnStyleChanged,
        /// RaiseSeriesChanged and OnIndexPointChanged.
        /// </summary>
        private TimeSeriesEvent StyleChangedEvent;
        private TimeSeriesDataEvent SeriesChangedEvent;
        private IndexPointChangedEvent IndexPointChangedEvent;
        private AreaProfile _AreaProfile;
        private ChartProfile _Profile;
        private TimeSeriesAttribute _Attribute;

        /// <summary>
        /// Each new instance takes the next value of the shared counter, so the first series
        /// created gets 1, the next 2, and so on.
        /// </summary>
        private int _ID = ++MaxID;
        /// <summary>
        /// Shared by every subclass; the ID setter raises it so newly created series never reuse an
        /// ID that was loaded from saved settings.
        /// </summary>
        static int MaxID;

        /// <summary>
        /// Line settings
        /// </summary>
        [XmlSerializable]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DisplayName("Styles")]
        [System.ComponentModel.Description("Line settings")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public TORLAFEN.Chart.Details.DataSeriesStyles Lines
        {
            get
            {
                // Created on first read, so the getter never returns null.
                if (_Lines == null) _Lines = new TORLAFEN.Chart.Details.DataSeriesStyles();
                return _Lines;
            }
            set
            {
            }
        }

        /// <summary>
        /// Per-subseries styles looked up by subseries name; CreateSeries both reads from it and
        /// adds to it.
        /// </summary>
        private TORLAFEN.Chart.Details.DataSeriesStyles _Lines;
        internal DataSeriesList m_Series;

        /// <summary>
        /// Contract
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public abstract GeneralContractInfo ContractInfo { get;set;}
        /// <summary>
        /// Current timeframe
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public abstract Timeframe CurrentTimeframe { get;set;}

        /// <summary>
        /// Color of series (or the first series)
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Color of series (or the first series)")]
        public virtual UI.StoredColor Color
        {
            // Reading or writing Color builds the subseries list if it does not exist yet, because
            // MainSeries goes through GetSubSeries.
            get { return MainSeries.Style.Color; }
            set { MainSeries.Style.Color = value; }
        }

        /// <summary>
        /// The plot style of series (or the first series)
        /// </summary>
        [System.ComponentModel.Description("The plot style of series (or the first series)")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(SeriesChartType.Line)]
        [System.ComponentModel.DisplayName("Chart Style")]
        [System.ComponentModel.TypeConverter(typeof(TORLAFEN.Chart.Controls.ChartTypeConverter))]
        public SeriesChartType ChartType
        {
            get { return MainSeries.Style.ChartType; }
            set
            {
                MainSeries.Style.ChartType = value;
            }
        }
        /// <summary>
        /// Hides/shows series
        /// </summary>
        [System.ComponentModel.Description("Hides/shows series")]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
        [XmlSerializable]
        public virtual bool Visible
        {
            get { return _Visible; }
            set
            {
                // Before the list exists, only _Visible is stored, and CreateSeries later copies
                // it to each default subseries; after that, every subseries is updated and a style
                // change is raised even if the value is unchanged.
                if (Initialized)
                {
                    SubSeries.ForEach(s => s.Visible = value);

                    OnStyleChanged();
                }
                _Visible = value;
            }
        }

        /// <summary>
        /// Indicates whether last values should be displayed on the Y axis (in a runner)
        /// </summary>
        [System.ComponentModel.Description("Indicates whether last values should be displayed on the Y axis (in a runner)")]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
        [System.ComponentModel.DisplayName("Show Runners")]
        [XmlSerializable]
        public bool ShowRunners
        {
            get { return _ShowRunners; }
            set
            {
                // Only a real change is stored and reported, and the notification waits until the
                // series is initialized.
                if (_ShowRunners != value)
                {
                    _ShowRunners = value;
                    if (Initialized) OnStyleChanged();
                }
            }
        }
        /// <summary>
        /// Indicates whether values should be displayed in Data Box
        /// </summary>
        [System.ComponentModel.Description("Indicates whether values should be displayed in Data Box")]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
        [System.ComponentModel.DisplayName("Show in Data Box")]
        [XmlSerializable]
        public bool ShowDataBox
        {
            get { return _ShowDataBox; }
            set
            {
                if (_ShowDataBox != value)
                {
                    _ShowDataBox = value;
                    // OnStyleChanged checks Initialized itself, so this is silent before the
                    // series is ready.
                    OnStyleChanged();
                }
            }
        }
        /// <summary>
        /// Indicates whether the chart should zooms corresponding Y-axis to show all points of series from visible range
        /// </summary>
        [System.ComponentModel.Description("Indicates whether the chart should zooms corresponding Y-axis to show all points of series from visible range")]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.TypeConverter(typeof(TORLAFEN.UI.BoolOnOffConverter))]
        [System.ComponentModel.DisplayName("Auto-Zoom")]
        [XmlSerializable]
        public bool AutoZoom
        {
            get { return _AutoZoom; }
            set
            {
                if (_AutoZoom != value)
                {
                    _AutoZoom = value;
                    // Auto-zoom affects the Y range, so it triggers a data refresh rather than a
                    // style notification; this is a no-op until the series is initialized and
                    // attached to an area.
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }


        /// <summary>
        /// Linked Y axis
        /// </summary>
        [System.ComponentModel.Description("Linked Y axis")]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.DefaultValue(AxisType.Right)]
        [System.ComponentModel.DisplayName("Axis Y")]
        [XmlSerializable]
        public AxisType AxisType
        {
            get { return _AxisType; }
            set
            {
                if (_AxisType != value)
                {
                    this._AxisType = value;
                    // Left turns on the profile's primary axis, and any other value turns on the
                    // secondary axis; neither axis is ever turned off here.
                    if (Profile != null)
                    {
                        switch (AxisType)
                        {
                            case AxisType.Left:
                                Profile.ShowPrimaryAxis = true;
                                break;
                            default:
                                Profile.ShowSecondaryAxis = true;
                                break;
                        }
                    }
                    // Refreshes so the series is redrawn against the newly linked axis.
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }
		/// <summary>
		/// The main series
		/// </summary>
		[System.ComponentModel.Browsable(false)]
        public DataSeries MainSeries { get { return GetSubSeries(0); } }
        /// <summary>
        /// Gets series
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        internal DataSeriesList SubSeries
        {
            get
            {
                // Building on first access means callers never see a null list through this
                // property.
                if (m_Series == null)
                    CreateSeries();
                return m_Series;
            }
        }
		/// <summary>
		/// BaseScale object
		/// </summary>
        [System.ComponentModel.Browsable(false)]
        protected internal virtual AreaScale Scale { get { return Attribute.ResultScale; } }
		/// <summary>
		/// ID of series in profile
		/// </summary>
		[XmlSerializable]
        [System.ComponentModel.Browsable(false)]
        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                // For example, loading ID 10 while MaxID is 3 raises MaxID to 10, so the next new
                // series gets 11.
                MaxID = Math.Max(_ID, MaxID);
            }
        }
        [System.ComponentModel.Browsable(false)]
        protected internal virtual bool RedrawAll { get { return false; } }
        [System.ComponentModel.Browsable(false)]
        internal int MaxOffset
        {
            // Returns the largest SummaryOffset among the subseries, or 0 if none is positive; it
            // reads m_Series directly, so the list must already have been built.
            get
            {
                int r=0;
                foreach (DataSeries ds in m_Series)
                    r = Math.Max(r, ds.SummaryOffset);
                return r;
            }
        }
        

        /// <summary>
        /// Gets real and available subseries at the <c>Sub</c> index.
        /// </summary>
        /// <param name="Sub">Required subseries index</param>
        /// <returns>DataSeries</returns>
        internal DataSeries GetSubSeries(int Sub)
        {
            // The list is built if needed; the index itself is passed to the list unchecked.
            if (m_Series == null) CreateSeries();
            return m_Series[Sub];
        }
        #endregion
        #region Events
        internal event TimeSeriesEvent StyleChanged
        {
            // Synchronized accessors lock on this instance, so concurrent subscribe and
            // unsubscribe calls do not lose handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { StyleChangedEvent += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { StyleChangedEvent -= value; }
        }

        /// <summary>
        /// Raised when data are changed
        /// </summary>
        public event TimeSeriesDataEvent SeriesChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { SeriesChangedEvent += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { SeriesChangedEvent -= value; }
        }
        internal event IndexPointChangedEvent IndexPointChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { IndexPointChangedEvent += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { IndexPointChangedEvent -= value; }
        }
        #endregion
        /// <summary>
        /// Owner of this series
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public AreaProfile AreaProfile
        {
            get { return _AreaProfile; }
            internal set
            {
                _AreaProfile = value;
            }
        }
        /// <summary>
        /// Parent chart profile
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ChartProfile Profile
        {
            get
            {
                // The owning area's profile takes precedence; the value stored by the setter is
                // returned only while the series is not attached to an area.
                if (AreaProfile != null)
                    return AreaProfile.Profile;
                else
                    return _Profile;
            }
            set
            {
                _Profile = value;
            }
        }

        /// <summary>
        /// Time series attribute
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TimeSeriesAttribute Attribute
        {
            get
            {
                if (this._Attribute == null)
                {
                    // Looks up the attribute on the runtime subclass, including inherited ones,
                    // and caches the first match; if none is found the field stays null and the
                    // lookup repeats on every read.
                    object[] a = GetType().GetCustomAttributes(typeof(TimeSeriesAttribute), true);
                    if (a.Length > 0)
                        _Attribute = a[0] as TimeSeriesAttribute;
                }
                return _Attribute;
            }
        }
        /// <summary>
        /// Indicates whether series are ready
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        protected internal bool Initialized
        {
            get
            {
                // Also checks the count so that MainSeries is never indexed on an empty list.
                return m_Series != null && m_Series.Count > 0 && !string.IsNullOrEmpty(MainSeries.Name);
            }
        }

        /// <summary>
        /// Returns list of default subseries. Useful for series that have static subseries
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        protected internal abstract DataSeries[] DefaultSubseries { get; }



        /// <summary>
        /// The class construcor
        /// </summary>
        protected TimeSeriesBase()
        {
        }
        /// <summary>
        /// Title of series
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public abstract string Title { get; }

        /// <summary>
        /// Builds one series per comma-separated color and takes names from the same positions. For
        /// example, "Upper,Lower" with "Red,Blue" gives UPPER in red and LOWER in blue. Names are
        /// uppercased, entries are not trimmed, and there must be at least as many names as colors.
        /// </summary>
        protected DataSeries[] GenerateDefaultSubseries(string Subseries, string DefaultColor)
        {
            string[] names = Subseries.ToUpper().Split(new char[] { ',' });
            string[] colors = DefaultColor.Split(new char[] { ',' });
            DataSeries[] r = new DataSeries[colors.Length];
            for (int i = 0; i < r.Length; i++)
            {
                DataSeries s = new DataSeries(this, names[i]);
                s.Style.Color = (TORLAFEN.UI.StoredColor)System.Drawing.Color.FromName(colors[i]);
                r[i] = s;
            }
            return r;
        }

        /// <summary>
        /// Resolves a name to a series or column. A lone single-value series is returned whatever
        /// the name. For a multi-value main series, an exact match in YValueNames gives that
        /// column, and an empty name gives column 0. Otherwise the name is looked up among the
        /// subseries. Null is returned when nothing matches.
        /// </summary>
        public virtual SeriesReference GetReference(string SeriesName)
        {
            if (MainSeries.CountY == 1 && m_Series.Count == 1)
                return new SeriesReference(MainSeries);
            else if (MainSeries.CountY > 1)
            {
                int i=0;
                // With one value name or none, i stays 0, so the first column is returned even for
                // a non-matching name.
                if(MainSeries.YValueNames.Length > 1)
                    i=Array.IndexOf(MainSeries.YValueNames, SeriesName);
                if (i > -1 || string.IsNullOrEmpty(SeriesName))
                    return new SeriesReference(MainSeries, i);
            }
            else
            {
                DataSeries s = SubSeries[SeriesName];
                if (s != null)
                    return new SeriesReference(s);
            }
            return null;
        }

        /// <summary>
        /// Indicates whether series has some points (even null or empty)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool HasPoints
        {
            get
            {
                // Unlike MainSeries, this does not build the list, so it returns false before
                // creation.
                return m_Series != null && m_Series.Count > 0 && MainSeries.Count > 0;
            }
        }

        internal virtual TimeSeriesBase Clone()
        {
            // The copy itself is made by Tools.Clone; subclasses may override.
            return Tools.Clone(this);
        }

        internal virtual double GetValue(int index, int subseries)
        {
            DataSeries m = MainSeries;
            // When the main series holds one value per point, subseries selects a separate
            // DataSeries and its only column. For example, GetValue(5, 1) reads point 5 of the
            // second subseries, while with four values per point GetValue(5, 3) reads column 3 of
            // MainSeries point 5.
            if (MainSeries.CountY == 1)
            {
                m = GetSubSeries(subseries);
                subseries = 0;
            }
            // Out-of-range point or column indexes yield NaN instead of throwing.
            if (index >= 0 && index < m.Count && subseries < m.CountY)
                return m[index][subseries];
            return double.NaN;
        }

        internal virtual void SetValue(int index, int subseries, double value)
        {
            DataSeries m = MainSeries;
            // Uses the same subseries-to-column mapping as GetValue.
            if (MainSeries.CountY == 1)
            {
                m = GetSubSeries(subseries);
                subseries = 0;
            }
            // Writes to points or columns outside the range are silently ignored.
            if (index >= 0 && index < m.Count)
            {
                DataPoint dp = m[index];
                if (subseries < m.CountY)
                {
                    // NaN is stored by marking the point empty, and the previous number is left in
                    // place; any other value clears the empty flag before writing.
                    if (double.IsNaN(value))
                    {
                        dp.Empty = true;
                    }
                    else
                    {
                        dp.Empty = false;
                        dp[subseries] = value;
                    }
                }
            }
        }


        /// <summary>
        /// Finds index of item in MainSeries equal or less than dt. Returns 0 if dt is less than first point and last if dt is more than last point.
        /// </summary>
        /// <param name="dt">Date to search</param>
        /// <returns>index of the point, 0 if dt less than first, last if dt more than last</returns>
        public int Find(DateTime dt)
        {
            // An empty series returns 0, so callers always get a usable index.
            if (MainSeries.Count == 0) return 0;
            DataPoint dp = MainSeries.Find(dt, true);
            // When no point is found, a date before the first point clamps to 0 and anything else
            // clamps to the last index.
            if (dp != null)
                return dp.LocalX;
            else if (dt < MainSeries[0].Timestamp)
                return 0;
            else
                return MainSeries.Count - 1;
        }

        /// <summary>
        /// Initializes time series
        /// </summary>
        protected virtual void Initialize()
        {
        }

        public virtual void Delete()
        {
            // Requires the series to be attached to an area; removal is delegated to the owning
            // AreaProfile.
            AreaProfile.Remove(this);
        }

        public override string ToString()
        {
            return this.Title;
        }

        protected internal virtual void OnStyleChanged()
        {
            // Subscribers are notified only after the subseries list is ready.
            if (Initialized && StyleChangedEvent != null) StyleChangedEvent(this);
        }

        /// <summary>
        /// Raises changed event with required mode
        /// </summary>
        /// <param name="Mode">Parameters describing changes</param>
        protected internal void OnChanged(DataChangedMode Mode)
        {
            // Refresh runs only when the series is initialized and attached to an area, so
            // settings applied during setup or loading trigger no redraw.
            if (!Initialized || this.AreaProfile == null) return;
            Refresh(Mode);
        }
        internal virtual void RaiseSeriesChanged(DataChangedMode Mode, int Count)
        {
            // Unlike OnStyleChanged, this does not check Initialized.
            if (SeriesChangedEvent != null)
                SeriesChangedEvent(this, Mode);
        }

        internal void OnIndexPointChanged(StockPoint sp)
        {
            if (IndexPointChangedEvent != null)
                IndexPointChangedEvent(sp);
        }
        /// <summary>
        /// Clears all series
        /// </summary>
        protected void ClearAll()
        {
            // Does not build the list; when it exists, the points of each subseries are cleared.
            if (m_Series != null)
                foreach (DataSeries ds in m_Series)
                    ds.Clear();
        }


        /// <summary>
        /// Refreshes series with Insert DataChangedMode
        /// </summary>
        public void Refresh()
        {
            // Insert is the default mode, also used by AutoZoom and AxisType changes.
            Refresh(DataChangedMode.Insert);
        }
        /// <summary>
        /// Refreshes series with specified DataChangedMode
        /// </summary>
        protected internal virtual void Refresh(DataChangedMode Mode)
        {
        }


        private void CreateSeries()
        {
            // The list is assigned before DefaultSubseries is read, so a subclass that touches
            // SubSeries inside that getter gets the empty list instead of recursing into
            // CreateSeries.
            m_Series = new DataSeriesList();
            foreach (DataSeries ds in DefaultSubseries)
            {
                ds.Visible = Visible;

                // A stored style with the same name replaces the default one, so saved appearance
                // wins; names without a stored style are added to Lines so their style is kept
                // from then on.
                ChartStyle lineStyle = this.Lines[ds.Name];
                if (lineStyle != null)
                    ds.Style = lineStyle;
                else
                    Lines.Add(new TORLAFEN.Chart.Details.SubseriesDef(ds));
                m_Series.Add(ds);
            }
            // Called only after every default subseries has been added, so the subclass's setup
            // sees the complete list.
            Initialize();
        }
    }
} // TORLAFEN.Chart namespace
