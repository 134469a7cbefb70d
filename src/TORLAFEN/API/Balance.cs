using System.Globalization;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// The account's money in one currency: the cash and the day's realized P/L the server keeps,
	/// and the open P/L and margins of the account's positions in contracts of that currency.
	/// </summary>
	public class Balance
	{
		internal Balance(Account account, Currency currency)
		{
			Account = account;
			Currency = currency;
		}

		public Account Account { get; }
		public Currency Currency { get; }
		/// <summary>The key of the balance in the account's list: its currency.</summary>
		public Currency ID => Currency;
		/// <summary>The block whose balance this is (its Account is then null).</summary>
		public AllocationBlock AllocationBlock { get; internal set; }
		public string Spec => Account != null ? Account.Spec : AllocationBlock.Name;

		public double Cash { get; internal set; }
		public double RealizedPnL { get; internal set; }
		internal Data.EquityBalance EquityFigures;
		public double LongCallOptionsValue => EquityFigures != null ? EquityFigures.LongCallOptionsValue : 0;
		public double LongPutOptionsValue => EquityFigures != null ? EquityFigures.LongPutOptionsValue : 0;
		public double ShortCallOptionsValue => EquityFigures != null ? EquityFigures.ShortCallOptionsValue : 0;
		public double ShortPutOptionsValue => EquityFigures != null ? EquityFigures.ShortPutOptionsValue : 0;

		public virtual double OpenPnL => FutPnL + OptPnL;
		public virtual double FutPnL => Sum(p => p.Contract.IsOption ? 0 : p.CurrencyOTE);
		public virtual double OptPnL => Sum(p => p.Contract.IsOption ? p.CurrencyOTE : 0);
		public virtual double SettlePnL => Sum(p => p.CurrencySettlePnL);
		public virtual double InitialMargin => Sum(p => p.CurrencyInitialMargin);
		public virtual double MaintenanceMargin => Sum(p => p.CurrencyMaintenanceMargin);
		/// <summary>The portfolio margin of the balance's account (none for a block's).</summary>
		public PortfolioMargin PortfolioMargin => Account != null ? Account.PortfolioMargin : new PortfolioMargin();
		public double NetLiquidatingValue => Cash + OpenPnL;
		public double NetLiq => NetLiquidatingValue;

		protected virtual double Sum(System.Func<Position, double> figure)
		{
			double sum = 0;
			foreach (var position in Account.AvgPositions)
				if (position.Contract.Currency == Currency)
					sum += figure(position);
			return sum;
		}

		public string MoneyToString(double value)
		{
			return value.ToString("N2", CultureInfo.CurrentCulture) + (Currency != null ? " " + Currency.Name : "");
		}

		public override string ToString()
		{
			return Spec + " " + MoneyToString(NetLiquidatingValue);
		}
	}
}
