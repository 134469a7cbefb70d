using System.Collections.Generic;

namespace TORLAFEN.API.Bases
{
	/// <summary>Reference objects found by key (name, symbol, spec) or by the server's ID.</summary>
	public class NamedList<T> : KeyedList<string, T>
		where T : IDObject<int>, INamed
	{
		readonly Dictionary<int, T> m_byID = new Dictionary<int, T>();

		public T this[int id]
		{
			get
			{
				T value;
				lock (m_byID)
					return m_byID.TryGetValue(id, out value) ? value : null;
			}
		}

		/// <summary>The item by its key: the symbol of a contract or base contract.</summary>
		public T FindBySymbol(string symbol)
		{
			return this[symbol];
		}

		public bool ContainsKey(int id)
		{
			return this[id] != null;
		}

		/// <summary>The IDs of the items.</summary>
		public ICollection<int> Keys
		{
			get
			{
				lock (m_byID)
					return new List<int>(m_byID.Keys);
			}
		}

		internal void Add(T item)
		{
			lock (m_byID)
				m_byID[item.ID] = item;
			Add(item.Key ?? string.Empty, item);
		}

		internal override void Clear()
		{
			lock (m_byID)
				m_byID.Clear();
			base.Clear();
		}
	}
}
