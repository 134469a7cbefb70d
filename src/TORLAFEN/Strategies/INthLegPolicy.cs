using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	public interface INthLegPolicy
	{
		/// <summary>
		/// True for an empty leg slot (NoLeg), which takes no part in validation.
		/// </summary>
		bool ShouldBeSkipped { get; }

		LegValidationResult IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg;
		IEnumerable<LegDescription> Describe(LegDescription[] descriptions);
		IEnumerable<LegDetails> GetDetails(LegDetails[] details);
		IContractDependencyPolicy GetContractDependencyPolicy();
		IQtyDependencyPolicy GetQtyDependencyPolicy();
		ISideDependencyPolicy GetSideDependencyPolicy();
	}
}
