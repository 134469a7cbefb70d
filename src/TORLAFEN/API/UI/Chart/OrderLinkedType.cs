/*
 * Three link kinds for an order: Main, TakeProfit and StopLoss.
 */
namespace TORLAFEN.API.UI.Chart
{
	public enum OrderLinkedType
	{
		Main, 
		TakeProfit,
		StopLoss
	}
}
