using TORLAFEN.Data;
using TORLAFEN.API.Bases;
using TORLAFEN.API;

namespace TORLAFEN.Strategy
{
	/// <summary>
	/// Base class for objects that watch client events until their condition completes, then call
	/// Stop.
	/// </summary>
	public abstract class ConditionTracker
	{
		protected readonly StrategyContext Context;
		protected abstract void Stop();
		
		public ConditionTracker (StrategyContext context)
		{
			Context=context;
		}
	}
	
	public class OrderTracker: ConditionTracker
	{
		protected readonly string OrderName;
		public delegate bool OrderEvent(StrategyContext context, Order order);
		
		/// <summary>
		/// Each handler returns true to end tracking.
		/// </summary>
		public event OrderEvent Changed, Filled, Stopped;
		
		protected Order Order
		{
			get
			{
				return Context[OrderName];
			}
		}
		
		public OrderTracker (StrategyContext context, string orderName, 
		 OrderEvent changed, OrderEvent filled, OrderEvent stopped): base(context)
		{
			OrderName=orderName;
			Changed=changed;
			Filled=filled;
			Stopped=stopped;
			
			// These subscriptions keep the tracker alive through the global client until Stop
			// removes them.
			TORLAFENClient.Global.OnOrderStateChanged+=new OnOrderStateChangedEvent(Global_OnOrderStateChanged);
			TORLAFENClient.Global.OnCommandUpdated+=new OnCommandUpdatedEvent(Global_OnCommandUpdated);
			TORLAFENClient.Global.OnOrderFilled+=new OnOrderFilledEvent(Global_OnOrderFilled);
			TORLAFENClient.Global.OnLoginComplete+=new OnLoginCompleteEvent(Global_OnLoginComplete);
			
			// The current state is checked at once, so an order that is already final stops
			// immediately.
			if ((Changed!=null)&&(Changed(Context, Order)))
				Stop();
		}

		private void Global_OnLoginComplete()
		{
			// After a reconnect the order is reloaded, and both the state and the fills are
			// re-evaluated.
			Context.Reload(OrderName);
			bool fire = (Changed!=null) && Changed(Context, Order);
			if ((Order!=null)&&(Order.Fills.Count>0))
			 fire &= (Filled!=null)&&Filled(Context, Order);
			if (fire)
			 Stop();
		}

		private void Global_OnCommandUpdated(Order order, Command command)
		{
			if ((order==Order)&&(Changed!=null)&&(Changed(Context, order)))
				Stop();
		}

		private void Global_OnOrderFilled(Order order, Fill fill)
		{
			if ((order==Order)&&(Filled!=null)&&(Filled(Context, order)))
				Stop();
		}

		private void Global_OnOrderStateChanged(Order order, OrderState osOld)
		{
			if ((order==Order)&&(Changed!=null)&&(Changed(Context, order)))
				Stop();
		}
		
		/// <summary>
		/// Unsubscribing with new delegates works because delegate equality compares the target and
		/// the method.
		/// </summary>
		protected override void Stop()
		{
			TORLAFENClient.Global.OnOrderFilled-=new OnOrderFilledEvent(Global_OnOrderFilled);
			TORLAFENClient.Global.OnCommandUpdated-=new OnCommandUpdatedEvent(Global_OnCommandUpdated);
			TORLAFENClient.Global.OnOrderStateChanged-=new OnOrderStateChangedEvent(Global_OnOrderStateChanged);
			TORLAFENClient.Global.OnLoginComplete-=new OnLoginCompleteEvent(Global_OnLoginComplete);
			
			if (Stopped!=null)
				Stopped(Context, Order);
		}
	}
	
	public class PriceTracker: OrderTracker
	{
		public delegate bool PriceEvent(StrategyContext context, Price price);
		public event PriceEvent PriceChanged;
		
		public PriceTracker (StrategyContext context, string orderName, 
		 OrderEvent changed, OrderEvent filled, OrderEvent stopped, PriceEvent priceChanged): 
		 base(context, orderName, changed, filled, stopped)
		{
			// With no order, price ticks are never subscribed, although the order events from the
			// base class remain attached.
			if (Order==null) return;
			PriceChanged=priceChanged;
			TORLAFENClient.Global.OnPriceTick+=new OnPriceChangedEvent(Global_OnPriceTick);
		}

		private void Global_OnPriceTick(Contract Contract, Price Price)
		{
			// Only ticks for this order's contract are considered.
			if ((Contract==Order.Contract)&&(PriceChanged!=null)&&(PriceChanged(Context, Price)))
				Stop();
		}
		
		protected override void Stop()
		{
			// The base Stop runs first, so the Stopped callback is invoked before the price
			// subscription is removed.
			base.Stop();
			TORLAFENClient.Global.OnPriceTick-=new OnPriceChangedEvent(Global_OnPriceTick);
		}
	}
}
