/*
 * Wraps the policy for one leg after the first, passing validation, description, details and the
 * dependency-policy getters straight through, and adds suggested values on top. The constructor
 * builds suggestion wrappers over the leg's quantity and contract dependencies once.
 * UpdateSuggestedValues then drives both wrappers for a leg, using the leg array, the leg's index
 * and the index of its reference leg.
 */
using System.Collections.Generic;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
  internal class SuggestedNthLegPolicy: SourcePolicyHolder<INthLegPolicy>, INthLegPolicy, ISuggestedValuesPolicy, ISuggestedValuesProvider
  {
    private readonly SuggestedQtyDependencyPolicy _suggestedQtyDependencyPolicy;
    private readonly SuggestedContractDependencyPolicy _suggestedContractDependencyPolicy;

    public bool ShouldBeSkipped
    {
      get { return Policy.ShouldBeSkipped; }
    }

    public SuggestedNthLegPolicy(INthLegPolicy policy)
      : base(policy)
    {
      _suggestedQtyDependencyPolicy = new SuggestedQtyDependencyPolicy(Policy.GetQtyDependencyPolicy());
      _suggestedContractDependencyPolicy = new SuggestedContractDependencyPolicy(Policy.GetContractDependencyPolicy());
    }

    public LegValidationResult IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T: ICompoundLeg
    {
      return Policy.IsValid(legs, index, invalidLegs);
    }

    public IEnumerable<LegDescription> Describe(LegDescription[] descriptions)
    {
      return Policy.Describe(descriptions);
    }

    public IEnumerable<LegDetails> GetDetails(LegDetails[] details)
    {
      return Policy.GetDetails(details);
    }

    public IContractDependencyPolicy GetContractDependencyPolicy()
    {
      return Policy.GetContractDependencyPolicy();
    }

    public IQtyDependencyPolicy GetQtyDependencyPolicy()
    {
      return Policy.GetQtyDependencyPolicy();
    }

    public ISideDependencyPolicy GetSideDependencyPolicy()
    {
      return Policy.GetSideDependencyPolicy();
    }

    public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T : ISuggestedCompoundLeg
    {
      // Order for each leg: the multiplier from the quantity dependency, then the strike range
      // from the contract dependency, then the quantity wrapper's update. Both index and
      // referenceIndex must lie inside legs.
      UpdateSuggestedValues(legs[index]);

      _suggestedContractDependencyPolicy.UpdateSuggestedValues(legs, index, referenceIndex);
      _suggestedQtyDependencyPolicy.UpdateSuggestedValues(legs, index, referenceIndex);
    }

    public void UpdateSuggestedValues<T>(T leg) where T : ISuggestedCompoundLeg
    {
      // The multiplier follows the quantity dependency type: 2 for x2, 0.01 for d100, otherwise 1.
      leg.Multiplier = _suggestedQtyDependencyPolicy.GetMultiplier();
    }
  }
}
