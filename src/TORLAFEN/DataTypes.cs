/*
 * Thread-safe wrappers around a list, a queue, a dictionary-backed set and a sorted list, each
 * taking a lock around every operation. SafeList and SafeQue lock a public SyncRoot, so callers
 * can hold that same lock across several calls. SafeSet locks its inner container. SafeSortedList
 * works on the inherited _list under the inherited SyncRoot. Methods that hand out contents return
 * a copy or the detached old list, which callers can walk without the lock. Callbacks given to the
 * ForEach-style methods run while the lock is held, so other threads block until the callback
 * returns.
 */
namespace TORLAFEN
{
    using System;
    using System.Collections.Generic;

    public class SafeList<T>
    {
        /// <summary>
        /// It is public so a caller can lock it around compound steps, such as checking Count and
        /// then indexing. Monitor locks are reentrant, so the wrapper's own locks still succeed
        /// inside such a block.
        /// </summary>
        public object SyncRoot { get; } = new object();

        protected List<T> _List;

        public SafeList()
        {
            _List = new List<T>();
        }

        public SafeList(IEnumerable<T> list)
        {
            _List = new List<T>(list);
        }

        public int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return _List.Count;
                }
            }
        }

        /// <summary>
        /// Returns the count after the add. Adding to an empty list returns 1.
        /// </summary>
        public int Add(T item)
        {
            lock (SyncRoot)
            {
                _List.Add(item);
                return _List.Count;
            }
        }

        public int AddRange(IEnumerable<T> items)
        {
            lock (SyncRoot)
            {
                _List.AddRange(items);
                return _List.Count;
            }
        }

        /// <summary>
        /// Only the first equal item is removed. The new count is returned whether or not a match
        /// was found.
        /// </summary>
        public int Remove(T item)
        {
            lock (SyncRoot)
            {
                _List.Remove(item);
                return _List.Count;
            }
        }

        /// <summary>
        /// Swaps in a fresh list and returns the old instance, which the caller then owns outright.
        /// ClearValues instead copies the items and empties the same instance.
        /// </summary>
        public List<T> Clear()
        {
            lock (SyncRoot)
            {
                var res = _List;
                _List = new List<T>();
                return res;
            }
        }

        /// <summary>
        /// The action runs under the lock. Code inside it on the same thread can re-enter the
        /// wrapper, while other threads wait.
        /// </summary>
        public void ForEach(Action<T> action)
        {
            lock (SyncRoot)
            {
                _List.ForEach(action);
            }
        }

        public void RemoveIf(Predicate<T> predicate)
        {
            lock (SyncRoot)
            {
                _List.RemoveAll(predicate);
            }
        }

        /// <summary>
        /// Removes matching items and returns them in their original order. Walking backwards means
        /// RemoveAt only shifts indices that were already visited. Example: [1,2,3,4] with "is
        /// even" collects 4 and then 2, reverses that to [2,4], and leaves [1,3].
        /// </summary>
        public IEnumerable<T> ExtractIf(Predicate<T> pred)
        {
            // The current count is only a capacity hint, since the number of matches can't exceed
            // it.
            var res = new List<T>(_List.Count);
            lock (SyncRoot)
            {
                for (int i = _List.Count - 1; i >= 0; i--)
                {
                    var it = _List[i];
                    if (pred(it))
                    {
                        _List.RemoveAt(i);
                        res.Add(it);
                    }
                }
            }
            res.Reverse();
            return res;
        }

        public List<T> ClearValues()
        {
            lock (SyncRoot)
            {
                var values = new List<T>(_List);
                _List.Clear();
                return values;
            }
        }

        /// <summary>
        /// Returns -1 when nothing matches.
        /// </summary>
        public int FindIndex(Predicate<T> pred)
        {
            lock (SyncRoot)
            {
                return _List.FindIndex(pred);
            }
        }

        /// <summary>
        /// Returns default(T) when nothing matches, which is indistinguishable from a stored
        /// default value.
        /// </summary>
        public T Find(Predicate<T> pred)
        {
            lock (SyncRoot)
            {
                return _List.Find(pred);
            }
        }

        public void RemoveAt(int ind)
        {
            lock (SyncRoot)
            {
                _List.RemoveAt(ind);
            }
        }

        public bool Any(Predicate<T> pred)
        {
            lock (SyncRoot)
            {
                return _List.Exists(pred);
            }
        }

        public T this[int index]
        {
            get { lock (SyncRoot) return _List[index]; }
            set { lock (SyncRoot) _List[index] = value; }
        }

        /// <summary>
        /// Returns a snapshot copy, so later changes to the wrapper don't show in it.
        /// </summary>
        public List<T> ToList()
        {
            lock (SyncRoot)
            {
                return new List<T>(_List);
            }
        }

        public bool Contains(T item)
        {
            lock (SyncRoot)
            {
                return _List.Contains(item);
            }
        }
    }

    /// <summary>
    /// FIFO queue whose operations each take SyncRoot.
    /// </summary>
    public class SafeQue<T>
    {
        private readonly Queue<T> _queue = new Queue<T>();
        public object SyncRoot { get; } = new object();

        public int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return _queue.Count;
                }
            }
        }

        public void Enqueue(T item)
        {
            lock (SyncRoot)
            {
                _queue.Enqueue(item);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty queue. DequeueOrNull returns default(T) in
        /// that case instead.
        /// </summary>
        public T Dequeue()
        {
            lock (SyncRoot)
            {
                return _queue.Dequeue();
            }
        }

        public T DequeueOrNull()
        {
            lock (SyncRoot)
            {
                return _queue.Count == 0 ? default(T) : _queue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                _queue.Clear();
            }
        }

        public List<T> ClearValues()
        {
            lock (SyncRoot)
            {
                var res = new List<T>(_queue);
                _queue.Clear();
                return res;
            }
        }

        /// <summary>
        /// Drains the queue while holding the lock. Items the action enqueues on the same thread
        /// are picked up by the same loop, and other threads' Enqueue calls wait until the drain
        /// ends.
        /// </summary>
        public void DequeueForEach(Action<T> action)
        {
            lock (SyncRoot)
            {
                while (_queue.Count > 0)
                {
                    action(_queue.Dequeue());
                }
            }
        }
    }

    /// <summary>
    /// Set with a dictionary as storage. Add returns true even when the item was already present.
    /// </summary>
    public class SafeSet<T> : SafeSet<T, Dictionary<T, byte>>
    {
        public bool Add(T item)
        {
            Set(item);
            return true;
        }

        public bool Contains(T item)
        {
            return Has(item);
        }
    }

    /// <summary>
    /// The dictionary keys are the set members and the byte value is a placeholder. The lock is
    /// taken on the container itself, not on a separate SyncRoot.
    /// </summary>
    public class SafeSet<T, Container> where Container : IDictionary<T, byte>, new()
    {
        private readonly Container _data = new Container();

        public void Set(T item)
        {
            lock (_data)
            {
                // Index assignment overwrites a duplicate key, whereas IDictionary.Add would throw
                // on one.
                _data[item] = 1;
            }
        }

        public void Remove(T item)
        {
            lock (_data)
            {
                _data.Remove(item);
            }
        }

        public void Clear()
        {
            lock (_data)
            {
                _data.Clear();
            }
        }

        public bool Has(T item)
        {
            lock (_data)
            {
                return _data.ContainsKey(item);
            }
        }

        public int Count
        {
            get
            {
                lock (_data)
                {
                    return _data.Count;
                }
            }
        }

        /// <summary>
        /// Walks the keys while holding the lock, so the action sees a stable set as far as other
        /// threads go.
        /// </summary>
        public void ForEach(Action<T> action)
        {
            lock (_data)
            {
                foreach (var kv in _data.Keys)
                {
                    action(kv);
                }
            }
        }
    }

    public class SafeSortedList<TKey, TValue> : SafeDictionary<TKey, TValue, SortedList<TKey, TValue>>
    {
        public SafeSortedList() : base()
        {

        }

        /// <summary>
        /// Replaces the base-built list with a copy of other, sorted by the default comparer for
        /// TKey.
        /// </summary>
        public SafeSortedList(IDictionary<TKey, TValue> other)
        {
            _list = new SortedList<TKey, TValue>(other);
        }

        /// <summary>
        /// Gives the value of the largest key, or default when the list is empty.
        /// </summary>
        public TValue Last
        {
            get { lock (SyncRoot) return _list.Count > 0 ? _list.Values[_list.Count - 1] : default(TValue); }
        }

        /// <summary>
        /// Gives the value whose key is the largest one strictly below key, scanning linearly from
        /// the top. Example: with keys 10, 20, 30 and key 25, the scan skips 30 and returns the
        /// value at 20. With key 10 nothing qualifies and the result is default.
        /// </summary>
        public TValue Pred(TKey key)
        {
            lock (SyncRoot)
            {
                for (int i = _list.Count - 1; i >= 0; i--)
                {
                    if (_list.Comparer.Compare(_list.Keys[i], key) < 0)
                    {
                        return _list.Values[i];
                    }
                }
            }
            return default(TValue);
        }

        public void ForEachValue(Action<TValue> action)
        {
            lock (SyncRoot)
            {
                foreach (TValue v in _list.Values)
                {
                    action(v);
                }
            }
        }

        /// <summary>
        /// Visits the pairs in descending key order.
        /// </summary>
        public void ForEachReversed(Action<KeyValuePair<TKey, TValue>> action)
        {
            lock (SyncRoot)
            {
                for (int i = _list.Keys.Count - 1; i >= 0; i--)
                {
                    action(new KeyValuePair<TKey, TValue>(_list.Keys[i], _list.Values[i]));
                }
            }
        }
    }
}
