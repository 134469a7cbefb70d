/*
 * Orders compound legs by their OrderSide, read from the leg itself rather than its contract, with
 * Asc or Desc choosing the direction through ByPropertyBase.
 */
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	internal class SortBySide : ByPropertyBase
	{
		internal class Implementation<TExecution> : ByPropertyBase.Implementation<TExecution, OrderSide> where TExecution : ISortExecution<OrderSide>, new()
		{
			protected override OrderSide GetKey<T>(T leg)
			{
				return leg.Side;
			}
		}

		internal class Asc : Implementation<Asc<OrderSide>> { }
		internal class Desc : Implementation<Desc<OrderSide>> { }
	}
}
