/*
 * Sort policies for compound legs. SortNone returns the input unchanged, and MultiSort chains
 * three policies, feeding each one's output to the next in T1, T2, T3 order. The two-parameter
 * MultiSort fills the third slot with SortNone.
 */
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    internal class SortNone : ISortPolicy
    {
        public IEnumerable<T> Sort<T>(IEnumerable<T> legs)
            where T : ICompoundLeg
        {
            return legs;
        }
    }

    internal class MultiSort<T1, T2> : MultiSort<T1, T2, SortNone> where T1 : ISortPolicy, new() where T2 : ISortPolicy, new()
    { }

    internal class MultiSort<T1, T2, T3> : ISortPolicy
        where T1 : ISortPolicy, new()
        where T2 : ISortPolicy, new()
        where T3 : ISortPolicy, new()
    {
        private readonly ISortPolicy[] _policies =
        {
            Singleton<T1>.Instance, 
            Singleton<T2>.Instance, 
            Singleton<T3>.Instance, 
        };

        public IEnumerable<T> Sort<T>(IEnumerable<T> legs)
            where T : ICompoundLeg
        {
            // The fold starts from legs, so with SortNone as T3 the result is T2's output.
            return Tools.Aggregate(
                _policies, 
                legs, 
                (current, sortPolicy) => sortPolicy.Sort(current));
        }
    }
}
