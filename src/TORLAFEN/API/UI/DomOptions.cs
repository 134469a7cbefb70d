using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.Strategy;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI {
	[XmlSerializable]
	public class DomOptions: ICloneable {
		/// <summary>
		/// Initializes a new instance of the <see cref="DomOptions"/> class.
		/// </summary>
		public DomOptions() { }

		/// <summary>
		/// MinValue marks options that were never stamped. Get uses this to decide between stamping
		/// a new time and refreshing common options.
		/// </summary>
		public DateTime CreationTime = DateTime.MinValue;
		/// <summary>
		/// MaxValue means no expiry. CheckExpired treats it as expired for per-symbol entries.
		/// </summary>
		public DateTime ExpirationDate = DateTime.MaxValue;

		#region Common Options

		/// <summary>
		/// Gets or sets a value indicating whether options panel visibility.
		/// </summary>
		/// <value><c>true</c> if options are visible; otherwise, <c>false</c>.</value>
		[DefaultValue(false)]
		public bool OptionsVisible;
		/// <summary>
		/// Gets or sets a value indicating whether flag panel visibility.
		/// </summary>
		/// <value><c>true</c> if flags are visible; otherwise, <c>false</c>.</value>
		[DefaultValue(false)]
		public bool FlagsVisible;
		/// <summary>
		/// Gets or sets a value indicating whether stop panel visibility.
		/// </summary>
		/// <value><c>true</c> if stops are visible; otherwise, <c>false</c>.</value>
		[DefaultValue(false)]
		public bool StopsVisible;
		/// <summary>
		/// Gets or sets a value indicating whether bracket panel visibility.
		/// </summary>
		/// <value><c>true</c> if brackets are visible; otherwise, <c>false</c>.</value>
		[DefaultValue(false)]
		public bool BracketsVisible;

		/// <summary>
		/// Gets or sets a value indicating whether to automatically sum viewed and ladder order quantities.
		/// </summary>
		/// <value><c>true</c> to auto-sum; <c>false</c> to show individual quantities.</value>
		[DefaultValue(false)]
		[CommonOption]
		public bool AutoSum;
		/// <summary>
		/// Gets or sets a value indicating whether to display open PnL on the book.
		/// </summary>
		/// <value><c>true</c> to show open PnL; <c>false</c> otherwise.</value>
		[DefaultValue(false)]
		[CommonOption]
		public bool OpenPnL;
		/// <summary>
		/// Gets or sets a value indicating whether to return open PnL in currency value (default ticks).
		/// </summary>
		/// <value><c>true</c> for currency; <c>false</c> for ticks.</value>
		[DefaultValue(false)]
		[CommonOption]
		public bool CurrencyPnL;
		/// <summary>
		/// Gets or sets a value indicating whether STP LMT is activated.
		/// </summary>
		[DefaultValue(false)]
		public bool STPLMT;
		/// <summary>
		/// Gets or sets STP LMT factor.
		/// </summary>
		[DefaultValue(0.0)]
		public double STPLMTFactor;
		/// <summary>
		/// Auto Center Price
		/// </summary>
		[DefaultValue(false)]
		[CommonOption]
		public bool AutoCenterPrice;
		/// <summary>
		/// Cumulative Last Volume
		/// </summary>
		[DefaultValue(false)]
		public bool ShowCumLastVol;
		[DefaultValue(BracketPriceType.FactorInPoints)]
		public BracketPriceType STPLMTPriceType;
		[DefaultValue(0.0)]
		public double BreakevenFactor;
		[DefaultValue(BracketPriceType.FactorInPoints)]
		public BracketPriceType BreakevenType;
		[DefaultValue(false)]
		[CommonOption]
		public bool ShowBreakeven;
		/// <summary>
		/// Gets or sets a value indicating whether switch left-right click orders on DOM book.
		/// </summary>
		/// <value>
		///    <c>true</c> if switch; otherwise, <c>false</c>.
		/// </value>
		[DefaultValue(false)]
		[CommonOption]
		public bool SwitchPriceClickButtons;
		/// <summary>
		/// Show Position Time
		/// </summary>
		[DefaultValue(false)]
		[CommonOption]
		public bool ShowPositionTime;
		/// <summary>
		/// Show/Hide Buy-Sell buttons in ladder view mode
		/// </summary>
		[DefaultValue(BuySellButtonsShowStyle.Mkt)]
		[CommonOption]
		public BuySellButtonsShowStyle BuySellButtonsShowStyle;
		/// <summary>
		/// Gets or sets (Order Flag) Market Order to which flags need to be released.
		/// </summary>
		[DefaultValue(OrderFlags.None)]
		public OrderFlags Flags;

		public Rectangle Bounds;

		[DefaultValue(false)]
		public bool CheckedStrategy;
		[DefaultValue(false)]
		public bool MIT;
		[DefaultValue(false)]
		public bool VBS;
		[DefaultValue(false)]
		public bool TrailingStop;
		[DefaultValue(0.0)]
		public double TrailingStopDelta;
		[DefaultValue(false)]
		public bool Iceberg;
		
		/// <summary>
		/// Gets or sets how PnL should be shown: in currency or in ticks.
		/// </summary>
		[DefaultValue(PnLShowMode.Currency)]
		[CommonOption]
		public PnLShowMode PnLShowMode;
		/// <summary>
		/// Gets or sets whether or not PnL is shown in single column.
		/// </summary>
		[DefaultValue(false)]
		[CommonOption]
		public bool ShowPnLColumn;

		/// <summary>
		/// Gets or sets a value indicating whether scale out.
		/// </summary>
		/// <value>
		///   <c>true</c> if scale out; otherwise, <c>false</c>.
		/// </value>
		[DefaultValue(false)]
		[CommonOption]
		public bool ScaleOut;

		/// <summary>
		/// Gets or sets a value indicating whether scale in.
		/// </summary>
		/// <value>
		///   <c>true</c> if scale in; otherwise, <c>false</c>.
		/// </value>
		[DefaultValue(false)]
		[CommonOption]
		public bool ScaleIn;

		[DefaultValue(false)]
		[CommonOption]
		public bool AllowShowBidAskHistogram;

		[DefaultValue(false)]
		[CommonOption]
		public bool HighlightLastPrice;
		
		[DefaultValue(false)]
		[CommonOption]
		public bool HistogramReflect;

		[DefaultValue(true)]
		[CommonOption]
		public bool ShowHistogram = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool AllowShowVolumeHistogram = true;
		/// <summary>
		/// Derived and not serialized: the master ShowHistogram switch gates both histogram kinds.
		/// </summary>
		[XmlIgnore]
		public bool ShowVolumeHistogram {
			get {
				return ShowHistogram && AllowShowVolumeHistogram;
			}
		}
		[DefaultValue(true)]
		[CommonOption]
		public bool ShowVolumeHistogramNumbers = true;
		[XmlIgnore]
		public bool ShowBidAskHistogram {
			get {
				return ShowHistogram && AllowShowBidAskHistogram;
			}
		}

		[CommonOption]
		public StoredColor VolumeHistogramColor = new StoredColor(Color.Blue);
		[CommonOption]
		public StoredColor VolumeHistogramTextColor = new StoredColor(Color.White);
		[CommonOption]
		public StoredColor VolumeHistogramBackgroundColor = new StoredColor(Color.Black);
		[DefaultValue(HistogramPosition.Right)]
		[CommonOption]
		public HistogramPosition HistogramPosition = HistogramPosition.Right;

		[DefaultValue(false)]
		[CommonOption]
		public bool ShowTotalHistogram;
		#endregion

		[DefaultValue(false)]
		public bool XxxEnable;
		[DefaultValue(OrderType.Market)]
		public OrderType XxxType = OrderType.Market;
		[DefaultValue(false)]
		public bool XxxShow;
		[DefaultValue(1.5)]
		public double XxxBuyFactor = 1.5;
		[DefaultValue(1.5)]
		public double XxxSellFactor = 1.5;
		[DefaultValue(1.0)]
		public double XxxTargetProfit = 1;
		[DefaultValue(1.0)]
		public double XxxTargetStopLoss = 1;
		[DefaultValue(BracketPriceType.FactorInPoints)]
		public BracketPriceType XxxPriceType;
		[DefaultValue(0.0)]
		public double XxxStopLimitFactor;
		public bool XxxReleaseTimeEnabled;
		public DateTime XxxCancelRelatedTime = Version.MaximumEnd;
		public DateTime XxxReleaseRelatedTime = Version.MinimumStart;
		/// <summary>
		/// Release and cancel times apply only while Xxx is disabled.
		/// </summary>
		public bool OrderReleaseCancelTimesEnabled {
			get { return !XxxEnable; }
		}
		public BracketOption BuyBracket = new BracketOption(BracketLegs.None, 1, 1, BracketPriceType.FactorInPoints);
		public BracketOption SellBracket = new BracketOption(BracketLegs.None, 1, 1, BracketPriceType.FactorInPoints);

		[DefaultValue("")]
		public string StartupAccount = string.Empty;
		[DefaultValue("")]
		public string StartupContract = string.Empty;
		[DefaultValue("")]
		public string StartupBaseContract = string.Empty;
		[DefaultValue("")]
		public string UsedStrategy = string.Empty;
		[DefaultValue(300)]
		public int VBSVolume = 300;
		[DefaultValue(1)]
		public int DripQty = 1;
		[DefaultValue(-1)]
		public int LaunchPosition = -1;
		[DefaultValue(-1)]
		public int CurrentQuantity = -1;
		[DefaultValue(-1)]
		public int CurrentScaleQuantity = -1;
		[DefaultValue(true)]
		public bool AllowEntireBracketModification = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool PriceAlertEnable = true;
		public int[] NumPadNumbers = new int[] { 1, 2, 3, 4, 5, 10, 15, 20, 50 };
		[DefaultValue(true)]
		[CommonOption]
		public bool OrderStats = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool PosPrice = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool ShowHint = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool ShowLastVolume = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool CancelWOonExitAll = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool CancelWOonReverse = true;
		[DefaultValue(true)]
		[CommonOption]
		public bool AllowLimitAboveMkt = true;
		[CommonOption]
		public StoredFont GridFont = new StoredFont("Microsoft Sans Serif", 8);
		[CommonOption]
		public StoredFont LadderFont = new StoredFont("Microsoft Sans Serif", 8);
		[CommonOption]
		public DOMColors Colors = new DOMColors();
		public DateTime OrderCancelRelatedTime = Version.MaximumEnd;
		public DateTime OrderReleaseRelatedTime = Version.MinimumStart;

		[DefaultValue(ScaleStrategy.ScaleMode.Nearest)]
		[CommonOption]
		public ScaleStrategy.ScaleMode ScaleOut_Stop = ScaleStrategy.ScaleMode.Nearest;
		[DefaultValue(ScaleStrategy.ScaleMode.Nearest)]
		[CommonOption]
		public ScaleStrategy.ScaleMode ScaleOut_Limit = ScaleStrategy.ScaleMode.Nearest;
		[DefaultValue(ScaleStrategy.ScaleMode.Nearest)]
		[CommonOption]
		public ScaleStrategy.ScaleMode ScaleIn_Stop = ScaleStrategy.ScaleMode.Nearest;
		[DefaultValue(ScaleStrategy.ScaleMode.Nearest)]
		[CommonOption]
		public ScaleStrategy.ScaleMode ScaleIn_Limit = ScaleStrategy.ScaleMode.Nearest;

		[DefaultValue(false)]
		[CommonOption]
		public bool HotQtyEntry;

		[DefaultValue(OSOGroupingMethod.NoGrouping)]
		public OSOGroupingMethod OSOGroupingMethod;

		/// <summary>
		/// MemberwiseClone is shallow. Fonts and colors are cloned so instances do not share them.
		/// NumPadNumbers, StoredColor fields and other reference fields stay shared with the
		/// source. Strings are immutable, so the reassignments of the Startup fields only repeat
		/// the copy.
		/// </summary>
		public object Clone() {
			var result = (DomOptions)MemberwiseClone();
			result.GridFont = GridFont.Clone();
			result.LadderFont = LadderFont.Clone();
			result.Colors = Colors.Clone();
			result.StartupAccount = StartupAccount;
			result.StartupContract = StartupContract;
			result.StartupBaseContract = StartupBaseContract;
			return result;
		}

		/// <summary>
		/// Copies every public instance field marked [CommonOption] from fromOptions. Reference
		/// fields other than string are cloned through a public Clone method when they have one, so
		/// fonts and colors are not shared between instances. Fields without Clone are copied by
		/// reference.
		/// </summary>
		public void FillCommonOptions(DomOptions fromOptions) {
			foreach (var field in typeof(DomOptions).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (field.GetCustomAttributes(typeof(CommonOption), false).Length == 0) continue;
				var type = field.FieldType;
				var value = field.GetValue(fromOptions);
				if (!type.IsValueType && type != typeof(string)) {
					var cloneMethod = field.FieldType.GetMethod("Clone");
					if (cloneMethod != null) {
						value = cloneMethod.Invoke(value, null);
					}
				}
				field.SetValue(this, value);
			}
		}

		#region Storage
		private const string ChartsPrefix = "Chart_";
		public static DomOptions Get(string symbol, bool chart) {
			return Get(symbol, chart, DateTime.MaxValue);
		}

		/// <summary>
		/// Resolution order: stored options for this symbol and mode, then base-contract options,
		/// then the other mode (table vs chart) for the symbol and its base, then the site-wide
		/// default. A stored entry counts as found only when StartupContract is non-empty.
		/// </summary>
		public static DomOptions Get(string symbol, bool chart, DateTime expDate) {
			// Get from product specific options
			var res = UIGlobal.Storage.Get<DomOptions>((chart ? ChartsPrefix : "") + symbol, expDate.ToUniversalTime());
			// If expired, take from base contract
			if (res.ExpirationDate > DateTime.Now && res.StartupContract == string.Empty)
				res = GetBase(symbol, chart);
			// If we still didn't get anything, reuse options from table or chart in order to minimize GUI
			if (res.StartupContract == string.Empty) {
				res = UIGlobal.Storage.Get<DomOptions>((!chart ? ChartsPrefix : "") + symbol, expDate.ToUniversalTime());
				// If we still didn't get anything, lookup base contract options for another mode
				if (res.StartupContract == string.Empty)
					res = GetBase(symbol, !chart);
				// If we reused table then clear visibility flags
				if (res.StartupContract != string.Empty && !chart) {
					// Panel visibility is reset to site defaults only when a chart entry is reused
					// for a table, so a table does not open with panels shown by chart settings.
					res.FlagsVisible = Global.GlobalConfig.DefaultDomOptions.FlagsVisible;
					res.BracketsVisible = Global.GlobalConfig.DefaultDomOptions.BracketsVisible;
					res.OptionsVisible = Global.GlobalConfig.DefaultDomOptions.OptionsVisible;
					res.StopsVisible = Global.GlobalConfig.DefaultDomOptions.StopsVisible;
				}
			}
			// We didn't get options for product and base product, so we want to take site-wide default
			if (res.StartupContract == string.Empty) {
				res = Global.GlobalConfig.DefaultDomOptions.Clone() as DomOptions;
				res.StartupContract = symbol;
			} else {
				// The result is always a clone, so later edits never alter the instance held by
				// storage or by the global defaults.
				res = res.Clone() as DomOptions;
			}
			// Always true at this point, so every lookup rewrites StartupContract to the requested
			// symbol and persists it under both the symbol key and the base key.
			if (res.StartupContract != string.Empty) {
				res.StartupContract = symbol;
				Set(res, chart); //memorize last symbol
			}
			// Options created before the current NewDomOptions template get its [CommonOption]
			// fields copied in. Otherwise CreationTime is stamped now, which also covers fresh
			// defaults whose CreationTime is MinValue.
			if (res.CreationTime != DateTime.MinValue && Global.GlobalConfig.NewDomOptions != null && res.CreationTime < Global.GlobalConfig.NewDomOptions.CreationTime)
				res.FillCommonOptions(Global.GlobalConfig.NewDomOptions);
			else
				res.CreationTime = DateTime.Now;
			return res;
		}

		private static DomOptions GetBase(string symbol, bool chart) {
			return UIGlobal.Storage.Get<DomOptions>("Base_" + (chart ? ChartsPrefix : "") + API.BaseContract.GetBaseNameBySymbol(symbol));
		}

		/// <summary>
		/// Writes two entries: a per-symbol one that expires at ExpirationDate, and a base-contract
		/// one shared by all symbols of that base. The base copy has CreationTime reset to
		/// MinValue, so reading it through Get stamps a fresh time and it is never refreshed from
		/// NewDomOptions.
		/// </summary>
		public static void Set(DomOptions options, bool chart) {
			UIGlobal.Storage.Set((chart ? ChartsPrefix : "") + options.StartupContract, options.Clone() as DomOptions, options.ExpirationDate.ToUniversalTime());
			var baseOptions = options.Clone() as DomOptions;
			baseOptions.CreationTime = DateTime.MinValue;
			UIGlobal.Storage.Set("Base_" + (chart ? ChartsPrefix : "") + API.BaseContract.GetBaseNameBySymbol(options.StartupContract), baseOptions);
		}

		/// <summary>
		/// Decides whether a stored entry should be treated as expired. Base entries are kept
		/// unless the name starts with "Base_O" or "Base_Chart_O" and contains " P" or " C". Symbol
		/// entries are expired when they never expire (MaxValue) or when their expiration is more
		/// than 7 days before today.
		/// </summary>
		public static bool CheckExpired(DomOptions domOptions, string name) {
			if (name.StartsWith("Base_")) {
				// Manage silly option options :(
				if (name.StartsWith("Base_O") || name.StartsWith("Base_Chart_O"))
					if (name.IndexOf(" P") > -1 || name.IndexOf(" C") > -1)
						return true;
				return false;
			}
			return (domOptions.ExpirationDate == DateTime.MaxValue) || 
				(domOptions.ExpirationDate < DateTime.Today.AddDays(-7));
		}
		#endregion

		/// <summary>
		/// Gets the order cancel time.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns></returns>
		public static DateTime GetOrderCancelTime(DomOptions options) {
			// A null options object or an unset cancel time yields MaximumEnd, meaning no cancel.
			// The date comes from the release time when no flags are set, otherwise from the
			// cancel time. It is clamped to today, and the cancel time-of-day is then applied.
			// Example: cancel 15:30 dated yesterday gives today 15:30.
			if (options == null || options.OrderCancelRelatedTime == Version.MaximumEnd)
				return Version.MaximumEnd;
			var date = (options.Flags == OrderFlags.None ? options.OrderReleaseRelatedTime : options.OrderCancelRelatedTime).Date;
			if (date < System.DateTime.Today)
				date = System.DateTime.Today;
			return date.Add(options.OrderCancelRelatedTime.TimeOfDay);
		}
	}

	public struct BracketOption {
		[DefaultValue(BracketLegs.None)]
		public BracketLegs Legs;
		[DefaultValue(0.0)]
		public double StopFactor;
		[DefaultValue(0.0)]
		public double LimitFactor;
		[DefaultValue(BracketPriceType.FactorInPoints)]
		public BracketPriceType PriceType;

		public BracketOption(BracketLegs legs, double stp, double lmt, BracketPriceType priceViewType) {
			Legs = legs;
			StopFactor = stp;
			LimitFactor = lmt;
			PriceType = priceViewType;
		}
	}

	public class PhantomCell: DOMListBox.IDrawable {
		private int _qty;

		public PhantomCell(int qty) {
			_qty = qty;
		}
		/// <summary>
		/// Accumulates into the stored quantity and returns the new total.
		/// </summary>
		public int Add(int qty) {
			return _qty += qty;
		}

		/// <summary>
		/// The text is drawn at 80% of the cell font. Positive quantities sit top-left and others
		/// bottom-right, and the sign is always shown as "+" with the absolute value.
		/// </summary>
		public void Draw(DOMListBox list, Graphics g, Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX) {
			var smallFont = new Font(font.FontFamily, (float)(font.Size * 0.8), font.Style);
			var cornerFormat = new StringFormat(format) { 
				Alignment = _qty > 0 ? StringAlignment.Near : StringAlignment.Far,
				LineAlignment = _qty > 0 ? StringAlignment.Near : StringAlignment.Far
			};
			g.DrawString(string.Format("+{0}", Math.Abs(_qty)), smallFont, brush, rect, cornerFormat);
		}
	}

	public class HistCell: DOMListBox.IDrawable {
		private readonly int _max;
		/// <summary>
		/// Text width reserved beside the bar. It is zero when numbers are hidden.
		/// </summary>
		private readonly int _fontWidth;
		private readonly int _dir;
		private readonly StringAlignment _textAlign;
		private readonly Brush _histBrush;
		private readonly Brush _textBrush;
		private readonly Brush _backgroundBrush;
		private readonly bool _showNumbers;

		public int Value { get; set; }
		public HistCell(int value, int max, int dir, StringAlignment textAlign, Brush histBrush, Brush textBrush, Brush backgroundBrush, int fwidth, bool showNumbers) {
			Value = value;
			_max = max;
			_dir = dir;
			// Without numbers, no width is reserved for text.
			_fontWidth = showNumbers ? fwidth : 0;
			_textAlign = textAlign;
			_histBrush = histBrush;
			_textBrush = textBrush;
			_backgroundBrush = backgroundBrush;
			_showNumbers = showNumbers;
		}

		/// <summary>
		/// The bar length is proportional to Value/_max within the cell. Room for the text is
		/// reserved only when the cell is wider than twice the text width. A _max of 0 draws a full
		/// bar. Example: width 100, _fontWidth 30, Value 5, _max 10 gives a bar of 35.
		/// </summary>
		public void Draw(DOMListBox list, Graphics g, Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX) {
			var width = rect.Width - (rect.Width > _fontWidth * 2 ? _fontWidth : 0);
			var w = _max == 0 ? width : (int)(width * ((double)Value / _max));
			if (_backgroundBrush != null) {
				g.FillRectangle(_backgroundBrush, rect);
			}
			var rect2 = rect;
			rect2.Width = w;
			// A negative direction anchors the bar to the right edge.
			if (_dir < 0)
				rect2.X += rect.Width - w;
			g.FillRectangle(_histBrush, rect2);
			if (_showNumbers) {
				// A new format is created instead of changing the caller's shared StringFormat.
				// The new format keeps only the alignment.
				if (format.Alignment != _textAlign)
					format = new StringFormat {
						Alignment = _textAlign
					};
				g.DrawString(Value.ToString(), font, _textBrush, rect, format);
			}
		}
	}
}
