/*
 * List view binding TrendTick rows, their list and their column view together.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class TimeAndSalesListView : ExtListView<TrendTick, TimeAndSalesList, TimeAndSalesView>
	{
	}
}
