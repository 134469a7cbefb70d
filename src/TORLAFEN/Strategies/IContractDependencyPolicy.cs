using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	public interface IContractDependencyPolicy
	{
		/// <summary>
		/// Checks the leg at index within legs; invalidLegs collects results keyed by int.
		/// </summary>
		bool IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg;
		IEnumerable<LegDescription> Describe(LegDescription[] descriptions, int index);
		IEnumerable<LegDetails> GetDetails(LegDetails[] details, int index);
		ILegReference GetLegReference();
		IStrikeDependencyPolicy GetStrikeDependencyPolicy();
	}
}
