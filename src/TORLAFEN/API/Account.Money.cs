namespace TORLAFEN.API
{
	public partial class Account
	{
		Balance total;

		public BalanceList Balances { get; } = new BalanceList();
		/// <summary>All the account's balances added up, in its base currency (an EquityBalance for an equity account).</summary>
		public Balance TotalBalance => total ?? (total = Type == Data.AccountType.Equity ? new EquityBalance(this, BaseCurrency, true) : (Balance)new AccountTotal(this, BaseCurrency));
		internal PortfolioMargin PortfolioMargin { get; } = new PortfolioMargin();
		public PositionsByContract<Position> AvgPositions { get; } = new PositionsByContract<Position>();
		public PositionsByContract<PositionList> DetailedPositions { get; } = new PositionsByContract<PositionList>();

		internal void AddUpBalances()
		{
			if (TotalBalance is EquityBalance equity)
				equity.Add();
			else
				((AccountTotal)TotalBalance).Add();
		}
	}
}
