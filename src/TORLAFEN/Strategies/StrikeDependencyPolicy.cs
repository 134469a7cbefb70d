using System;
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Strike rules comparing a leg's strike with its reference leg's; rule texts are 1-based,
	/// reference leg first ("S1&lt;S2": this leg's strike is higher).
	/// </summary>
	internal class StrikeDependencyPolicy
	{
		internal abstract class Base : IStrikeDependencyPolicy
		{
			private readonly string _rule;
			private readonly PolicyDetails _details;

			protected Base(string rule, PolicyDetails details)
			{
				_rule = rule;
				_details = details;
			}

			public bool IsValid(ICompoundLeg legReference, ICompoundLeg leg)
			{
				// Only the two strikes are compared, so every other contract field is ignored.
				return IsValid(legReference.Contract.Strike, leg.Contract.Strike);
			}

			protected abstract bool IsValid(double referenceStrike, double strike);

			public IEnumerable<string> GetRule(int myIndex, int refLegIndex)
			{
				// Indices arrive 0-based and print 1-based, reference first: refLegIndex 0,
				// myIndex 2 under HigherThan gives "S1<S3".
				yield return String.Format(_rule, refLegIndex + 1, myIndex + 1);
			}

			public IEnumerable<PolicyDetails> GetDetails(int myIndex, int refLegIndex)
			{
				// The same details instance is returned for every pair of indices.
				yield return _details;
			}
		}

		public class Equal : Base
		{
			public Equal() : base("S{0}=S{1}", new PolicyDetails("Same", false, true)) { }
			/// <summary>
			/// Exact double comparison, so strikes differing only by rounding count as different.
			/// </summary>
			protected override bool IsValid(double referenceStrike, double strike) { return strike == referenceStrike; }
		}

		public class Different : Base
		{
			public Different() : base("S{0}!=S{1}", new PolicyDetails("Different", true, true)) { }
			protected override bool IsValid(double referenceStrike, double strike) { return strike != referenceStrike; }
		}

		public class HigherThan : Base
		{
			public HigherThan() : base("S{0}<S{1}", new PolicyDetails("Higher", true, false)) { }
			protected override bool IsValid(double referenceStrike, double strike) { return strike > referenceStrike; }
		}

		public class LowerThan : Base
		{
			public LowerThan() : base("S{0}>S{1}", new PolicyDetails("Lower", true, false)) { }
			protected override bool IsValid(double referenceStrike, double strike) { return strike < referenceStrike; }
		}
	}
}
