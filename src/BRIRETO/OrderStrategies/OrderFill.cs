/*
 * Fires the actions on each fill of the named order and returns true once the fill reaches the
 * full quantity. A change to any final state other than CanceledFilled aborts the actions instead
 * of firing them.
 */
using TORLAFEN;
using TORLAFEN.Strategies;
using TORLAFEN.Data;

namespace BRIRETO.OrderStrategies
{
	public class OrderFill: OrderCondition
	{
		public OrderFill( string orderName, params StrategyAction[] actions ): base( orderName, actions )
		{
		}

		protected override bool OrderChanged( IStrategyContext context, IStrategyOrder order )
		{
			if( !order.IsFinalState || order.State == OrderState.CanceledFilled )
				return false;
			Log.WriteLine( "Stopped final state: {0}, total: {1}", order, order.FilledQuantity );
			AbortActions( context );
			return true;
		}

		protected override bool OrderFilled( IStrategyContext context, IStrategyOrder order )
		{
			Log.WriteLine( "Fill received: {0}, total: {1}", order, order.FilledQuantity );
			Fire( context );
			// Fire has already run, so a partial fill of 40 of 100 fires the actions yet returns
			// false.
			if( order.FilledQuantity < order.Quantity )
				return false;
			Log.WriteLine( "Stopped after fill, total {1}: {0}", order, order.FilledQuantity );
			return true;
		}
	}
}
