/*
 * Fires the condition's actions when a change to the named order shows it fully filled or in the
 * CanceledFilled state.
 */
using TORLAFEN;
using TORLAFEN.Strategies;
using TORLAFEN.Data;

namespace BRIRETO.OrderStrategies
{
	public class OrderCompleted: OrderCondition
	{
		public OrderCompleted( string orderName, params StrategyAction[] actions ): base( orderName, actions )
		{
		}

		protected override bool OrderChanged( IStrategyContext context, IStrategyOrder order )
		{
			// Example: 60 of 100 filled and not CanceledFilled returns false without firing.
			if( order.FilledQuantity < order.Quantity && order.State != OrderState.CanceledFilled )
				return false;

			Fire( context );
			return true;
		}
	}
}
