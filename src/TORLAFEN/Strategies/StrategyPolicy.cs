/*
 * Validates a strategy built from up to four leg policy types plus a sort policy. The constructor
 * creates one instance of each leg policy and counts the legs, treating each slot typed NoLeg as
 * absent. Check sorts the incoming legs with the sort policy, unless only rules are checked. It
 * then validates the first leg with the first-leg policy and every later leg with its Nth-leg
 * policy. Finally it rejects unused slots whose policy does not allow skipping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using TORLAFEN.Data;
using TORLAFEN.Strategies.Properties;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Shorthand for strategies that need no reordering: it fixes the sort policy to SortNone and
	/// passes the default compound type and StrategyType.Default.
	/// </summary>
	internal abstract class StrategyPolicy<T1LegPolicy, T2LegPolicy, T3LegPolicy, T4LegPolicy> : StrategyPolicy<T1LegPolicy, T2LegPolicy, T3LegPolicy, T4LegPolicy, SortNone>
		where T1LegPolicy : IFirstLegPolicy, new()
		where T2LegPolicy : INthLegPolicy, new()
		where T3LegPolicy : INthLegPolicy, new()
		where T4LegPolicy : INthLegPolicy, new()
	{
		protected StrategyPolicy() : base(default(CompoundType), StrategyType.Default) { }
	}

	public abstract class StrategyPolicy<T1LegPolicy, T2LegPolicy, T3LegPolicy, T4LegPolicy, TSortPolicy> : ValidStrategyPolicy
		where T1LegPolicy : IFirstLegPolicy, new()
		where T2LegPolicy : INthLegPolicy, new()
		where T3LegPolicy : INthLegPolicy, new()
		where T4LegPolicy : INthLegPolicy, new()
		where TSortPolicy : ISortPolicy, new()
	{
		private readonly int _legsNo;
		private readonly IFirstLegPolicy _firstLeg;
		private readonly INthLegPolicy[] _nthLegPolicies;
		public override List<LegDescription[]> LegDescriptions
		{
			get { return new List<LegDescription[]>(PolicyDescriber.GetDescriptions(_firstLeg, _nthLegPolicies)); }
		}
		public override List<LegDetails[]> LegDetails
		{
			get { return new List<LegDetails[]>(PolicyDescriber.GetDetails(_firstLeg, _nthLegPolicies)); }
		}

		public override int LegCount { get { return _legsNo; } }
		public override StrategyType StrategyType { get; }

		protected StrategyPolicy(CompoundType compoundType = default(CompoundType), StrategyType strategyType = StrategyType.Default)
			: base(compoundType)
		{
			_firstLeg = new T1LegPolicy();
			_nthLegPolicies = new [] { (INthLegPolicy)new T2LegPolicy(), new T3LegPolicy(), new T4LegPolicy() };
			_legsNo = 1;
			// The count starts at 1 for the first leg; with T2 a real policy and T3 and T4 both
			// NoLeg, it ends at 2.
			foreach (var legPolicyType in new[] {typeof(T2LegPolicy), typeof(T3LegPolicy), typeof(T4LegPolicy)})
			{
				// Compares Type objects by reference, so only NoLeg itself counts as absent; a
				// type derived from NoLeg would still add a leg.
				if ((object)legPolicyType != typeof(NoLeg))
					++_legsNo;
			}

			StrategyType = strategyType;
		}

		public override IFirstLegPolicy GetFirstLegPolicy() { return _firstLeg; }
		public override INthLegPolicy GetNthLegPolicy(int index)
		{
			if (index < 0 || index > _nthLegPolicies.Length)
				throw new IndexOutOfRangeException("No Nth leg policy with ");
			// Index 0 is the second leg's policy (T2LegPolicy) and index 2 the fourth's.
			return _nthLegPolicies[index];
		}

		public override CheckResult Check<T>(T[] compoundLegs)
		{
			Dictionary<int, LegValidationResult> invalidLegs;
			// Halts at the first failing leg and throws away the per-leg results.
			return Check(compoundLegs, out invalidLegs, true, false);
		}

		public override CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs)
		{
			// Sorts, then checks every leg and reports each failure in invalidLegs.
			return Check(compoundLegs, out invalidLegs, false, false);
		}

		public override CheckResult CheckRules<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs)
		{
			// Skips sorting, so legs are judged in the order the caller passed them.
			return Check(compoundLegs, out invalidLegs, false, true);
		}

		public override T[] SortLegs<T>(T[] source)
		{
			var sorter = Singleton<TSortPolicy>.Instance;
			return sorter.Sort(source).ToArray();
		}

		internal CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs, bool stopOnFirstFail, bool checkRulesOnly)
			where T : ICompoundLeg
		{
			invalidLegs = new Dictionary<int, LegValidationResult>();

			// A count mismatch marks every supplied leg Invalid; for example, three legs given to
			// a two-leg strategy flags indexes 0, 1 and 2.
			if (_legsNo > -1 && _legsNo != compoundLegs.Length)
			{
				for (var i = 0; i < compoundLegs.Length; i++)
				{
					invalidLegs.Add(i, LegValidationResult.Invalid);
				}
				return CheckResult.Fail("Unsupported number of legs");
			}

			var invalidsGroup = new StringBuilder();

			// Once sorted, the keys in invalidLegs refer to sorted positions, not to the caller's
			// original order.
			var sortedLegs = checkRulesOnly ? compoundLegs : SortLegs(compoundLegs);

			// The length check above guarantees the input has at least one leg, since _legsNo is
			// never below 1.
			var firstLegValidationResult = _firstLeg.IsValid(sortedLegs[0]);
			bool proceed = (firstLegValidationResult == LegValidationResult.Valid);
			if (firstLegValidationResult != LegValidationResult.Valid)
			{
				invalidLegs.Add(0, firstLegValidationResult);
				invalidsGroup.AppendLine("Invalid leg #0");
			}

			// When stopping on first failure, a bad first leg skips all later legs.
			if (proceed || !stopOnFirstFail)
			{
				for (var i = 1; i < _legsNo; ++i)
				{
					// Policy i-1 governs leg i; it gets the whole sorted array and the failures so
					// far, so it can judge a leg against the earlier ones.
					var validationResult = _nthLegPolicies[i - 1].IsValid(sortedLegs, i, invalidLegs);
					if (validationResult != LegValidationResult.Valid)
					{
						invalidLegs.Add(i, validationResult);
						invalidsGroup.AppendLine("Invalid leg #" + i);
						if (stopOnFirstFail)
							break;
					}
				}
			}

			if (invalidLegs.Count > 0)
				return CheckResult.Fail(invalidsGroup.ToString().TrimEnd());

			// Starting at _legsNo - 1 visits only unused slots. With 2 legs, policy indexes 1 and
			// 2 must allow skipping, or the first one that does not fails the check.
			for (var i = _legsNo - 1; i < _nthLegPolicies.Length; ++i)
			{
				if (!_nthLegPolicies[i].ShouldBeSkipped)
				{
					invalidLegs.Add(i, LegValidationResult.Missed);
					return CheckResult.Fail("Missed leg #" + (i + 1));
				}
			}
			return CheckResult.Success;
		}

		public override string ToString() { return PolicyDescriber.Describe(this, _firstLeg, _nthLegPolicies); }

		public override string DetailsFor(OrderSide side) { return PolicyDescriber.DescribeInDetail(this, _firstLeg, _nthLegPolicies, side); }
	}
}
