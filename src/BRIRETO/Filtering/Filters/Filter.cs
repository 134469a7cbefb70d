using System;
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
	/// <summary>
	/// Tells which items pass; filters combine with And, Or and Negate, and report changes of their
	/// own settings through FilterChanged.
	/// </summary>
	public abstract class Filter<T> : IDisposable
	{
		public delegate void FilterChangedEvent(Filter<T> filter);
		public event FilterChangedEvent FilterChanged;

		public abstract bool Test(T item);

		public virtual Filter<T> And(Filter<T> other) { return new AndFilter<T>(this, other); }
		public virtual Filter<T> Or(Filter<T> other) { return new OrFilter<T>(this, other); }
		public virtual Filter<T> Negate() { return new NotFilter<T>(this); }

		protected void RaiseFilterChanged()
		{
			FilterChanged?.Invoke(this);
		}

		/// <summary>
		/// Passes a change of a child filter on as a change of this one.
		/// </summary>
		internal protected void ChainFiltersChanged(Filter<T> child)
		{
			RaiseFilterChanged();
		}

		public virtual void Dispose()
		{
			FilterChanged = null;
		}

		/// <summary>
		/// Accepts the values equal to value.
		/// </summary>
		public static Filter<T> ValueFilter(T value)
		{
			return new PredicateFilter<T>(item => EqualityComparer<T>.Default.Equals(item, value));
		}

		public static implicit operator Filter<T>(T value)
		{
			return ValueFilter(value);
		}
	}
}
