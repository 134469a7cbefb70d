/*
 * Orders compound legs by their contract's boolean Put flag, with Asc or Desc choosing the
 * direction through ByPropertyBase.
 */
namespace TORLAFEN.Strategies
{
	internal class SortByOptionType : ByPropertyBase
	{
		internal class Implementation<TExecution> : ByPropertyBase.Implementation<TExecution, bool> where TExecution : ISortExecution<bool>, new()
		{
			protected override bool GetKey<T>(T leg)
			{
				return leg.Contract.Put;
			}
		}

		internal class Asc : Implementation<Asc<bool>> { }
		internal class Desc : Implementation<Desc<bool>> { }
	}
}
