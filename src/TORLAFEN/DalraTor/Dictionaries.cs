/*
 * Plain enumerations used by this namespace; the message grid in TSMessageListView displays
 * ReportType and TSSide values directly as its Report and Side columns.
 */
using TORLAFEN.API;
using System.Diagnostics;

namespace TORLAFEN.DalraTor
{
	public enum AccountAssignment
	{
		Selected,
		Specific,
		Mapping
	}

	public enum TSSide
	{
		Buy,
		BuyToCover,
		Sell,
		SellShort
	}

	public enum SendMode
	{
		AsIs,
		MarketOnFilled,
		ConvertOnFilled
	}

	public enum LogLevel
	{
		Debug,
		Info,
		Error
	}

	public enum ReportType
	{
		Unknown,
		None,
		Test,
		Active,
		Filled,
		Cancelled,
		Replaced,
		Alert
	}
}
