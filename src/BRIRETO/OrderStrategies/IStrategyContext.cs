using System;
using System.Collections.Generic;
using System.Threading;
using TORLAFEN.Data;

namespace BRIRETO.OrderStrategies
{
	/// <summary>
	/// What a strategy sees of the trading platform: its named orders, order sending, prices and
	/// ticks, and the order events. TORLAFEN.Strategy.StrategyContext binds it to the client API.
	/// </summary>
	public interface IStrategyContext
	{
		int StrategyID { get; }
		IEnumerable<IStrategyOrder> Orders { get; }

		void StopStrategy(ServerStrategyStopReason reason, string comments = null);

		SubscriptionKey SubscribeTicks(IContractKey contractKey);
		SubscriptionKey SubscribePrice(IContractKey contractKey);
		IQuote RequestPrice(IContractKey contractKey);
		void Unsubscribe(SubscriptionKey key);

		IStrategyOrder[] SendLinkedOrders(IOrderDraft main, params IOrderDraft[] linked);
		IStrategyOrder[] SendOCOOrders(params IOrderDraft[] drafts);
		IStrategyOrder SendOrder(IOrderDraft draft);
		void CancelOrder(IStrategyOrder order);
		void ModifyOrder(IOrderDraft draft);

		void Execute(params StrategyAction[] actions);
		void Execute(IEnumerable<StrategyAction> actions);

		void AddOrder(IStrategyOrder order);
		void RemoveOrder(int orderID);
		void ClearOrders();

		IStrategyOrder this[string orderName] { get; }
		IStrategyOrder this[int orderID] { get; }

		event OnOrderReloadedEventHandler OnOrderReloaded;
		event OnOrderStateChangedEventHandler OnOrderStateChanged;
		event OnOrderCommandUpdatedEventHandler OnOrderCommandUpdated;
		event OnOrderFilledEventHandler OnOrderFilled;
		event OnTicksReceivedEventHandler OnTicksReceived;
		event OnPriceReceivedEventHandler OnPriceReceived;

		string Dump();
	}

	public delegate void OnOrderReloadedEventHandler(IStrategyOrder order);
	public delegate void OnOrderStateChangedEventHandler(IStrategyOrder order);
	public delegate void OnOrderCommandUpdatedEventHandler(IStrategyOrder order, IOrderCommand command, IOrderVersion version);
	public delegate void OnOrderFilledEventHandler(IStrategyOrder order, IFill fill);
	public delegate void OnTicksReceivedEventHandler(SubscriptionKey key, IEnumerable<ITick> ticks);
	public delegate void OnPriceReceivedEventHandler(SubscriptionKey key, IQuote quote);

	/// <summary>
	/// An order of a strategy, under the name the strategy gave it.
	/// </summary>
	public interface IStrategyOrder
	{
		string Name { get; }
		int ID { get; }
		int FilledQuantity { get; }
		int Quantity { get; }
		OrderState State { get; }
		bool IsFinalState { get; }
		OrderType Type { get; }
		int DependentFilledQty { get; set; }
		double AvgFillPrice { get; }
		double Price { get; }
		double Price2 { get; }
		IContract Contract { get; }
		IContractKey ContractKey { get; }
		bool HasPendingCommands { get; }
		bool IsFilled { get; }
		bool IsBuySide { get; }
		IEnumerable<IOrderCommand> Commands { get; }

		Lock<object> Lock(bool enterLock = true);
		IOrderVersion GetActiveVersion();

		IOrderDraft CreateDraft(int strategyID = 0, string orderName = null, bool rootOrder = false,
			OrderSide? side = null, int? quantity = null, OrderType? type = null,
			double? price = null, double? price2 = null, OrderFlags? flags = null);

		IOrderDraft CreateChildDraft(int parentId, int strategyID = 0, string orderName = null, bool rootOrder = false,
			OrderSide? side = null, int? quantity = null, OrderType? type = null,
			double? price = null, double? price2 = null, OrderFlags? flags = null);
	}

	public interface IOrderDraft
	{
		double OrderPrice { get; }
		double OrderPrice2 { get; }
		int OrderQuantity { get; }
		OrderType OrderType { get; }
		bool Held { get; set; }
	}

	public interface IContractKey
	{
		int ID { get; }
		bool Pit { get; }
	}

	public interface IContract
	{
		double TickSize { get; }
		bool IsICE { get; }
		ContractKind ContractKind { get; }
		string Symbol { get; }
		IContractKey Key { get; }
	}

	public interface IOrderVersion
	{
		OrderFlags Flags { get; }
		OrderType Type { get; }
		double Price { get; }
		double Price2 { get; }
		int Quantity { get; }
	}

	public interface IOrderCommand
	{
		CommandType Type { get; }
	}

	public interface IFill
	{
		int ID { get; }
		int OrderID { get; }
	}

	public interface IQuote
	{
		double? LastPrice { get; }
		double? AskPrice { get; }
		double? BidPrice { get; }
	}

	public interface ITick
	{
		float Price { get; }
	}

	/// <summary>
	/// A price or tick subscription of one contract; MetaData keeps what the platform needs to
	/// cancel it.
	/// </summary>
	public class SubscriptionKey
	{
		public readonly IContractKey ContractKey;
		public readonly SubscriptionType Type;
		public object MetaData;

		public SubscriptionKey(IContractKey contractKey, SubscriptionType type)
		{
			ContractKey = contractKey;
			Type = type;
		}

		/// <summary>
		/// Equals and GetHashCode leave out MetaData, so keys for the same contract and type match
		/// in a dictionary or set whatever metadata each carries.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as SubscriptionKey;
			return other != null && other.Type == Type && Equals(other.ContractKey, ContractKey);
		}

		public override int GetHashCode()
		{
			// A null contract key hashes as 0, so only the type tells such keys apart.
			return (ContractKey == null ? 0 : ContractKey.GetHashCode()) ^ Type.GetHashCode();
		}
	}

	/// <summary>
	/// A monitor lock on one object; Dispose leaves it when it was entered.
	/// </summary>
	public class Lock<T> : IDisposable where T : class
	{
		public readonly T Target;
		private bool _entered;

		/// <summary>
		/// The constructor does not take the monitor; nothing is held until Enter is called.
		/// </summary>
		public Lock(T target)
		{
			Target = target;
		}

		/// <summary>
		/// Enter is counted once per Lock object: a second Enter does nothing, so one Exit or
		/// Dispose leaves the monitor. Two Lock objects on the same target each enter and exit on
		/// their own.
		/// </summary>
		public void Enter()
		{
			if (_entered) return;
			Monitor.Enter(Target);
			_entered = true;
		}

		public void Exit()
		{
			if (!_entered) return;
			// The flag is cleared before Monitor.Exit, so if Exit throws, a later Exit or Dispose
			// will not try to leave the monitor again.
			_entered = false;
			Monitor.Exit(Target);
		}

		public void Dispose()
		{
			Exit();
		}
	}

	/// <summary>
	/// An order a strategy would send: signed quantity (positive buys, negative sells) and price.
	/// Used for calculations such as PnL.
	/// </summary>
	public class OrderItem
	{
		public readonly int Quantity;
		public readonly double Price;

		public OrderItem(int quantity, double price)
		{
			Quantity = quantity;
			Price = price;
		}
	}
}
