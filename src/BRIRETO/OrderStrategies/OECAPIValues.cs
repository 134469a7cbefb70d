/*
 * Strategy values are built as small expression trees that are evaluated only when Get is called
 * with a strategy context. Constants become ConstValue nodes through an implicit conversion. The
 * arithmetic operators combine values into StrategyOperation nodes. OrderValue leaves read a named
 * order from the context on every evaluation, so a tree such as an order's fill price plus an
 * offset follows the order as it changes. GetSpecial gives a second reading of a value and returns
 * the same as Get unless a subclass overrides it.
 */
using System;

namespace BRIRETO.OrderStrategies
{
	public delegate T Operation<T>(T left, T right);

	public abstract class StrategyValue<T>
	{
		public abstract T Get(IStrategyContext context);
		public virtual T GetSpecial(IStrategyContext context) { return Get(context); }
		
		/// <summary>
		/// Lets a plain number stand wherever a StrategyValue is expected, such as the offset given
		/// to OffsetPrice or OffsetQty.
		/// </summary>
		public static implicit operator StrategyValue<T>(T value)
		{
			return new ConstValue<T>(value);
		}

		public static StrategyValue<T> operator +(StrategyValue<T> left, StrategyValue<T> right)
		{
			// The type test runs each time the tree is evaluated. An operator on a type other than
			// double or int therefore builds without error and throws only when Get is called.
			return new StrategyOperation<T>(left, right, delegate(T l, T r)
			{
				if (typeof(T)==typeof(double))
					return (T)(object)((double)(object)l + (double)(object)r);
				else	
				{
					if (typeof(T)==typeof(int))
						return (T)(object)((int)(object)l + (int)(object)r);
					
				}
				throw new Exception("No conversion defined");
			});
		}
		
		public static StrategyValue<T> operator -(StrategyValue<T> left, StrategyValue<T> right)
		{
			return new StrategyOperation<T>(left, right, delegate(T l, T r)
			{
				if (typeof(T)==typeof(double))
					return (T)(object)((double)(object)l - (double)(object)r);
				else
				{
					if (typeof(T)==typeof(int))
						return (T)(object)((int)(object)l - (int)(object)r);
				}
				throw new Exception("No conversion defined");
			});
		}
	
		public static StrategyValue<T> operator *(StrategyValue<T> left, StrategyValue<T> right)
		{
			return new StrategyOperation<T>(left, right, delegate(T l, T r)
			{
				if (typeof(T)==typeof(double))
					return (T)(object)((double)(object)l * (double)(object)r);
				else
				{
					if (typeof(T)==typeof(int))
						return (T)(object)((int)(object)l * (int)(object)r);
				}
				throw new Exception("No conversion defined");
			});
		}
	
		/// <summary>
		/// For int, division truncates toward zero (7 / 2 gives 3) and throws on a zero divisor.
		/// For double, a zero divisor gives infinity or NaN instead.
		/// </summary>
		public static StrategyValue<T> operator /(StrategyValue<T> left, StrategyValue<T> right)
		{
			return new StrategyOperation<T>(left, right, delegate(T l, T r)
			{
				if (typeof(T)==typeof(double))
					return (T)(object)((double)(object)l / (double)(object)r);
				else
				{
					if (typeof(T)==typeof(int))
						return (T)(object)((int)(object)l / (int)(object)r);
				}
				throw new Exception("No conversion defined");
			});
		}
	}
	
	public class StrategyOperation<T>: StrategyValue<T>
	{
		private StrategyValue<T> Left, Right;
		private Operation<T> Op;
		
		public StrategyOperation(StrategyValue<T> left, StrategyValue<T> right, Operation<T> op)
		{
			Left=left;
			Right=right;
			Op=op;
		}
		
		/// <summary>
		/// Both sides are read again on every call and nothing is cached, so a nested tree reflects
		/// the context's current state.
		/// </summary>
		public override T Get(IStrategyContext context)
		{
			return Op(Left.Get(context), Right.Get(context));
		}
	}
	
	public class ConstValue<T>: StrategyValue<T>
	{
		private readonly T Value;
		
