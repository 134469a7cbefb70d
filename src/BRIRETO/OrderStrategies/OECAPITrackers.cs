using TORLAFEN.Data;

namespace BRIRETO.OrderStrategies
{
	/// <summary>
	/// Base class for objects that watch client events until their condition completes, then call
	/// Stop.
	/// </summary>
	public abstract class ConditionTracker
	{
		private IStrategyContext _context;

		/// <summary>
		/// The context whose events are watched; a new context moves the subscriptions to it.
		/// </summary>
		public IStrategyContext Context
		{
			get { return _context; }
			set
			{
				if (_context == value) return;
				if (_context != null && !IsStopped) Unhook(_context);
				_context = value;
				if (_context != null && !IsStopped) Hook(_context);
			}
		}

		protected bool IsStopped { get; private set; }

		protected abstract void Hook(IStrategyContext context);
		protected abstract void Unhook(IStrategyContext context);

		/// <summary>
		/// Ends tracking; a second call does nothing.
		/// </summary>
		public virtual void Stop()
		{
			if (IsStopped) return;
			IsStopped = true;
			if (_context != null) Unhook(_context);
		}

		public ConditionTracker (IStrategyContext context)
		{
			_context=context;
		}
	}
	
	public class OrderTracker: ConditionTracker
	{
		protected readonly string OrderName;
		public delegate bool OrderEvent(IStrategyContext context, IStrategyOrder order);
		
		/// <summary>
		/// Each handler returns true to end tracking.
		/// </summary>
		public event OrderEvent Changed, Filled, Stopped;
		
		protected IStrategyOrder Order
		{
			get
			{
				return Context == null ? null : Context[OrderName];
			}
		}
		
		public OrderTracker (IStrategyContext context, string orderName, 
		 OrderEvent changed, OrderEvent filled, OrderEvent stopped): base(context)
		{
			OrderName=orderName;
			Changed=changed;
			Filled=filled;
			Stopped=stopped;
			
			// These subscriptions keep the tracker alive through the context until Stop removes
			// them.
			if (context != null)
				Hook(context);
			
			// The current state is checked at once, so an order that is already final stops
			// immediately. Fills it already has count first, as their events come before the
			// final state's.
			var order = Order;
			if (order==null)
				return;
			if ((order.FilledQuantity>0)&&(Filled!=null)&&(Filled(Context, order)))
				Stop();
			else if ((Changed!=null)&&(Changed(Context, order)))
				Stop();
		}

		protected override void Hook(IStrategyContext context)
		{
			context.OnOrderStateChanged+=Context_OnOrderStateChanged;
			context.OnOrderCommandUpdated+=Context_OnOrderCommandUpdated;
			context.OnOrderFilled+=Context_OnOrderFilled;
			context.OnOrderReloaded+=Context_OnOrderReloaded;
		}

		protected override void Unhook(IStrategyContext context)
		{
			context.OnOrderFilled-=Context_OnOrderFilled;
			context.OnOrderCommandUpdated-=Context_OnOrderCommandUpdated;
			context.OnOrderStateChanged-=Context_OnOrderStateChanged;
			context.OnOrderReloaded-=Context_OnOrderReloaded;
		}

		/// <summary>
		/// The tracked order, when the event is about it.
		/// </summary>
		private IStrategyOrder Tracked(IStrategyOrder order)
		{
			var tracked = Order;
			return (IsStopped || order == null || tracked == null || tracked.ID != order.ID) ? null : tracked;
		}

		private void Context_OnOrderReloaded(IStrategyOrder order)
		{
			// After a reconnect the order is reloaded, and both the state and the fills are
			// re-evaluated.
			var tracked = Tracked(order);
			if (tracked == null) return;
			bool fire = (Changed!=null) && Changed(Context, tracked);
			if (tracked.FilledQuantity>0)
			 fire &= (Filled!=null)&&Filled(Context, tracked);
			if (fire)
			 Stop();
		}

		private void Context_OnOrderCommandUpdated(IStrategyOrder order, IOrderCommand command, IOrderVersion version)
		{
			var tracked = Tracked(order);
			if ((tracked!=null)&&(Changed!=null)&&(Changed(Context, tracked)))
				Stop();
		}

		private void Context_OnOrderFilled(IStrategyOrder order, IFill fill)
		{
			var tracked = Tracked(order);
			if ((tracked!=null)&&(Filled!=null)&&(Filled(Context, tracked)))
				Stop();
		}

		private void Context_OnOrderStateChanged(IStrategyOrder order)
		{
			var tracked = Tracked(order);
			if ((tracked!=null)&&(Changed!=null)&&(Changed(Context, tracked)))
				Stop();
		}
		
		public override void Stop()
		{
			if (IsStopped) return;
			base.Stop();
			
			if (Stopped!=null)
				Stopped(Context, Order);
		}
	}
	
	public class PriceTracker: OrderTracker
	{
		public delegate bool PriceEvent(IStrategyContext context, IQuote price);
		public event PriceEvent PriceChanged;
		private SubscriptionKey _subscription;
		
		public PriceTracker (IStrategyContext context, string orderName, 
		 OrderEvent changed, OrderEvent filled, OrderEvent stopped, PriceEvent priceChanged): 
		 base(context, orderName, changed, filled, stopped)
		{
			// With no order, prices are never subscribed, although the order events from the
			// base class remain attached.
			if (Order==null || IsStopped) return;
			PriceChanged=priceChanged;
			_subscription=context.SubscribePrice(Order.ContractKey);
			context.OnPriceReceived+=Context_OnPriceReceived;
		}

		private void Context_OnPriceReceived(SubscriptionKey key, IQuote price)
		{
			// Only prices for this order's contract are considered.
			var order = Order;
			if (IsStopped || order==null || !Equals(key.ContractKey, order.ContractKey)) return;
			if ((PriceChanged!=null)&&(PriceChanged(Context, price)))
				Stop();
		}
		
		public override void Stop()
		{
			if (IsStopped) return;
			// The base Stop runs first, so the Stopped callback is invoked before the price
			// subscription is removed.
			base.Stop();
			if (_subscription != null && Context != null)
			{
				Context.OnPriceReceived-=Context_OnPriceReceived;
				Context.Unsubscribe(_subscription);
				_subscription = null;
			}
		}
	}
}
