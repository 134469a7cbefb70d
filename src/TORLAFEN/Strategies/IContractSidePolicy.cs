using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	public interface IContractSidePolicy
	{
		/// <summary>
		/// GetValues and IsValid both work in terms of OrderSide values.
		/// </summary>
		IEnumerable<OrderSide> GetValues { get; }
		bool IsValid(OrderSide side);
	}
}
