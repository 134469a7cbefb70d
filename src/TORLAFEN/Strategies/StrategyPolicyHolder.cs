/*
 * Builds a static registry of strategy policies keyed by CompoundType when the class is first
 * touched. The static constructor runs every CompoundType value through GetPolicy. GetPolicy scans
 * this class's nested types for StrategyPolicyAttribute, reads each match's Singleton Instance
 * field, and files the instance in Strategies or, when the attribute is marked Unsupported, in
 * UnsupportedStrategies. AllStrategies and SupportedCompoundTypes read those dictionaries, and
 * later GetPolicy calls answer from Strategies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    public partial class StrategyPolicyHolder
    {
        /// <summary>
        /// {0} is the Name of the policy already kept, and {1} is the Name of the one being
        /// dropped.
        /// </summary>
        private const string DeclarationIssue = @"Possible strategy declaration issue. Strategy with same type already exist: {0}. New one ({1}) will be skipped.";
        /// <summary>
        /// Holds only CompoundTypes that have at least one supported policy, with at most one
        /// policy per StrategyType in each list.
        /// </summary>
        private static readonly Dictionary<CompoundType, List<IStrategyPolicy>> Strategies = new Dictionary<CompoundType, List<IStrategyPolicy>>();
        private static readonly Dictionary<CompoundType, List<IStrategyPolicy>> UnsupportedStrategies = new Dictionary<CompoundType, List<IStrategyPolicy>>();

        static StrategyPolicyHolder()
        {
            EnsurePoliciesBuilded();
        }

        public static IEnumerable<IStrategyPolicy> AllStrategies
        {
            get
            {
                // Supported policies come before unsupported ones, and one CompoundType can appear
                // in both dictionaries.
                return Strategies.Concat(UnsupportedStrategies).SelectMany(v => v.Value);
            }
        }

        public static IEnumerable<CompoundType> SupportedCompoundTypes
        {
            get { return Strategies.Keys; }
        }

        private static void EnsurePoliciesBuilded()
        {
            // Skips the rebuild once any CompoundType has been stored.
            if (Strategies.Count > 0)
                return;

            var compoundTypeValues = Enum.GetValues(typeof(CompoundType));
            foreach (var cvObj in compoundTypeValues)
            {
                GetPolicy((CompoundType)cvObj);
            }
        }

        public static IEnumerable<IStrategyPolicy> GetPolicy(CompoundType compoundType)
        {
            List<IStrategyPolicy> strategyList;
            // On a miss, strategyList is null and the full scan runs. A CompoundType with no
            // supported policy is never stored, so each call for it rescans and returns null.
            if (!Strategies.TryGetValue(compoundType, out strategyList))
            {
                Type[] typeArray = typeof(StrategyPolicyHolder).GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public);
                foreach (Type poType in typeArray)
                {
                    // Inherit is false, so a subclass counts only if the attribute is on it
                    // directly.
                    var attrArray = poType.GetCustomAttributes(typeof(StrategyPolicyAttribute), false);
                    StrategyPolicyAttribute attrFirst = attrArray.FirstOrDefault() as StrategyPolicyAttribute;
                    if (attrFirst != null)
                    {
                        FieldInfo fieldInfo = (typeof(Singleton<>).MakeGenericType(poType)).GetField("Instance", BindingFlags.Static | BindingFlags.Public);
                        // Skips types whose Singleton lacks a public static Instance field or
                        // whose instance is not an IStrategyPolicy.
                        var policy = (fieldInfo != null ? fieldInfo.GetValue(null) : null) as IStrategyPolicy;

                        if (policy != null && compoundType == policy.CompoundType)
                        {
                            if (attrFirst.Unsupported)
                            {
                                List<IStrategyPolicy> filteredOut;
                                if (!UnsupportedStrategies.TryGetValue(compoundType, out filteredOut))
                                    UnsupportedStrategies[compoundType] = filteredOut = new List<IStrategyPolicy>();

                                // Stops repeated scans from adding the same instance twice.
                                if (!filteredOut.Contains(policy))
                                    filteredOut.Add(policy);
                            }
                            else
                            {
                                if (strategyList == null)
                                    strategyList = new List<IStrategyPolicy>();

                                // The first match wins: a later policy with the same StrategyType,
                                // such as a second Default for one CompoundType, is logged and
                                // ignored.
                                IStrategyPolicy sameType = strategyList.Find(p => p.StrategyType == policy.StrategyType);
                                if (sameType == null)
                                    strategyList.Add(policy);
                                else
                                    Log.WriteLine(Severity.Err, DeclarationIssue, sameType.Name, policy.Name);
                            }
                        }
                    }
                }
                if (strategyList != null)
                    Strategies[compoundType] = strategyList;
            }

            return strategyList;
        }
    }
}
