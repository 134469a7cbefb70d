/*
 * Declares what one strategy kind exposes: its names and type keys, per-leg policies by index, a
 * leg sort, and checks that return a CheckResult, optionally with a map of failing legs to
 * LegValidationResult values.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Leg rules of one strategy (spread) kind: checks, sorts and describes a set of compound legs.
	/// </summary>
	public interface IStrategyPolicy
	{
		int LegCount { get; }
		string Name { get; }
		string Description { get; }
		string StrategyName { get; }
		string CQGStrategyName { get; }
		CompoundType CompoundType { get; }
		/// <summary>
		/// Policies can share a CompoundType; StrategyType tells them apart, as with CallCondor and
		/// PutCondor.
		/// </summary>
		StrategyType StrategyType { get; }
		List<LegDescription[]> LegDescriptions { get; }

		string DetailsFor(OrderSide side);
		/// <summary>
		/// The shown policies sort by strike, side, expiration date or option type, so legs line up
		/// with their slot rules.
		/// </summary>
		T[] SortLegs<T>(T[] source) where T : ICompoundLeg;
		IFirstLegPolicy GetFirstLegPolicy();
		INthLegPolicy GetNthLegPolicy(int index);
		CheckResult Check<T>(T[] compoundLegs) where T : ICompoundLeg;
		CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg;
		CheckResult CheckRules<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg;
	}
}
