/*
 * Base classes give entities an integer ID, a computed primary key or a string key, together with
 * static helpers that store them in the static generic Cache<TKey, T>. Each closed Cache type is a
 * separate store, so the T a helper is called with decides which store is written. Named variants
 * add a string index next to the ID index, and child variants also file each item in ChildCache
 * under its parent key. Derived helpers are declared new, so which version runs depends on the
 * class named at the call, not on the object.
 */
using System;
using System.Collections.Generic;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public abstract class IDEntity
    {
        [TagAttribute(1)]
        public int ID;

        /// <summary>
        /// Treats two entities as equal when their IDs match, whatever their type; a null argument
        /// throws NullReferenceException when its ID is read.
        /// </summary>
        public class EqualityComparer : IEqualityComparer<IDEntity>
        {
            public bool Equals(IDEntity x, IDEntity y)
            {
                return x.ID == y.ID;
            }

            public int GetHashCode(IDEntity obj)
            {
                return obj.ID.GetHashCode();
            }
        }

        public override string ToString()
        {
            // Yields, for example, "Account#5" for an Account with ID 5.
            return string.Format("{0}#{1}", GetType().Name, ID);
        }

        /// <summary>
        /// T is the static type at the call, so caching an Account typed as IDEntity writes
        /// Cache&lt;int, IDEntity&gt;, not Cache&lt;int, Account&gt;.
        /// </summary>
        public static void CacheItem<T>(T item) where T : IDEntity
        {
            Cache<int, T>.Put(item.ID, item);
        }

        public static void DeleteItem<T>(T item) where T : IDEntity
        {
            Cache<int, T>.Remove(item.ID);
        }

        public static void Clear<T>()where T : IDEntity
        {
            Cache<int, T>.Clear();
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : IDEntity
        {
            if (list != null)
            {
                foreach (T item in list)
                    CacheItem(item);
            }
        }

        /// <summary>
        /// Orders entities by ascending ID.
        /// </summary>
        public static readonly IComparer<IDEntity> Comparer = new IDComparer();
        class IDComparer : IComparer<IDEntity>
        {
            public int Compare(IDEntity x, IDEntity y)
            {
                return x.ID.CompareTo(y.ID);
            }
        }

        /// <summary>
        /// Clearing and refilling happen while holding the cache's sync root, so code that also
        /// locks it never sees a half-built set. A null list leaves the cache empty.
        /// </summary>
        public static void ReplaceList<T>(IEnumerable<T> list) where T : IDEntity
        {
            lock (Cache<int, T>.SyncRoot)
            {
                Clear<T>();
                if (list != null)
                    foreach (T item in list)
                        CacheItem(item);
            }
        }
    }

    public abstract class IDEntityEx
    {
        /// <summary>
        /// Key used in place of ID for caching and ToString.
        /// </summary>
        public abstract int PrimaryKey { get; }
        
        public override string ToString()
        {
            return string.Format("{0}#{1}", GetType().Name, PrimaryKey);
        }

        public static void CacheItem<T>(T item) where T : IDEntityEx
        {
            Cache<int, T>.Put(item.PrimaryKey, item);
        }

        public static void DeleteItem<T>(T item) where T : IDEntityEx
        {
            Cache<int, T>.Remove(item.PrimaryKey);
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : IDEntityEx
        {
            if (list != null)
            {
                foreach (T item in list)
                    CacheItem(item);
            }
        }
    }

    public abstract class IDEntityEx<TKey>
    {
        public abstract TKey PrimaryKey { get; }

        public override string ToString()
        {
            return string.Format("{0}#{1}", GetType().Name, PrimaryKey);
        }

        public static void CacheItem<T>(T item) where T : IDEntityEx<TKey>
        {
            Cache<TKey, T>.Put(item.PrimaryKey, item);
        }

        public static void DeleteItem<T>(T item) where T : IDEntityEx<TKey>
        {
            Cache<TKey, T>.Remove(item.PrimaryKey);
        }

        /// <summary>
        /// Clears and then refills without taking SyncRoot, unlike ReplaceList; a null list leaves
        /// the store empty.
        /// </summary>
        public static void ResetList<T>(IEnumerable<T> list) where T : IDEntityEx<TKey>
        {
            Cache<TKey, T>.Clear();
            CacheList(list);
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : IDEntityEx<TKey>
        {
            if (list != null)
            {
                foreach (T item in list)
                    CacheItem(item);
            }
        }
    }

    public abstract class NamedEntity : IDEntity
    {
        [TagAttribute(2)] 
        public string Name;

        public override string ToString()
        {
            return string.Format("{0}:{1}", ID, Name);
        }

        /// <summary>
        /// Writes the ID index first, then the name index keyed by Name. A later item with the same
        /// Name replaces the earlier one in the name index only.
        /// </summary>
        public static new void CacheItem<T>(T item) where T : NamedEntity
        {
            IDEntity.CacheItem(item);
            Cache<string, T>.Put(item.Name, item);
        }

        public static new void DeleteItem<T>(T item) where T : NamedEntity
        {
            IDEntity.DeleteItem(item);
            Cache<string, T>.Remove(item.Name);
        }

        public static new void CacheList<T>(IEnumerable<T> list) where T : NamedEntity
        {
            IDEntity.CacheList(list);
            if (list != null)
            {
                foreach (T item in list)
                    Cache<string, T>.Put(item.Name, item);
            }
        }

        /// <summary>
        /// Clears only the name index; the ID entries stay.
        /// </summary>
        public static new void Clear<T>()
            where T : NamedEntity
        {
            Cache<string, T>.Clear();
        }

        /// <summary>
        /// Replaces only the name index under its sync root. ID entries for old items remain, so
        /// the IDs of dropped items still resolve.
        /// </summary>
        public static void ReplaceList<T>(IEnumerable<T> list) where T : NamedEntity
        {
            lock (Cache<string, T>.SyncRoot)
            {
                Clear<T>();
                if (list != null)
                    foreach (T item in list)
                      Cache<string, T>.Put(item.Name, item);
            }
        }
    }

    public abstract class NamedEntityEx : IDEntity, INameKey
    {
        /// <summary>
        /// Account supplies Spec here, so the name index uses that value rather than a Name field.
        /// </summary>
        public abstract string Key { get; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", ID, Key);
        }

        public static new void CacheItem<T>(T item) where T : NamedEntityEx
        {
            IDEntity.CacheItem(item);
            Cache<string, T>.Put(item.Key, item);
        }

        public static new void DeleteItem<T>(T item) where T : NamedEntityEx
        {
            IDEntity.DeleteItem(item);
            Cache<string, T>.Remove(item.Key);
        }

        public static new void CacheList<T>(IEnumerable<T> list) where T : NamedEntityEx
        {
            IDEntity.CacheList(list);
            if (list != null)
            {
                foreach (T item in list)
                    Cache<string, T>.Put(item.Key, item);
            }
        }
    }

    /// <summary>
    /// Items are stored twice: by ID, and in a sorted list per ParentKey inside ChildCache.
    /// </summary>
    public abstract class ChildEntity<TParentKey>: IDEntity, IParentKey<TParentKey>
    {
        #region IParentKey<TParentKey> implementation
        public abstract TParentKey ParentKey { get; }
        #endregion

        public static new void CacheItem<T>(T item) where T: ChildEntity<TParentKey>
        {
            IDEntity.CacheItem(item);
            ChildCache<TParentKey, T>.Put(item);
        }

        /// <summary>
        /// ParentKey is read again at removal. If it changed after caching, the item is looked for
        /// under the new parent, and the old group keeps it.
        /// </summary>
        public static new void DeleteItem<T>(T item) where T : ChildEntity<TParentKey>
        {
            IDEntity.DeleteItem(item);
            ChildCache<TParentKey, T>.Remove(item);
        }

        public static new void Clear<T>() where T: ChildEntity<TParentKey>
        {
            IDEntity.Clear<T>();
            ChildCache<TParentKey, T>.Clear();
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : ChildEntity<TParentKey>
        {
            if (list != null)
            {
                foreach (T item in list)
                    CacheItem(item);
            }
        }

        /// <summary>
        /// A null list changes nothing, unlike IDEntity.ReplaceList. The ID store and the child
        /// groups are replaced under two separate locks taken one after the other, and the list is
        /// enumerated twice, once for each store.
        /// </summary>
        public static void ReplaceList<T>(IEnumerable<T> list) where T : ChildEntity<TParentKey>
        {
            if (list != null)
            {
                IDEntity.ReplaceList(list);
                lock (ChildCache<TParentKey, T>.GetSyncRoot())
                {
                    ChildCache<TParentKey, T>.Clear();
                    foreach (T item in list)
                        ChildCache<TParentKey, T>.Put(item);
                }
            }
        }
    }

    /// <summary>
    /// Same as ChildEntity, but keys both stores by PrimaryKey instead of ID.
    /// </summary>
    public abstract class ChildEntityEx<TParentKey> : IDEntityEx, IParentKey<TParentKey>
    {
        #region IParentKey<TParentKey> implementation
        public abstract TParentKey ParentKey { get; }
        #endregion

        public static new void CacheItem<T>(T item) where T : ChildEntityEx<TParentKey>
        {
            IDEntityEx.CacheItem(item);
            ChildCacheEx<TParentKey, T>.Put(item);
        }

        public static new void DeleteItem<T>(T item) where T : ChildEntityEx<TParentKey>
        {
            IDEntityEx.DeleteItem(item);
            ChildCacheEx<TParentKey, T>.Remove(item);
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : ChildEntityEx<TParentKey>
        {
            if (list != null)
            {
                foreach (T item in list)
                    CacheItem(item);
            }
        }

    }

    public abstract class IDChildEntity : ChildEntity<int> { }
    
    public abstract class IDChildEntityEx : ChildEntityEx<int> { }

    public abstract class NameChildEntity : ChildEntity<string> { }
}
