using System;

namespace BRIRETO.Filtering.Filters
{
	/// <summary>
	/// Accepts the values whose text equals one of the given texts, ignoring case.
	/// </summary>
	public class StringListFilter<T> : Filter<T>
	{
		private readonly string[] _texts;

		public StringListFilter(string[] texts)
		{
			_texts = texts;
		}

		public override bool Test(T item)
		{
			var text = item == null ? string.Empty : item.ToString();
			return Array.Exists(_texts, t => string.Equals(text, t, StringComparison.InvariantCultureIgnoreCase));
		}

		public override string ToString()
		{
			return string.Format("in ({0})", string.Join(",", _texts));
		}
	}
}
