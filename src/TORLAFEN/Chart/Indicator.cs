/*
 * Links a chart indicator to its input series, keeps its results in step with that input, and runs
 * the recalculation that derived classes define. The Source setter subscribes to the input's
 * change events and walks the chain of indicators to find the underlying HistoryTimeSeries
 * (MasterSeries). Input strings of the form "property:series" are parsed by UpdateFeed, and the
 * chosen property is resolved lazily into SourceSeriesRef. When the source changes, its event
 * handlers call Refresh, which picks the index range to compute. Refresh then calls
 * Recalculate(start, end, ...), which realigns the result series, resets point colours and calls
 * the overridden Recalculate(RecalculateArg).
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Controls;
using TORLAFEN.Chart.Details;
using System.Reflection;
using System.Drawing;
using TORLAFEN.UI;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TORLAFEN.Chart
{
	/// <summary>
	/// Stores information about source indicator and input/output linking
	/// </summary>
	[TypeDescriptionProvider(typeof(TORLAFEN.Chart.Details.TimeSeriesTypeDescriptionProvider))]
	public abstract class Indicator : TimeSeriesBase
	{
		/// <summary>
		/// Input time series that produce source data
		/// </summary>
		[Browsable(false)]
		public HistoryTimeSeries MasterSeries = null;

		/// <summary>
		/// Cached reference for FeedValue on Source; it is set to null whenever the source or feed
		/// changes, so the SourceSeriesRef getter resolves it again.
		/// </summary>
		private SeriesReference _SourceSeriesRef = null;
		/// <summary>
		/// Backing field of Source; the indicator stays subscribed to this series' events for as
		/// long as it is assigned here.
		/// </summary>
		private TimeSeriesBase m_Source = null;

		/// <summary>
		/// Input indicator/series.
		/// </summary>
		[Browsable(false)]
		public virtual TimeSeriesBase Source
		{
			get
			{
				// Lazy resolution: when only _SourceID is known (for example after SourceID was
				// loaded) and the indicator sits in an area profile, the series is looked up by
				// ID. It is assigned through the setter so that events and MasterSeries are set up
				// too, and a failed lookup resets the ID so the search is not repeated.
				if ((m_Source == null) && (_SourceID > -1) && (AreaProfile != null))
				{
					TimeSeriesBase series = AreaProfile.Profile.FindID(_SourceID);
					Source = series;
					if (m_Source == null)
						_SourceID = -1;
				}
				return m_Source;
			}
			set
			{
				// Assigning the same series again returns early, so handlers are not attached
				// twice and no change is raised.
				if (m_Source == value)
					return;

				// The old source is unsubscribed first so that it no longer triggers Refresh on
				// this indicator.
				if (m_Source != null)
				{
					m_Source.SeriesChanged -= new TimeSeriesDataEvent(SourceSeriesChanged);
					m_Source.IndexPointChanged -= new IndexPointChangedEvent(Source_IndexPointChanged);
				}

				m_Source = value;
				// The cached reference belonged to the old source; FeedValue is kept.
				_SourceSeriesRef = null;

				if (m_Source != null)
				{
					// Keeps SourceID in step so that the stored ID always names the current
					// source.
					_SourceID = m_Source.ID;
					m_Source.SeriesChanged += new TimeSeriesDataEvent(SourceSeriesChanged);
					m_Source.IndexPointChanged += new IndexPointChangedEvent(Source_IndexPointChanged);
					// Follows Source links through intermediate indicators until a
					// HistoryTimeSeries is reached; for an average of an oscillator of a price
					// series, MasterSeries becomes the price series.
					TimeSeriesBase current = m_Source;
					while ((current != null) && !(current is HistoryTimeSeries))
						current = (current as Indicator).Source;
					MasterSeries = current as HistoryTimeSeries;
				}
				else
				{
					_SourceID = -1;
					MasterSeries = null;
				}

				// Insert makes Refresh clear the results and recalculate from index 0.
				OnChanged(TORLAFEN.Chart.Details.DataChangedMode.Insert);
			}
		}

		/// <summary>
		/// Copies the source point's IndexX into the point at the same LocalX in each result
		/// series, skipping series shorter than that position, then raises the event again so
		/// dependent indicators update too.
		/// </summary>
		private void Source_IndexPointChanged(StockPoint sp)
		{
			if (m_Series == null)
				return;

			for (int i = 0; i < m_Series.Count; i++)
			{
				DataSeries ser = m_Series[i];
				if (sp.LocalX < ser.Count)
					ser[sp.LocalX].IndexX = sp.IndexX;
			}
			OnIndexPointChanged(sp);
		}

		/// <summary>
		/// Caption of indicator
		/// </summary>
		[Browsable(false)]
		public override string Title
		{
			get
			{
				// Builds "ShortName(v1, v2, ...)" from the property list filled by
				// Attribute.FunctionDefinition, leaving out Indicator's own Displacement; a null
				// value or an empty Input with no master is shown as a single space.
				List<PropertyInfo> arg = new List<PropertyInfo>();
				Attribute.FunctionDefinition(GetType(), arg);
				string text = string.Empty;
				foreach (PropertyInfo current in arg)
				{
					if (current.DeclaringType != typeof(Indicator) || !(current.Name == "Displacement"))
					{
						if (!string.IsNullOrEmpty(text))
							text += ", ";
						if (current.Name == "Input")
						{
							if (string.IsNullOrEmpty(Input))
							{
								if (MasterSeries != null)
									text += MasterSeries.Title;
								else
									text += " ";
							}
							else
								text += Input;
						}
						else
						{
							object value = current.GetValue(this, null);
							text += ((value != null) ? value.ToString() : " ");
						}
					}
				}
				return string.Format("{0}({1})", Attribute.ShortName, text);
			}
		}

		[Browsable(false)]
		protected internal virtual bool IsColorer
		{
			get
			{
				// An indicator whose result scale is None counts as a colorer: it makes RedrawAll
				// true, and on Insert refreshes and on deletion it makes its source and master
				// restyle.
				return ((Attribute != null) && (Attribute.ResultScale == AreaScale.None));
			}
		}

		protected internal override AreaScale Scale
		{
			get
			{
				// A result scale of Any follows the source's scale; with no source it stays Any.
				if ((Attribute.ResultScale == AreaScale.Any) && (Source != null))
					return Source.Scale;
				return Attribute.ResultScale;
			}
		}

		[Browsable(false)]
		protected internal override bool RedrawAll
		{
			get
			{
				return IsColorer;
			}
		}

		public override GeneralContractInfo ContractInfo
		{
			get
			{
				// Contract info is forwarded along the source chain, and setting it without a
				// source does nothing.
				if (Source != null)
					return Source.ContractInfo;
				return null;
			}
			set
			{
				if (Source != null)
					Source.ContractInfo = value;
			}
		}

		/// <summary>
		/// Returns trading hours corresponding to input security
		/// </summary>
		[Browsable(false)]
		public override Timeframe CurrentTimeframe
		{
			get
			{
				if (Source != null)
					return Source.CurrentTimeframe;
				// Without a source the default Timeframe is returned, and the setter does nothing.
				return default(Timeframe);
			}
			set
			{
				if (Source != null)
					Source.CurrentTimeframe = value;
			}
		}
        /// <summary>
        /// Returns external ID (profile identifier) of the input time series 
        /// </summary>
        [Browsable(false)]
        [XmlSerializable]
        public int SourceID
        {
            get
            {
                return _SourceID;
            }
            // Only stores the ID; m_Source is left as it is, so the lookup in the Source getter
            // runs only while no source is assigned.
            set
            {
                _SourceID = value;
            }
        }
		 
        private int _SourceID = -1;
		
        private string _FeedValue = string.Empty;
		private bool _TickByTickUpdate = true;

        /// <summary>
        /// Parses the feed text: a colon counts as a separator only if it comes before any "(".
        /// "Close:Price" gives property "Close" and series "Price", while "SMA(High:Price)" is
        /// taken whole as a series name.
        /// </summary>
        internal void UpdateFeed(ChartProfile Profile, string value)
        {
            int n = value.IndexOf(":");
            string srcString = value;
            string property = string.Empty;
            if (n > -1)
            {
                int decl_scale = value.IndexOf("(");
                if ((decl_scale == -1) || (n < decl_scale))
                {
                    property = value.Substring(0, n);
                    srcString = value.Substring(n + 1);
                }
            }

            // All checks run before any state is changed, so a rejected feed leaves the indicator
            // as it was.
            TimeSeriesBase feed = Profile.FindSeries(srcString);
            if (feed == null)
                throw new Exception("Unknown series: " + srcString);
            if (feed == this)
                throw new Exception("Recursive data feed: " + srcString);
            // A SourceScale of Stock requires a HistoryTimeSeries, other scales require a feed of
            // the same scale, and Any accepts every feed.
            if (((Attribute.SourceScale != AreaScale.Stock) && (feed.Scale != Attribute.SourceScale)) || ((Attribute.SourceScale == AreaScale.Stock) && !(feed is HistoryTimeSeries)))
                if (Attribute.SourceScale != AreaScale.Any)
                    throw new Exception("Incompatible data feed: " + srcString);
            // An initialized indicator whose result scale follows its source cannot move to a feed
            // of a different scale.
            if (Initialized && Source != null && feed.Scale != Scale && this.Attribute.ResultScale == AreaScale.Any)
                throw new Exception("Cannot change scale of indicator for new data feed: " + srcString);
            // The property must resolve on the new feed; an empty property is passed as it is.
            if (feed.GetReference(property) == null)
                throw new Exception("Invalid data feed: " + property);

            _FeedValue = property;
            Source = feed;
            // Cleared again because the Source setter returns early when the feed is the same
            // series with a different property.
            _SourceSeriesRef = null;
            // Forces a full recalculation even when the feed series did not change.
            OnChanged(DataChangedMode.Insert);
        }

        /// <summary>
        /// Input data
        /// </summary>
        [Description("Input data (historical series or another indicator) that will be processed by the indicator")]
        [TypeConverter(typeof(DataFeedConverter))]
        [Category("Data")]
        [Browsable(true)]
        public virtual string Input
        {
            get
            {
                if (Source != null)
                {
                    // A single-valued source or an empty FeedValue shows just the title; otherwise
                    // "FeedValue:Title" is produced, the same form UpdateFeed parses.
                    if ((Source.SubSeries.Count == 1 && Source.MainSeries.CountY == 1) || string.IsNullOrEmpty(FeedValue))
                        return Source.Title;
                    return FeedValue + ":" + Source.Title;
                }
                return string.Empty;
            }
            set
            {
                if (value != Input)
                {
                    // The old reference is captured before UpdateFeed replaces the source, so that
                    // a change of axis type can be detected and adopted.
                    SeriesReference oldr = SourceSeriesRef;
                    UpdateFeed(Profile, value);
                    if (oldr != null && SourceSeriesRef != null && SourceSeriesRef.TimeSeries.AxisType != oldr.TimeSeries.AxisType)
                        AxisType = SourceSeriesRef.TimeSeries.AxisType;

                    _SourceSeriesRef = null;
                }
            }
        }

        /// <summary>
        /// Input data series reference
        /// </summary>
        [Browsable(false)]
        public SeriesReference SourceSeriesRef
        {
            get
            {
                // Resolved on first read after any invalidation.
                if (_SourceSeriesRef == null && Source != null)
                    _SourceSeriesRef = Source.GetReference(FeedValue);
                return _SourceSeriesRef;
            }
            set
            {
                if (SourceSeriesRef != value)
                {
                    if (value != null)
                    {
                        // Source is assigned before the cache, because the Source setter clears
                        // _SourceSeriesRef.
                        Source = value.TimeSeries;
                        // FeedValue becomes the name of the referenced Y value, so that Input
                        // shows it as "name:Title".
                        _FeedValue = value.DataSeries.YValueNames[value.YIndex];
                    }
                    else
                    {
                        Source = null;
                        _FeedValue = string.Empty;
                    }
                    _SourceSeriesRef = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        /// <summary>
        /// Qualifier of the input series: tells what particular data should be used as source of calculation
        /// </summary>
        [Browsable(false)]
        [XmlSerializable]
        public string FeedValue
        {
            get
            {
                return _FeedValue;
            }
            set
            {
                // Raises no change; it only invalidates the cached reference.
                _FeedValue = value;
                _SourceSeriesRef = null;
            }
        }

        /// <summary>
        /// Updates the last bar tick-by-tick or only once per bar 
        /// </summary>
        [Description("Update the last value on each tick. Otherwise, the last bar will be empty till closing")]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [XmlSerializable]
        [Category("Data")]
        [DisplayName("Tick-by-tick Update")]
        [Browsable(true)]
        public bool TickByTickUpdate
        {
            get
            {
                return _TickByTickUpdate;
            }
            set
            {
                if (_TickByTickUpdate != value)
                {
                    _TickByTickUpdate = value;
                    // Replace makes Refresh clear and recompute everything. With this off, Refresh
                    // ignores UpdateLast and stops one bar short of the input.
                    OnChanged(DataChangedMode.Replace);
                }
            }
        }

        private int _Offset = 0;

        /// <summary>
        /// Displacement of the indicator results relatively to the Input series
        /// </summary>
        [Description("Displacement of the indicator results relatively Input series: a positive value displaces forward, a negative value - backward")]
        [XmlSerializable]
        [DisplayName("Displacement")]
        [Category("Data")]
        [Browsable(true)]
        public int Displacement
        {
            get
            {
                return _Offset;
            }
            set
            {
                if (_Offset != value)
                {
                    _Offset = value;
                    // Before initialization the offset is applied by Initialize instead.
                    if (Initialized)
                        UpdateOffset();
                    OnChanged(DataChangedMode.Replace);
                }
            }
        }

        private void UpdateOffset()
        {
            foreach (DataSeries ds in m_Series)
                ds.Offset = Displacement;
        }

        protected override void Initialize()
        {
            // The data series offsets are set before base initialization runs.
            UpdateOffset();
            base.Initialize();
        }

		/// <summary>
		/// Deletes indicator from the series hierarchy
		/// </summary>
		public override void Delete()
		{
			// Master and source are captured first, because setting Source to null clears
			// MasterSeries and both are still needed to restyle afterwards.
			TimeSeriesBase stored = MasterSeries;
			TimeSeriesBase oldSource = Source;
			
			Source = null;
			base.Delete ();

			// Here we update color maps
			if (IsColorer)
			{	
				if (oldSource != null)
					oldSource.OnStyleChanged();
				// Avoids notifying the same series twice when the master is the direct source.
				if ((stored != null) && (stored != oldSource))
					stored.OnStyleChanged();
			}
		}
		

		/// <summary>
		/// True when the series depends on this indicator directly or through a chain of indicator
		/// sources: if B.Source is this and C.Source is B, IsSourceFor(C) is true.
		/// </summary>
		internal bool IsSourceFor(TimeSeriesBase series)
		{
			if (series == null)
				return false;

			if (series is Indicator)
			{
				Indicator ind = series as Indicator;
				if (ind.Source == this)
					return true;
				return IsSourceFor(ind.Source);
			}
			return false;
		}

        /// <summary>
        /// Recalculation function: should be overridden in derived class
        /// </summary>
        /// <param name="arg">Input data, result data, stock data and the index range to recalculate</param>
        public virtual void Recalculate(RecalculateArg arg)
        {
        }

        /// <summary>
        /// Minimal count of source points needed for recalculation
        /// </summary>
        [Browsable(false)]
        protected internal virtual int MinPointCount
        {
            get
            {
                // Refresh computes only when the input series has at least this many points.
                return 2;
            }
        }
        protected Indicator()
        {
        }

        #region ReCalculation

        private bool IsWaitingPeriod
        {
            get
            {
                // Compares the source's last update with this indicator's last recalculation. A
                // source update 30 ms after the recalculation gives true, and Refresh then skips
                // the UpdateLast.
                return (Source.LastUpdate - LastUpdate).TotalMilliseconds < 40;
            }
        }

        /// <summary>
        /// Snapshot of the source's last visible values, taken after each recalculation.
        /// </summary>
        private List<double> last_values = new List<double>();

        /// <summary>
        /// Flattens all AllCountY values of each source subseries' last visible point. If any
        /// subseries has no visible point, the list is left empty.
        /// </summary>
        private void GetLatestData(List<double> last_values)
        {
            last_values.Clear();
            if (Source != null)
                foreach (DataSeries ds in Source.SubSeries)
                {
                    DataPoint dp = ds.LastVisible;
                    if (dp != null)
                        for (int i = 0; i < ds.AllCountY; i++)
                            last_values.Add(dp[i]);
                    else
                    {
                        last_values.Clear();
                        return;
                    }
                }
        }

        private bool IsNotChanged
        {
            get
            {
                // An empty snapshot counts as changed, so a recalculation proceeds.
                if (last_values.Count == 0)
                    return false;
                List<double> new_values = new List<double>();
                GetLatestData(new_values);

                if (new_values.Count != last_values.Count)
                    return false;

                for (int i = 0; i < new_values.Count; i++)
                    if (Math.Abs(new_values[i] - last_values[i]) > 0.000000001)
                        return false;
                return true;
            }
        }

        protected internal override void Refresh(DataChangedMode Mode)
        {
            // With tick-by-tick updates off, changes to the forming bar are ignored entirely.
            if (!TickByTickUpdate && Mode == DataChangedMode.UpdateLast)
                return;

            // With no profile or in OnOpen back-test mode, every mode except UpdateLast is
            // processed; in any other back-test mode every mode is processed.
            if ((AreaProfile == null || AreaProfile.Profile.BackTestMode == BackTestMode.OnOpen) && Mode != DataChangedMode.UpdateLast ||
                AreaProfile != null && AreaProfile.Profile.BackTestMode != BackTestMode.OnOpen)
            {
                // Used to report how many points were added.
                int oldcount = MainSeries.Count;
                // Computes only when the input reference resolves, the main series is named and
                // the source is initialized with a visible last point.
                if (SourceSeriesRef != null && !string.IsNullOrEmpty(MainSeries.Name) && Source.Initialized && (Source.MainSeries.LastVisible != null))
                {
                    base.Refresh(Mode);
                    int start = 0;
                    DataSeries ods = SourceSeriesRef.DataSeries;
                    // An empty input clears the results once; if they are already empty, nothing
                    // is raised.
                    if (ods.Count == 0)
                    {
                        if (MainSeries.Count == 0)
                            return;
                        ClearAll();
                        start = 0;
                    }
                    else
                    {
                        // Replace and Insert rebuild from index 0. Other modes resume at the
                        // largest last visible LocalX, so the last computed bar is recalculated.
                        if (Mode == DataChangedMode.Replace || Mode == DataChangedMode.Insert)
                        {
                            start = 0;
                            ClearAll();
                        }
                        else
                            foreach (DataSeries ds in SubSeries)
                                if (ds.LastVisible != null)
                                start = Math.Max(ds.LastVisible.LocalX, start);

                        // Below MinPointCount nothing is computed, but RaiseSeriesChanged still
                        // fires.
                        if (ods.Count >= MinPointCount)
                        {
                            if (Mode == DataChangedMode.UpdateLast)
                            {
                                if (IsWaitingPeriod)
                                    return;

                                if (IsNotChanged)
                                    return;
                            }

                            // End is exclusive. If the input's last visible LocalX is 99, end is
                            // 100, or 99 without tick-by-tick updates, which leaves bar 99 empty.
                            int end = SourceSeriesRef.DataSeries.LastVisible.LocalX + 1;

                            // FromFirst always restarts at 0; FromLastCalculated starts no earlier
                            // than the last main-series index. The default, FromLastNAN, keeps the
                            // computed start.
                            switch (IncrementalCalculation)
                            {
                                case IncrementalCalculation.FromFirst:
                                    start = 0;
                                    break;
                                case IncrementalCalculation.FromLastCalculated:
                                    start = Math.Max(start, MainSeries.Count - 1);
                                    break;
                            }

                            if (!TickByTickUpdate)
                                end--;

                            Recalculate(start, end,
                                new InputSeries(SourceSeriesRef), new StockArray(SourceSeriesRef));

                        }
                    }

                    RaiseSeriesChanged(Mode, MainSeries.Count - oldcount);
                    // After an Insert, a colorer makes its source restyle, and the master as well
                    // when it is a different series.
                    if (Source != null && IsColorer && Mode == DataChangedMode.Insert)
                    {
                        Source.OnStyleChanged();
                        if (MasterSeries != Source)
                            MasterSeries.OnStyleChanged();
                    }
                }
                else if (Source != null && Source.MainSeries.Count == 0)
                {
                    // When the source was emptied, the results are cleared and dependents are
                    // told.
                    ClearAll();
                    RaiseSeriesChanged(DataChangedMode.Insert, 0);
                }
            }
        }

        /// <summary>
        /// Defines how much to the past current recalculation should go back to recalculate the results
        /// </summary>
        [Browsable(false)]
        public virtual IncrementalCalculation IncrementalCalculation
        {
            get
            {
                return IncrementalCalculation.FromLastNAN;
            }
        }

        internal override void RaiseSeriesChanged(DataChangedMode Mode, int Count)
        {
            // Visible subseries raise their own events before the series-level event.
            foreach (DataSeries ds in SubSeries)
                if (ds.Visible)
                    ds.RaiseSeriesChanged(Mode, Count);
            base.RaiseSeriesChanged(Mode, Count);
        }


        public void Recalculate(int Start, int End, Series inputData, StockArray stockArray)
        {
            // Start moves back to the earliest index where a subseries was realigned to the
            // master.
            Start = Math.Min(PreCalculation(), Start);
            UpdateOffsets(Start, End);

            // Point colours in the range are reset to Empty so that the new calculation can set
            // them again.
            for (int i = Start; i < End; i++)
                for (int j = 0; j < SubSeries.Count; j++)
                {
                    DataPoint dp = SubSeries[j][i];
                    if (dp != null)
                        dp.Style.Color = System.Drawing.Color.Empty;
                }

            Recalculate(new RecalculateArg(inputData, new ResultArray(this), stockArray, Start, End));
            // Afterwards, LastVisible is updated and the time and input snapshot are stored for
            // the throttle and change checks.
            PostCalculation();
            LastUpdate = DateTime.Now;
            GetLatestData(last_values);
        }

        private int PreCalculation()
        {
            // Stays int.MaxValue when every subseries is aligned, so Math.Min keeps the given
            // start.
            int start = int.MaxValue;
            foreach (DataSeries ds in SubSeries)
            {
                int t = PreCalculate(ds);
                if (t > -1)
                    start = Math.Min(t, start);
            }
            return start;
        }

        private int PreCalculate(DataSeries series)
        {
            int result = -1;

            if (series.Count > 0)
            {
                int ssol = series[series.Count - 1].LocalX;
            }

            if (MasterSeries.MainSeries.Count > 0)
            {
                int msol = MasterSeries.MainSeries[MasterSeries.MainSeries.Count - 1].LocalX;
            }

            // When lengths differ, for example 95 result points against 100 master points, the
            // series is aligned to the master and 95 is returned. Equal lengths return -1.
            if (series.Count != MasterSeries.MainSeries.Count)
            {
                result = Math.Min(series.Count, MasterSeries.MainSeries.Count);
                series.LocalAlign(MasterSeries.MainSeries);
            }

            return result;
        }

        /// <summary>
        /// Stamps each series' SummaryOffset onto every existing point in [from, to).
        /// </summary>
        private void UpdateOffsets(int from, int to)
        {
            foreach (DataSeries ds in m_Series)
            {
                int off = ds.SummaryOffset;
                for (int j = from; j < to; j++)
                {
                    DataPoint dp = ds[j];
                    if (dp != null)
                        dp._Offset = off;
                }
            }
        }

        internal void PostCalculation()
        {
            foreach (DataSeries ds in m_Series)
                ds.UpdateLastVisible();
        }
        #endregion

        /// <summary>
        /// Any data change in the source refreshes this indicator with the same mode, so changes
        /// travel down a chain of indicators.
        /// </summary>
        private void SourceSeriesChanged(TimeSeriesBase TimeSeries, DataChangedMode Mode)
        {
            Refresh(Mode);
        }
	}
}
