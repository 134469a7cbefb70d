/*
 * Sets a leg's suggested strike range from its reference leg's contract, chosen by the strike
 * dependency's exact runtime type, and records which leg was used as the reference.
 */
using TORLAFEN.Data;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
  internal class SuggestedStrikePolicy: SourcePolicyHolder<IStrikeDependencyPolicy>, ISuggestedValuesProvider
  {
    public SuggestedStrikePolicy(IStrikeDependencyPolicy policy)
      : base(policy)
    { }

    public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T: ISuggestedCompoundLeg
    {
      var type = Policy.GetType();
      var strikeRange = StrikeRange.Default;
      var referenceContract = legs[referenceIndex].Contract;

      // With no reference contract or a zero strike, the range stays StrikeRange.Default.
      // Otherwise, with a strike of 100 and a tick of 0.5, HigherThan sets the minimum to 100.5,
      // LowerThan sets the maximum to 99.5, and Equal sets both to 100.
      if (referenceContract != null && !Tools.EqualDouble(referenceContract.Strike, 0.0))
      {
        if (type == typeof(StrikeDependencyPolicy.Equal))
        {
          strikeRange.Min = strikeRange.Max = referenceContract.Strike;
        }
        else if (type == typeof(StrikeDependencyPolicy.HigherThan))
        {
          strikeRange.Min = referenceContract.Strike + referenceContract.TickSize;
        }
        else if (type == typeof(StrikeDependencyPolicy.LowerThan))
        {
          strikeRange.Max = referenceContract.Strike - referenceContract.TickSize;
        }
      }            
     
      legs[index].SuggestedStrike = strikeRange;
      legs[index].ReferenceLegIndex = referenceIndex;
    }
  }
}
