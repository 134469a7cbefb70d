/*
 * Wraps a dictionary container so that each operation runs under one per-instance lock, SyncRoot.
 * This makes compound steps atomic with respect to one another, such as check-then-add,
 * conditional remove, extract and replace. Every mutating member and most reading members take
 * that lock before they touch the protected container. The two-parameter class fixes the container
 * to Dictionary and can seed it from another dictionary. Snapshot members copy keys, values or
 * pairs into new collections under the lock. The Locked iterators and ForEach hold the lock for
 * the whole enumeration, and bulk removals gather the matching keys first and remove them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TORLAFEN
{
    public class SafeDictionary<TKey, TValue> :
        SafeDictionary<TKey, TValue, Dictionary<TKey, TValue>>
        {
            public SafeDictionary() {}
            /// <summary>
            /// The empty container from the field initializer is replaced by a copy of other, so
            /// later changes to other are not seen here.
            /// </summary>
            public SafeDictionary(IDictionary<TKey, TValue> other) { _list = new Dictionary<TKey,TValue>(other); }
        }

    public class SafeDictionary<TKey, TValue, Container>
        where Container : IDictionary<TKey, TValue>, new()
    {
        /// <summary>
        /// Hands out the inner container directly without taking SyncRoot, so callers who touch it
        /// should lock SyncRoot themselves.
        /// </summary>
        public Container            List        { get { return _list; } }
        public int                  Count       { get { return _list.Count; } }
        /// <summary>
        /// Getting a missing key yields default(TValue) instead of throwing. For reference types, a
        /// null result therefore means either that the key is absent or that null is stored.
        /// Setting a key inserts it or overwrites it.
        /// </summary>
        public TValue               this[TKey key]
        {
            get
            {
                TValue              t;
                t                   = default(TValue);
                lock ( SyncRoot )
                    _list.TryGetValue(key, out t);
                return t;
            }

            set
            {
                lock ( SyncRoot )
                    _list[key]             = value;
            }
        }

        /// <summary>
        /// Unlike the indexer setter, a duplicate key makes Dictionary.Add throw an
        /// ArgumentException.
        /// </summary>
        public void                 Add(TKey key, TValue value)                     { lock (SyncRoot) { _list.Add(key, value); } }

        /// <summary>
        /// DEVNOTE 2010/05/12: 사용하려면 임시로 value 를 만들어서 add 해야 한다.
        /// </summary>

        public TValue               TryAdd(TKey key, TValue value)
        {
            // When the key exists, the stored value is returned and left unchanged; otherwise
            // value is stored and default(TValue) is returned. For example, with key 5 absent,
            // TryAdd(5, "a") returns null, and a second TryAdd(5, "b") returns "a" and keeps "a".
            lock (SyncRoot)
            {
                if (_list.ContainsKey(key))
                    return _list[key];
                _list.Add(key, value);
                return default(TValue);
            }
        }

        /// <summary>
        /// pred sees only the current value and is not called when the key is missing; in that case
        /// notfound is returned as is. A true result otherwise means the entry was removed.
        /// </summary>
        public bool                 RemoveIf(TKey key, Predicate<TValue> pred, bool notfound)
        {
            lock ( SyncRoot )
            {
                if (_list.ContainsKey(key))
                {
                    if (pred(_list[key]))
                        return _list.Remove(key);
                    return false;
                }
                return notfound;
            }
        }

        /// <summary>
        /// Keys are gathered first and removed in a second pass, because changing a dictionary
        /// while enumerating it can invalidate the enumerator. Returns true when at least one entry
        /// was removed.
        /// </summary>
        public bool                 RemoveAllIf(Predicate<TValue> pred)
        {
            lock ( SyncRoot )
            {
                List<TKey>              removeKeys;
                removeKeys              = new List<TKey>();

                foreach ( KeyValuePair<TKey, TValue> kv in _list )
                    if ( pred(kv.Value) )
                        removeKeys.Add(kv.Key);

                foreach ( TKey key in removeKeys )
                    _list.Remove(key);
                return removeKeys.Count > 0;
            }
        }

        /// <summary>
        /// Uses the same two-pass removal as the value overload, but pred sees both the key and the
        /// value.
        /// </summary>
        public bool                 RemoveAllIf(Predicate<KeyValuePair<TKey, TValue>> pred)
        {
            lock ( SyncRoot )
            {
                List<TKey>              removeKeys;
                removeKeys              = new List<TKey>();

                foreach ( KeyValuePair<TKey, TValue> kv in _list )
                    if ( pred(kv) )
                        removeKeys.Add(kv.Key);

                foreach ( TKey key in removeKeys )
                    _list.Remove(key);
                return removeKeys.Count > 0;
            }
        }


        public bool                 ContainsKey(TKey key)                               { lock ( SyncRoot ) return _list.ContainsKey(key); }
        public void                 Clear()                                             { lock ( SyncRoot ) _list.Clear(); }
        public bool                 Remove(TKey key)                                    { lock ( SyncRoot ) return _list.Remove(key); }

        /// <summary>
        /// DEVNOTE 2010-04-03: 
        /// 키에 해당하는 항목을 꺼내고, 자료구조에서 지운다.
        /// 키가 없을경우에는 notfound 값을 리턴한다.
        /// </summary>
        public TValue               Extract(TKey key)                                   { return Extract(key, default(TValue)); }
        /// <summary>
        /// The ContainsKey check, the read and the Remove run under one lock, so no other thread
        /// can take the same entry in between. Without the key, notfound is returned and nothing
        /// changes.
        /// </summary>
        public TValue               Extract(TKey key, TValue notfound)
        {
            TValue                  value;
            value                   = notfound;
            lock ( SyncRoot )
                if ( _list.ContainsKey(key) )
                {
                    value               = _list[key];
                    _list.Remove(key);
                }
            return value;
        }

        /// <summary>
        /// RemoveAllIf(pred) 에 const invocation 함수를 넣어서 추출해낸다.
        /// </summary>
        public IEnumerable<TValue>  ExtractIf(Predicate<TValue> pred)
        {
            List<TValue>            results;
            results                 = new List<TValue>();
            // The lambda runs inside RemoveAllIf's lock, so pred is called while SyncRoot is held.
            // results ends up holding exactly the removed values, in the container's enumeration
            // order.
            RemoveAllIf(
            (x) =>
            {
                if ( pred(x) )
                {
                    results.Add(x);
                    return true;
                }
                return false;
            });
            return results;
        }

        public IEnumerable<TValue>  ExtractIf(Predicate<KeyValuePair<TKey, TValue>> pred)
        {
            List<TValue>            results;
            results                 = new List<TValue>();
            // In this key-aware variant, only the values of the removed pairs are returned and
            // their keys are dropped.
            RemoveAllIf(
            (x) =>
            {
                if ( pred(x) )
                {
                    results.Add(x.Value);
                    return true;
                }
                return false;
            });
            return results;
        }

        /// <summary>
        /// DEVNOTE 2010-04-15: key 에 해당된 항목을 조건이 충족될때만(pred) 새 항목(newValue)으로 대체해준다.
        /// valueWhenNotFound 는 만약 항목이 없을 때 어떻게 대처할건지 명시한다.
        /// </summary>
        public bool                 ReplaceIf(TKey key, Predicate<TValue> pred, TValue newValue, bool valueWhenNotFound)
        {
            lock ( SyncRoot )
            {
                // For example, with the key absent and valueWhenNotFound true, newValue is
                // inserted and true is returned. With the key present and pred false, the old
                // value stays and false is returned.
                bool match = _list.ContainsKey(key)
                    ? pred(_list[key])
                    : valueWhenNotFound;
                if ( match )
                    _list[key] = newValue;
                return match;
            }
        }

        
        //--- Synchronized APIs ---
        public List<TValue>         CopyValues                                      { get { lock ( SyncRoot ) return new List<TValue>(_list.Values); } }
        /// <summary>
        /// Returns the live value collection with neither a lock nor a copy.
        /// </summary>
        public ICollection<TValue>  SyncValues                                      { get { return _list.Values; } }
        /// <summary>
        /// Because these members are iterators, the lock is taken on the first MoveNext and held
        /// until enumeration finishes or the enumerator is disposed. Other threads calling any
        /// member of this instance block in between.
        /// </summary>
        public IEnumerable<TKey>    LockedKeys                                      { get { lock ( SyncRoot ) foreach ( var kv in _list ) yield return kv.Key; } }
        public IEnumerable<TValue>  LockedValues                                    { get { lock ( SyncRoot ) foreach ( var kv in _list ) yield return kv.Value; } }
        public IEnumerable<KeyValuePair<TKey, TValue>> LockedDictionary             { get { lock ( SyncRoot ) foreach ( var kv in _list ) yield return kv; } }

        /// <summary>
        /// The copy and the clear happen under one lock, so no value added concurrently can slip in
        /// between them and be dropped unseen.
        /// </summary>
        public List<TValue>         ClearValues()
        {
            lock ( SyncRoot )
            {
                List<TValue>            list;
                list                    = new List<TValue>(_list.Values);
                _list.Clear();
                return list;
            }
        }

        /// <summary>
        /// Returns a separate dictionary holding every pair that was removed.
        /// </summary>
        public Dictionary<TKey, TValue> ClearDictionary()
        {
            lock ( SyncRoot )
            {
                Dictionary<TKey, TValue>    dic;
                dic                         = new Dictionary<TKey, TValue>(_list);
                _list.Clear();
                return dic;
            }
        }

        public Dictionary<TKey, TValue>  CopyDictionary()
        {
            lock ( SyncRoot )
                return new Dictionary<TKey, TValue>(_list);
        }

        public List<TKey>           Keys
        {
            get
            {
                lock ( SyncRoot ) 
                    return new List<TKey>(_list.Keys);
            }
        }

        /// <summary>
        /// Each pair becomes one "key:value" line ending in \n, and an empty dictionary yields an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder           sb = new StringBuilder();
            lock ( SyncRoot )
                foreach ( var kv in _list )
                    sb.AppendFormat("{0}:{1}\n", kv.Key, kv.Value);
            return sb.ToString();
        }

        /// <summary>
        /// action is invoked <b>while the list is locked</b>.
        /// </summary>

        public void                 ForEach(Action<KeyValuePair<TKey, TValue>> action)
        {
            // action may call other members of this instance on the same thread, because Monitor
            // locks are reentrant.
            lock ( SyncRoot )
            {
                foreach ( KeyValuePair<TKey, TValue> kv in _list )
                    action(kv);
            }
        }

        public void                 Execute(TKey key, Action<TValue> action)
        {
            // The indexer locks SyncRoot again, which is allowed because C# locks are reentrant. A
            // missing key passes default(TValue) to action.
            lock ( SyncRoot )
                action(this[key]);
        }

        public bool                 TryGetValue(TKey key, out TValue val)
        {
            lock ( SyncRoot )
                return _list.TryGetValue(key, out val);
        }

        /// <summary>
        /// One read-only lock object per instance is used by all synchronized members, and callers
        /// can lock it to make several calls atomic together.
        /// </summary>
        public object               SyncRoot { get; } = new object();
        /// <summary>
        /// This initializer relies on the new() constraint on Container.
        /// </summary>
        protected Container         _list   = new Container();
    }
}
