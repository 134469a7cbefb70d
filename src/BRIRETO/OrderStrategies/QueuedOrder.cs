/*
 * Fires the actions once the named order is ready, meaning it has a positive ID, no pending
 * commands, and a state that is neither Pending nor NotFound. Execute checks the order's current
 * state before deferring to the base class.
 */
using TORLAFEN;
using TORLAFEN.Strategies;
using TORLAFEN.Data;

namespace BRIRETO.OrderStrategies
{
	public class QueuedOrder: OrderCondition
	{
		public QueuedOrder( string orderName, params StrategyAction[] actions): base( orderName, actions )
		{
		}

		private bool IsReady( IStrategyOrder order )
		{
			return order.ID > 0 && 
				!order.HasPendingCommands && order.State != OrderState.Pending && order.State != OrderState.NotFound;
		}

		protected override bool OrderChanged( IStrategyContext context, IStrategyOrder order )
		{
			if( IsReady( order ) )
			{
				Fire( context );
				return true;
			}
			// An order that reaches a final state without becoming ready returns true without
			// firing.
			if( order.IsFinalState )
				return true;
			return false;
		}

		protected override bool OrderFilled( IStrategyContext context, IStrategyOrder order )
		{
			return false;
		}

		public override void Execute( IStrategyContext context )
		{
			IStrategyOrder order = context[OrderName];
			if( order != null && IsReady( order ))
			{
				OrderChanged( context, order );
				return;
			}
			// A filled order that is not ready goes to OrderFilled, which only returns false, so
			// base.Execute is skipped.
			if( order != null && order.IsFilled )
			{
				OrderFilled( context, order );
				return;
			}
			base.Execute( context );
		}
	}
}
