/*
 * Declares the enumerations used by UI settings, bracket orders, P&L display, notifications and
 * schedules, and every member has an explicit value. AssetPolicyType serializes to XML under the
 * type name UIAssetClass. It and PnLShowMode are displayed through a localized enum converter.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
	[XmlType( "UIAssetClass" )]
	[TypeConverter( typeof( LocalizedEnumConverter ) )]
	public enum AssetPolicyType
	{
		Futures = 0,
		Forex = 1,
		Equity = 2,
		EquityOptions = 3,
		MutualFunds = 4,
		GTX = 5
	}

	/// <summary>
	/// Both equals Stop | Limit, so a value can be tested for each leg with a bitwise AND.
	/// </summary>
	[Flags]
	public enum BracketLegs
	{
		None = 0,
		Stop = 1,
		Limit = 2,
		Both = 3
	}

	public enum BracketPriceType
	{
		FactorInPoints = 0,
		FactorInCurrency = 1,
		ExactPrice = 2,
		FactorInTicks = 3
	}

	public enum BracketSide
	{
		BuyBracket = 0,
		SellBracket = 1
	}

	public enum BuySellButtonsShowStyle
	{
		Mkt = 0,
		BidAsk = 1,
		Both = 2,
		None = 3
	}

	public enum ExternalFilterMode
	{
		All = 0,
		Selected = 1,
		Filtered = 2,
		FilteredOrSelected = 3
	}

	public enum HighlightMethod
	{
		Outlining = 0,
		Cell = 1,
		None = 2
	}

	public enum NotificationType
	{
		WorkingOrders = 0,
		OpenPositions = 1,
		FilledOrders = 2,
		CanceledRejectedOrders = 3,
		PnL = 4
	}

	[TypeConverter( typeof( LocalizedEnumConverter ) )]
	public enum PnLShowMode
	{
		Currency = 0,
		Points = 1,
		Ticks = 2,
		Hide = 3
	}

	public enum PriceType
	{
		/// <summary>
		/// Ticks, Points and Currency give the unit of an offset.
		/// </summary>
		Ticks = 0,
		Points = 1,
		Currency = 2,
		// The price itself (a limit or stop level), not an offset.
		Limit = 3
	}

	public enum ResponseContentType
	{
		Unknown = 0,
		TradeIdeasResult = 1,
		ChartPatternResult = 2,
		PowerstatsResult = 3
	}

	public enum ScheduleKind
	{
		Period = 0,
		Daily = 1,
		Weekly = 2,
		Monthly = 3
	}
}
