/*
 * Stores entities in static per-type dictionaries. Cache<TKey, T> holds one SafeDictionary per
 * pair of key and item type, and ChildCache groups child items by parent key in ID-sorted lists.
 * The non-generic Cache class is a facade whose lookups go through CacheGetter<T>.Impl, while its
 * Put and Remove go straight to Cache<TKey, T>. SafeAction lets callers read or create an entry
 * under the dictionary's sync root, and the child caches build on it.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN.Data
{
    public class Cache
    {
        public static bool CQGSymbolCaching;
        public static T Get<T>(int key)
        {
            return CacheGetter<T>.Impl.Get(key);
        }
        /// <summary>
        /// Same lookup as Get, but a null result throws CacheException, for example "Account #7 not
        /// found".
        /// </summary>
        public static T GetExisting<T>(int key)
        {
            T item = Get<T>(key);
            if (item == null)
                throw new CacheException("{0} #{1} not found", typeof (T).Name, key);
            return item;
        }
        public static T Get<T>(string key)
        {
            return CacheGetter<T>.Impl.Get(key);
        }
        /// <summary>
        /// Looks up by string first and, only if that gives null and the key parses as an int, by
        /// ID. For example, "42" with no string match falls back to Get&lt;T&gt;(42). A null key
        /// returns default(T) without any lookup.
        /// </summary>
        public static T Find<T>(string key)
        {
            if (key == null)
                return default(T);
            T value = Get<T>(key);
            int id;
            if (value == null && int.TryParse(key, out id))
                value = Get<T>(id);
            return value;
        }
        public static bool Contains<T>(string key)
        {
            return CacheGetter<T>.Impl.Contains(key);
        }
        public static void Put<TKey, T>(TKey key, T item)
        {
            Cache<TKey, T>.Put(key, item);
        }
        /// <summary>
        /// The item argument is not used; removal is by key alone.
        /// </summary>
        public static void Remove<TKey, T>(TKey key, T item)
        {
            Cache<TKey, T>.Remove(key);
        }
        public static List<T> GetFilteredList<T>(Predicate<T> predicate)
        {
            return CacheGetter<T>.Impl.GetFilteredList(predicate);
        }
        public static List<T> GetList<T>()
        {
            return CacheGetter<T>.Impl.GetList();
        }
        public static List<T> GetNamedList<T>()
        {
            return CacheGetter<T>.Impl.GetNamedList();
        }
        public static Type FindType(string typeName)
        {
            // Tries the name as given, then inside TORLAFEN.Data, both case-insensitively; returns
            // null instead of throwing when neither resolves.
            return Type.GetType(typeName, false, true) ?? Type.GetType("TORLAFEN.Data." + typeName, false, true);
        }
    }

    public class Cache<TKey, T>
    {
        /// <summary>
        /// Static per closed generic type, so every TKey/T pair has its own dictionary shared by
        /// all callers.
        /// </summary>
        private static SafeDictionary<TKey, T> m_List = new SafeDictionary<TKey, T>();
        public static T Get(TKey Key)
        {
            return m_List[Key];
        }
        public static bool Contains(TKey Key)
        {
            return m_List.ContainsKey(Key);
        }
        /// <summary>
        /// Runs action on the entry for key while holding the sync root. If there is no entry,
        /// newitem builds one, it is stored, and then action runs on it. Other callers locking the
        /// same SyncRoot wait until the action returns.
        /// </summary>
        public static void SafeAction(TKey key, MyFunc<TKey, T> newitem, Action<T> action)
        {
            object syn = m_List.SyncRoot;
            lock (syn)
            {
                if (m_List.ContainsKey(key))
                    action(m_List[key]);
                else
                    action(m_List[key] = newitem(key));
            }
        }
        /// <summary>
        /// Does nothing when the key is absent, so it never creates an entry.
        /// </summary>
        public static void SafeAction(TKey key, Action<T> action)
        {
            object syn = m_List.SyncRoot;
            lock (syn)
            {
                if (m_List.ContainsKey(key))
                    action(m_List[key]);
            }
        }
        public static void Put(TKey Key, T item)
        {
            m_List[Key] = item;
        }
        public static List<T> GetList()
        {
            return m_List.CopyValues;
        }
        /// <summary>
        /// The predicate runs while the lock is held. The result is a new list, so later cache
        /// changes don't alter it.
        /// </summary>
        public static List<T> GetFilteredList(Predicate<T> predicate)
        {
            lock (m_List.SyncRoot)
            {
                var res = new List<T>();
                foreach (T item in m_List.List.Values)
                    if (predicate(item))
                        res.Add(item);
                return res;
            }
        }
        public static void ForEach(Action<KeyValuePair<TKey, T>> action)
        {
            m_List.ForEach(action);
        }
        public static object SyncRoot
        {
            get { return m_List.SyncRoot; }
        }
        public static void Remove(TKey key)
        {
            m_List.Remove(key);
        }
        public static void RemoveIf(Predicate<T> pred)
        {
            m_List.RemoveAllIf(pred);
        }
        internal static void Clear()
        {
            m_List.Clear();
        }
    }

    /// <summary>
    /// Each parent key maps to a SortedList keyed by child ID, so children come back in ascending
    /// ID order, and a second Put with the same ID replaces the first.
    /// </summary>
    public static class ChildCache<TParentKey, T> where T: IDEntity, IParentKey<TParentKey>
    {
        public static void Put(T item)
        {
            SafeAction(item.ParentKey, list => list[item.ID] = item);
        }
        public static void SafeAction(TParentKey Key, Action<SortedList<int, T>> action)
        {
            Cache<TParentKey, SortedList<int, T>>.SafeAction(Key, nlist => new SortedList<int, T>(), action);
        }
        /// <summary>
        /// Uses the creating SafeAction, so an unknown parent gets an empty group stored and an
        /// empty list returned, never null.
        /// </summary>
        public static List<T> GetChildren(TParentKey key)
        {
            List<T> rlist = null;
            SafeAction(key, list => rlist = new List<T>(list.Values));
            return rlist;
        }
        /// <summary>
        /// Uses the non-creating SafeAction, so for an unknown parent, children is null, the result
        /// is false, and no group is added.
        /// </summary>
        public static bool TryGetChildren(TParentKey key, out List<T> children)
        {
            List<T> rlist = null;
            Cache<TParentKey, SortedList<int, T>>.SafeAction(key, list => rlist = new List<T>(list.Values));
            children = rlist;
            return children != null;
        }
        /// <summary>
        /// Goes through the creating SafeAction, so removing from an unknown parent leaves an empty
        /// group behind.
        /// </summary>
        public static void Remove(T item)
        {
            SafeAction(item.ParentKey, list => list.Remove(item.ID));
        }
        public static void RemoveAll(TParentKey key)
        {
            Cache<TParentKey, SortedList<int, T>>.Remove(key);
        }

        public static void Clear()
        {
            Cache<TParentKey, SortedList<int, T>>.Clear();
        }

        public static object GetSyncRoot()
        {
            return Cache<TParentKey, SortedList<int, T>>.SyncRoot;
        }

        /// <summary>
        /// Walks every parent's group under the shared sync root and collects matching children.
        /// </summary>
        public static List<T> GetFilteredList(Predicate<T> predicate)
        {
            lock (GetSyncRoot())
            {
                var res = new List<T>();
                foreach (SortedList<int, T> list in Cache<TParentKey, SortedList<int, T>>.GetList())
                {
                    foreach (var item in list.Values)
                        if (predicate(item))
                            res.Add(item);
                }
                return res;
            }
        }
    }

    /// <summary>
    /// Mirrors ChildCache but keys each group by PrimaryKey instead of ID.
    /// </summary>
    public static class ChildCacheEx<TParentKey, T> where T : IDEntityEx, IParentKey<TParentKey>
    {
        public static void Put(T item)
        {
            SafeAction(item.ParentKey, list => list[item.PrimaryKey] = item);
        }
        public static List<T> GetChildren(TParentKey key)
        {
            List<T> rlist = null;
            SafeAction(key, list => rlist = new List<T>(list.Values));
            return rlist;
        }
        public static void SafeAction(TParentKey Key, Action<SortedList<int, T>> action)
        {
            Cache<TParentKey, SortedList<int, T>>.SafeAction(Key, nlist => new SortedList<int, T>(), action);
        }
        public static void Remove(T item)
        {
            SafeAction(item.ParentKey, list => list.Remove(item.PrimaryKey));
        }
        public static void RemoveAll(TParentKey key)
        {
            Cache<TParentKey, SortedList<int, T>>.Remove(key);
        }
    }
}