		public ConstValue(T value)
		{
			Value=value;
		}
		
		public override T Get(IStrategyContext context)
		{
			return Value;
		}
	}
	
	public abstract class OrderValue<T>: StrategyValue<T> where T: IConvertible {
		
		protected readonly string OrderName;
		public OrderValue(string order)
		{
			OrderName=order;
		}
		
		/// <summary>
		/// The order is looked up by name on each call, so the result follows the order's latest
		/// state.
		/// </summary>
		public override T Get(IStrategyContext context)
		{
			return Get(context[OrderName]);
		}
		
		public abstract T Get(IStrategyOrder order);
	}
	
	public class OrderPrice: OrderValue<double>
	{
		public OrderPrice(string order): base(order) { }
		
		public override double Get(IStrategyOrder order)
		{
			return order.Price;
		}
	}
	public class FilledPrice: OrderValue<double>
	{
		public FilledPrice(string order): base(order) { }
		
		public override double Get(IStrategyOrder order)
		{
			// Before any fill, the active version's price is used; after that, the average fill
			// price.
			if (order.FilledQuantity<=0) return order.GetActiveVersion().Price;
			return order.AvgFillPrice;
		}
	}
	
	public class OffsetPrice: StrategyOperation<double>
	{
		/// <summary>
		/// A shared adder for the base operation: a fill price of 100.25 with an offset of -0.5
		/// yields 99.75.
		/// </summary>
		private static Operation<double> p=delegate(double l, double r) { return l+r; };
		
		public OffsetPrice(StrategyValue<double> price, double offset): 
		 base(price, offset, p) { }
		/// <summary>
		/// With a name, the offset is applied to that order's fill price, or to its working price
		/// before any fill.
		/// </summary>
		public OffsetPrice(string name, double offset): 
		 this(new FilledPrice(name), offset) { }
	}
	
	public class TotalQty: OrderValue<int>
	{
		public TotalQty(string order): base(order) { }
		
		public override int Get(IStrategyOrder order)
		{
			return order.Quantity;
		}
	}
	
	public class WorkingQty: OrderValue<int>
	{
		public WorkingQty(string order): base(order) { }
		
		public override int Get(IStrategyOrder order)
		{
			// The unfilled part: 10 ordered and 4 filled gives 6.
			return order.Quantity-order.FilledQuantity;
		}
	}

	public class FilledQty: OrderValue<int>
	{
		private readonly bool Negative;
		private readonly double k;
		public FilledQty(string order): this(order, 1, false) { }
		public FilledQty(string order, double multiplier): this(order, multiplier, false) { }
		public FilledQty(string order, double multiplier, bool negative): base(order) 
		{
			k=multiplier;
			Negative=negative;
		}
		
		/// <summary>
		/// Takes k times the filled quantity, cut toward zero, or with Negative set the remainder.
		/// With 5 filled and k of 0.5, this gives 2, or 3 when negative.
		/// </summary>
		public override int Get(IStrategyOrder order)
		{
			int qty=order.FilledQuantity;
			int result=(int)(qty*k);
			if (Negative)
				result=qty-result;
			return result;
		}
		
		/// <summary>
		/// The same split applied to the unfilled quantity. With quantity 10, 4 filled and k of
		/// 0.3, 6 * 0.3 cuts to 1, or gives 5 when negative.
		/// </summary>
		public override int GetSpecial (IStrategyContext context)
		{
			int qty=context[OrderName].Quantity-context[OrderName].FilledQuantity;
			if (!Negative)
				return (int)(qty*k);
			else
				return qty-((int)(qty*k));
		}
	}
	
	public class OffsetQty: StrategyOperation<int>
	{
		private static Operation<int> q=delegate(int l, int r) { return l+r; };
		
		public OffsetQty(StrategyValue<int> qty, int offset): 
		 base(qty, offset, q) { }
		/// <summary>
		/// With a name, the offset is applied to the order's total quantity: 10 with an offset of
		/// -2 gives 8.
		/// </summary>
		public OffsetQty(string name, int offset): 
		 this(new TotalQty(name), offset) { }
	}
}
