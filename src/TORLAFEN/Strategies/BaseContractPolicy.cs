/*
 * Provides three interchangeable rules for whether a leg's contract matches a reference leg's
 * contract. Each rule compares base or underlying base symbols and describes itself as a text
 * rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	internal class BaseContractPolicy
	{
		public class Same : IBaseContractPolicy
		{
			public bool IsValid(ICompoundLeg firstLeg, ICompoundLeg thisLeg)
			{
				return firstLeg.Contract.BaseSymbol == thisLeg.Contract.BaseSymbol;
			}

			public IEnumerable<string> GetRule(int myIndex, int refLegIndex)
			{
				// Labels are 1-based with the reference leg first, e.g. myIndex 2 and refLegIndex
				// 0 give "B1=B3".
				yield return String.Format("B{0}=B{1}", refLegIndex + 1, myIndex + 1);
			}
		}

		public class SameUnderlyingAsBase : IBaseContractPolicy
		{
			public bool IsValid(ICompoundLeg firstLeg, ICompoundLeg thisLeg)
			{
				// Compares the reference leg's base symbol with this leg's underlying base symbol.
				return firstLeg.Contract.BaseSymbol == thisLeg.Contract.UnderlyingBaseSymbol;
			}

			public IEnumerable<string> GetRule(int myIndex, int refLegIndex)
			{
				yield return String.Format("B{0}=UB{1}", refLegIndex + 1, myIndex + 1);
			}
		}

		public class SameUnderlyingAsUnderlying : IBaseContractPolicy
		{
			public bool IsValid(ICompoundLeg firstLeg, ICompoundLeg thisLeg)
			{
				return firstLeg.Contract.UnderlyingBaseSymbol == thisLeg.Contract.UnderlyingBaseSymbol;
			}

			public IEnumerable<string> GetRule(int myIndex, int refLegIndex)
			{
				yield return String.Format("UB{0}=UB{1}", refLegIndex + 1, myIndex + 1);
			}
		}
	}
}
