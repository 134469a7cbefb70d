/*
 * Holds the chart's trade-mode settings: order fonts, buy and sell colors, line styles, held-order
 * opacity, when orders are shown, modify and stop limits in ticks, trade and average-position
 * lines, default quantity and crosshair hiding. Each setter stores a new value and raises Changed
 * only when it differs from the current one, so assigning the same value again raises nothing. A
 * few setters drop or clamp out-of-range values without error. The Description, DisplayName,
 * Category, DefaultValue and TypeConverter attributes describe each property for a property grid.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using TORLAFEN.UI;
using TORLAFEN.Chart.Controls;

namespace TORLAFEN.API.UI.Chart
{
	[XmlSerializable]
	public class TradingChartConfig
	{
		/// <summary>
		/// Raised after a property takes a new value, with this config as the sender and empty
		/// event args.
		/// </summary>
		public event System.EventHandler Changed;

		private void RaiseChanged()
		{
			if (Changed!=null)
				Changed(this, System.EventArgs.Empty);
		}

		[
		Description("Font of orders"),
		DisplayName("Order Font"),
		Category("Appearance")
		]
		public StoredFont OrderFont
		{
			get { return _OrderFont; }
			set
			{
				if (_OrderFont!=value)
				{
					_OrderFont=value;
					RaiseChanged();
				}
			}
		}
		
		[
		Description("Font of order hints"),
		DisplayName("Order Hint Font"),
		Category("Appearance")
		]
		public StoredFont OrderHintFont
		{
			get { return _OrderHintFont; }
			set
			{
				if (_OrderHintFont!=value)
				{
					_OrderHintFont=value;
					RaiseChanged();
				}
			}
		}
		
		/// <summary>
		/// Both fonts start as fresh StoredFont instances, so their getters return null only after
		/// null is assigned.
		/// </summary>
		private StoredFont _OrderHintFont = new StoredFont();
		
		private StoredFont _OrderFont = new StoredFont();
		
		[
		Description("Color of sell orders"),
		DisplayName("Sell Color"),
		Category("Appearance"),
		DefaultValue(typeof(StoredColor), "Red")
		]
		public StoredColor SellColor
		{
			get { return _SellColor; }
			set
			{
				if (_SellColor!=value)
				{
					_SellColor=value;
					RaiseChanged();
				}
			}
		}
		
		private StoredColor _SellColor = new StoredColor(Color.Red);

		[
		Description("Color of buy orders"),
		DisplayName("Buy Color"),
		Category("Appearance"),
		DefaultValue(typeof(StoredColor), "Green")
		]
		public StoredColor BuyColor
		{
			get { return _BuyColor; }
			set
			{
				if (_BuyColor!=value)
				{
					_BuyColor=value;
					RaiseChanged();
				}
			}
		}
		
		private StoredColor _BuyColor = new StoredColor(Color.Green);
		
		[
		Description("Line style of STOP orders"),
		DisplayName("Stop Line Style"),
		Category("Appearance"),
		DefaultValue(DashStyle.Solid),
		TypeConverter(typeof(DashStyleConverter))
		]
		public DashStyle StopStyle
		{
			get { return _StopStyle; }
			set
			{
				if (_StopStyle!=value)
				{
					_StopStyle=value;
					RaiseChanged();
				}
			}
		}
		/// <summary>
		/// This field has no initializer, so it starts at default(DashStyle), which is Solid,
		/// matching its DefaultValue attribute.
		/// </summary>
		private DashStyle _StopStyle;
		
		[
		Description("Line style of STOP orders"),
		DisplayName("Opacity of Held Orders, 0..100"),
		Category("Appearance"),
		DefaultValue(50)
		]
		public int HeldOpacity
		{
			get { return _HeldOpacity; }
			set
			{
				// Values outside 0..100 are ignored without raising Changed; for example, 150
				// leaves the current value in place.
				if ((_HeldOpacity!=value)&&(0<=value)&&(value<=100))
				{
					_HeldOpacity=value;
					RaiseChanged();
				}
			}
		}
		private int _HeldOpacity=50;
		
		[
		DisplayName("Show Orders"),
		Description("Controls when to show Trade Mode orders"),
		DefaultValue(ShowTracedOrdersMode.TradingMode),
		Category("Orders"),
		]
		public ShowTracedOrdersMode ShowOrders
		{
			get { return _ShowOrders; }
			set
			{
				if (_ShowOrders!=value)
				{
					_ShowOrders=value;
					RaiseChanged();
				}
			}
		}
		private ShowTracedOrdersMode _ShowOrders=ShowTracedOrdersMode.TradingMode;
		
		[
		DisplayName("Auto-Zoom Orders on the Chart"),
		Category("Orders")
		]
		public bool AutoZoomOrders
		{
			get { return _AutoZoomOrders; }
			set
			{
				if (_AutoZoomOrders!=value)
				{
					_AutoZoomOrders=value;
					RaiseChanged();
				}
			}
		}
		private bool _AutoZoomOrders=true;

		[
		Description("Controls the maximum of price modifications that can be performed by Traced Orders tool without confirmation"),
		DisplayName("Safe Traced Modify, ticks"),
		Category("Orders"),
		DefaultValue(3),
		]
		public int SafeModifyTicks
		{
			get { return _SafeModifyTicks; }
			set
			{
				if (_SafeModifyTicks!=value)
				{
					// Zero or a negative value is stored as 1, so setting -5 stores 1.
					if (value<=0)
						value=1;
					_SafeModifyTicks=value;
					RaiseChanged();
				}
			}
		}
		private int _SafeModifyTicks=3;
		
		[
		Description("Describes a sensitivity of STOP order placement: STOP order will be able " +
		 "for placement, if its price is more/less than the Last price on a selected number of ticks"
		),
		 DisplayName("Stop Offset, ticks"),
		 Category("Orders"),
		 DefaultValue(2)
		]
		 public int StopOffset
		{
			get { return _StopOffset; }
			set
			{
				// Zero and negative values are ignored, so together with the initial 2 the offset
				// always stays at least 1.
				if ((_StopOffset!=value)&&(value>0))
				{
					_StopOffset=value;
					RaiseChanged();
				}
			}
		}
		private int _StopOffset=2;
		
		[
		Description("Color of trade line"),
		Category("Trade line"),
		DisplayName("Color"),
		DefaultValue(typeof(StoredColor), "Blue")
		]
		public StoredColor TradeLineColor
		{
			get { return _TradeLineColor; }
			set
			{
				if (_TradeLineColor!=value)
				{
					_TradeLineColor=value;
					RaiseChanged();
				}
			}
		}
		/// <summary>
		/// Color.Blue becomes a StoredColor here through an implicit conversion.
		/// </summary>
		private StoredColor _TradeLineColor=Color.Blue;
		
		[
		Description("Style of Average Position line"),
		Category("Avg. Position"),
		DisplayName("Style"),
		DefaultValue(DashStyle.Dash),
		TypeConverter(typeof(DashStyleConverter))
		]
		public DashStyle AvgPriceStyle
		{
			get { return _AvgPriceStyle; }
			set
			{
				if (_AvgPriceStyle!=value)
				{
					_AvgPriceStyle=value;
					RaiseChanged();
				}
			}
		}
		private DashStyle _AvgPriceStyle=DashStyle.Dash;
		
		[
		Description("Indicates whether the Average Position line is displayed on the chart"),
		Category("Avg. Position"),
		DisplayName("Visible"),
		DefaultValue(true),
		TypeConverter(typeof(BoolOnOffConverter))
		]
		public bool AvgPriceVisible
		{
			get { return _AvgPriceVisible; }
			set
			{
				if (_AvgPriceVisible!=value)
				{
					_AvgPriceVisible=value;
					RaiseChanged();
				}
			}
		}
		private bool _AvgPriceVisible=true;
		
		/// <summary>
		/// Browsable(false) keeps this out of a property grid, but setting it still raises Changed.
		/// </summary>
		[
		Browsable(false),
		DefaultValue(1)
		]
		public int DefaultQuantity
		{
			get { return _DefaultQuantity; }
			set
			{
				// Zero is accepted, while negative values are ignored.
				if ((_DefaultQuantity!=value)&&(value>-1))
				{
					_DefaultQuantity=value;
					RaiseChanged();
				}
			}
		}
		private int _DefaultQuantity=1;		

		[
		DisplayName("Hide Crosshair"),
		Description("Hide Crosshair on switching to Trade Mode"),
		DefaultValue(true),
		TypeConverter(typeof(BoolOnOffConverter))
		]
		public bool HideCrosshair
		{
			get { return _HideCrosshair; }
			set
			{
				if (_HideCrosshair!=value)
				{
					_HideCrosshair=value;
					RaiseChanged();
				}
			}
		}
		private bool _HideCrosshair=true;
		
		/// <summary>
		/// Returns fixed text, so every instance reads as "Trade Mode" wherever ToString is used.
		/// </summary>
		public override string ToString()
		{
			return "Trade Mode";
		}
		
	}
}
