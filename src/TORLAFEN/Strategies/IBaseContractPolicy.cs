using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Checks a leg against the first leg; GetRule gives that rule as text.
	/// </summary>
	public interface IBaseContractPolicy
	{
		bool IsValid(ICompoundLeg firstLeg, ICompoundLeg thisLeg);
		IEnumerable<string> GetRule(int myIndex, int refLegIndex);
	}
}
