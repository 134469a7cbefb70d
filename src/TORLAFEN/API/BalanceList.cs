using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The account's balances, one a currency, found by their currency.</summary>
	public class BalanceList : IEnumerable<Balance>
	{
		readonly List<Balance> balances = new List<Balance>();

		public Balance this[Currency currency]
		{
			get
			{
				lock (balances)
					return balances.Find(b => b.Currency == currency);
			}
		}

		public int Count => balances.Count;

		/// <summary>
		/// Get-or-add happens under one lock, so two threads asking for the same currency share one
		/// Balance. make runs only when the balance is missing, and account is not used when make
		/// is given.
		/// </summary>
		internal Balance Get(Account account, Currency currency, System.Func<Balance> make = null)
		{
			lock (balances)
			{
				var balance = balances.Find(b => b.Currency == currency);
				if (balance == null)
					balances.Add(balance = make != null ? make() : new Balance(account, currency));
				return balance;
			}
		}

		internal void Clear()
		{
			lock (balances)
				balances.Clear();
		}

		/// <summary>
		/// This enumerates a copy taken under the lock, so balances added while a caller loops do
		/// not break the loop.
		/// </summary>
		public IEnumerator<Balance> GetEnumerator()
		{
			lock (balances)
				return new List<Balance>(balances).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>The balances as they are now.</summary>
		public ICollection<Balance> Values
		{
			get
			{
				lock (balances)
					return new List<Balance>(balances);
			}
		}
	}
}
