using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
	/// <summary>
	/// Base of the filters that join several child filters.
	/// </summary>
	public abstract class BoolFilter<T> : Filter<T>
	{
		public FilterList<T> Filters { get; }

		protected BoolFilter(IEnumerable<Filter<T>> filters)
		{
			Filters = new FilterList<T>(this);
			Filters.AddRange(filters);
		}

		public override void Dispose()
		{
			Filters.Clear();
			base.Dispose();
		}
	}
}
