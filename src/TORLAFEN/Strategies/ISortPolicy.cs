using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	public interface ISortPolicy
	{
		/// <summary>
		/// Returns the same legs in the policy's order; any ICompoundLeg type passes through.
		/// </summary>
		IEnumerable<T> Sort<T>(IEnumerable<T> legs) where T : ICompoundLeg;
	}
}
