/*
 * Wraps a strategy policy so every IStrategyPolicy member passes straight through, and adds
 * recalculation of suggested leg values. The constructor builds one suggestion wrapper for the
 * first leg and one for each later leg. UpdateSuggestedValues resets the first leg and refreshes
 * the changed leg. It then walks legs 1 onward, so each leg gets its strike range and quantity
 * values from its reference leg. SourcePolicyHolder is the shared base that keeps the wrapped
 * policy for all these wrappers.
 */
using System.Collections.Generic;
using TORLAFEN.Data;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
  internal abstract class SourcePolicyHolder<T>
  {
    protected readonly T Policy;

    protected SourcePolicyHolder(T policy)
    {
      Policy = policy;
    }    
  }

  internal class SuggestedStrategyPolicy: SourcePolicyHolder<IStrategyPolicy>, ISuggestedStrategyPolicy, IStrategyPolicy
  {
    private readonly SuggestedFirstLegPolicy _suggestedFirstLegPolicy;
    private readonly SuggestedNthLegPolicy[] _suggestedValuesProviders;

    public int LegCount
    {
      get { return Policy.LegCount; }
    }
    
    public string Name
    {
      get { return Policy.Name; }
    }
    
    public string Description
    {
      get { return Policy.Description; }
    }
    
    public string StrategyName
    {
      get { return Policy.StrategyName; }
    }
    
    public string CQGStrategyName
    {
      get { return Policy.CQGStrategyName; }
    }
    
    public CompoundType CompoundType
    {
      get { return Policy.CompoundType; }
    }
    
    public StrategyType StrategyType
    {
      get { return Policy.StrategyType; }
    }
    
    public List<LegDescription[]> LegDescriptions
    {
      get { return Policy.LegDescriptions; }
    }

    public string DetailsFor(OrderSide side)
    {
      return Policy.DetailsFor(side);
    }

    /// <summary>
    /// The base constructor has stored Policy before this body runs, so LegCount and the leg policy
    /// getters read from it here.
    /// </summary>
    public SuggestedStrategyPolicy(IStrategyPolicy policy): base(policy)
    {
      _suggestedFirstLegPolicy = new SuggestedFirstLegPolicy(GetFirstLegPolicy());
      // Slot k holds the wrapper for leg k+1, because leg 0 uses the first-leg wrapper; a LegCount
      // of 1 gives an empty array.
      _suggestedValuesProviders = new SuggestedNthLegPolicy[LegCount-1];
      for (var index = 0; index < LegCount-1; index++)
      {
        _suggestedValuesProviders[index] = new SuggestedNthLegPolicy(GetNthLegPolicy(index));
      }
    }

    public void UpdateSuggestedValues<T>(T[] suggestedLegs, int changedLegIndex) where T: ISuggestedCompoundLeg
    {
      // Nothing happens unless changedLegIndex names a real leg and the array holds exactly
      // LegCount legs. For example, with 3 legs an index of 3 or a 2-element array is ignored.
      if (changedLegIndex > -1 && changedLegIndex < LegCount && suggestedLegs.Length == LegCount)
      {
        _suggestedFirstLegPolicy.UpdateSuggestedValues(suggestedLegs[0]);
        if (changedLegIndex > 0) 
          _suggestedValuesProviders[changedLegIndex-1].UpdateSuggestedValues(suggestedLegs[changedLegIndex]);

        for (var index = 1; index < suggestedLegs.Length; index++)
        {
          var provider = _suggestedValuesProviders[index-1];
          // The reference index comes from the leg's contract dependency. A negative value is
          // clamped to 0, so that leg is measured against the first leg.
          var referenceIndex = provider.GetContractDependencyPolicy().GetLegReference().GetIndex(index);
          provider.UpdateSuggestedValues(suggestedLegs, index, System.Math.Max(0, referenceIndex));
        }
      }
    }

    #region IStrategyPolicy Members

    public T[] SortLegs<T>(T[] source) where T: ICompoundLeg
    {
      return Policy.SortLegs(source);
    }

    public IFirstLegPolicy GetFirstLegPolicy()
    {
      return Policy.GetFirstLegPolicy();
    }

    public INthLegPolicy GetNthLegPolicy(int index)
    {
      return Policy.GetNthLegPolicy(index);
    }

    public CheckResult Check<T>(T[] compoundLegs) where T : ICompoundLeg
    {
      return Policy.Check(compoundLegs);
    }

    public CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T: ICompoundLeg
    {
      return Policy.Check(compoundLegs, out invalidLegs);
    }

    public CheckResult CheckRules<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg
    {
      return Policy.CheckRules(compoundLegs, out invalidLegs);
    }

    public override string ToString()
    {
      return Policy.ToString();
    }

    #endregion
  }
}
