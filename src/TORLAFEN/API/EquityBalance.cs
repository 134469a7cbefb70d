using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// The balance of an equity account: besides the cash and P/L, the securities, requirements and
	/// buying power the server sends with it; the account's total adds up its currencies' figures.
	/// </summary>
	public class EquityBalance : Balance
	{
		readonly bool total;

		internal EquityBalance(Account account, Currency currency, bool total)
			: base(account, currency)
		{
			this.total = total;
		}

		Data.EquityBalance Figures => EquityFigures ?? new Data.EquityBalance();

		public double OptionsBalance => LongCallOptionsValue + LongPutOptionsValue + ShortCallOptionsValue + ShortPutOptionsValue;
		public double OtherSecurityBalance => Figures.OtherSecurityBalance;
		public double TotalSecuritiesBalance => OtherSecurityBalance + OptionsBalance;
		public double MoneyMarketBalance => Figures.MoneyMarketBalance;
		public double PendingPurchases => Figures.PendingPurchases;
		public double OptionsRequirements => Figures.OptionsRequirements;
		public double CashAvalaible => Figures.CashAvailable;
		public double BuyingPower => Figures.BuyingPower;
		public double MarginAvailable => Figures.MarginAvailable;
		public double MarginEquityPercentage => Figures.MarginEquityPercentage;

		protected override double Sum(System.Func<Position, double> figure)
		{
			if (!total)
				return base.Sum(figure);
			double sum = 0;
			foreach (var position in Account.AvgPositions)
				sum += figure(position);
			return sum;
		}

		/// <summary>The total: the account's balances added up.</summary>
		internal void Add()
		{
			double cash = 0, realized = 0;
			var sum = new Data.EquityBalance();
			foreach (var balance in Account.Balances)
			{
				cash += balance.Cash;
				realized += balance.RealizedPnL;
				var figures = ((EquityBalance)balance).Figures;
				sum.LongCallOptionsValue += figures.LongCallOptionsValue;
				sum.LongPutOptionsValue += figures.LongPutOptionsValue;
				sum.ShortCallOptionsValue += figures.ShortCallOptionsValue;
				sum.ShortPutOptionsValue += figures.ShortPutOptionsValue;
				sum.OtherSecurityBalance += figures.OtherSecurityBalance;
				sum.MoneyMarketBalance += figures.MoneyMarketBalance;
				sum.PendingPurchases += figures.PendingPurchases;
				sum.OptionsRequirements += figures.OptionsRequirements;
				sum.CashAvailable += figures.CashAvailable;
				sum.BuyingPower += figures.BuyingPower;
				sum.MarginAvailable += figures.MarginAvailable;
			}
			Cash = cash;
			RealizedPnL = realized;
			EquityFigures = sum;
			// A percentage doesn't add up: the total's is the equity over the long securities of all currencies.
			double held = OtherSecurityBalance + LongCallOptionsValue + LongPutOptionsValue;
			sum.MarginEquityPercentage = held != 0 ? (cash + TotalSecuritiesBalance) * 100 / held : 0;
		}
	}
}
