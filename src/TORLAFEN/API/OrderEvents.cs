using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	public delegate void OnOrderStateChangedEvent(Order order, Data.OrderState oldOrderState);

	public delegate void OnCommandUpdatedEvent(Order order, Command command);

	public delegate void OnOrderFilledEvent(Order order, Fill fill);

	/// <summary>The server has taken a new order: it now has its server ID, oldOrderID is its local one.</summary>
	public delegate void OnOrderConfirmedEvent(Order order, int oldOrderID);
}
