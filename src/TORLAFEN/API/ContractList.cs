using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>Contracts by symbol, by ID or by key (the session's, or a lookup's answer).</summary>
	public class ContractList : NamedList<Contract>
	{
		public Contract this[ContractKey key]
		{
			get { return this[key.ContractID]; }
		}

		/// <summary>The contract of the ID, null when the list holds none.</summary>
		public Contract GetContract(int id)
		{
			return this[id];
		}
	}
}
