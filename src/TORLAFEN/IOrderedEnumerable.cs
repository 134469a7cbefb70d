/*
 * Sequence that can be sorted further by a key, a comparer and a direction. Inside this namespace,
 * Func refers to the local delegate.
 */
using System.Collections.Generic;

namespace TORLAFEN
{
    public interface IOrderedEnumerable<TElement> : IEnumerable<TElement>
    {
        IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(
            Func<TElement, TKey> keySelector, IComparer<TKey> comparer,
            bool descending);
    }
}
