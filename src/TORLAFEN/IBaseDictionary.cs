/*
 * Minimal key-value map contract with add, lookup, removal and an indexer. Keys and Values are
 * exposed as Lists.
 */
using System.Collections.Generic;

namespace TORLAFEN
{
    public interface IBaseDictionary<TKey, TValue>
    {
        void Add(TKey key, TValue value);
        bool ContainsKey(TKey key);
        bool Remove(TKey key);

        List<TKey> Keys { get; }
        List<TValue> Values { get; }

        TValue this[TKey key] { get; set; }
    }
}
