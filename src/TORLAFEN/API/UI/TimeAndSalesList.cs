/*
 * Typed list holding the TrendTick rows of the time-and-sales view.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class TimeAndSalesList : ExtList<TrendTick>
	{
	}
}
