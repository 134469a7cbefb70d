using System;
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Expiration rules on the expiration date of a leg and its reference leg.
	/// </summary>
	internal class ExpirationDatePolicy
	{
		/// <summary>
		/// The leg expires before its reference leg.
		/// </summary>
		public class LessThan : IExpirationPolicy
		{
			public bool IsValid(ICompoundLeg legReference, ICompoundLeg leg)
			{
				return leg.Contract.ExpirationDate < legReference.Contract.ExpirationDate;
			}

			public IEnumerable<string> GetRule(int myIndex, int refLegIndex)
			{
				yield return String.Format("E{0}>E{1}", refLegIndex + 1, myIndex + 1);
			}

			public IEnumerable<PolicyDetails> GetDetails(int myIndex, int refLegIndex)
			{
				yield return new PolicyDetails("Earlier", true, false);
			}
		}
	}
}
