/*
 * Dictionary whose indexer returns a default-constructed placeholder for a missing key instead of
 * throwing, while Get creates and stores a new instance for a missing key.
 */
using System.Collections.Generic;

namespace TORLAFEN
{
    public class DummyDictionary<TKey, T> : Dictionary<TKey, T> where T : new()
    {
        /// <summary>
        /// Static, so one placeholder is shared by every dictionary with the same type arguments;
        /// the indexer getter returns it but never stores it.
        /// </summary>
        private static readonly T dummy = new T();

        public new T this[TKey key]
        {
            get
            {
                T res;
                if (!TryGetValue(key, out res))
                    res = dummy;
                return res;
            }
            set { base[key] = value; }
        }

        protected T Get(TKey key)
        {
            T res;
            if (!TryGetValue(key, out res))
                this[key] = res = new T();
            return res;
        }
    }
}
