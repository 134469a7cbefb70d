/*
 * Derives numbers from a quantity dependency policy by exact runtime type match, so subclasses get
 * the defaults: a multiplier, a suggested leg weight and an adjusted first-leg weight.
 */
using System;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
  internal partial class SuggestedQtyDependencyPolicy: SourcePolicyHolder<IQtyDependencyPolicy>, ISuggestedValuesProvider
  {
    public SuggestedQtyDependencyPolicy(IQtyDependencyPolicy policy)
      : base(policy)
    { }

    public virtual double GetMultiplier()
    {
      var type = Policy.GetType();
      if (type == typeof(QtyDependencyPolicy.x2))
        return 2;
      if (type == typeof(QtyDependencyPolicy.d100))
        return .01;
      return 1;
    }

    private int GetSuggestedQty(int referenceWeight, int weight)
    {
      // x2 doubles the reference weight (3 gives 6), and d100 truncates one percent of the leg's
      // own weight (250 gives 2). MoreThan adds one to the reference, Ignore keeps the leg's
      // weight, and any other type returns the reference.
      var type = Policy.GetType();
      if (type == typeof(QtyDependencyPolicy.x2))
        return referenceWeight * (int)GetMultiplier();
      if (type == typeof(QtyDependencyPolicy.d100))
        return (int)(weight*GetMultiplier());
      if (type == typeof(QtyDependencyPolicy.MoreThan))
        return referenceWeight + 1;
      if (type == typeof(QtyDependencyPolicy.Ignore))
        return weight;
      return referenceWeight;
    }

    private int AdjustFirstLegQty(ref int referenceWeight, int weight)
    {
      // For MoreThan, reference 5 with weight 3 returns 4. With both at 3 it returns 2 and lowers
      // the reference to 2. The result never drops below 1.
      if (Policy.GetType() == typeof(QtyDependencyPolicy.MoreThan))
      {
        var newWeight = referenceWeight;

        if (referenceWeight >= weight)
        {
          newWeight = Math.Max(1, referenceWeight - 1);
          if (referenceWeight == weight)
            referenceWeight = newWeight;
        }

        return newWeight;
      }
      return referenceWeight;
    }
  }
}
