using System;
using System.Linq;
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;

namespace TORLAFEN.Strategy
{
	public class ModifyOrderAction: OrderAction
	{
		/// <summary>
		/// Tells every listener (e.g. a trailing stop) which change command a strategy sent, so
		/// that changes made by strategies can be told from changes made by the user.
		/// </summary>
		public class ModifyEventArgs: EventArgs
		{
			public readonly IStrategyOrder Order;
			public readonly IOrderCommand Command;

			public ModifyEventArgs(IStrategyOrder order, IOrderCommand command)
			{
				Order=order;
				Command=command;
			}
		}

		public static event EventHandler<ModifyEventArgs> ModifySent;

		// A null value keeps the order's own.
		private readonly StrategyValue<double> Price;
		private readonly StrategyValue<double> Price2;
		private readonly StrategyValue<int> Qty;
		private readonly bool Always;

		public ModifyOrderAction(string order, StrategyValue<int> qty, StrategyValue<double> price): this(order, qty, price, null, false)
		{
		}

		/// <summary>
		/// With always set, the change is sent even when it changes nothing.
		/// </summary>
		protected ModifyOrderAction(string order, StrategyValue<int> qty, StrategyValue<double> price, StrategyValue<double> price2, bool always): base(order)
		{
			Price=price;
			Price2=price2;
			Qty=qty;
			Always=always;
		}
		
		/// <summary>
		/// Orders that are missing or already final are skipped.
		/// </summary>
		protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder order)
		{
			if ((order==null)||(order.IsFinalState)) return;
			
			double tickSize=order.Contract.TickSize;
			// The target price is snapped to the nearest tick. For example, 100.37 with a 0.25
			// tick becomes round(401.48)=401, giving 100.25.
			double price=Price==null ? order.Price : Math.Round(Price.Get(context)/tickSize)*tickSize;
			double price2=Price2==null ? order.Price2 : Math.Round(Price2.Get(context)/tickSize)*tickSize;
			int qty=Qty==null ? order.Quantity : Qty.Get(context);
			
			// Nothing is sent when neither the prices nor the quantity change after rounding.
			if (!Always&&(order.Price==price)&&(order.Price2==price2)&&(order.Quantity==qty)) return;
			
			// A new quantity at or below what is already filled cannot be modified down, so the
			// order is cancelled instead.
			if (qty<=order.FilledQuantity)
			{
				context.CancelOrder(order);
				return;
			}
			IOrderDraft draft=order.CreateDraft(quantity: qty, price: price, price2: Price2==null ? (double?)null : price2);
			context.ModifyOrder(draft);
			var command=order.Commands.LastOrDefault();
			if (command!=null)
				ModifySent?.Invoke(this, new ModifyEventArgs(order, command));
		}
	}
}
