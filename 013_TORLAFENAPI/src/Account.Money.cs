namespace TORLAFEN.API
{
	public partial class Account
	{
		AccountTotal total;

		public BalanceList Balances { get; } = new BalanceList();
		/// <summary>All the account's balances added up, in its base currency.</summary>
		public Balance TotalBalance => total ?? (total = new AccountTotal(this, BaseCurrency));
		public PositionsByContract<Position> AvgPositions { get; } = new PositionsByContract<Position>();
		public PositionsByContract<PositionList> DetailedPositions { get; } = new PositionsByContract<PositionList>();

		internal void AddUpBalances()
		{
			((AccountTotal)TotalBalance).Add();
		}
	}
}
