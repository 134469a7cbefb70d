using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The items of a block in their order, found by account name or account ID.</summary>
	public class AllocationBlockItemList : IEnumerable<AllocationBlockItem>
	{
		readonly List<AllocationBlockItem> items = new List<AllocationBlockItem>();

		/// <summary>
		/// Find returns the first item that matches, or null; any later duplicate cannot be reached
		/// by this lookup.
		/// </summary>
		public AllocationBlockItem this[string name] => items.Find(i => i.Name == name);
		public AllocationBlockItem this[int accountID] => items.Find(i => i.ID == accountID);
		public int Count => items.Count;
		public AllocationBlockItem First => items.Count > 0 ? items[0] : null;
		/// <summary>
		/// Values is a copied array, so enumerating it survives Add, Remove or Move during the
		/// loop.
		/// </summary>
		public IList<AllocationBlockItem> Values => items.ToArray();

		public bool ContainsKey(int accountID)
		{
			return this[accountID] != null;
		}

		internal void Add(AllocationBlockItem item)
		{
			items.Add(item);
			Renumber();
		}

		public void Remove(AllocationBlockItem item)
		{
			// The list is renumbered even if the item was not in it; a removed item keeps its old
			// Index.
			items.Remove(item);
			Renumber();
		}

		public void Clear()
		{
			items.Clear();
		}

		public void Sort(IComparer<AllocationBlockItem> comparer)
		{
			items.Sort(comparer);
			Renumber();
		}

		/// <summary>
		/// Index is the 1-based position: the third item gets 3. It is kept current after Add,
		/// Remove, Sort and Move.
		/// </summary>
		void Renumber()
		{
			for (int i = 0; i < items.Count; i++)
				items[i].Index = i + 1;
		}

		public IEnumerator<AllocationBlockItem> GetEnumerator()
		{
			return Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>Moves the item at this index one place up or down; at either end nothing moves.</summary>
		public void Move(int index, bool up)
		{
			int target = up ? index - 1 : index + 1;
			if (index < 0 || index >= items.Count || target < 0 || target >= items.Count)
				return;
			AllocationBlockItem item = items[index];
			items[index] = items[target];
			items[target] = item;
			Renumber();
		}
	}
}
