using System;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// The contract fields that leg rules compare; Put is false for a call.
	/// </summary>
	public interface IContract
	{
		int ID { get; }
		string BaseSymbol { get; }
		string UnderlyingBaseSymbol { get; }
		ContractKind Kind { get; }
		DateTime ExpirationDate { get; }
		int ExpirationMonth { get; }
		bool Put { get; }
		double Strike { get; }
		double TickSize { get; }
	}
}
