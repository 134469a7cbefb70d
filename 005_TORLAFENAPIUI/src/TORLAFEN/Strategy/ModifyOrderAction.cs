using System;
using TORLAFEN.Data;
using TORLAFEN.API.Bases;
using TORLAFEN.API;

namespace TORLAFEN.Strategy
{
	public class ModifyOrderAction: OrderAction
	{
		private readonly StrategyValue<double> Price;
		private readonly StrategyValue<int> Qty;

		public ModifyOrderAction(string order, StrategyValue<int> qty, StrategyValue<double> price): base(order)
		{
			Price=price;
			Qty=qty;
		}
		
		/// <summary>
		/// Orders that are missing or already final are skipped.
		/// </summary>
		public override void Execute(StrategyContext context)
		{
			Order order=context[OrderName];
			if ((order==null)||(order.IsFinalState)) return;
			
			ModifyOrderDraft draft=TORLAFENClient.Global.CreateDraft(order);
			string descr="Modify "+order.ID.ToString()+" "+order.ToString();
			// The target price is snapped to the nearest tick. For example, 100.37 with a 0.25
			// tick becomes round(401.48)=401, giving 100.25.
			draft.Price=Math.Round(Price.Get(context)/draft.Contract.TickSize)*draft.Contract.TickSize;
			draft.Quantity=Qty.Get(context);
			descr+=" To "+draft.ToString();
			
			// Nothing is sent when neither the price nor the quantity changes after rounding.
			if ((order.Price==draft.Price)&&(order.Quantity==draft.Quantity)) return;
			
			// A new quantity at or below what is already filled cannot be modified down, so the
			// order is cancelled instead.
			if (draft.Quantity<=order.Fills.TotalQuantity)
				TORLAFENClient.Global.CancelOrder(order);
			else
				TORLAFENClient.Global.ModifyOrder(draft);
		}
	}
}
