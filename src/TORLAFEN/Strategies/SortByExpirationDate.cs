/*
 * Orders compound legs by their contract's ExpirationMonth as an int key, with Asc or Desc
 * choosing the direction through ByPropertyBase.
 */
namespace TORLAFEN.Strategies
{
	internal class SortByExpirationDate : ByPropertyBase
	{
		internal class Implementation<TExecution> : ByPropertyBase.Implementation<TExecution, int> where TExecution : ISortExecution<int>, new()
		{
			protected override int GetKey<T>(T leg)
			{
				return leg.Contract.ExpirationMonth;
			}
		}

		internal class Asc : Implementation<Asc<int>> { }
		internal class Desc : Implementation<Desc<int>> { }
	}
}
