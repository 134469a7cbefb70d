/*
 * Calls Fire once the last price of the named order's contract reaches a target, and stops
 * watching without firing once the order reaches a final state.
 */
using TORLAFEN.Data;


namespace BRIRETO.OrderStrategies
{
	public class PriceReached: OrderCondition
	{
		private readonly StrategyValue<double> StPrice;
		private readonly bool Greater;
		private const double eps=0.000001;
		
		public PriceReached(string name, bool greater, StrategyValue<double> price, params StrategyAction[] actions): base(name, actions)
		{
			StPrice=price;
			Greater=greater;
		}
		
		public override void Execute(IStrategyContext context)
		{
			// The tracker subscribes itself to the context's events; it is kept so that an abort
			// can stop it.
			Tracker = new PriceTracker(context, OrderName, OrderChanged, OrderFilled, Stopped, 
			 new PriceTracker.PriceEvent(CheckPrice));
		}
		
		private bool CheckPrice(IStrategyContext context, IQuote price)
		{
			double Target=StPrice.Get(context);
			// The target is recomputed for each quote, and eps lets a price a hair short still
			// count: with Greater set, a target of 100 and a last price of 99.9999995 fire.
			// Returning true makes the tracker stop.
			if ((Greater && (price.LastPrice-Target>-eps))||(!Greater && (price.LastPrice-Target<eps)))
			{
				Fire(context);
				return true;
			}
			else
			 return false;
		}
		
		protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
		{
			return order.IsFinalState;
		}
	}
}
