namespace TORLAFEN.API
{
	public delegate void OnPriceChangedEvent(Contract contract, Price price);

	/// <summary>
	/// Only the contract is passed; no depth data travels with the event.
	/// </summary>
	public delegate void OnDOMChangedEvent(Contract contract);

	public delegate void OnBarsReceivedEvent(Subscription subscription, Bar[] bars);

	public delegate void OnTicksReceivedEvent(Subscription subscription, Ticks ticks);

	public delegate void OnHistogramReceivedEvent(Subscription subscription, Histogram histogram);
}
