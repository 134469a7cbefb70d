using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	public interface IContractKindPolicy
	{
		/// <summary>
		/// GetValues and IsValid both work in terms of ContractKind values.
		/// </summary>
		IEnumerable<ContractKind> GetValues { get; }
		bool IsValid(ContractKind kind);
	}
}
