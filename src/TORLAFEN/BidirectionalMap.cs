/*
 * Keeps a one-to-one association between keys and values in two dictionaries, one mapping key to
 * value and one mapping value to key, so lookups work in both directions. Every member that reads
 * or writes the dictionaries locks SyncRoot. Writes go through the indexer setter, which first
 * removes any pair that would break the one-to-one rule. Reading a missing key or value yields the
 * type's default instead of throwing, and the key list, value list and enumerator it returns are
 * copies taken under the lock.
 */
using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN {
    public class BidirectionalMap<TKey, TValue> : IDictionary<TKey, TValue>, IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Single lock object used by every member; because it is public, callers can lock it too
        /// to make several calls one atomic step.
        /// </summary>
        private object _SyncRoot = new object();

        public object SyncRoot
        {
            get { return _SyncRoot; }
        }

        /// <summary>
        /// Direct and Back must always hold mirrored pairs, so every write changes both inside the
        /// same lock.
        /// </summary>
        private readonly Dictionary<TKey, TValue> Direct = new Dictionary<TKey, TValue>();
        private readonly Dictionary<TValue, TKey> Back = new Dictionary<TValue, TKey>();

        public TValue this[TKey key]
        {
            // Returns default(TValue) for a missing key rather than throwing KeyNotFoundException.
            get
            {
                lock (SyncRoot)
                {
                    TValue res;
                    if (Direct.TryGetValue(key, out res))
                        return res;
                    return default(TValue);
                }
            }
            // Drops the key's previous value from Back and the value's previous key from Direct
            // before storing, so the new pair takes over both sides. Example: with {1→a, 2→b},
            // setting this[1] = b removes value a and key 2, leaving {1→b}.
            set
            {
                lock (SyncRoot)
                {
                    TValue oldVal;
                    if (Direct.TryGetValue(key, out oldVal))
                        Back.Remove(oldVal);
                    TKey oldKey;
                    if (Back.TryGetValue(value, out oldKey))
                        Direct.Remove(oldKey);
                    Direct[key] = value;
                    Back[value] = key;
                }
            }
        }

        /// <summary>
        /// Reverse lookup; a value that is not present gives default(TKey).
        /// </summary>
        public TKey GetBack(TValue value)
        {
            lock (SyncRoot)
            {
                TKey res;
                if (Back.TryGetValue(value, out res))
                    return res;
                return default(TKey);
            }
        }

        /// <summary>
        /// Adds only when neither the key nor the value is present yet; otherwise it returns the
        /// pair already stored, checking the key first. A fresh add returns a default pair.
        /// </summary>
        public KeyValuePair<TKey, TValue> TryAdd(TKey key, TValue value)
        {
            lock (SyncRoot)
            {
                TValue existingValue;
                if (Direct.TryGetValue(key, out existingValue))
                    return new KeyValuePair<TKey, TValue>(key, existingValue);
                TKey existingKey;
                if (Back.TryGetValue(value, out existingKey))
                    return new KeyValuePair<TKey, TValue>(existingKey, value);
                this[key] = value;
                return new KeyValuePair<TKey, TValue>();
            }
        }

        public bool ContainsValue(TValue value)
        {
            lock (SyncRoot)
            {
                return Back.ContainsKey(value);
            }
        }
        
        /// <summary>
        /// Unlike Dictionary.Add, a duplicate key does not throw; the pair is replaced through the
        /// indexer.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            this[key] = value;
        }

        public bool ContainsKey(TKey key)
        {
            lock (SyncRoot)
                return Direct.ContainsKey(key);
        }

        public ICollection<TKey> Keys
        {
            // Returns a copy, so it stays usable after the lock is released.
            get { lock (SyncRoot) return new List<TKey>(Direct.Keys); }
        }

        /// <summary>
        /// Removes the mirrored entry from Back before removing the key, keeping both dictionaries
        /// in step.
        /// </summary>
        public bool Remove(TKey key)
        {
            lock (SyncRoot)
            {
                TValue val;
                if (Direct.TryGetValue(key, out val))
                    Back.Remove(val);
                return Direct.Remove(key);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (SyncRoot)
                return Direct.TryGetValue(key, out value);
        }

        public ICollection<TValue> Values
        {
            get { lock (SyncRoot) return new List<TValue>(Direct.Values); }
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            this[item.Key] = item.Value;
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ContainsKey(item.Key);
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                Direct.Clear();
                Back.Clear();
            }
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (SyncRoot)
            {
                foreach (var key in Direct.Keys)
                {
                    array[arrayIndex++] = new KeyValuePair<TKey, TValue>(key, Direct[key]);
                }
            }
        }

        public int Count
        {
            get { lock (SyncRoot) return Direct.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Enumerates a list built under the lock, so later changes to the map do not disturb a
            // running enumeration.
            lock (SyncRoot)
                return new List<KeyValuePair<TKey, TValue>>(Direct).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
