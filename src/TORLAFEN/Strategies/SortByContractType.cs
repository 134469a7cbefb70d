/*
 * Orders compound legs by their contract's Kind, with the nested Asc or Desc class choosing the
 * direction through ByPropertyBase.
 */
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	internal class SortByContractType : ByPropertyBase
	{
		internal class Implementation<TExecution> : ByPropertyBase.Implementation<TExecution, ContractKind> where TExecution : ISortExecution<ContractKind>, new()
		{
			protected override ContractKind GetKey<T>(T leg)
			{
				return leg.Contract.Kind;
			}
		}

		internal class Asc : Implementation<Asc<ContractKind>> { }
		internal class Desc : Implementation<Desc<ContractKind>> { }
	}
}
