namespace TORLAFEN.API
{
	/// <summary>
	/// Each handler receives a whole list object rather than single items.
	/// </summary>
	public delegate void OnLoggedUserClientsChangedEvent(LoggedUserClientList clients);
	public delegate void OnRiskLimitDetailsReceivedEvent(RiskLimitDataList details);
}
