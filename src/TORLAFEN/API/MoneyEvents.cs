namespace TORLAFEN.API
{
	/// <summary>An average or a detailed position of the account changed.</summary>
	public delegate void OnPositionChangedEvent(Account account, Position position);

	public delegate void OnBalanceChangedEvent(Account account, Currency currency);

	/// <summary>A figure of the account's summary in that currency changed (balance, P/L, margin).</summary>
	public delegate void OnAccountSummaryChangedEvent(Account account, Currency currency);
}
