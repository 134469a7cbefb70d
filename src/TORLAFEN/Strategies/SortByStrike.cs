/*
 * Orders compound legs by their contract's Strike as a double key, with Asc or Desc choosing the
 * direction through ByPropertyBase.
 */
namespace TORLAFEN.Strategies
{
	internal class SortByStrike : ByPropertyBase
	{
		internal class Implementation<TExecution> : ByPropertyBase.Implementation<TExecution, double> where TExecution : ISortExecution<double>, new()
		{
			protected override double GetKey<T>(T leg)
			{
				return leg.Contract.Strike;
			}
		}

		internal class Asc : Implementation<Asc<double>> { }
		internal class Desc : Implementation<Desc<double>> { }
	}
}
