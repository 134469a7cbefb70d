using TORLAFEN.Data;
using TORLAFEN.API.Bases;
using TORLAFEN.API;


namespace TORLAFEN.Strategy
{
	/// <summary>
	/// Fires its actions once when the last price reaches the target, either from below or from
	/// above.
	/// </summary>
	public class PriceReached: OrderCondition
	{
		private readonly StrategyValue<double> StPrice;
		private readonly bool Greater;
		/// <summary>
		/// This tolerance makes equality count as reached despite floating-point error.
		/// </summary>
		private const double eps=0.000001;
		
		public PriceReached(string name, bool greater, StrategyValue<double> price, params StrategyAction[] actions): base(name, actions)
		{
			StPrice=price;
			Greater=greater;
		}
		
		public override void Execute(StrategyContext context)
		{
			// The tracker subscribes itself to client events, so no reference needs to be kept
			// here.
			new PriceTracker(context, OrderName, OrderChanged, OrderFilled, Stopped, 
			 new PriceTracker.PriceEvent(CheckPrice));
		}
		
		private bool CheckPrice(StrategyContext context, Price price)
		{
			double Target=StPrice.Get(context);
			// With Greater set, it fires when last is at or above the target minus eps. Otherwise
			// it fires when last is at or below the target plus eps.
			if ((Greater && (price.LastPrice-Target>-eps))||(!Greater && (price.LastPrice-Target<eps)))
			{
				Fire(context);
				return true;
			}
			else
			 return false;
		}
		
		protected override bool OrderChanged(StrategyContext context, Order order)
		{
			// Tracking stops once the order is final, whether filled, cancelled or rejected.
			return order.IsFinalState;
		}
	}
}
