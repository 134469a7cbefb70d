/*
 * Sends an order from a stored draft through the global client and adds the result to the strategy
 * context under this action's name. It has no child actions and sends nothing initially.
 */
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;
using TORLAFEN.API;
using System.Collections.Generic;
using TORLAFEN.Strategy;

namespace TORLAFEN.API.UI
{
	internal class SendNewOrder :	OrderAction
    {
		
		public readonly NewOrderDraft Draft;
		public SendNewOrder(string orderName, NewOrderDraft draft) : base(orderName) 
        {
			Draft = draft;
		}
		
		protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder order)
        {
			var ordr =(order as StrategyOrder)?.Order;
			// An order already exists for this action, so nothing is sent again.
			if (ordr != null)
            {
				return;
			}
			ordr = TORLAFENClient.Global.SendOrder(Draft);
            context.AddOrder(new StrategyOrder(ordr, OrderName));
		}
        public override IEnumerable<StrategyAction> Actions => new StrategyAction[] { };
		
		public override void SendInitialOrders(IStrategyContext context)
        {

		}
	}
}
