namespace TORLAFEN.API.MarginCalculator
{
	/// <summary>
	/// When several requests are outstanding, RequestID ties a response to its request.
	/// </summary>
	public delegate void OnMarginCalculationCompletedEvent(MarginCalculatorResponse response);
}
