using System;
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Expiration rules on the contract month of a leg and its reference leg.
	/// </summary>
	internal class ExpirationMonthPolicy
	{
		public class Same : IExpirationPolicy
		{
			public bool IsValid(ICompoundLeg legReference, ICompoundLeg leg)
			{
				return legReference.Contract.ExpirationMonth == leg.Contract.ExpirationMonth;
			}

			public IEnumerable<string> GetRule(int myIndex, int refLegIndex)
			{
				yield return String.Format("E{0}=E{1}", refLegIndex + 1, myIndex + 1);
			}

			public IEnumerable<PolicyDetails> GetDetails(int myIndex, int refLegIndex)
			{
				yield return new PolicyDetails("Same", false, true);
			}
		}
	}
}
