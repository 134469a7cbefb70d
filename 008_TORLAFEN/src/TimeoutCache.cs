using System;
using System.Collections.Generic;

namespace TORLAFEN
{
    /// <summary>
    /// Values kept for a while: an entry older than the timeout (in milliseconds) counts as gone.
    /// </summary>
    public class TimeoutCache<TKey, TValue> where TValue : class
    {
        private readonly Dictionary<TKey, KeyValuePair<DateTime, TValue>> _entries = new Dictionary<TKey, KeyValuePair<DateTime, TValue>>();
        private readonly TimeSpan _timeout;

        public TimeoutCache(int timeoutMilliseconds)
        {
            _timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
        }

        public void Put(TKey key, TValue value)
        {
            lock (_entries)
                _entries[key] = new KeyValuePair<DateTime, TValue>(DateTime.UtcNow, value);
        }

        /// <summary>
        /// The value stored for the key within the timeout, or null.
        /// </summary>
        public TValue Get(TKey key)
        {
            lock (_entries)
            {
                KeyValuePair<DateTime, TValue> entry;
                if (!_entries.TryGetValue(key, out entry))
                    return null;
                if (DateTime.UtcNow - entry.Key > _timeout)
                {
                    _entries.Remove(key);
                    return null;
                }
                return entry.Value;
            }
        }

        public bool Contains(TKey key)
        {
            return Get(key) != null;
        }

        public void Clear()
        {
            lock (_entries)
                _entries.Clear();
        }
    }
}
