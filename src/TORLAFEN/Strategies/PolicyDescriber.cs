/*
 * Turns a first-leg policy and its non-skipped later leg policies into text. Both forms build
 * every leg combination depth-first: each option from the first-leg policy seeds a stack. Each
 * later policy then receives the legs picked so far and offers options for the next leg. Describe
 * prints one line per combination, while DescribeInDetail picks a single combination and prints
 * its legs plus optional shared strike and expiration lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    internal static class PolicyDescriber
    {
        public static string Describe(IStrategyPolicy policy, IFirstLegPolicy firstLegPolicy, IEnumerable<INthLegPolicy> legPolicies)
        {
            var compoundStrategyPostfix = string.Empty;

            var result = new StringBuilder();
            foreach (var allowedStrategy in GetDescriptions(firstLegPolicy, legPolicies))
            {
                var strategyCommon = string.Format(
                    "{0}({1})",
                    policy.Name,
                    policy.CQGStrategyName);

                // Each line reads Name(CQGStrategyName):L{leg count}.{description}, and the final
                // Trim drops the last newline.
                result.AppendLine(string.Format(
                    "{0}:L{1}.{2}{3}",
                    strategyCommon,
                    allowedStrategy.Length,
                    MakeDescription(allowedStrategy),
                    compoundStrategyPostfix));
            }
            return result.ToString().Trim();
        }

        public static string DescribeInDetail(IStrategyPolicy policy, IFirstLegPolicy firstLegPolicy, IEnumerable<INthLegPolicy> legPolicies, OrderSide side)
        {
            var result = new StringBuilder();
            var all = Tools.AsList(GetDetails(firstLegPolicy, legPolicies));
            // Takes the first combination whose first leg has the requested side, otherwise the
            // very first one, so at least one combination must exist.
            var strategy = Tools.FirstOrNull(all, l => l[0].Side == side) ?? all[0];

            var subLegs = Tools.ToList(Tools.Skip(strategy, 1));

            // Summarizing needs every sub-leg after the first to allow it and all of them to share
            // one description. With no sub-legs the distinct count is zero, so nothing is
            // summarized.
            var canBeStrikeSummarized = Tools.All(subLegs, l => l.StrikeDetails.CanBeSummarized) &&
                              Tools.AsList(Tools.Distinct(Tools.Select(subLegs, l => l.StrikeDetails.Description))).Count == 1;

            var canBeExpirationSummarized = Tools.All(subLegs, l => l.ExpirationDetails.CanBeSummarized) &&
                              Tools.AsList(Tools.Distinct(Tools.Select(subLegs, l => l.ExpirationDetails.Description))).Count == 1;

            int strikeCounter = 1, expirationCounter = 1;
            foreach (var leg in strategy)
            {
                // A summarized field is left out of each leg line. The counters pass by reference
                // so each leg's ToString can advance them, and a final value above 1 makes the
                // summary plural.
                result.AppendLine(leg.ToString(!canBeStrikeSummarized, ref strikeCounter, !canBeExpirationSummarized, ref expirationCounter));
            }
            if (canBeStrikeSummarized)
            {
                result.AppendLine(string.Format("{0} Strike{1}", subLegs[0].StrikeDetails.Description, strikeCounter > 1 ? "s" : string.Empty));
            }
            if (canBeExpirationSummarized)
            {
                result.AppendLine(string.Format("{0} Expiration{1}", subLegs[0].ExpirationDetails.Description, expirationCounter > 1 ? "s" : string.Empty));
            }
            return result.ToString().Trim();
        }

        internal static IEnumerable<LegDetails[]> GetDetails(IFirstLegPolicy firstLegPolicy, IEnumerable<INthLegPolicy> legPolicies)
        {
            // Policies flagged ShouldBeSkipped add no leg.
            var policies = new List<INthLegPolicy>();
            foreach (var policy in legPolicies)
            {
                if (!policy.ShouldBeSkipped)
                    policies.Add(policy);
            }

            // Each first-leg option starts its own stack holding only that leg, and the
            // completions of all options are concatenated.
            return Tools.SelectMany(firstLegPolicy.GetDetails(), details => CollectDetails(0, policies, new Stack<LegDetails>(new[] { details })));
        }

        private static IEnumerable<LegDetails[]> CollectDetails(int index, IList<INthLegPolicy> policies, Stack<LegDetails> details)
        {
            // Stack.CopyTo writes the top first, so after Reverse the array is in leg order:
            // pushes A, B, C copy as C, B, A and reverse to A, B, C. The copy also keeps yielded
            // arrays untouched by later pushes and pops.
            var result = new LegDetails[details.Count];
            details.CopyTo(result, 0);
            Array.Reverse(result);
            if (index >= policies.Count)
            {
                yield return result;
                yield break;
            }

            foreach (var detail in policies[index].GetDetails(result))
            {
                details.Push(detail);

                foreach (var carryOnResult in CollectDetails(index + 1, policies, details))
                    yield return carryOnResult;

                // Popping restores the earlier legs so the policy's next option extends the same
                // prefix.
                details.Pop();
            }
        }

        internal static IEnumerable<LegDescription[]> GetDescriptions(IFirstLegPolicy firstLegPolicy, IEnumerable<INthLegPolicy> legPolicies)
        {
            var policies = new List<INthLegPolicy>();
            foreach (var policy in legPolicies)
            {
                if (!policy.ShouldBeSkipped)
                    policies.Add(policy);
            }

            return Tools.SelectMany(firstLegPolicy.Describe(), description => CollectCases(0, policies, new Stack<LegDescription>(new[] { description })));
        }

        private static IEnumerable<LegDescription[]> CollectCases(int index, IList<INthLegPolicy> policies, Stack<LegDescription> descriptions)
        {
            var result = new LegDescription[descriptions.Count];
            descriptions.CopyTo(result, 0);
            Array.Reverse(result);
            if (index >= policies.Count)
            {
                yield return result;
                yield break;
            }

            foreach (var legDescription in policies[index].Describe(result))
            {
                descriptions.Push(legDescription);

                foreach (var carryOnResult in CollectCases(index + 1, policies, descriptions))
                    yield return carryOnResult;

                descriptions.Pop();
            }
        }

        private static string MakeDescription(LegDescription[] legs)
        {
            // Sections: first character of the first leg's ContractKind, P or C per leg (nothing
            // for a null IsPut), first letter of each Side, then non-empty quantity, base
            // contract, expiration and strike rules joined by ';'.
            var legDescriptions = new[]
            {
                legs[0].ContractKind.ToString()[0].ToString(),
                string.Join(
                    string.Empty,
                    Tools.ToArray(
                        Tools.Select(legs, leg => leg.IsPut == null ? string.Empty : leg.IsPut.Value ? "P" : "C"))),
                string.Join(
                    string.Empty,
                    Tools.ToArray(Tools.Select(legs, leg => leg.Side.ToString()[0].ToString()))),
                string.Join(";", Tools.Select(legs, leg => !string.IsNullOrEmpty(leg.QtyRule), leg => leg.QtyRule)),
                string.Join(";", Tools.Select(legs, leg => !string.IsNullOrEmpty(leg.BaseContractRule), leg => leg.BaseContractRule)),
                string.Join(";", Tools.Select(legs, leg => !string.IsNullOrEmpty(leg.ExpirationDateRule), leg => leg.ExpirationDateRule)),
                string.Join(";", Tools.Select(legs, leg => !string.IsNullOrEmpty(leg.StrikeRule), leg => leg.StrikeRule)),
            };

            var result = new StringBuilder();
            foreach (var description in legDescriptions)
            {
                // Empty sections are dropped. For example, a put bought then a call sold with no
                // rules gives the kind letter then .PC.BS.
                if (string.IsNullOrEmpty(description))
                    continue;
                result.Append('.');
                result.Append(description);
            }
            return result.ToString().TrimStart('.');
        }
    }
}
