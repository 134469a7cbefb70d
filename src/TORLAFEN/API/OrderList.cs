/*
 * Keeps a list of orders, each keyed by its order's ID.
 */
namespace TORLAFEN.API
{
	public class OrderList : IDList<Order>
	{
		protected override int GetID(Order item)
		{
			return item.ID;
		}
	}
}
