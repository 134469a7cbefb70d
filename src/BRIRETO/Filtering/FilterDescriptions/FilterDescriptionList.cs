using System;
using System.Collections.Generic;

namespace BRIRETO.Filtering.FilterDescriptions
{
	/// <summary>
	/// The saved filters of one item type, each known by its name; Changed tells the lists that
	/// offer them that one was added, replaced or removed.
	/// </summary>
	public class FilterDescriptionList<T>
	{
		public List<FilterDescription<T>> Filters = new List<FilterDescription<T>>();

		public event EventHandler Changed;

		/// <summary>The filter of that name, or null.</summary>
		public FilterDescription<T> this[string name]
		{
			get { return Filters.Find(f => f.Name == name); }
		}

		/// <summary>
		/// Saves the filter under its name, in place of one saved under the same name.
		/// </summary>
		public void Add(FilterDescription<T> filter)
		{
			if (filter == null)
				throw new ArgumentNullException("filter");
			int index = Filters.FindIndex(f => f.Name == filter.Name);
			if (index >= 0)
				Filters[index] = filter;
			else
				Filters.Add(filter);
			OnChanged();
		}

		public void Remove(FilterDescription<T> filter)
		{
			if (Filters.Remove(filter))
				OnChanged();
		}

		public void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}
}
