using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>Contracts by symbol, by ID or by key.</summary>
	public class ContractList : NamedList<Contract>
	{
		public Contract this[ContractKey key]
		{
			get { return this[key.ContractID]; }
		}

		public Contract GetContract(int id)
		{
			return this[id];
		}
	}
}
