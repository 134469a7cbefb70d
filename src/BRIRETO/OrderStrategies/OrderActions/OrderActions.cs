using TORLAFEN.Strategy;

namespace BRIRETO.OrderStrategies.OrderActions
{
	/// <summary>
	/// An action on one named order of the strategy.
	/// </summary>
	public abstract class OrderAction: StrategyAction
	{
		protected readonly string OrderName;

		protected OrderAction( string orderName )
		{
			OrderName = orderName;
		}

		/// <summary>
		/// Runs the action on the named order as the context holds it now (null when it holds none).
		/// </summary>
		public override void Execute( IStrategyContext context )
		{
			ExecuteImpl( context, context[OrderName] );
		}

		protected abstract void ExecuteImpl( IStrategyContext context, IStrategyOrder order );
	}

	/// <summary>
	/// Changes the quantity, the price or both prices of a named order.
	/// </summary>
	public class ModifyOrder: ModifyOrderAction
	{
		public ModifyOrder( string orderName, StrategyValue<int> qty, StrategyValue<double> price, bool always )
			: base( orderName, qty, price, null, always )
		{
		}

		public ModifyOrder( string orderName, StrategyValue<int> qty, bool always )
			: base( orderName, qty, null, null, always )
		{
		}

		/// <summary>
		/// Stop and limit prices of a stop-limit order; the quantity stays.
		/// </summary>
		public ModifyOrder( string orderName, StrategyValue<double> price, StrategyValue<double> price2, bool always )
			: base( orderName, null, price, price2, always )
		{
		}
	}

	/// <summary>
	/// Moves a named order to a new price; the quantity stays.
	/// </summary>
	public class ModifyOrderPrice: ModifyOrderAction
	{
		public ModifyOrderPrice( string orderName, StrategyValue<double> price )
			: base( orderName, null, price, null, false )
		{
		}
	}

	/// <summary>
	/// Keeps the other order of a one-cancels-other pair at the quantity this one still works:
	/// a partial fill here takes as much off the other, a full fill cancels it.
	/// </summary>
	public class KeepQtyOCO: ModifyOrderAction
	{
		public KeepQtyOCO( string orderName, string otherName )
			: base( otherName, new FilledQty( otherName ) + new WorkingQty( orderName ), null )
		{
		}
	}

	/// <summary>
	/// Cancels a named order that still works.
	/// </summary>
	public class CancelOrderAction: OrderAction
	{
		public CancelOrderAction( string orderName ): base( orderName )
		{
		}

		protected override void ExecuteImpl( IStrategyContext context, IStrategyOrder order )
		{
			if( order == null || order.IsFinalState )
				return;
			context.CancelOrder( order );
		}
	}

	public class CancelOrder: CancelOrderAction
	{
		public CancelOrder( string orderName ): base( orderName )
		{
		}
	}

	/// <summary>
	/// Stands where a strategy has nothing to do.
	/// </summary>
	public class NullAction: StrategyAction
	{
		public override void Execute( IStrategyContext context )
		{
		}
	}
}
