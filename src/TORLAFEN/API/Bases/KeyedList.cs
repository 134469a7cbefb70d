using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API.Bases
{
	/// <summary>
	/// Items in the order they came, found by key; a key that is not there gives the default (null).
	/// </summary>
	public class KeyedList<TKey, TValue> : IEnumerable<TValue>
	{
		readonly Dictionary<TKey, TValue> m_map = new Dictionary<TKey, TValue>();
		readonly List<TValue> m_items = new List<TValue>();

		public TValue this[TKey key]
		{
			get
			{
				TValue value;
				lock (m_items)
					return key != null && m_map.TryGetValue(key, out value) ? value : default(TValue);
			}
		}

		public int Count
		{
			get { return m_items.Count; }
		}

		public IList<TValue> Values
		{
			get
			{
				lock (m_items)
					return m_items.ToArray();
			}
		}

		/// <summary>The first item, or the default (null) when the list is empty.</summary>
		public TValue First
		{
			get
			{
				lock (m_items)
					return m_items.Count > 0 ? m_items[0] : default(TValue);
			}
		}

		public bool Contains(System.Predicate<TValue> match)
		{
			lock (m_items)
				return m_items.Exists(match);
		}

		internal virtual void Add(TKey key, TValue value)
		{
			lock (m_items)
			{
				TValue old;
				if (m_map.TryGetValue(key, out old))
					m_items.Remove(old);
				m_map[key] = value;
				m_items.Add(value);
			}
		}

		internal virtual void Clear()
		{
			lock (m_items)
			{
				m_map.Clear();
				m_items.Clear();
			}
		}

		public IEnumerator<TValue> GetEnumerator()
		{
			return Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>The last item, or the default (null) when the list is empty.</summary>
		public TValue Last
		{
			get
			{
				lock (m_items)
					return m_items.Count > 0 ? m_items[m_items.Count - 1] : default(TValue);
			}
		}
	}
}
