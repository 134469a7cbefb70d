using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	public interface IStrikeDependencyPolicy
	{
		bool IsValid(ICompoundLeg legReference, ICompoundLeg leg);
		/// <summary>
		/// Indices are 0-based; StrikeDependencyPolicy.Base prints them 1-based in rule texts.
		/// </summary>
		IEnumerable<string> GetRule(int myIndex, int refLegIndex);
		IEnumerable<PolicyDetails> GetDetails(int myIndex, int refLegIndex);
	}
}
