namespace TORLAFEN.API.UI
{
  internal partial class SuggestedQtyDependencyPolicy
  {
    /// <summary>
    /// Suggests the quantity of the leg at index from the reference leg's weight as the policy
    /// says (same, x2, d100, more than, ignore). For "more than", a reference leg that is not
    /// below this leg is first lowered (never below 1).
    /// </summary>
    public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T : ISuggestedCompoundLeg
    {
      var leg = legs[index];
      var reference = legs[referenceIndex];
      int referenceWeight = reference.Weight;
      int firstLegQty = AdjustFirstLegQty(ref referenceWeight, leg.Weight);
      if (firstLegQty != reference.Weight)
        reference.SuggestedQty = firstLegQty;
      leg.SuggestedQty = GetSuggestedQty(referenceWeight, leg.Weight);
    }
  }
}
