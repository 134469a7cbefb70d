using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The account's positions (or lists of them) found by their contract, in the order they came.</summary>
	public class PositionsByContract<T> : IEnumerable<T> where T : class
	{
		/// <summary>
		/// A list keeps arrival order; lookups are linear and keys are compared with ==.
		/// </summary>
		readonly List<KeyValuePair<Contract, T>> items = new List<KeyValuePair<Contract, T>>();

		public T this[Contract contract]
		{
			get
			{
				lock (items)
					return items.Find(i => i.Key == contract).Value;
			}
		}

		/// <summary>
		/// Read without the lock, so it may be stale while another thread writes.
		/// </summary>
		public int Count => items.Count;

		public IList<T> Values
		{
			get
			{
				lock (items)
					return items.ConvertAll(i => i.Value);
			}
		}

		internal void Set(Contract contract, T value)
		{
			lock (items)
			{
				int index = items.FindIndex(i => i.Key == contract);
				// A contract already present keeps its place; only its value is replaced.
				if (index < 0) items.Add(new KeyValuePair<Contract, T>(contract, value));
				else items[index] = new KeyValuePair<Contract, T>(contract, value);
			}
		}

		internal void Clear()
		{
			lock (items)
				items.Clear();
		}

		public IEnumerator<T> GetEnumerator()
		{
			lock (items)
				return items.ConvertAll(i => i.Value).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
