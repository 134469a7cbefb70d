/*
 * Wraps a first-leg policy, passing validation, descriptions and details straight through to it,
 * and adds a suggestion step of its own.
 */
using System.Collections.Generic;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
  internal class SuggestedFirstLegPolicy: SourcePolicyHolder<IFirstLegPolicy>, IFirstLegPolicy, ISuggestedValuesPolicy
  {
    public SuggestedFirstLegPolicy(IFirstLegPolicy policy)
      : base(policy)
    { }

    #region IFirstLegPolicy Members

    public LegValidationResult IsValid(ICompoundLeg compoundLeg)
    {
      return Policy.IsValid(compoundLeg);
    }

    public IEnumerable<LegDescription> Describe()
    {
      return Policy.Describe();
    }

    public IEnumerable<LegDetails> GetDetails()
    {
      return Policy.GetDetails();
    }

    #endregion

    /// <summary>
    /// Sets the first leg's suggested multiplier to 1 whatever the wrapped policy is; later legs
    /// take their multiplier from their quantity dependency.
    /// </summary>
    public void UpdateSuggestedValues<T>(T leg) where T: ISuggestedCompoundLeg
    {
      leg.Multiplier = 1;
    }
  }
}
