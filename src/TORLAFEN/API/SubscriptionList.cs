using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The session's open subscriptions found by their ID, in the order they were made.</summary>
	public class SubscriptionList : IEnumerable<Subscription>
	{
		/// <summary>
		/// Lookup by ID is a linear search.
		/// </summary>
		readonly List<Subscription> items = new List<Subscription>();

		public Subscription this[int id]
		{
			get
			{
				lock (items)
					return items.Find(s => s.ID == id);
			}
		}

		public IList<Subscription> Values
		{
			get
			{
				lock (items)
					return items.ToArray();
			}
		}

		/// <summary>
		/// Read without the lock.
		/// </summary>
		public int Count => items.Count;

		internal void Add(Subscription subscription)
		{
			lock (items)
				items.Add(subscription);
		}

		internal void Remove(Subscription subscription)
		{
			lock (items)
				items.Remove(subscription);
		}

		internal void Clear()
		{
			lock (items)
				items.Clear();
		}

		public IEnumerator<Subscription> GetEnumerator()
		{
			// Enumerates a snapshot, so subscriptions may be removed during the loop.
			return Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
