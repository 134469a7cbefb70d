using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>
	/// The order's items (or the session's orders) in the order they came, found by their ID. IDs
	/// change when the server confirms an item, so the lookup reads each item's current ID.
	/// </summary>
	public abstract class IDList<T> : IEnumerable<T> where T : class
	{
		readonly List<T> values = new List<T>();

		protected abstract int GetID(T item);

		public T this[int id]
		{
			get
			{
				lock (values)
					return values.Find(x => GetID(x) == id);
			}
		}

		/// <summary>A copy of the items in the order they came.</summary>
		public IList<T> Values
		{
			get
			{
				lock (values)
					return values.ToArray();
			}
		}

		public int Count
		{
			get { return values.Count; }
		}

		public bool ContainsKey(int id)
		{
			return this[id] != null;
		}

		public T Last
		{
			get
			{
				lock (values)
					return values.Count > 0 ? values[values.Count - 1] : null;
			}
		}

		internal void Add(T item)
		{
			lock (values)
				values.Add(item);
		}

		internal void Clear()
		{
			lock (values)
				values.Clear();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
