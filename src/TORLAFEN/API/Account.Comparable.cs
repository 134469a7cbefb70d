using System;

namespace TORLAFEN.API
{
	/// <summary>Accounts compare by name, as the lists that show an account in a column sort them.</summary>
	public partial class Account : IComparable<Account>, IComparable
	{
		public int CompareTo(Account other)
		{
			return other == null ? 1 : string.CompareOrdinal(Name, other.Name);
		}

		int IComparable.CompareTo(object obj)
		{
			return CompareTo(obj as Account);
		}
	}
}
