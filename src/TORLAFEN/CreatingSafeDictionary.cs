/*
 * Wraps a creating dictionary in a SafeDictionary, gives it the supplied converter as its Creator,
 * and sends indexer reads and writes through the shared SyncRoot lock.
 */
using System;

namespace TORLAFEN
{
    public class CreatingSafeDictionary<TKey, TValue> : SafeDictionary<TKey, TValue, CreatingDictionary<TKey, TValue>>
    {
        public CreatingSafeDictionary(Converter<TKey, TValue> creator)
        {
            _list.Creator = creator;
        }

        public new TValue this[TKey key]
        {
            get
            {
                TValue res;
                lock (SyncRoot)
                    res = _list[key];
                return res;
            }
            set
            {
                lock (SyncRoot)
                {
                    base[key] = value;
                }
            }        
        }

        /// <summary>
        /// The action runs while the lock is held, so no other locked access can interleave; the
        /// indexer call inside it takes the same lock again, which C# lock allows.
        /// </summary>
        public void Execute(TKey key, Action<TValue> action)
        {
            lock(SyncRoot)
            {
                action(this[key]);
            }
        }
    }
}
