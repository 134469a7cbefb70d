using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	public interface IFirstSidesPolicy
	{
		/// <summary>
		/// The order sides listed here are the ones this policy allows.
		/// </summary>
		IEnumerable<OrderSide> AllowedSide { get; }
	}
}
