/*
 * Orders contracts for sorting by ordinal name, then by expiration as a number, then by ID, so two
 * keys with different IDs never compare equal.
 */
using System;

namespace TORLAFEN.API
{
	/// <summary>How contracts sort in lists: by name, then by expiration, then by ID.</summary>
	public struct ContractSortKey : IComparable<ContractSortKey>
	{
		readonly string m_name;
		readonly int m_expiration;
		readonly int m_id;

		public ContractSortKey(string name, int expiration, int id)
		{
			m_name = name;
			m_expiration = expiration;
			m_id = id;
		}

		public int CompareTo(ContractSortKey other)
		{
			// Ordinal, so case is not folded: "ES" sorts before "es", and a null name sorts before
			// any other name.
			int result = string.CompareOrdinal(m_name, other.m_name);
			if (result == 0)
				result = m_expiration.CompareTo(other.m_expiration);
			return result != 0 ? result : m_id.CompareTo(other.m_id);
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
