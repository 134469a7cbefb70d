/*
 * Turns a contract's bar history into the candlestick points of a chart price series and keeps
 * them current as the contract's data changes. Setting ContractInfo (or resolving it lazily from a
 * stored Symbol) detaches from the old contract, registers this series as a data consumer of the
 * new one and calls Reload. Reload and later contract notifications both go through
 * HistoryChanged, which filters bars by Session for intraday timeframes and then replaces, appends
 * to or updates the last point of MainSeries. The timeframe is either the chart's or one fixed for
 * this series, and changing it asks the contract for history again. RecalculateArg carries the
 * input, result and bar range that indicators read and write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing.Design;
using TORLAFEN.UI;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.API;
using StockPoint = TORLAFEN.Chart.Details.StockPoint;
using Bar = TORLAFEN.Chart.Details.Bar;

namespace TORLAFEN.Chart
{
	[TimeSeries("History", "", "Data", AreaScale.Price)]
	public class HistoryTimeSeries : TimeSeriesBase, IDataConsumer
	{
		#region Variables & Init

		public HistoryTimeSeries()
		{
		}

		private SessionTime _Session = new SessionTime();
		private StoredColor _BullishCandle = System.Drawing.Color.Green;
		private StoredColor _BearishCandle = System.Drawing.Color.Red;

		private TORLAFEN.Chart.Details.GeneralContractInfo _ContractInfo;
		
		/// <summary>
		/// False only on copies made by DeepClone, which lets HistoryChanged load bars without an
		/// area profile.
		/// </summary>
		private bool ChartAssigned = true;

		#endregion

		#region Customization for SeriesBuilder

		/// <summary>
		/// A single candlestick subseries built from High, Low, Open and Close.
		/// </summary>
		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				ChartStyle cs = new ChartStyle(SeriesChartType.CandleStick, System.Drawing.Color.Black);
				return new DataSeries[] {new StockDataSeries(this, "High,Low,Open,Close", cs)};
			}
		}

		/// <summary>
		/// Looks the symbol up directly; if there is no such contract, the last two characters are
		/// read as a month letter and a year digit and the nearest contract of the base symbol is
		/// used instead. Returns null when neither lookup succeeds.
		/// </summary>
		public static Contract GetContractOrNearest(string symbol)
		{
			Contract c = TORLAFENClient.Global.Contracts[symbol];
			// If no contract and symbol has structure of standard contract we
			// take assume it as a nearest contract
			if(c == null && symbol.Length > 2)
			{
				string BaseSymbol = symbol.Substring(0, symbol.Length - 2);
				BaseContract bc = TORLAFENClient.Global.BaseContracts[BaseSymbol];
				if(bc != null)
					c = bc.GetNearestContract();
				if(c != null)
				{
					// Check condition when
					//  - request time is September
					//  - most liquid contract is past September
					// NOTE This is not a final solution because condition
					// "(request time between, say October and October) AND (contract is June)"
					// is not fixed.
					string m = symbol.Substring(symbol.Length - 2, 2);
					// The letter's position in the string plus 1 gives 1 to 12, and the digit adds
					// hundreds; for example "Z5" gives 12 + 500 = 512. A letter not in the string
					// gives 0 for the month part.
					int MonthAndYear = "FGHJKMNQUVXZ".IndexOf(m[0]) + 1 + (m[1] - '0') * 100;
					// A nearest contract that expires before the requested month and year is
					// rejected, so the caller gets null.
					if(c.ExpirationMonth < MonthAndYear)
						c = null;
				}
			}
			return c;
		}
		public override SeriesReference GetReference(string SeriesName)
		{
			// "VOLUME" in any letter case maps to column 4 of the main series; a null or empty
			// name maps to column -1.
			if(SeriesName != null && SeriesName.ToUpper() == "VOLUME")
			{
				return new SeriesReference(MainSeries, 4);
			}
			if(string.IsNullOrEmpty(SeriesName))
			{
				return new SeriesReference(MainSeries, -1);
			}
			return base.GetReference(SeriesName);
		}
		
		#endregion

		#region Filtering of Bars
		[Description("Describes a filter of visible bars")]
		[DefaultValue(typeof(SessionTime), "24 hours")]
		[XmlSerializable]
		public SessionTime Session
		{
			get
			{
				return _Session;
			}
			set
			{
				// Computed before the new session is stored: a reload happens only if the series
				// was initialized and already had points.
				bool c = (!Initialized || (MainSeries.Count == 0));
				// If the profile has not been set yet, delay setting Contract till then
				if(AreaProfile != null)
					value.ContractInfo = ContractInfo;
				_Session = value;
				if(!c && (AreaProfile != null))
					Reload();
			}
		}

		private bool InsideSession(Bar bar)
		{
			// Daily and longer timeframes (1440 minutes or more) skip the session check, so every
			// bar counts as inside.
			return (Minutes >= 1440) || Session.Check(bar);
		}

		#endregion
		
		#region Serial Properties
		internal bool ShowOpenTimes
		{
			get
			{
				return Profile.ShowOpenTimes;
			}
		}
		private void CopyBar(Bar bar, StockPoint dp)
		{
			dp.Open = bar.Open;
			dp.High = bar.High;
			dp.Low = bar.Low;
			dp.Close = bar.Close;
			dp.Volume = bar.Volume;
			// Bars that are not valid become empty points instead of being dropped, so the point
			// indexes still follow the bars.
			dp.Empty = !bar.IsValid;
			dp.CloseTimestamp = bar.CloseTimestamp;
		}

		IEnumerable<StockPoint> GetStockPoints(StockDataSeries MainSeries, BarList Bars)  
		{
			//create new points
			foreach(Bar bar in Bars)
			{
				// Each point gets the series' current count as its index argument when it is
				// created.
				StockPoint sp = MainSeries.CreateEmptyPoint(bar.Time, bar.CloseTimestamp, MainSeries.Count);
				CopyBar(bar, sp);
				yield return sp;
			}
		}
		private void AddTrail(BarList Bars)
		{
			MainSeries.AddRange(GetStockPoints(MainSeries, Bars));
		}

		#endregion

		#region Candlesticks
		[Description("Body color of bullish candlesticks")]
		[Category("Candlestick")]
		[DisplayName("Bullish")]
		[DefaultValue(typeof(StoredColor), "Green")]
		[XmlSerializable]
		public StoredColor BullishCandle
		{
			get
			{
				return _BullishCandle;
			}
			set
			{
				_BullishCandle = value;
				OnStyleChanged();
			}
		}
		[Description("Body color of bearish candlesticks")]
		[Category("Candlestick")]
		[DisplayName("Bearish")]
		[DefaultValue(typeof(StoredColor), "Red")]
		[XmlSerializable]
		public StoredColor BearishCandle
		{
			get
			{
				return _BearishCandle;
			}
			set
			{
				_BearishCandle = value;
				OnStyleChanged();
			}
		}
		#endregion

		#region Implementing AreaSeries
		public override string Title
		{
			get
			{
				// The symbol when a contract is set, otherwise "History"; a timeframe of this
				// series' own is appended in parentheses, for example "ESZ5(timeframe)".
				string s;
				if (this.ContractInfo == null)
					s = "History";
				else
					s = ContractInfo.Symbol;
				if (!HistorySeriesTimeframe.ChartWide)
					s += '(' + HistorySeriesTimeframe.Timeframe.ToString() + ')';
				return s;
			}
		}

		#endregion

		/// <summary>
		/// Copies only the timeframe and profile and binds the copy to another contract; assigning
		/// ContractInfo here already reloads the copy and registers it as a consumer.
		/// </summary>
		public HistoryTimeSeries DeepClone(GeneralContractInfo newContractInfo)
		{
			HistoryTimeSeries hts = new HistoryTimeSeries();
			hts.CurrentTimeframe = this.CurrentTimeframe;
			hts.ContractInfo = newContractInfo;
			hts.ChartAssigned = false;
			hts.Profile = this.Profile;
			return hts;
		}

		#region Reload history
		internal void Reload()
		{
			// Taken before ClearAll, so listeners are told about the clearing only when there were
			// points to remove.
			bool SendEvent = HasPoints;
			ClearAll();
			if (SendEvent)
				RaiseSeriesChanged(DataChangedMode.Insert, 0);
			
			if (ContractInfo != null)
			{
				Timeframe tf = CurrentTimeframe;
				bool Processed = false;
				BarList bl = ContractInfo.History.Get(tf);
				
				if (bl.Count > 0)
				{
					// Goes through the normal Insert path, so session filtering and the change
					// event are the same as for a full update from the contract.
					HistoryChanged(bl, DataChangedMode.Insert, ref Processed);
				}
				
			}
			
		}
		#endregion

		#region ContractInfo

		[Browsable(false)]
		public bool IsContractInfoAvailable
		{
			get
			{ return this._ContractInfo != null; }
		}

		public override TORLAFEN.Chart.Details.GeneralContractInfo ContractInfo
		{
			get
			{
				// Lazy binding: a Symbol set during loading is turned into a contract only once
				// the client is fully connected; until then the getter returns null.
				if ((TORLAFENClient.Global != null) && (_ContractInfo==null) && !string.IsNullOrEmpty(_Symbol))
				{// We are in the mode of LoadSymbol
					if(TORLAFENClient.Global.CompleteConnected)
					{
						Contract c = GetContractOrNearest(_Symbol);
						if(c != null)
						{
							// Cleared before assigning, although the setter then stores the
							// contract's symbol again.
							_Symbol = string.Empty;
							ContractInfo = DataHub.Instance[c];
						}
					}
				}
				return _ContractInfo;
			}
			set
			{
				// A null value always enters, which detaches the current contract; assigning the
				// instance that is already set does nothing.
				if (
					(value==null)
					||
					((object)this._ContractInfo != (object)value)
					)
				{
					if (this._ContractInfo != null)
						this._ContractInfo.RemoveDataConsumer(this);
					if ((object)this._ContractInfo!=(object)value)
					{
						_ContractInfo = value;
						if (_ContractInfo != null)
						{
							_Symbol = _ContractInfo.Symbol;
						}
						else
						{
							_Symbol = string.Empty;
						}
						if (AreaProfile != null)
						{
							AreaProfile.Title = string.Empty;
						}
					}

					// From here on, a non-null value (even one equal to the old contract, which
					// cannot happen because of the check above) pushes the contract into the
					// session, reloads, subscribes for updates and raises a change.
					if (value != null && _Session!=null)
						_Session.ContractInfo = value;

					if (value != null)
					{
						Reload();
						value.AddDataConsumer(this);
						OnChanged(DataChangedMode.Insert);
					}
				}
			}
		}

		/// <summary>
		/// Requests history from dtStart, but never for more time than the remaining point capacity
		/// can hold. For example, with 4000 free points at 60 minutes, 4000 * 60 / 1440 gives 166
		/// days, so an older start is moved to 166 days before now. No request is sent when the
		/// series is full.
		/// </summary>
		public void RequestData(DateTime dtStart)
		{
			if (ContractInfo != null)
			{
				int c = ChartConfig.MaxPointCount - MainSeries.Count;
				if (c > 0)
				{
					if (Minutes > 0)
					{
						double f = c * Minutes / 1440;
						double d = (DateTime.Now - dtStart).TotalDays;
						if (f < d)
							dtStart = DateTime.Now.AddDays(-f);
					}
					ContractInfo.RequestHistory(dtStart, CurrentTimeframe);
				}
			}
		}

		[Browsable(false)]
		internal StockDataSeries MainSeries
		{
			get
			{
				return base.MainSeries as StockDataSeries;
			}
		}
		public void HistoryChanged(TORLAFEN.Chart.Details.BarList NewBars, TORLAFEN.Chart.Details.DataChangedMode Mode, ref bool Processed)
		{
			// Without a chart area the notification is ignored and Processed stays false; only
			// copies made by DeepClone get past this.
			if (ChartAssigned && (AreaProfile == null))
				return;

			Processed = true;
			int o;
			if ((ChartAssigned && AreaProfile != null))
				o = AreaProfile.Profile.MaxOffset;

			LastUpdate = DateTime.Now;

			switch (Mode)
			{
				// Live tick: only the newest bar is applied, to the last point, and only if it
				// falls inside the session.
				case DataChangedMode.UpdateLast:
					if (NewBars.Count > 0)
					{
						Bar bar = NewBars[NewBars.Count - 1];
						if (InsideSession(bar))
						{
							MainSeries.UpdateLast(bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
							// Here we have to repaint with no autoscrolling,
							// so, raise event that creates new separated event altough Count is not changed
							this.RaiseSeriesChanged(TORLAFEN.Chart.Details.DataChangedMode.UpdateLast, 0);
						}
					}
					break;
				default:
					#region Filtering bars before selection
					// Intraday only; the profile's time-zone setting is copied into the session
					// before filtering so the session hours are compared in the right zone.
					if (this.Minutes < 1440 && Session != null)
					{
						Session.ApplyTimeZone = this.Profile.ApplyTimeZone;
						NewBars = Session.Filter(NewBars);
					}
					#endregion
					int Was = MainSeries.Count;
					switch (Mode)
					{
						case DataChangedMode.Insert:
						case DataChangedMode.Replace:
							ClearAll();
							AddTrail(NewBars);
							// Replace is reported to listeners as Insert, since the series was
							// rebuilt from scratch.
							Mode = DataChangedMode.Insert;
							break;
						case DataChangedMode.AddTrail:
							// An empty series receives nothing in AddTrail mode; the first points
							// only come from Insert or Replace.
							if (MainSeries.Count > 0)
							{
								// Position of the first new bar relative to the last point's
								// timestamp; -1 means no bar goes past it.
								int AfterLastVisibleIndex = NewBars.IndexOfGreater(MainSeries[MainSeries.Count - 1].Timestamp);
								if (AfterLastVisibleIndex > -1)
								{
									// Update Last Visible
									if (AfterLastVisibleIndex > 0)
									{
										// 1-st bar is greater then Last Visible
										Bar BarLast = NewBars[AfterLastVisibleIndex - 1];
										// The bar just before that position holds the latest
										// values for the existing last point, so it overwrites
										// that point instead of adding a duplicate.
										MainSeries.UpdateLast(BarLast.Open, BarLast.High, BarLast.Low, BarLast.Close, 
											BarLast.Volume);
									}
									// Add some points
									BarList NewBarsFiltered = new BarList();
									for (int i = AfterLastVisibleIndex; i < NewBars.Count; i++)
									{
										NewBarsFiltered.Add(NewBars[i]);
									}
									AddTrail(NewBarsFiltered);
								}
							}
							break;
					}
					// The second argument is the number of points added, which is negative after a
					// rebuild that ends with fewer points.
					RaiseSeriesChanged(Mode, MainSeries.Count - Was);
					break;
			}
		}

		#endregion

		#region Serialization
		string _Symbol = "";
		[Browsable(false)]
		[XmlSerializable]
		public string Symbol
		{
			get
			{
				if (_ContractInfo != null)
					return _ContractInfo.Symbol;
				else
					return _Symbol;
			}
			// Setting a symbol drops the bound contract without unsubscribing; the ContractInfo
			// getter rebinds it later.
			set
			{
				_ContractInfo = null;
				_Symbol = value;
			}
		}
		#endregion
		
		#region Timeframes
		private Timeframe _Timeframe = new Timeframe();
		private HistorySeriesTimeframe _HistorySeriesTimeframe = new HistorySeriesTimeframe();

		public event EventHandler TimeframeChanged;
		
		public override Timeframe CurrentTimeframe
		{
			get
			{
				return _Timeframe;
			}
			set
			{
				// Ignored while the series has its own timeframe, so chart-wide changes do not
				// override it.
				if ((_Timeframe != value) && _HistorySeriesTimeframe.ChartWide)
				{
					_Timeframe = value;
					if (TimeframeChanged!=null)
						TimeframeChanged(this, null);
				}
			}
		}
		[DefaultValue(typeof(HistorySeriesTimeframe), "Chart-wide")]
		[XmlSerializable]
		[DisplayName("Timeframe")]
		public HistorySeriesTimeframe HistorySeriesTimeframe
		{
			get
			{
				return _HistorySeriesTimeframe;
			}
			set
			{
				// Chart-wide takes the chart's current timeframe; otherwise the series uses its
				// own fixed one.
				if (_HistorySeriesTimeframe != value)
				{
					_HistorySeriesTimeframe = value;
					Timeframe was = _Timeframe;
					if (_HistorySeriesTimeframe.ChartWide)
					{
						if(Initialized)
						{
							_Timeframe = MainSeries.AssignedArea.Chart.State.Timeframe;
						}
					}
					else
					{
						_Timeframe = _HistorySeriesTimeframe.Timeframe;
					}
					if (was != _Timeframe)
					{
						if(Initialized)
						{
							// When the timeframe changes, history is requested from the first
							// point of the master series so that the new bars cover the visible
							// range.
							IMasterSeries ms = MainSeries.AssignedArea.Chart.AxisX.MasterSeries;
							if(ms.Count > 0)
							{
								RequestData(ms.GetIndex(0).Timestamp);
							}
						}
						if (TimeframeChanged!=null)
							TimeframeChanged(this, null);
					}
				}
			}
		}
		[Browsable(false)]
		private int Minutes
		{
			get
			{
				return CurrentTimeframe.Minutes;
			}
		}
		#endregion

		#region HistogramVolume
		private static int _CounterConsumerID = 0;
		/// <summary>
		/// Each instance takes the next value of a static counter, so IDs follow creation order.
		/// </summary>
		private int _ConsumerID = _CounterConsumerID++;

		private StoredColor _HistogramColor = System.Drawing.Color.Blue;
		private StoredColor _HistogramNumbersColor = System.Drawing.Color.White;
		private AxisType _HistogramAxis;

		[Category("Related Histogram")]
		[Description("Color of histogram lines")]
		[XmlSerializable]
		[DefaultValue(typeof(StoredColor), "Blue")]
		[DisplayName("Color")]
		public StoredColor HistogramColor
		{
			get
			{
				// Transparent stands for "same as the series Color", so the histogram follows
				// later changes to Color.
				if (_HistogramColor == Color.Transparent)
				{
					return Color;
				}
				else
				{
					return _HistogramColor;
				}
			}
			set
			{
				// Choosing the series' own color stores Transparent instead; for example, with
				// Color Blue, setting Blue makes the getter return whatever Color becomes later.
				if (value == Color)
				{
					value = Color.Transparent;
				}
				
				if (_HistogramColor != value)
				{
					_HistogramColor = value;
					OnStyleChanged();
				}
			}
		}

		
		[Category("Related Histogram")]
		[Description("Color of histogram volume numbers")]
		[XmlSerializable]
		[DefaultValue(typeof(StoredColor), "White")]
		[DisplayName("Numbers")]
		public StoredColor HistogramNumbersColor
		{
			get
			{
				return _HistogramNumbersColor;
			}
			set
			{
				if (value != _HistogramNumbersColor)
				{
					_HistogramNumbersColor = value;
					OnStyleChanged();
				}
			}
		}
		[Category("Related Histogram")]
		[Description("Side of attachement")]
		[XmlSerializable]
		[DefaultValue(AxisType.Right)]
		[DisplayName("Side")]
		public AxisType HistogramAxis
		{
			get
			{
				return _HistogramAxis;
			}
			set
			{
				if (value != _HistogramAxis)
				{
					_HistogramAxis = value;
					OnStyleChanged();
				}
			}
		}
		#endregion

		#region IDataConsumer Members
		protected internal override void Refresh(DataChangedMode Mode)
		{
			// Only full changes reload; other modes are left to the HistoryChanged notifications.
			switch (Mode)
			{
				case DataChangedMode.Replace:
				case DataChangedMode.Insert:
					Reload();
					break;
			}
		}

		#endregion

		#region IDataConsumer Members

		public override void Delete()
		{
			// Setting null unsubscribes from the contract before the base deletion.
			ContractInfo = null;
			base.Delete ();
		}

		[Browsable(false)]
		public double LastClose
		{
			get
			{
				// Falls back to the contract's last price when the series has no visible point.
				if (MainSeries.LastVisible != null)
					return MainSeries.LastVisible.Close;
				else
					return ContractInfo.LastPrice;
			}
		}

		[Browsable(false)]
		public int ConsumerID
		{
			get { return _ConsumerID; }
		}

		#endregion
	}
	/// <summary>
	/// Bundles one recalculation: the input series, the result subseries, the bar arrays and the
	/// index range from Start up to but not including End.
	/// </summary>
	public class RecalculateArg
	{
		public readonly Series Input;
		public Series Result
		{
			get
			{
				return RArray[0];
			}
		}
		public readonly SeriesArray RArray;
		public readonly int Start;
		public readonly int End;
		public readonly StockArray Stock;
		public Series Open
		{
			get
			{
				return Stock.Open;
			}
		}
		public Series High
		{
			get
			{
				return Stock.High;
			}
		}
		public Series Low
		{
			get
			{
				return Stock.Low;
			}
		}
		public Series Close
		{
			get
			{
				return Stock.Close;
			}
		}
		public Series Volume
		{
			get
			{
				return Stock.Volume;
			}
		}

		public RecalculateArg(Series Input, SeriesArray Result, StockArray Stock, int Start, int End)
		{
			this.Input = Input;
			this.RArray = Result;
			this.Stock = Stock;
			this.Start = Start;
			this.End = End;
		}
		public RecalculateArg(Series Input, Series Result, StockArray Stock, int Start, int End) : 
			this(Input, new SimpleSeriesArray(Result), Stock, Start, End)
		{
		}
		public void Apply(SeriesArray iResultArray)
		{
			// Copies only as many subseries as both arrays have; for example, 3 result subseries
			// and a 2-subseries source copy 2.
			for (int i = 0, n = Math.Min(RArray.SubseriesCount, iResultArray.SubseriesCount); i < n; i++)
			{
				Apply(RArray[i], iResultArray[i]);
			}
		}
		private void Apply(Series dest, Series source)
		{
			// Overwrites only the indexes from Start up to End - 1; values outside that range are
			// kept.
			for (int i = Start; i < End; i++)
			{
				dest[i, SeriesOrder.Direct] = source[i, SeriesOrder.Direct];
			}
		}
		public void Apply(Series iResultArray)
		{
			Apply(RArray[0], iResultArray);
		}
	}
}
