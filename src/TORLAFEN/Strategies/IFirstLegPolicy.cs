using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	public interface IFirstLegPolicy
	{
		/// <summary>
		/// Checks a leg with no reference leg, so Describe and GetDetails take no index.
		/// </summary>
		LegValidationResult IsValid(ICompoundLeg leg);
		IEnumerable<LegDescription> Describe();
		IEnumerable<LegDetails> GetDetails();
	}
}
