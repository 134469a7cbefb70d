/*
 * Declares the delegate types the UI layer uses for callbacks and events. They cover creating,
 * sending, modifying and cancelling orders, exiting positions, opening charts, asking for the
 * current contract or quantity, raising alerts, custom coloring, localized messages and selection.
 */
using System.Collections.Generic;
using System.Drawing;
using TORLAFEN.Data;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	public delegate void AlertProvider( string message, Alerts.EventType eventType );

	public delegate void CancelOrderEvent( Order order );

	public delegate Contract ContractContextCallback();

	public delegate DockForm CreateChartDelegate( Contract contract, bool openTab );

	public delegate void CreateOrderEvent( OrderDraft preparedDraft );

	public delegate Controls.PresentationChartControlBase CreatePresentationChartDelegate( BasePanel parent );

	/// <summary>
	/// The parameter is named contract, but it takes any T.
	/// </summary>
	public delegate Color CustomColorHandler<T>( T contract );

	public delegate bool ExitPositionsEvent( List<IPositionWrapper> positions );

	public delegate void LocalizingHandler( string format, params object[] args );

	public delegate void ModifyOrderEvent( Order order, ModifyOrderDraft orderDraft );

	public delegate void OrderSendingEvent( OrderDraft order, OrderProcessingEventArg e );

	public delegate void PopulateOrderEventHandler( Contract contract, OrderSide side, int qty );

	public delegate int QuantityContextCallback();

	public delegate void SelectedEvent<T>( T value );

	/// <summary>
	/// Unlike CreateOrderEvent, this returns the Order built from the draft.
	/// </summary>
	public delegate Order SendOrderEvent( OrderDraft preparedDraft );

	public delegate void SnapshotEvent( Contract contract );
}
