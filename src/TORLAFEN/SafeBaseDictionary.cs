/*
 * Narrows the locked dictionary to a Dictionary container and exposes its values as a snapshot
 * list.
 */
using System.Collections.Generic;

namespace TORLAFEN
{
    public class SafeBaseDictionary<TKey, TValue>
        : SafeDictionary<TKey, TValue, Dictionary<TKey, TValue>>
        , IBaseDictionary<TKey, TValue>
    {
        /// <summary>
        /// Returns a new list copied under the lock, so callers can enumerate it while other
        /// threads change the dictionary.
        /// </summary>
        public List<TValue>         Values { get { return CopyValues; } }
    }
}
