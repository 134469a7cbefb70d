/*
 * Totals an account across its entries: a position figure over its average positions, and cash and
 * realized P/L over its balances.
 */
namespace TORLAFEN.API
{
	/// <summary>The account's balances of every currency added up in its base currency.</summary>
	class AccountTotal : Balance
	{
		internal AccountTotal(Account account, Currency currency)
			: base(account, currency)
		{
		}

		protected override double Sum(System.Func<Position, double> figure)
		{
			double sum = 0;
			foreach (var position in Account.AvgPositions)
				sum += figure(position);
			return sum;
		}

		internal void Add()
		{
			double cash = 0, realized = 0;
			foreach (var balance in Account.Balances)
			{
				cash += balance.Cash;
				realized += balance.RealizedPnL;
			}
			// Set after both loops; an account with no balances gets zero for both.
			Cash = cash;
			RealizedPnL = realized;
		}
	}
}
