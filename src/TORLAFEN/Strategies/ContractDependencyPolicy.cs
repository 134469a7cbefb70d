/*
 * Combines a leg-reference rule, a base-contract rule and an expiration rule, each given as a type
 * argument, into one dependency policy for compound legs. Validation finds the reference leg and
 * applies both contract checks to it. Describe and GetDetails pair up the rule texts of the two
 * policies for the leg at an index.
 */
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
	internal class ContractDependencyPolicy<
		TLegReference, TBaseContractPolicy, TExpirationDatePolicy> : IContractDependencyPolicy
		where TLegReference : ILegReference, new()
		where TBaseContractPolicy : IBaseContractPolicy, new()
		where TExpirationDatePolicy : IExpirationPolicy, new()
	{
		#region BuilderContractValidator Members

		public bool IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg
		{
			LegValidationResult legValidationResult;
			var legReference = Singleton<TLegReference>.Instance;
			// Returns false at once when the reference leg's index is recorded in invalidLegs as
			// InvalidContract; any other recorded result, or none, falls through to comparing the
			// reference leg with legs[index].
			return invalidLegs.TryGetValue(legReference.GetIndex(index), out legValidationResult) &&
				legValidationResult == LegValidationResult.InvalidContract ?
				false :
				IsValid(legReference.GetReference(legs, index), legs[index]);
		}

		protected virtual bool IsValid(ICompoundLeg legReference, ICompoundLeg leg)
		{
			var baseContractPolicy = Singleton<TBaseContractPolicy>.Instance;

			// Both checks must pass, and the expiration check runs only if the base check
			// succeeds.
			return baseContractPolicy.IsValid(legReference, leg) &&
			       Singleton<TExpirationDatePolicy>.Instance.IsValid(legReference, leg);
		}

		#endregion

		#region ILegSuggestion Members

		public virtual IEnumerable<LegDescription> Describe(LegDescription[] descriptions, int index)
		{
			var legReference = Singleton<TLegReference>.Instance;
			int refLegIndex = legReference.GetIndex(index);
			// Yields one description per pair of base and expiration rules; one rule from each
			// policy gives a single LegDescription.
			foreach (string baseContractRules in Singleton<TBaseContractPolicy>.Instance.GetRule(index, refLegIndex))
				foreach (string expirationDateRule in Singleton<TExpirationDatePolicy>.Instance.GetRule(index, refLegIndex))
					yield return new LegDescription
									{
										BaseContractRule = baseContractRules,
										ExpirationDateRule = expirationDateRule
									};
		}

		#endregion

		#region IOptionalParamsSuggestion Members

		public virtual IEnumerable<LegDetails> GetDetails(LegDetails[] details, int index)
		{
			var legReference = Singleton<TLegReference>.Instance;
			int refLegIndex = legReference.GetIndex(index);
			foreach (var baseContractRule in Singleton<TBaseContractPolicy>.Instance.GetRule(index, refLegIndex))
				foreach (var expirationDateRule in Singleton<TExpirationDatePolicy>.Instance.GetDetails(index, refLegIndex))
					yield return new LegDetails
								 	{
								 		ExpirationDetails = expirationDateRule
								 	};
		}

		#endregion

		public ILegReference GetLegReference()
		{
			return Singleton<TLegReference>.Instance;
		}

		public virtual IStrikeDependencyPolicy GetStrikeDependencyPolicy()
		{
			// Returns null here; derived types may override it to supply one.
			return null;
		}
	}
}
