/*
 * Choices for TradingChartConfig.ShowOrders, where TradingMode is the default.
 */
namespace TORLAFEN.API.UI.Chart
{
	public enum ShowTracedOrdersMode
	{
		None,
		TradingMode,
		Always
	}
}
