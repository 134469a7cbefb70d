using System;
using System.Collections.Generic;

namespace TORLAFEN.Data {
	/// <summary>
	/// Where Cache reads items of type T from (CacheGetter&lt;T&gt;.Impl).
	/// </summary>
	public interface ICacheGetter<T> {
		T Get(int key);
		T Get(string key);
		bool Contains(string key);
		List<T> GetList();
		List<T> GetNamedList();
		List<T> GetFilteredList(Predicate<T> predicate);
	}
}
