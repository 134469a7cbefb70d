using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Values kept for a time: a value older than the timeout (in milliseconds) counts as absent.
    /// Safe to use from several threads.
    /// </summary>
    public class TimeoutCache<TKey, TValue> where TValue : class
    {
        private readonly TimeSpan _timeout;
        private readonly Dictionary<TKey, KeyValuePair<DateTime, TValue>> _items = new Dictionary<TKey, KeyValuePair<DateTime, TValue>>();

        public TimeoutCache(int timeoutMilliseconds)
        {
            _timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
        }

        /// <summary>
        /// The value put under the key within the timeout, or null.
        /// </summary>
        public TValue Get(TKey key)
        {
            lock (_items)
            {
                KeyValuePair<DateTime, TValue> item;
                if (!_items.TryGetValue(key, out item))
                    return null;
                if (DateTime.UtcNow - item.Key > _timeout)
                {
                    _items.Remove(key);
                    return null;
                }
                return item.Value;
            }
        }

        public bool Contains(TKey key)
        {
            return Get(key) != null;
        }

        public void Put(TKey key, TValue value)
        {
            lock (_items)
                _items[key] = new KeyValuePair<DateTime, TValue>(DateTime.UtcNow, value);
        }

        public void Clear()
        {
            lock (_items)
                _items.Clear();
        }
    }
}
