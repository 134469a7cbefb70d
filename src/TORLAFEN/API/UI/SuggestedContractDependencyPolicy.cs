/*
 * Adapts a contract dependency policy for suggested values: the constructor wraps the policy's
 * strike dependency in a SuggestedStrikePolicy, and UpdateSuggestedValues passes the leg array and
 * both indices straight to it.
 */
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
  internal class SuggestedContractDependencyPolicy : SourcePolicyHolder<IContractDependencyPolicy>, ISuggestedValuesProvider
  {
    private readonly SuggestedStrikePolicy _suggestedStrikePolicy;

    public SuggestedContractDependencyPolicy(IContractDependencyPolicy policy)
      : base(policy)
    {
      _suggestedStrikePolicy = new SuggestedStrikePolicy(Policy.GetStrikeDependencyPolicy());
    }

    public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T: ISuggestedCompoundLeg
    {
      _suggestedStrikePolicy.UpdateSuggestedValues(legs, index, referenceIndex);
    }
  }
}
