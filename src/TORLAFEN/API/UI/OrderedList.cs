using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A list kept in ascending order. IndexOf searches it by halves and, for an item that is not
	/// in, returns the complement of the index where it would be inserted (as List.BinarySearch).
	/// </summary>
	public class OrderedList<T> : IEnumerable<T>
	{
		readonly List<T> _items = new List<T>();
		readonly IComparer<T> _comparer;

		public OrderedList() : this(Comparer<T>.Default) { }

		public OrderedList(IComparer<T> comparer)
		{
			_comparer = comparer;
		}

		public int Count => _items.Count;

		public T this[int index] => _items[index];

		public int IndexOf(T item)
		{
			return _items.BinarySearch(item, _comparer);
		}

		public bool Contains(T item)
		{
			return IndexOf(item) >= 0;
		}

		/// <summary>
		/// Adds the item at its place in the order.
		/// </summary>
		public void Add(T item)
		{
			int index = IndexOf(item);
			_items.Insert(index < 0 ? ~index : index, item);
		}

		/// <summary>
		/// Inserts at an index IndexOf gave (its complement for an absent item).
		/// </summary>
		public void Insert(int index, T item)
		{
			_items.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		public void Clear()
		{
			_items.Clear();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
