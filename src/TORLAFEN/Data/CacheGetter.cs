using System;
using System.Collections.Generic;
using TORLAFEN.Data;
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CacheGetter<T> {
		/// <summary>
		/// Per-T entry point, defaulting to the local cache. It is a public static field, so it can
		/// be replaced with another ICacheGetter.
		/// </summary>
		public static ICacheGetter<T> Impl = new LocalCache<T>();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LocalCache<T> : ICacheGetter<T> {

		public LocalCache<T> Local { get { return this; } }

		public T Get(int key) {
			// Integer keys and string keys look up two separate caches, Cache<int,T> and
			// Cache<string,T>.
			return Cache<int, T>.Get(key);
		}

		public T Get(string key) {
			return Cache<string, T>.Get(key);
		}

		public List<TT> GetChildren<TT>(string name) where TT : NameChildEntity, T {
			return ChildCache<string, TT>.GetChildren(name);
		}

		public List<TT> GetChildren<TT>(int ID) where TT : IDChildEntity, T {
			return ChildCache<int, TT>.GetChildren(ID);
		}

		public bool TryGetChildren<TT>(int ID, out List<TT> children) where TT : IDChildEntity, T {
			return ChildCache<int, TT>.TryGetChildren(ID, out children);
		}

		/// <summary>
		/// Does nothing for the local cache.
		/// </summary>
		public void EnsureFirst(int ID) {
		}

		public bool Contains(string key) {
			return Cache<string, T>.Contains(key);
		}

		/// <summary>
		/// Returns list of all elements in the local cache
		/// </summary>
		public List<T> GetList() {
			// Reads only the int-keyed cache. Entries stored only by name are not included.
			return Cache<int, T>.GetList();
		}

		/// <summary>
		/// Returns list of all elements in the local cache
		/// </summary>
		public List<T> GetNamedList() {
			// Reads the string-keyed cache instead of the int-keyed one.
			return Cache<string, T>.GetList();
		}

		/// <summary>
		/// Returns filtered copy of the local cache
		/// </summary>
		public List<T> GetFilteredList(Predicate<T> predicate) {
			return Cache<int, T>.GetFilteredList(predicate);
		}
	}
}
